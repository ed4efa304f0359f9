// Stand-in for the Acr.UserDialogs package: every message goes to the Shown event; a confirm waits for Answer.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        // (kind, text): "toast", "alert", "loading", "hideloading" (text null), "error", "success", "confirm".
        public static event Action<string, string> Shown;

        TaskCompletionSource<bool> confirm;

        public bool IsConfirming => confirm != null;

        // Call it on the main thread: the waiting caller goes on from here.
        public void Answer(bool yes)
        {
            var pending = confirm;
            confirm = null;
            pending?.SetResult(yes);
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            confirm = new TaskCompletionSource<bool>();
            var task = confirm.Task;
            Shown?.Invoke("confirm", message);
            return task;
        }

        public Task AlertAsync(string message, string title, string okText)
        {
            Shown?.Invoke("alert", message);
            return Task.CompletedTask;
        }

        public void ShowLoading(string title)
        {
            Shown?.Invoke("loading", title);
        }

        public void HideLoading()
        {
            Shown?.Invoke("hideloading", null);
        }

        public void ShowError(string message, int timeoutMillis)
        {
            Shown?.Invoke("error", message);
        }

        public void ShowSuccess(string message, int timeoutMillis)
        {
            Shown?.Invoke("success", message);
        }

        public void Toast(ToastConfig config)
        {
            Shown?.Invoke("toast", config.Message);
        }
    }
}
