/*
 * Wraps runtime permission checks and a one-off location fix. CheckPermissions returns at once
 * when the permission is already granted. Otherwise it asks the user and, on refusal, shows an
 * alert whose callback can open the system location settings. GetLocation requests a
 * medium-accuracy fix and returns null when none is obtained.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Locations;
using Android.Views;
using Microsoft.AppCenter.Crashes;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace CalleZo.Droid
{
    public class LocationHelper
    {


        /// <summary>
        /// The first status check sits outside the try, so its exceptions reach the caller;
        /// failures in the request or alert are logged, and the latest known status is returned.
        /// </summary>
        public static async Task<PermissionStatus> CheckPermissions(Activity _activity, Permission permission)
        {
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            try
            {
                if (permissionStatus != PermissionStatus.Granted)
                {

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { permission });

                    // If the plugin's result has no entry for this permission, the status from
                    // before the request is returned.
                    if (!results.ContainsKey(permission))
                        return permissionStatus;


                    permissionStatus = results[permission];


                    if (results[permission] != PermissionStatus.Granted)
                    {
                        permissionStatus = results[permission];
                        var title = $"{permission} Permission";
                        var question = $"To use the plugin the {permission} permission is required.";
                        var positive = "Settings";
                        var negative = "Maybe Later";
                        var cancel = "Cancel";
                        // openSetting is handed to the alert as the callback for the user's
                        // choice, and the denied status is returned to the caller.
                        Utils.ShowAlert(_activity, title, "Ok", "Cancel", openSetting, question);

                        return permissionStatus;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return permissionStatus;
        }

        /// <summary>
        /// Opens the location source settings only when the callback receives true, starting the
        /// activity from the application context.
        /// </summary>
        private static void openSetting(bool obj)
        {
            if (obj)
            {
                Application.Context.StartActivity(new Android.Content.Intent(Android.Provider.Settings.ActionLocationSourceSettings));
            }
        }

        public static async Task<Xamarin.Essentials.Location> GetLocation()
        {
            Xamarin.Essentials.Location location = null;
            try
            {
                // Allows up to 1000 seconds for a medium-accuracy fix; any exception is logged and
                // null is returned.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(1000));
                location = await Geolocation.GetLocationAsync(request);

                if (location != null)
                {
                    System.Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");
                }



            }

            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return location;


        }

    }
}
