/*
 * A titled link for the About section, holding its Url and Title.
 */
namespace CalleZo
{
    public class AboutSOLVETRA
    {
        public string Url { get; set; }

        public string Title { get; set; }
    }
}
