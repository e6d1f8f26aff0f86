namespace CalleZo
{
   /// <summary>
   /// Message content kinds: Text (0) is the default, and ImageWithText is 4.
   /// </summary>
   public enum MessageType
    {
        Text = 0,
       Image = 1,
       Audio = 2,
       Video = 3,
       ImageWithText = 4
    }
}
