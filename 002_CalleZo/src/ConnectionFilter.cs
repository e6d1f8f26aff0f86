/*
 * One filter option for connections: its category, id, display name and whether it is checked.
 */
namespace CalleZo
{
    public class ConnectionFilter
    {
        public string Category { get; set; }

        public int Id { get; set; }

        public string CategoryName { get; set; }

        public bool IsChecked { get; set; }
    }
}
