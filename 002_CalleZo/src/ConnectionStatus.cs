namespace CalleZo
{
    /// <summary>
    /// Connection request states: Blank (0) is the default, and RequestReceived takes 4.
    /// </summary>
    public enum ConnectionStatus
    {
        Blank = 0,
        RequestSent = 1,
        Accepted = 2,
        Decline = 3,
        RequestReceived = 4
    }
}
