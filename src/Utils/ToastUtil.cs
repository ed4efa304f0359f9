/*
 * Shows short toast messages through Acr.UserDialogs, using one eagerly created instance reached
 * through Instance.
 */
using Acr.UserDialogs;
namespace MibeBex.Utils
{
    public sealed class ToastUtil : IToastUtil
    {
        private static readonly ToastUtil instance = new ToastUtil();
        /// <summary>
        /// A single config is shared by every Show(string) call. Each call overwrites only its
        /// Message, so any other setting on it carries over between calls.
        /// </summary>
        private static ToastConfig toastConfig = new ToastConfig("");
        private ToastUtil()
        {
        }
        public static ToastUtil Instance
        {
            get
            {
                return instance;
            }
        }

        public void Show(string message)
        {
            toastConfig.Message = message;
            UserDialogs.Instance.Toast(toastConfig);
        }

        /// <summary>
        /// Passes the caller's config through unchanged and leaves the shared one untouched.
        /// </summary>
        public void Show(ToastConfig config)
        {
            UserDialogs.Instance.Toast(config);
        }
    }
}
