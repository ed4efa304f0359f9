using System.Globalization;

namespace MibeBex.DependencyServices
{
    /// <summary>
    /// Implemented by the platform: the culture of the device.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
