// Stand-in for the Plugin.Messaging package: an e-mail opens a mailto: URI through Device.OpenUri.
using System;
using Xamarin.Forms;

namespace Plugin.Messaging
{
    public class CrossMessaging
    {
        public static CrossMessaging Current { get; } = new CrossMessaging();

        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
    }

    public class EmailMessenger
    {
        public bool CanSendEmail => true;

        public void SendEmail(string to, string subject, string message)
        {
            Device.OpenUri(new Uri("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject)
                + "&body=" + Uri.EscapeDataString(message)));
        }
    }
}
