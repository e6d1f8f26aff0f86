namespace CalleZo.Droid
{
    /// <summary>
    /// Chat row kinds: Message is 0 and Date is 1 implicitly.
    /// </summary>
    public enum ChatDetailType
    {
        Message = 0,
        Date
    }

    /// <summary>
    /// Maps a fraction to a LatLng between points a and b.
    /// </summary>
    public interface LatLngInterpolator
    {
        Android.Gms.Maps.Model.LatLng  interpolate(float fraction, Android.Gms.Maps.Model.LatLng a, Android.Gms.Maps.Model.LatLng b);
    }
}
