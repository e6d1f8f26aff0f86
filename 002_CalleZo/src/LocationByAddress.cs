namespace CalleZo
{
    /// <summary>
    /// A nearby member's address with its position, as the nearby search returns it.
    /// </summary>
    public class LocationByAddress : AddressModel
    {
    }
}
