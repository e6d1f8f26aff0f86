namespace CalleZo
{
    /// <summary>
    /// Ask status: Open (0) is the default, and Fulfilled is 1.
    /// </summary>
    public enum MySpecificAskType
    {
       Open = 0,

       Fulfilled = 1
    }
}
