/*
 * A named category with its numeric id and a selection flag.
 */
namespace CalleZo
{
    public class Category
    {
        public string Name { get; set; }

        public int CategoryId { get; set; }

        public bool IsSelected { get; set; }
    }
}
