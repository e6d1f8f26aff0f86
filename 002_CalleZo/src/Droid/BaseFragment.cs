/*
 * Base class for fragments: after the view is created it looks for an optional progressbar1 and
 * tints its spinner with the top navigation colour, logging any failure.
 */
using System;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using CalleZo.Droid;

namespace CalleZo.Droid
{
    public class BaseFragment : Fragment
    {
        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                var progressbar = view.FindViewById<ProgressBar>(Resource.Id.progressbar1);
                if (progressbar != null)
                {
                    // Multiply combines the colour with the drawable's pixels, so its transparent
                    // areas stay transparent.
                    progressbar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor,
                        Android.Graphics.PorterDuff.Mode.Multiply);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
