/*
 * Adds no members to BaseViewModel, and its constructor does nothing.
 */
namespace MibeBex.ViewModels
{
    class BeaconListViewModel : BaseViewModel
    {
        public BeaconListViewModel()
        {
        }
    }
}
