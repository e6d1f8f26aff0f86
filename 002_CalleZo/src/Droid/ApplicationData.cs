using System.Collections.Generic;

namespace CalleZo.Droid
{
    /// <summary>
    /// The schools and campuses that NearByFragment marks on its map; nothing fills them yet, so
    /// both lists start empty.
    /// </summary>
    public static class ApplicationData
    {
        public static DataList<School> _objSchool = new DataList<School>();

        public static DataList<Campus> _objCamp = new DataList<Campus>();

        /// <summary>
        /// Holds one kind of data in ListData.
        /// </summary>
        public class DataList<T>
        {
            public List<T> ListData { get; set; } = new List<T>();
        }
    }
}
