/*
 * Makes the compiled XAML page an IPageLifetime whose cleanup and data-loading methods both do
 * nothing.
 */
using MibeBex.CustomControls.Pages;
using Xamarin.Forms.Xaml;

namespace MibeBex.Pages.EventPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeaconPage : IPageLifetime
    {
        public void CleanupPage()
        {
        }

        public void LoadData()
        {
        }
    }
}
