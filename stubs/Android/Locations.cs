// Stand-in of android.location: the location manager tells its listeners the position set with the device's
// location command, at once and whenever the command sets it again.
using System;
using System.Collections.Generic;
using Android.Host;
using Android.OS;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string NetworkProvider = "network";
        public const string GpsProvider = "gps";
        internal static readonly List<ILocationListener> Listeners = new List<ILocationListener>();

        public bool IsProviderEnabled(string provider) => true;

        /// <summary>
        /// minTime and minDistance are ignored, and every update names the network provider
        /// whatever provider was asked for, unlike android.location, which throttles updates and
        /// reports the requested provider.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            Listeners.Add(listener);
            if (Platform.Location != null) Platform.Post(() => Tell(listener));
        }

        public void RemoveUpdates(ILocationListener listener) => Listeners.Remove(listener);

        public Location GetLastKnownLocation(string provider) => Current(provider);

        static Location Current(string provider) => Platform.Location is { } l ? new Location(provider) { Latitude = l.lat, Longitude = l.lng } : null;

        static void Tell(ILocationListener listener) => listener.OnLocationChanged(Current(NetworkProvider));

        /// <summary>The device's location command moved the phone.</summary>
        public static void Moved()
        {
            foreach (var l in Listeners.ToArray()) Tell(l);
        }
    }
}
