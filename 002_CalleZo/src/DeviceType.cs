namespace CalleZo
{
    /// <summary>
    /// Platform codes: IOS is 1 and Android is 2; zero is unnamed.
    /// </summary>
    public enum DeviceType
    {
        IOS = 1,
        Android = 2
    }
}
