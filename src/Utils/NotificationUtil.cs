/*
 * Passes key-value tag writes and tag removals on to the OneSignal client's current instance,
 * implementing INotificationUtil.
 */
using Com.OneSignal;
using Com.OneSignal.Abstractions;

namespace MibeBex.Utils
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly.
    /// </summary>
    class NotificationUtil: INotificationUtil
    {
        public void GetTags()
        {
  
        }

        public void RemoveTag(string key)
        {
            OneSignal.Current.DeleteTag(key);
        }

        public void SendTag(string key, string value)
        {
            OneSignal.Current.SendTag(key, value);
        }
    }
}
