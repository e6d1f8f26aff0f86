/*
 * A specific ask: author and last update, a numeric ask type, the person sought by name,
 * designation, company and location, a comment, completion flag and id.
 */
using System;

namespace CalleZo
{
    public class SpecifyAsk
    {
        public By By { get; set; }

        public DateTime UpdatedDate { get; set; }

        public int SpecifyAskType { get; set; }

        public string Name { get; set; }

        public string Designation { get; set; }

        public string Companyname { get; set; }

        public string Location { get; set; }

        public string Comment { get; set; }

        public bool IsCompleted { get; set; }

        public int SpecifyAskId { get; set; }
    }
}
