namespace CalleZo
{
    public class Connections
    {
        public string AboutMe { get; set; }

        public int Status { get; set; }

        public string LocalProfileUrl { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }

        public int ChapterId { get; set; }
    }
}
