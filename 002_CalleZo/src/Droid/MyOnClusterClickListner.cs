using System;
using Android.App;
using Android.Gms.Maps;
using Com.Google.Maps.Android.Clustering;

namespace CalleZo.Droid
{
    /// <summary>
    /// Zooms the map in one step on a tapped cluster.
    /// </summary>
    public class MyOnClusterClickListner : Java.Lang.Object, ClusterManager.IOnClusterClickListener
    {
        #region "Private member variables"
        private readonly GoogleMap map;
        #endregion

        #region "Constructors"
        public MyOnClusterClickListner(Activity activity, ClusterManager clusterManager, GoogleMap map)
        {
            this.map = map;
        }
        #endregion

        #region "Methods"
        public bool OnClusterClick(ICluster cluster)
        {
            try
            {
                map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(cluster.Position, map.CameraPosition.Zoom + 1));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            // The click is consumed, so the map does not run its default marker behaviour.
            return true;
        }
        #endregion
    }
}
