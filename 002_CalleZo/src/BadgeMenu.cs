/*
 * Holds the single Url of a badge menu entry.
 */
namespace CalleZo
{
    public class BadgeMenu
    {
        public string Url { get; set; }
    }
}
