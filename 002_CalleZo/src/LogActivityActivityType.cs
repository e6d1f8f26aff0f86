namespace CalleZo
{
    /// <summary>
    /// Activity kinds for logging, numbered 1 to 4; zero is unnamed.
    /// </summary>
    public  enum LogActivityActivityType
    {
        H2h = 1,

        BusinessSlip = 2,

        Testimonial = 3,

        Referral = 4
    }
}
