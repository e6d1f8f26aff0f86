/*
 * Distinguishes how a list fetch was triggered: load more, pull-to-refresh or first load.
 */
namespace CalleZo
{
    public enum APIGetType
    {
        LoadMore = 0,
        PullToRefresh = 1,
        FirstTime = 2
    }
}
