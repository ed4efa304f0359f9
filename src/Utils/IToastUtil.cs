/*
 * A toast service with one operation: show a message.
 */
namespace MibeBex.Utils
{
    public interface IToastUtil
    {
        void Show(string message);
    }
}
