/*
 * Declares an empty service class with only a parameterless constructor.
 */
namespace MibeBex.Services
{
    public class BeaconManagementService
    {
        public BeaconManagementService()
        {
        }
    }
}
