using System;
using Android.Content;
using CalleZo.Droid;

namespace CalleZo
{
    /// <summary>
    /// Called by APIClient when the server refuses the token: the stored session is cleared and
    /// the member is sent back to sign-in.
    /// </summary>
    public static class ServiceSessionExpire
    {
        public static void SessionExpire()
        {
            try
            {
                Utility.CleanAllData();
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                if (activity != null)
                {
                    activity.RunOnUiThread(() =>
                    {
                        var intent = new Intent(activity, typeof(LoginActivity));
                        intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                        activity.StartActivity(intent);
                        activity.Finish();
                    });
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
