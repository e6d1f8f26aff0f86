namespace CalleZo
{
    /// <summary>
    /// Ask kinds numbered 1 to 3; the default zero is unnamed.
    /// </summary>
    public enum SpecificAskType
    {
        SpecificAsk = 1,
        Offering = 2,
        GeneralAsk = 3
    }
}
