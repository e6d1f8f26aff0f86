namespace CalleZo.Droid
{
    /// <summary>
    /// A campus marked on the NearByFragment map; it has the fields of a School.
    /// </summary>
    public class Campus : School
    {
    }
}
