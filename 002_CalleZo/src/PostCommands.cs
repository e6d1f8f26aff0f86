namespace CalleZo
{
    /// <summary>
    /// What the signed-in member may do with a post.
    /// </summary>
    public class PostCommands
    {
        public bool CanLike { get; set; }

        public bool CanComment { get; set; }

        public bool CanHide { get; set; }

        public bool CanDelete { get; set; }

        public bool CanBeFlagged { get; set; }
    }
}
