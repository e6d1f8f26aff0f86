/*
 * A photo entry holding an image address (url_m) and its title.
 */
namespace CalleZo
{
    public class FlickrPhotoObject
    {
        public string url_m { get; set; }

        public string title { get; set; }
    }
}
