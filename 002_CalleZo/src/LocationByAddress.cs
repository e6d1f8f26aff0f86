namespace CalleZo
{
    public class LocationByAddress
    {
        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public int AddressId { get; set; }
    }
}
