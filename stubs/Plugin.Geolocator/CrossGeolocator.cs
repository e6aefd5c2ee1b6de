// Stand-in for Xam.Plugin.Geolocator (not served here). GPS stand-in: it reports the position last given with the screen's `gps` command;
// after `gps off` there is no fix, and the wait for one times out.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();
        public double DesiredAccuracy { get; set; }
        public Position Last { get; set; } = new Position();

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            if (Last == null)
                throw new TaskCanceledException("No position within " + timeout);
            return Task.FromResult(Last);
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
