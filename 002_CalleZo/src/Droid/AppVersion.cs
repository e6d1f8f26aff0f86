/*
 * Compares the installed app version with the store's latest version and, if the store's is newer,
 * shows an upgrade alert and reports which version part is higher. A shared instance exposes
 * CheckLatestVersion, which first asks CrossLatestVersion whether the app is current. Only if it
 * is not does it fetch both version numbers and compare Major, then Minor, then Build. The first
 * part found higher is returned. Errors are logged and give AppVersionType.None.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Plugin.LatestVersion;

namespace CalleZo.Droid
{
    public class AppVersion
    {

        private static AppVersion _instance;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public static AppVersion Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppVersion();
                }
                return _instance;
            }
        }

        public async System.Threading.Tasks.Task<AppVersionType> CheckLatestVersion(Android.App.Activity _activity)
        {
            try
            {
                // True when the app is already current or the check threw; either way the
                // comparison is skipped and None is returned.
                bool isCancel = false;
                try
                {
                    var isLatestVersion = await CrossLatestVersion.Current.IsUsingLatestVersion();
                    isCancel = isLatestVersion;
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Helper/AppVersion.cs", nameof(CheckLatestVersion), 48);
                    isCancel = true;
                }
                if (!isCancel)
                {


                    string AppLatestVersionNumber = CrossLatestVersion.Current.InstalledVersionNumber;
                    string LatestVersionNumber = string.Empty;

                    var latestVersionNumberResult = await CrossLatestVersion.Current.GetLatestVersionNumber();
                    LatestVersionNumber = latestVersionNumberResult;

                    // A null or empty latest version skips the comparison, giving None.
                    if (!string.IsNullOrEmpty(LatestVersionNumber))
                    {
                        var AVersion = new Version(LatestVersionNumber);
                        var BVersion = new Version(AppLatestVersionNumber);

                        // Parts are compared in order, each only against the same part: latest
                        // 2.0.0 vs installed 1.5.3 gives Major, while latest 1.4.9 vs 1.5.3 passes
                        // Major and Minor and gives Build because 9 > 3.
                        if (AVersion.Major > BVersion.Major)
                        {

                            // There is only one button, and the callback ends the session and
                            // opens the store whatever isConfirmed is.
                            Utils.ShowAlert(_activity, "New Version", "Upgrade", "", async (isConfirmed) => {
                                ServiceSessionExpire.SessionExpire();
                                await CrossLatestVersion.Current.OpenAppInStore();


                            }, "There is a new version of this app available. Would you like to update now?");

                            // Returned once ShowAlert returns; the store opens later from the
                            // callback.
                            return AppVersionType.Major;
                        }
                        else if (AVersion.Minor > BVersion.Minor)
                        {
                            // This is the same single-button alert as for Major, but it does not
                            // end the session.
                            Utils.ShowAlert(_activity, "New Version", "Upgrade", "", async (isConfirmed) => {
                                await CrossLatestVersion.Current.OpenAppInStore();


                            }, "There is a new version of this app available. Would you like to update now?");

                            return AppVersionType.Minor;
                        }
                        else if (AVersion.Build > BVersion.Build)
                        {
                            // This alert has Yes and No buttons, and the store opens only on Yes.
                            Utils.ShowAlert(_activity, "New Version", "Yes", "No", async (isYes) => {
                                if (isYes)
                                {
                                    await CrossLatestVersion.Current.OpenAppInStore();
                                }

                            }, "There is a new version of this app available. Would you like to update now?");
                            return AppVersionType.Build;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // This also catches version strings that Version cannot parse.
                Utility.LogException(ex, "/Users/dev/Projects/CalleZo/Droid/Helper/AppVersion.cs", nameof(CheckLatestVersion), 97);
            }
            // Also reached when no part of the latest version is higher.
            return AppVersionType.None;
        }
    }
}
