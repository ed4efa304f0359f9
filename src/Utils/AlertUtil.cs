/*
 * Wraps the Acr.UserDialogs alert and confirm dialogs behind IAlertUtil. The single shared
 * instance is created eagerly, and callers reach it only through Instance because the constructor
 * is private.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
namespace MibeBex.Utils
{
    public class AlertUtil : IAlertUtil
    {
        private static readonly AlertUtil instance = new AlertUtil();

        private AlertUtil()
        {
        }
        public static AlertUtil Instance
        {
            get
            {
                return instance;
            }
        }
        
		public async Task<bool> Confirm(string message, string title, string ok, string cancel)
		{
			// Completes with the user's choice: true for ok, false for cancel.
			return await UserDialogs.Instance.ConfirmAsync(message,title,ok,cancel);
		}

		public void Show(string message, string title, string ok)
		{
			// AlertAsync is not awaited, so Show returns before the user dismisses the alert.
			UserDialogs.Instance.AlertAsync(message, title, ok);
        }
    }
}
