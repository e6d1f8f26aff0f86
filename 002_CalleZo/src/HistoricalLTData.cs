/*
 * A titled, dated entry naming three users, each with a name and an image paired by the same
 * number suffix.
 */
using System;

namespace CalleZo
{
    public class HistoricalLTData
    {
        public string UserImage1 { get; set; }

        public string UserImage2 { get; set; }

        public string UserImage3 { get; set; }

        public string UserName1 { get; set; }

        public string UserName2 { get; set; }

        public string UserName3 { get; set; }

        public DateTime Date { get; set; }

        public string Title { get; set; }
    }
}
