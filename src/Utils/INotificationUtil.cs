/*
 * Sets and removes key-value tags; GetTags is void, so it returns nothing.
 */
namespace MibeBex.Utils
{
    public interface INotificationUtil
    {
        void GetTags();
        void RemoveTag(string key);
        void SendTag(string key, string value);
    }
}
