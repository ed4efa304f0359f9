/*
 * Declares nothing beyond BaseViewModel, and its parameterless constructor is empty.
 */
namespace MibeBex.ViewModels
{
    public class BeaconPageViewModel : BaseViewModel
    {
        public BeaconPageViewModel()
        {
        }
    }
}
