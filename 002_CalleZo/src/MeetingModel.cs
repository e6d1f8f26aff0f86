namespace CalleZo
{
    public class MeetingModel
    {
    }
}
