/*
 * A dashboard tile: title, count as text, image id or address, and tile type.
 */
namespace CalleZo
{
    public class MyDashboard
    {
        public string Title { get; set; }

        public string Count { get; set; }

        public int ImageDrawable { get; set; }

        public MyDashboardType myDashboardType { get; set; }

        public string ImageUrl { get; set; }
    }
}
