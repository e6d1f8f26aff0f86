namespace CalleZo.Droid
{
    /// <summary>
    /// One entry of the main screen's left menu: its name as shown, the drawable name of its icon
    /// and its badge; MenuName says which screen it opens.
    /// </summary>
    public class LeftMenu
    {
        public LeftMenuName MenuName { get; set; }

        public string Name { get; set; }

        public string Image { get; set; }

        public int BadgeCount { get; set; }
    }
}
