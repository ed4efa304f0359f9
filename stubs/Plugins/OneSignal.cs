// Stand-in for the Com.OneSignal package: this device's push tags, kept in memory; no notification ever arrives.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Com.OneSignal.Abstractions;
using Xamarin.Forms;

namespace Com.OneSignal.Abstractions
{
    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationPayload
    {
        public string body;
    }

    public class OSNotificationOpenedResult
    {
    }
}

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        readonly ConcurrentDictionary<string, string> tags = new ConcurrentDictionary<string, string>();

        public IDictionary<string, string> Tags => tags;

        public void SendTag(string key, string value)
        {
            tags[key] = value;
        }

        public void DeleteTag(string key)
        {
            tags.TryRemove(key, out _);
        }

        public void DeleteTags(IList<string> keys)
        {
            foreach (var key in keys)
                DeleteTag(key);
        }

        // Calls back on the main thread with the tags, or null when there are none.
        public void GetTags(Action<Dictionary<string, object>> tagsReceived)
        {
            var copy = tags.IsEmpty ? null : tags.ToDictionary(t => t.Key, t => (object)t.Value);
            Device.BeginInvokeOnMainThread(() => tagsReceived(copy));
        }

        /// <summary>
        /// This stub ignores appId, its builder drops both handlers and EndInit does nothing, while
        /// the real SDK starts with that app ID on EndInit.
        /// </summary>
        public OneSignalBuilder StartInit(string appId)
        {
            return new OneSignalBuilder();
        }
    }

    public class OneSignalBuilder
    {
        public OneSignalBuilder HandleNotificationReceived(Action<OSNotification> handler)
        {
            return this;
        }

        public OneSignalBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }
}
