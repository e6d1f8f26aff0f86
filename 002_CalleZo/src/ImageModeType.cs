namespace CalleZo
{
    /// <summary>
    /// Image layout modes numbered 0 to 4; SINGLE, at 0, is the default.
    /// </summary>
    public enum ImageModeType
    {
        SINGLE = 0,
        TWO_P = 1,
        TWO_L = 2,
        THREE_P = 3,
        THREE_L = 4
    }
}
