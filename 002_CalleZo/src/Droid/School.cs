namespace CalleZo.Droid
{
    /// <summary>
    /// A school marked on the NearByFragment map.
    /// </summary>
    public class School
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public string Chapter { get; set; }

        public string Address { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
