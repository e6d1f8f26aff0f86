namespace CalleZo
{
    /// <summary>
    /// Names of the icons that Strings.GetString turns into glyphs.
    /// </summary>
    public static class StringConstants
    {
        public const string Frown = "Frown";
    }
}
