/*
 * An upload request: folder to save in, file extension and Base64 contents.
 */
namespace CalleZo
{
    public class UploadMedia
    {
        public string DirToSave { get; set; }

        public string FileEx { get; set; }

        public string Base64 { get; set; }
    }
}
