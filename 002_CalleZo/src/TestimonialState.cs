namespace CalleZo
{
    /// <summary>
    /// Testimonial approval states: WaitingforApprove (0) is the default, then Approved 1 and
    /// Declined 2.
    /// </summary>
    public enum TestimonialState
    {
        WaitingforApprove = 0,
       Approved = 1,
        Declined = 2
    }
}
