/*
 * Backs a popup that shows one announcement and how long ago it was made. Both texts are taken
 * from the AnnounceModel once, in the constructor. OkCommand closes the popup by popping the top
 * of the Rg.Plugins popup stack with animation.
 */
using System;
using System.Windows.Input;
using MibeBex.Models;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace MibeBex.ViewModels.EventMoment.DetailPages
{
    public class AnnouncePopupPageViewModel : BaseViewModel
    {
        private string announce;
        private string timeAgo;

        public ICommand OkCommand { get; private set; }
        public AnnouncePopupPageViewModel(AnnounceModel item)
        {
            Announce = item.Announce;
            TimeAgo = item.TimeAgo;
            OkCommand = new Command(OK);

        }

        private async void OK()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// These setters raise no change notification, so the page shows only the values set before
        /// binding reads them.
        /// </summary>
        public string Announce
        {
            get { return announce; }
            set
            {
                announce = value;
            }
        }

        public string TimeAgo
        {
            get { return timeAgo; }
            set
            {
                timeAgo = value;
            }
        }
    }
}
