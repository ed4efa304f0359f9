// Stand-in for the Plugin.Share package: a share goes to the Shared event.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
    }
}

namespace Plugin.Share
{
    public class CrossShare
    {
        public static CrossShare Current { get; } = new CrossShare();

        public static event Action<ShareMessage> Shared;

        /// <summary>
        /// This stub ignores options, which the real plugin passes to the share sheet.
        /// </summary>
        public Task<bool> Share(ShareMessage message, object options = null)
        {
            Shared?.Invoke(message);
            return Task.FromResult(true);
        }
    }
}
