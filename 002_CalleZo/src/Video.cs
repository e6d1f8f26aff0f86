/*
 * A video's address paired with the address of its thumbnail image.
 */
namespace CalleZo
{
    public class Video
    {
        public string VideoUrl { get; set; }

        public string VideoThumbnail { get; set; }
    }
}
