/*
 * Splash launcher activity that either hands content shared from another app to MainActivity or,
 * after a two-second pause, routes the user to a screen chosen from notification extras and saved
 * login state. OnCreate prepares the database and auth token before OnResume does any routing.
 * Shared content goes through HandleDataFromOtherAPP, PermissionDialog and WritePost, reached
 * directly or through OnRequestPermissionsResult. WritePost builds a MainActivity intent whose
 * extras AddIntentDataFromOtherAPP fills with a JSON list of CustomGallery items. AddMediaFile and
 * GetPathFromOtherApp turn each shared URI into local paths and a media kind.
 */
using Android.App;
using Newtonsoft.Json;
using CalleZo.Droid;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Provider;
using Android.Runtime;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Text;
using Color = Android.Graphics.Color;
using Android.Content.Res;
using Android.Widget;
using Android.Media;
using Android.OS.Storage;
using Android.Text.Format;
using System.Net.Http;

namespace CalleZo.Droid
{
    [Activity(
     Theme = "@style/SplashTheme"
     , MainLauncher = true
     , ScreenOrientation = ScreenOrientation.Portrait
     , NoHistory = true)]
    [IntentFilter(new[] { Intent.ActionSendMultiple }, DataMimeType = "image/*", Categories = new[] { Intent.CategoryDefault }, Label = "SOLVETRA")]
    [IntentFilter(new[] { Intent.ActionSend }, DataMimeType = "image/*", Categories = new[] { Intent.CategoryDefault }, Label = "SOLVETRA")]
    public class SplashActivity : BaseActivity
    {
        // Order matters: OnRequestPermissionsResult reads grantResults by position, so index 1 is
        // ReadExternalStorage and index 2 is WriteExternalStorage.
        readonly string[] PermissionsStorage =
        {
            Manifest.Permission.Camera,
            Manifest.Permission.ReadExternalStorage,
            Manifest.Permission.WriteExternalStorage,
        };
        // Request codes are matched against requestCode in OnRequestPermissionsResult.
        const int RequestReadExtId = 1;
        const int RequestWriteExtId = 2;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // OnCreate runs before OnResume, so the database and Utility.AuthToken are set
                // before the delayed routing or share handling reads them.
                Utility.InitializeDatabase();
                Utility.AuthToken = Settings.AuthToken;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // A plain launcher start carries no MIME type, so it falls through to the delayed
                // routing below.
                if (this.Intent.Type != null)
                {
                    if (Intent.ActionSend.Equals(this.Intent.Action) || Intent.ActionSendMultiple.Equals(this.Intent.Action))
                    {
                        if (Utils.IsIntentTypeImage(this.Intent.Type) || Utils.IsIntentTypeVideo(this.Intent.Type) || Utils.IsIntentTypeText(this.Intent.Type) || Utils.isValidDocumentToUpload(this.Intent.Type))
                        {
                            HandleDataFromOtherAPP();
                            // Returning skips the timed routing, so this activity does not finish
                            // itself here. WritePost ends it with FinishAffinity; if permission is
                            // refused, the splash stays open after the toast.
                            return;
                        }
                    }
                }

                // Runs later on the main thread through the Handler below. Routing priority is:
                // notification extras, then forced login, then logged in, then tutorial not yet
                // shown, then login.
                Action action = () =>
                {
                    // Get push notification data from intent
                    {
                        string title = this.Intent.GetStringExtra("title");
                        string opid = this.Intent.GetStringExtra("OPID");
                        string fromid = this.Intent.GetStringExtra("apps-collapse-id");
                        string description = this.Intent.GetStringExtra("Description");
                        string badgecount = this.Intent.GetStringExtra("badge");
                        string type = this.Intent.GetStringExtra("Type");

                        // A non-empty "title" extra is the sign that the app was opened from a
                        // push notification.
                        if (!string.IsNullOrEmpty(title))
                        {
                            var pushNotificationAlert = new PushNotificationAlert();
                            pushNotificationAlert.OPID = opid;
                            pushNotificationAlert.Desc = description;
                            pushNotificationAlert.FromId = fromid;
                            // Convert.ToInt32 turns a null string into 0, so a missing badge extra
                            // gives a count of 0 for both the alert and Settings.
                            pushNotificationAlert.BadgeCount = Convert.ToInt32(badgecount);
                            Settings.BadgeCount = Convert.ToInt32(badgecount);

                            // Only these exact, case-sensitive strings are mapped. Any other value
                            // leaves Type unassigned here.
                            if (!string.IsNullOrEmpty(type))
                            {
                                if (type.Equals("SpecificAsk"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.SpecificAsk;
                                }
                                else if (type.Equals("None"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.None;
                                }
                                else if (type.Equals("UserDetail"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.UserDetail;
                                }
                                else if (type.Equals("BusinessSlip"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.BusinessSlip;
                                }
                                else if (type.Equals("Referral"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.Referral;
                                }
                                else if (type.Equals("Feed"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.Feed;
                                }
                                else if (type.Equals("WeekClose"))
                                {
                                    pushNotificationAlert.Type = PushNotificationType.WeekClose;
                                }
                            }
                            // The alert goes across as a JSON string, so MainActivity receives it
                            // as text in the "PushnotificationAlert" extra.
                            var pintent = new Intent(this, typeof(MainActivity));
                            pintent.PutExtra("IsFromNotification", true);
                            pintent.PutExtra("PushnotificationAlert", Newtonsoft.Json.JsonConvert.SerializeObject(pushNotificationAlert));
                            this.StartActivity(pintent);
                            Utils.EnterAnim(this);
                        }
                        else if (Settings.IsForceLogin)
                        {
                            // A forced login clears all stored data before the login screen opens.
                            Utility.CleanAllData();
                            StartActivity(typeof(LoginActivity));
                        }
                        else if (Settings.IsLogin)
                        {
                            StartActivity(typeof(MainActivity));
                        }
                        else if (!Settings.TutorialShown)
                        {
                            StartActivity(typeof(TutorialActivity));
                        }
                        else
                        {
                            StartActivity(typeof(LoginActivity));
                        }
                    }

                    // Every branch above starts some activity, and only then is the splash
                    // finished.
                    Finish();
                    Utils.EnterAnim(this);
                };

                // A Handler built with no arguments uses the looper of the calling thread, here
                // the UI thread, so the 2000 ms delay is how long the splash stays on screen.
                Android.OS.Handler h = new Android.OS.Handler();
                h.PostDelayed(action, 2000);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        // Both cases continue to WritePost only when the relevant permission is granted. Only a
        // read denial shows a toast; a write denial shows nothing.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestReadExtId:
                        {
                            // Index 1 lines up with ReadExternalStorage in PermissionsStorage.
                            if (grantResults[1] == Permission.Granted)
                            {
                                WritePost();
                            }
                            else
                            {
                                Utils.ToastMessage(this, this.Resources.GetString(Resource.String.device_permission_denied));
                            }

                        }
                        break;

                    case RequestWriteExtId:
                        {
                            // Index 2 lines up with WriteExternalStorage in PermissionsStorage.
                            if (grantResults[2] == Permission.Granted)
                            {
                                WritePost();
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        private void HandleDataFromOtherAPP()
        {
            try
            {
                PermissionDialog();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void PermissionDialog()
        {
            try
            {
                // If read access is already granted, there is no prompt. Otherwise all three
                // permissions are requested under RequestReadExtId.
                if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted)
                {
                    WritePost();
                }
                else
                {
                    RequestPermissions(PermissionsStorage, RequestReadExtId);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void WritePost()
        {
            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                AddIntentDataFromOtherAPP(intent);
                StartActivity(intent);
                // FinishAffinity closes this activity and any below it in the task with the same
                // affinity, so going back from MainActivity does not return to the splash.
                FinishAffinity();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
 
        private void AddIntentDataFromOtherAPP(Intent intent)
        {
            try
            {
                List<CustomGallery> imageFiles = new List<CustomGallery>();
                // ActionSend carries one item, either text in ExtraText or one stream URI. The
                // else branch handles ActionSendMultiple, the only other action that reaches here
                // from OnResume.
                if (Intent.ActionSend.Equals(this.Intent.Action))
                {
                    if (Utils.IsIntentTypeText(this.Intent.Type) && this.Intent.HasExtra(Intent.ExtraText))
                    {
                        List<string> Url = new List<string>() { this.Intent.GetStringExtra(Intent.ExtraText) };
                        // Shared text is stored in SdCardPath with the Text media kind, not as a
                        // file path.
                        imageFiles.Add(new CustomGallery { mediaSelected = SelectedMedia.Text, SdCardPath = this.Intent.GetStringExtra(Intent.ExtraText) });

                    }
                    else
                    {
                        var uri = (Android.Net.Uri)this.Intent.GetParcelableExtra(Intent.ExtraStream);
                        var paths = uri.ToString();
                        imageFiles.Add(AddMediaFile(paths));
                    }
                }
                else
                {
                    var uris = this.Intent.GetParcelableArrayListExtra(Intent.ExtraStream);
                    // With no stream list, imageFiles stays empty and serializes as "[]".
                    if (uris != null)
                    {
                        for (int i = 0; i < uris.Count; i++)
                        {
                            imageFiles.Add(AddMediaFile(uris[i].ToString()));
                        }
                    }
                }

                // Both extras are written onto the intent that WritePost then starts.
                intent.PutExtra("IsAnotherApp", true);
                intent.PutExtra("StrUploadVideoPhotoFile", Newtonsoft.Json.JsonConvert.SerializeObject(imageFiles));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        // The returned CustomGallery describes one URI. If the type is neither video nor image on
        // the main path, it comes back with default fields.
        private CustomGallery AddMediaFile(string uris)
        {
            var imageurls = new CustomGallery();
            try
            {
                string mimeType = Utils.GetMimeType(this, Android.Net.Uri.Parse(uris));

                string ImagePath = Utils.GetPathToImage(this, Android.Net.Uri.Parse(uris).ToString());

                // This is the fallback when the MIME type or the direct path could not be found.
                // The path is then taken from GetPathFromOtherApp, and the MIME type is worked out
                // again from that path.
                if (mimeType == null || string.IsNullOrEmpty(ImagePath))
                {
                    ImagePath = GetPathFromOtherApp(Android.Net.Uri.Parse(uris));
                    if (!string.IsNullOrEmpty(ImagePath))
                        mimeType = Utils.GetMimeType(this, Android.Net.Uri.Parse(ImagePath));

                    // Both branches mark the item as Photos. IsSelected records only whether the
                    // resolved path was recognized as an image.
                    if (Utils.IsIntentTypeImage(mimeType))
                    {
                        imageurls.IsSelected = true;
                        imageurls.SdCardPath = ImagePath.Replace("file://", "");
                        imageurls.mediaSelected = SelectedMedia.Photos;
                    }
                    else
                    {
                        imageurls.IsSelected = false;
                        imageurls.SdCardPath = ImagePath.Replace("file://", "");
                        imageurls.mediaSelected = SelectedMedia.Photos;
                    }
                }
                else if (Utils.IsIntentTypeVideo(mimeType))
                {
                    imageurls.IsSelected = true;
                    imageurls.videoSdCardPath = ImagePath.Replace("file://", "");
                    imageurls.SdCardPath = Utils.getThumnailPath(ImagePath.Replace("file://", ""));
                    imageurls.mediaSelected = SelectedMedia.Videos;
                }
                else if (Utils.IsIntentTypeImage(mimeType))
                {
                    imageurls.IsSelected = true;
                    imageurls.SdCardPath = ImagePath.Replace("file://", "");
                    imageurls.mediaSelected = SelectedMedia.Photos;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            // The item is returned even after a caught exception, so it may be only partly filled.
            return imageurls;
        }

        // Returns an empty string when the stream helper gives null or throws, which AddMediaFile
        // checks before parsing the path again.
        private string GetPathFromOtherApp(Android.Net.Uri imageUri)
        {
            try
            {
                // The two 1000 values are passed straight through to Utils.GetImagePathFromStream.
                var ImagePath = Utils.GetImagePathFromStream(this, imageUri, 1000, 1000);
                if (ImagePath != null)
                {
                    return ImagePath.ToString();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return string.Empty;
        }
    }
}
