using System;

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

        public string Name { get; set; }

        public DateTime ChapterStartDate { get; set; }

        public string NoOfMember { get; set; }

        public int CityId { get; set; }

        public string CityName { get; set; }
    }
}
