namespace CalleZo.Droid
{
    /// <summary>
    /// Request codes of the screens that make a post's media: taking a photo with the camera and
    /// picking one from the gallery.
    /// </summary>
    public static class PostCreationActivity
    {
        public const int CAMERA_PICK = 1001;
        public const int SELECT_PHOTO = 1002;
    }
}
