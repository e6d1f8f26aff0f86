/*
 * The body of a new post: its text, images, videos and post type.
 */
using System.Collections.Generic;
namespace CalleZo
{
    public class RequestPostModel
    {
        public string Description { get; set; }

        public List<ImagesPost> Images { get; set; }

        public List<Video> Videos { get; set; }

        public PostType PostType { get; set; }
    }
}
