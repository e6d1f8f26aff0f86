namespace CalleZo
{
    /// <summary>
    /// Testimonial list kinds numbered implicitly 0 to 4; the tab pager uses Given (2) and Receive
    /// (3).
    /// </summary>
    public enum TestimonialType
    {
        MyGiven,
        MyReceive,
        Given,
        Receive,
        Chapter
    }
}
