namespace CalleZo
{
    /// <summary>
    /// Marks business as New (1) or Repeat (2); the default zero matches neither.
    /// </summary>
    public enum BusinessType
    {
        New = 1,
        Repeat = 2
    }
}
