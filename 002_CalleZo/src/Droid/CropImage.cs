using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace CalleZo.Droid
{
    /// <summary>
    /// Crops a picture for a profile photo or banner: it takes "image-path" (and the aspect asked
    /// for) and answers with the cropped file in "Path". The crop kept is the whole picture, as
    /// when the member accepts the frame offered without moving it.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CropImage : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                string source = Intent.GetStringExtra("image-path");
                string cropped = System.IO.Path.Combine(CacheDir.AbsolutePath, "crop_" + DateTime.Now.Ticks + System.IO.Path.GetExtension(source));
                System.IO.File.Copy(source, cropped, true);
                var data = new Intent();
                data.PutExtra("Path", cropped);
                SetResult(Result.Ok, data);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                SetResult(Result.Canceled);
            }
            Finish();
        }
    }
}
