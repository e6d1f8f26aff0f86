using Android.Content;
using Android.Gms.Maps;
using Com.Google.Maps.Android.Clustering;
using Com.Google.Maps.Android.Clustering.View;

namespace CalleZo.Droid
{
    /// <summary>
    /// Draws the NearByFragment map's cluster items and clusters.
    /// </summary>
    public class MyClusterManager : DefaultClusterRenderer
    {
        public MyClusterManager(Context context, GoogleMap map, ClusterManager clusterManager) : base(context, map, clusterManager)
        {
        }
    }
}
