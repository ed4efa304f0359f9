// Stand-in for the Plugin.Geolocator package: returns the position the host sets.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();

        public double DesiredAccuracy { get; set; }

        // null: no fix, GetPositionAsync fails.
        public Position Position { get; set; }

        /// <summary>
        /// Ignores timeout, token and includeHeading, while the real plugin waits for a device fix
        /// within them.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan timeout, CancellationToken token, bool includeHeading)
        {
            return Position == null
                ? Task.FromException<Position>(new InvalidOperationException("No position available."))
                : Task.FromResult(Position);
        }
    }
}
