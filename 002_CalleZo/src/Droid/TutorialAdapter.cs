/*
 * Feeds the tutorial pager one TutorialPagerFragment per drawable in a fixed list of three images.
 * Count is the list length, and GetItem builds a fresh fragment for the image at the requested
 * position, which the pager keeps between 0 and Count - 1.
 */
using System;

using Android.Support.V4.App;

namespace CalleZo.Droid
{
public class TutorialAdapter : FragmentPagerAdapter
    {
       int[] _tutorialImages;
       public TutorialAdapter(FragmentManager fm) : base(fm)
       {
			try
			{
				_tutorialImages = new int[]  {   
		 									Resource.Drawable.tuttorial_img1,
			                     			Resource.Drawable.tuttorial_img2,
			                     			Resource.Drawable.tuttorial_img3
		                   			}; 
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex, "/Users/developer/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Adapter/TutorialAdapter.cs", ".ctor", 22);
			}
		}
		public override int Count
        {
            get
            {
                return _tutorialImages.Length;
            }
        }
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return new TutorialPagerFragment(_tutorialImages[position]);
        }	
    }
}
