using System.Collections.Generic;
using CalleZo.Models;

namespace CalleZo
{
    /// <summary>
    /// The places an address search found.
    /// </summary>
    public class LocationModel
    {
        public List<LocationResult> Locations { get; set; }
    }
}
