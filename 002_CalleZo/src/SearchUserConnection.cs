using System.Collections.Generic;

namespace CalleZo
{
    /// <summary>
    /// A search for members to connect with: the text, and the chapters and categories chosen.
    /// </summary>
    public class SearchUserConnection
    {
        public List<int> ChapterIds { get; set; }

        public List<int> CategoryIds { get; set; }

        public string Search { get; set; }
    }
}
