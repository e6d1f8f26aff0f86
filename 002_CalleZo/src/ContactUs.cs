using System;

namespace CalleZo
{
    /// <summary>
    /// A support request to the help desk.
    /// </summary>
    public class ContactUs
    {
        public string Purpose { get; set; }

        public string Title { get; set; }

        public string Desc { get; set; }

        public bool IsClose { get; set; }

        public DateTime CreatedDate { get; set; }

        public bool isEntry { get; set; }
    }
}
