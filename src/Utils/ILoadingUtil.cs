/*
 * Loading indicator service: show with a message, hide, or report error or success.
 */
namespace MibeBex.Utils
{
    public interface ILoadingUtil
    {
        void Hide();
        void Show(string message);
        void ShowError(string message);
        void ShowSuccess(string message);
    }
}
