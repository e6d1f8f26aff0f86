/*
 * A comment on a post, holding its own id, the post's id, its text, last update time and author.
 */
using System;

namespace CalleZo
{
    public class CommentModel
    {
        public int PostCommentId { get; set; }

        public int PostId { get; set; }

        public string Comment { get; set; }

        public DateTime UpdatedDate { get; set; }

        public By By { get; set; }
    }
}
