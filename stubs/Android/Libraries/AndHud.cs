// Stand-in of the AndroidHUD library: the loading indicator, printed by the device while it shows.
using Android.Content;
using Android.Host;

namespace AndroidHUD
{
    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();
        public string Showing { get; private set; }

        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
        {
            Showing = status ?? string.Empty;
            Platform.Show("loading: " + Showing);
        }

        public void Dismiss(Context context = null) => Showing = null;
    }

    public enum MaskType { None, Clear, Black }
}
