namespace CalleZo
{
    /// <summary>
    /// Reference kinds numbered 1 to 3; the default zero is unnamed.
    /// </summary>
    public enum ReferenceType
    {
        Inside = 1,
        Outsite = 2,
        Tier3 = 3
    }
}
