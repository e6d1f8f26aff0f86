namespace CalleZo
{
    /// <summary>
    /// One of the member's addresses, kept in the local table.
    /// </summary>
    public class AddressModel
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public int ZipCode { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string UserId { get; set; }

        [SQLite.PrimaryKey]
        public int AddressId { get; set; }
    }
}
