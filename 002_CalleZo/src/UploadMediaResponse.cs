namespace CalleZo
{
    /// <summary>
    /// The server's answer to an upload: U is the address the file is served at.
    /// </summary>
    public class UploadMediaResponse
    {
        public string U { get; set; }

        public string T { get; set; }
    }
}
