/*
 * Renders one tutorial page: the constructor stores a drawable resource id, and OnCreateView
 * inflates the page layout, shows that image and applies the regular and light fonts to the
 * heading and description.
 */
using System;

using Android.OS;

using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace CalleZo.Droid
{
    public class TutorialPagerFragment : Android.Support.V4.App.Fragment
    {
        const string LogFilePath = "/Users/developer/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Fragments/Settings/TutorialPagerFragment.cs";

        int imageSource;
        public TutorialPagerFragment(int imageSource)
        {
			try
			{
            	this.imageSource = imageSource;
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, LogFilePath, ".ctor", 21);
			}
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ViewGroup view = (ViewGroup)inflater.Inflate(Resource.Layout.tutorial_pager_fragment, null);
			try
			{
                ImageView tutoriaImage = view.FindViewById<ImageView>(Resource.Id.img_tutorial);
				// An id of 0 or a missing ImageView leaves the layout's own image in place.
				if (tutoriaImage != null && imageSource != 0)
					tutoriaImage.SetImageResource(imageSource);
				TextView txtHeading = view.FindViewById<TextView>(Resource.Id.txtHeading);
				TextView txt_description = view.FindViewById<TextView>(Resource.Id.txt_description);
				// The fonts are loaded through the host Activity, which is attached by the time
				// OnCreateView runs.
				txtHeading.SetTypeface(FontFactory.GetRobotoRegular(Activity), TypefaceStyle.Normal);
				txt_description.SetTypeface(FontFactory.GetRobotoLight(Activity), TypefaceStyle.Normal);


			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, LogFilePath, "OnCreateView", 39);
			}
			return view;
		}
	}
}
