/*
 * A Java comparator that orders map cluster items by Title, ignoring case.
 */
using System;
using Com.Google.Maps.Android.Clustering;
using Java.Util;

namespace CalleZo.Droid
{
    /// <summary>
    /// Orders cluster items by Title, ignoring case.
    /// </summary>
    public class ClusterSort : Java.Lang.Object, IComparator
    {
        public int Compare(Java.Lang.Object lhs, Java.Lang.Object rhs)
        {
            try
            {
                // If either object is not a cluster item, the cast fails, the error is logged, and
                // 0 treats the pair as equal.
                return string.Compare(((IClusterItem)lhs).Title, ((IClusterItem)rhs).Title, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return 0;
            }
        }
    }
}
