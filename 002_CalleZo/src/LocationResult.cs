namespace CalleZo.Models
{
    /// <summary>
    /// A place found by the address search.
    /// </summary>
    public class LocationResult
    {
        public string FormattedAddress { get; set; }

        public string NearByLocation { get; set; }

        public LocationGeometry Geometry { get; set; }
    }

    /// <summary>
    /// Where a found place lies.
    /// </summary>
    public class LocationGeometry
    {
        public LocationPoint location { get; set; }
    }

    public class LocationPoint
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
