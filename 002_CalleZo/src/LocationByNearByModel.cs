/*
 * One nearby member, with their name, chapter, profile link, user id and phone, plus every address
 * found for them with its position.
 */
using System.Collections.Generic;

namespace CalleZo
{
    public class LocationByNearByModel
    {
        public List<LocationByAddress> Address { get; set; }

        public string Name { get; set; }

        public string ChapterName { get; set; }

        public string LocalProfileUrl { get; set; }

        public string UserId { get; set; }

        public string PhoneNumber { get; set; }
    }
}
