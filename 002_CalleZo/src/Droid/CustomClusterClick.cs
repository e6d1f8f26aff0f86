/*
 * Handles a tap on a single map cluster item. It finds the NearBy whose Name equals the tapped
 * item's Title and stacks an ApplicationDataFragment for that NearBy's Url over the activity's
 * content frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Support.V4.App;
using Com.Google.Maps.Android.Clustering;

namespace CalleZo.Droid
{
    /// <summary>
    /// Opens the page of a tapped cluster item: the NearBy whose Name is the item's Title.
    /// </summary>
    public class CustomClusterClick : Java.Lang.Object, ClusterManager.IOnClusterItemClickListener
    {
        #region "Private member variables"
        private readonly List<NearBy> items;
        private readonly FragmentActivity activity;
        #endregion

        #region "Constructors"
        public CustomClusterClick(Context context, GoogleMap map, List<NearBy> items, Activity activity)
        {
            this.items = items;
            this.activity = (FragmentActivity)activity;
        }
        #endregion

        #region "Methods"
        public bool OnClusterItemClick(IClusterItem item)
        {
            try
            {
                // SingleOrDefault gives null when no Name matches and throws when two or more
                // match. Either way the catch below logs it and no page opens.
                NearBy data = items.Where(x => x.Name == item.Title).SingleOrDefault();

                ApplicationDataFragment fragment = new ApplicationDataFragment(data.Url);
                var trans = activity.SupportFragmentManager.BeginTransaction();
                trans.Add(Resource.Id.content_frame, fragment);
                // The back stack entry lets Back remove the page and return to the map.
                trans.AddToBackStack(null);
                trans.Commit();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            // Returning true consumes the tap, even after a failure.
            return true;
        }
        #endregion
    }
}
