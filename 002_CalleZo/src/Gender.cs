namespace CalleZo
{
    /// <summary>
    /// Gender codes: Male is 0, so an unset value reads as Male.
    /// </summary>
    public enum Gender
    {
        Male = 0,
        Female = 1
    }
}
