namespace CalleZo
{
    /// <summary>
    /// A member as a connection of the signed-in member; the profile screen reads it as the member (by Id).
    /// </summary>
    public class Connections
    {
        public string Id { get; set; }

        public string AboutMe { get; set; }

        public int Status { get; set; }

        public string LocalProfileUrl { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }

        public int ChapterId { get; set; }
    }
}
