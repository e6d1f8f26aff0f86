using SQLite;

namespace CalleZo
{
    /// <summary>
    /// One row per API name: when BaseService.GetAsync last refreshed its cache (UTC, ISO text).
    /// </summary>
    public class ApiModifiedDate
    {
        [PrimaryKey]
        public string APIName { get; set; }

        public string ModifiedSince { get; set; }
    }
}
