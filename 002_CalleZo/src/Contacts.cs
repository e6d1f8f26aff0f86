/*
 * A phone contact as ContactsHelper reads it, plus a selection flag and a LocalNumber kept beside
 * the read Number.
 */
namespace CalleZo
{
    public class Contacts
    {
        public string Number { get; set; }

        public string Name { get; set; }

        public string Company { get; set; }

        public string Email { get; set; }

        public string PhotoUriThumbnail { get; set; }

        public bool IsSelected { get; set; }

        public string LocalNumber { get; set; }
    }
}
