namespace CalleZo
{
    /// <summary>
    /// Result codes the app's own screens answer with, beyond Android's Ok and Canceled.
    /// </summary>
    public enum AppResults
    {
        SEND_SMS = 2
    }
}
