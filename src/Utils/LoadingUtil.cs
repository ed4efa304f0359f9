/*
 * Exposes the Acr.UserDialogs loading spinner and its timed success and error overlays through
 * ILoadingUtil. It uses one eagerly created instance reached through Instance.
 */
using Acr.UserDialogs;
namespace MibeBex.Utils
{
    public class LoadingUtil : ILoadingUtil
    {
        private static readonly LoadingUtil instance = new LoadingUtil();

        private LoadingUtil()
        {
        }
        public static LoadingUtil Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Closes the spinner opened by Show; each Show needs a matching Hide.
        /// </summary>
        public void Hide()
        {
            UserDialogs.Instance.HideLoading();
        }

        public void Show(string message)
        {
            UserDialogs.Instance.ShowLoading(message);
        }

        public void ShowError(string message)
        {
            // The second argument is the display time in milliseconds, so the error overlay closes
            // by itself after two seconds.
            UserDialogs.Instance.ShowError(message, 2000);
        }

        public void ShowSuccess(string message)
        {
            // Like ShowError, this closes on its own after 2000 ms.
            UserDialogs.Instance.ShowSuccess(message, 2000);

        }
    }
}
