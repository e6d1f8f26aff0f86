using SQLite;

namespace CalleZo
{
    /// <summary>
    /// A chapter of members, cached locally; Settings.CurrentChapter finds the member's own.
    /// </summary>
    public class Chapter
    {
        [PrimaryKey]
        public int ChapterId { get; set; }
    }
}
