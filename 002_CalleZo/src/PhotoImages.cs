/*
 * One gallery item: its media address and whether it is video.
 */
namespace CalleZo
{
    public class PhotoImages
    {
        public bool IsVideo { get; set; }

        public string ImageUrl { get; set; }
    }
}
