/*
 * A dashboard detail line: its id, member user id, name, reference id and creation time.
 */
using System;

namespace CalleZo
{
    public class MyDashboardDetail
    {
        public int Id { get; set; }

        public string MemberUserId { get; set; }

        public string Name { get; set; }

        public int RefId { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
