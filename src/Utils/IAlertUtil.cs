/*
 * Dialog service: Confirm gives the choice as Task<bool>; Show cannot be awaited.
 */
using System.Threading.Tasks;

namespace MibeBex.Utils
{
    public interface IAlertUtil
    {
        Task<bool> Confirm(string message, string title, string ok, string cancel);
        void Show(string message, string title, string ok);
    }
}
