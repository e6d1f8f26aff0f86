/*
 * A feed post: author, last update, text, the member's allowed actions, like and comment counts,
 * whether the member liked it, and its comments, images and videos.
 */
using System.Collections.Generic;
using System;

namespace CalleZo
{
    public class Post
    {
        public By By { get; set; }

        public DateTime UpdatedDate { get; set; }

        public string Description { get; set; }

        public PostCommands Commands { get; set; }

        public int LikeCount { get; set; }

        public int CommentCount { get; set; }

        public bool IsLike { get; set; }

        public int PostId { get; set; }

        public List<CommentModel> CommentList { get; set; }

        public List<ImagesPost> Images { get; set; }

        public List<Video> Videos { get; set; }
    }
}
