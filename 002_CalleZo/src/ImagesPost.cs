/*
 * A post image, holding its url and color plus the values w and h.
 */
namespace CalleZo
{
    public class ImagesPost
    {
        public string color { get; set; }

        public string url { get; set; }

        public int w { get; set; }

        public int h { get; set; }
    }
}
