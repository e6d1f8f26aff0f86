namespace CalleZo
{
    /// <summary>
    /// Names of the analytics events the screens send.
    /// </summary>
    public static class TrackEvent
    {
        public const string InterestedClick = "InterestedClick";
        public const string CanConnectClick = "CanConnectClick";
        public const string HappyToHelpClick = "HappyToHelpClick";
        public const string PostView = "PostView";
        public const string SecondsVideoSeen = "SecondsVideoSeen";
        public const string UserProfile = "UserProfile";
    }
}
