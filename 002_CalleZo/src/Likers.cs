/*
 * One entry of the likers list that LikersActivity shows, holding a By.
 */
namespace CalleZo
{
    public class Likers
    {
        public By By { get; set; }
    }
}
