/*
 * Runs a QR-code attendance screen. Once fine-location permission is held and a position is known,
 * it asks the chapter service whether the meeting is closed. If the meeting is open, it connects a
 * Google Mobile Vision QR detector to a camera preview drawn on the surface view. OnResume starts
 * this through PermissionGetLocatioDialog, and the permission callback and the network location
 * listener each run CheckMeeting again. Detections go to HandleScanResult, which decrypts the
 * code, takes the meeting ID before the hyphen and posts attendance with the cached location. The
 * callbacks share the location, camera and layout fields, and they switch the loader, empty,
 * scanner and success panels.
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.Locations;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleZo.Droid;
using Xamarin.Essentials;
using Fragment = Android.Support.V4.App.Fragment;
using Permission = Plugin.Permissions.Abstractions.Permission;
using String = System.String;

namespace CalleZo.Droid
{
    /// <summary>
    /// Acts as its own surface callback, which starts and stops the camera; as the detector
    /// processor, which receives scanned codes; and as the location listener, which receives
    /// network fixes.
    /// </summary>
    public class AttendMeetingFragment : BaseFragment, ISurfaceHolderCallback, Android.Gms.Vision.Detector.IProcessor, ILocationListener
    {
        #region Properties

        private LeftMenu eventFeature;
        LinearLayout lnrEmptyView, lnrLoader, lnrAttendanceSucessfully, lnrRedLine;
        RelativeLayout rltFrame;
        Button btnManageAttendance;
        TextView txtEmptyView;
        SurfaceView surfaceView;
        BarcodeDetector barcodeDetector;
        CameraSource cameraSource;
        string latitude;
        string longitute;
        /// <summary>
        /// Shared position, set by LocationHelper.GetLocation or by OnLocationChanged.
        /// HandleScanResult reads it and sends 0 for latitude and longitude while it is still null.
        /// </summary>
        Xamarin.Essentials.Location location = null;
        /// <summary>
        /// Request codes let OnRequestPermissionsResult tell which path asked for permission (1 or
        /// 1000); both branches there run the same location-then-CheckMeeting flow.
        /// </summary>
        private const int RequestGalleryId = 1;
        const int RequestLocationId = 1000;
        LocationManager lm;
        /// <summary>
        /// Outcome of the last attendance update. HandleScanResult's outer catch also reads it to
        /// decide which panel to restore.
        /// </summary>
        private bool attended = false;

        /// <summary>
        /// Both location permissions are requested together, and the order matters because
        /// OnRequestPermissionsResult inspects only grantResults[0], the coarse entry.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation

        };

        /// <summary>
        /// True until the system permission dialog has been requested once. After that, a missing
        /// permission sends the activity to its default feed instead of prompting again.
        /// </summary>
        bool IsShow = true;

        #endregion

        #region DefaultConstructors
        public AttendMeetingFragment(LeftMenu _eventFeature)
        {
            this.eventFeature = _eventFeature;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflating with a null parent returns the layout root unattached; the fragment
            // manager adds it to the container itself.
            var view = LayoutInflater.From(this.Activity).Inflate(Resource.Layout.AttendMeetingFragment, null);
            return view;
        }

        /// <summary>
        /// BaseFragment's override runs first and tints any progressbar1. The view is then left
        /// with the loader showing and the scanner frame hidden until CheckMeeting has an answer.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtInfoTitle = view.FindViewById<TextView>(Resource.Id.txtInfoTitle);
                txtEmptyView = view.FindViewById<TextView>(Resource.Id.txtEmptyView);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                rltFrame = view.FindViewById<RelativeLayout>(Resource.Id.rltFrame);
                btnManageAttendance = view.FindViewById<Button>(Resource.Id.btnManageAttendance);
                surfaceView = view.FindViewById(Resource.Id.cameraView) as SurfaceView;
                lnrAttendanceSucessfully = view.FindViewById<LinearLayout>(Resource.Id.lnrAttendanceSucessfully);
                lnrRedLine = view.FindViewById<LinearLayout>(Resource.Id.lnrRedLine);

                txtEmptyView.SetTypeface(FontFactory.GetRobotoRegular(this.Activity), TypefaceStyle.Normal);
                txtEmptyView.Text = Context.Resources.GetString(Resource.String.AttandenceTryAgain);

                txtEmptyView.SetTextColor(Utils.TopNavBackgroundColor);

                txtInfoTitle.Text = Strings.GetString("Meeting");
                txtInfoTitle.SetTypeface(FontFactory.GetFontAwesome(this.Activity), TypefaceStyle.Normal);
                txtInfoTitle.SetTextColor(Utils.TopNavBackgroundColor);

                ImageView imgUploadIcon = view.FindViewById<ImageView>(Resource.Id.imgUploadIcon);
                imgUploadIcon.Visibility = ViewStates.Gone;
                imgUploadIcon.SetColorFilter(Utils.TopNavBackgroundColor);

                btnManageAttendance.SetTypeface(FontFactory.GetRobotoMedium(this.Activity), TypefaceStyle.Normal);

                // Only the VHL role sees the manage button; its click handler is attached in
                // OnResume.
                if (Settings.User.UserRole == UserRole.VHL)
                    btnManageAttendance.Visibility = ViewStates.Visible;
                else
                    btnManageAttendance.Visibility = ViewStates.Gone;

                lnrLoader.Visibility = ViewStates.Visible;
                rltFrame.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Every resume re-attaches the click handler and restarts the permission and location
        /// chain, so the meeting state and scanner are rebuilt each time the screen returns.
        /// OnPause detaches the handler so it is not added twice.
        /// </summary>
        public override async void OnResume()
        {
            try
            {
                base.OnResume();

                btnManageAttendance.Click += BtnManageAttendance_Click;

                PermissionGetLocatioDialog();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Plugin-based variant of the permission check, which acts only while IsShow is true. A
        /// status other than Granted clears IsShow and leaves for the default feed; otherwise it
        /// registers the network listener, fetches a one-shot location and checks the meeting.
        /// </summary>
        async void GetLocationPermisssion()
        {
            try
            {
                if (IsShow == true)
                {
                    var status = await LocationHelper.CheckPermissions(Activity, Permission.Location);
                    if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        IsShow = false;

                        ((MainActivity)this.Activity).SetDefaultFeed();
                        return;
                    }

                    // The listener registered here keeps delivering fixes to OnLocationChanged,
                    // which reruns CheckMeeting. GetLocation below supplies the first value
                    // directly.
                    ObtainMyLocation();
                    location = await LocationHelper.GetLocation();

                    // Without a location the meeting is not checked; the alert's Settings button
                    // routes to openSetting.
                    if (location == null)
                    {
                        var title = $"{Permission.Location} Permission";
                        var question = $"To use the plugin the {Permission.Location} permission is required.";
                        var positive = "Settings";
                        Utils.ShowAlert(this.Activity, title, positive, string.Empty, (openSetting), question);
                        return;
                    }

                    await CheckMeeting();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Alert callback: a true argument opens the system location-source settings. The NewTask
        /// flag is required because the intent is started from the application context, not from an
        /// activity.
        /// </summary>
        private void openSetting(bool obj)
        {
            try
            {
                if (obj == true)
                {
                    Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                    intent.SetFlags(ActivityFlags.NewTask);
                    Android.App.Application.Context.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Checks fine location with Context.CheckSelfPermission. When it is granted, it starts
        /// listening, fetches the location and runs CheckMeeting, wrapping the fetch in the loading
        /// indicator only when IsnonResume is true; OnResume uses the default false. When it is not
        /// granted, the first call asks the system with RequestLocationId and the answer arrives in
        /// OnRequestPermissionsResult; any later call goes to the default feed.
        /// </summary>
        async void PermissionGetLocatioDialog(bool IsnonResume = false)
        {
            try
            {
                const int requestCode = RequestLocationId;
                if (Context.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {
                    ObtainMyLocation();

                    if (IsnonResume)
                        LoadingIndicator.Instance.Show(this.Activity);

                    location = await LocationHelper.GetLocation();

                    if (IsnonResume)
                        LoadingIndicator.Instance.Dismiss();

                    if (location == null)
                    {
                        var title = $"{Permission.Location} Permission";
                        var question = $"To use the plugin the {Permission.Location} permission is required.";
                        var positive = "Settings";
                        Utils.ShowAlert(this.Activity, title, positive, string.Empty, (openSetting), question);
                        return;
                    }

                    await CheckMeeting();
                }
                else
                {
                    if (IsShow == true)
                    {
                        RequestPermissions(PermissionsStorage, RequestLocationId);
                        // Cleared right after asking, so the next call without permission goes to
                        // the default feed instead of showing the system dialog again.
                        IsShow = false;
                    }
                    else
                    {
                        ((MainActivity)this.Activity).SetDefaultFeed();
                    }
                }
            }
            catch (Exception ex)
            {
                // Closes the indicator if the failure happened after it was shown.
                if (IsnonResume)
                    LoadingIndicator.Instance.Dismiss();

                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Same flow as PermissionGetLocatioDialog, without the loading indicator and using
        /// RequestGalleryId as the request code.
        /// </summary>
        async void PermissionDialog()
        {
            try
            {
                const int requestCode = RequestGalleryId;
                if (Context.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {

                    ObtainMyLocation();
                    location = await LocationHelper.GetLocation();

                    if (location == null)
                    {
                        var title = $"{Permission.Location} Permission";
                        var question = $"To use the plugin the {Permission.Location} permission is required.";
                        var positive = "Settings";
                        Utils.ShowAlert(this.Activity, title, positive, string.Empty, (openSetting), question);
                        return;
                    }

                    await CheckMeeting();
                }
                else
                {
                    if (IsShow == true)
                    {
                        RequestPermissions(PermissionsStorage, RequestGalleryId);
                        IsShow = false;
                    }
                    else
                    {
                        ((MainActivity)this.Activity).SetDefaultFeed();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Queries GetIsMeetingClose and always hides the loader once the call returns. On success
        /// with an open meeting, it builds a QR-only detector and an autofocus camera source at 640
        /// by 480. It then registers this fragment as holder callback and processor, and the camera
        /// actually starts in SurfaceCreated or SurfaceChanged. A closed meeting shows the empty
        /// view with its try-again text, a non-success status shows an alert, and a null result
        /// leaves only the loader hidden.
        /// </summary>
        async Task CheckMeeting()
        {
            try
            {
                using (var objchapterservice = new ChapterService())
                {
                    var _result = await objchapterservice.GetIsMeetingClose();

                    lnrLoader.Visibility = ViewStates.Gone;

                    if (_result != null)
                    {
                        if (_result.Status == StatusType.Success)
                        {
                            // Result must be a boxed bool; any other value, or null, makes the
                            // cast throw, and the catch below only logs it.
                            var IsMeetingClose = (Boolean)_result.Result;
                            if (!IsMeetingClose)
                            {
                                lnrEmptyView.Visibility = ViewStates.Gone;
                                rltFrame.Visibility = ViewStates.Visible;
                                lnrRedLine.Visibility = ViewStates.Visible;
                                surfaceView.Visibility = ViewStates.Visible;

                                Bitmap bMap = BitmapFactory.DecodeResource(this.Activity.ApplicationContext.Resources, Resource.Drawable.bg_logo);

                                barcodeDetector = new BarcodeDetector.Builder(this.Activity).SetBarcodeFormats(BarcodeFormat.QrCode).Build();
                                cameraSource = new CameraSource.Builder(this.Activity, barcodeDetector).SetAutoFocusEnabled(true).SetRequestedPreviewSize(640, 480).Build();
                                // The callback and processor are added after cameraSource is
                                // assigned because the surface callbacks dereference it. Each call
                                // that finds the meeting open builds a new detector and camera
                                // source and adds this fragment to the holder again.
                                surfaceView.Holder.AddCallback(this);
                                barcodeDetector.SetProcessor(this);

                                ((MainActivity)this.Activity).refreshQrItem.SetVisible(false);

                                lnrAttendanceSucessfully.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                lnrEmptyView.Visibility = ViewStates.Visible;
                                rltFrame.Visibility = ViewStates.Visible;
                                surfaceView.Visibility = ViewStates.Gone;
                                lnrRedLine.Visibility = ViewStates.Gone;

                                lnrAttendanceSucessfully.Visibility = ViewStates.Gone;

                                ((MainActivity)this.Activity).refreshQrItem.SetVisible(false);

                            }
                        }
                        else
                        {
                            // A non-success status shows the service's error message under the
                            // generic error title, with no callback.
                            Utils.ShowAlert(this.Activity, string.Empty, this.Resources.GetString(Resource.String.errorMessage),
                                            string.Empty, null, _result.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();

                btnManageAttendance.Click -= BtnManageAttendance_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Both request codes do the same thing: if the first grant result is Granted, it fetches
        /// the location and checks the meeting; otherwise it returns to the default feed. An empty
        /// grantResults array throws an index exception, which is only logged.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions,
           [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestGalleryId:
                        if (grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            ObtainMyLocation();
                            location = await LocationHelper.GetLocation();

                            if (location == null)
                            {
                                var title = $"{Permission.Location} Permission";
                                var question = $"To use the plugin the {Permission.Location} permission is required.";
                                var positive = "Settings";
                                Utils.ShowAlert(this.Activity, title, positive, string.Empty, (openSetting), question);
                                return;
                            }
                            await CheckMeeting();
                        }
                        else
                            ((MainActivity)this.Activity).SetDefaultFeed();
                        break;
                    case RequestLocationId:

                        if (grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            ObtainMyLocation();
                            location = await LocationHelper.GetLocation();

                            if (location == null)
                            {
                                var title = $"{Permission.Location} Permission";
                                var question = $"To use the plugin the {Permission.Location} permission is required.";
                                var positive = "Settings";
                                Utils.ShowAlert(this.Activity, title, positive, string.Empty, (openSetting), question);
                                return;
                            }
                            await CheckMeeting();
                        }
                        else
                            ((MainActivity)this.Activity).SetDefaultFeed();
                        return;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens MeetingActivity. The button is visible only to the VHL role.
        /// </summary>
        private void BtnManageAttendance_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this.Activity, typeof(MeetingActivity));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Called from the detector's thread, so all UI work is posted with RunOnUiThread. The
        /// decrypted text must be non-empty and contain a hyphen, and the part before the first
        /// hyphen becomes the meeting ID. For example, "42-x" gives MeetingID 42 with attendance
        /// "P". A first part that is not an integer makes Convert.ToInt32 throw, which lands in the
        /// inner catch and shows the not-registered toast.
        /// </summary>
        void HandleScanResult(string result)
        {
            try
            {
                this.Activity.RunOnUiThread(async () =>
                {
                    try
                    {
                        var ResultCode = QRCodeHelper.Decrypt(result);

                        if (!String.IsNullOrEmpty(ResultCode) && ResultCode.Contains("-"))
                        {
                            var _code = ResultCode.Split('-');
                            LoadingIndicator.Instance.Show(this.Activity);

                            UpdateAttendanceModel objUpdateAttendance = new UpdateAttendanceModel()
                            {
                                MeetingID = Convert.ToInt32(_code[0]),
                                Attendance = "P",
                                UserID = Settings.User.Id,
                                Latitude = location != null ? location.Latitude : 0,
                                Longitude = location != null ? location.Longitude : 0
                            };

                            using (var objService = new AttendanceService())
                            {
                                var _result = await objService.UpdateAttendance(objUpdateAttendance);

                                if (_result != null)
                                {
                                    if (_result.Status == StatusType.Success)
                                    {                                       
                                        // A true result switches to the success panel and shows
                                        // the refresh item; false means the server already had
                                        // this attendance, and only a toast is shown.
                                        attended = (bool)_result.Result;
                                        if (attended)
                                        {
                                            lnrEmptyView.Visibility = ViewStates.Gone;
                                            rltFrame.Visibility = ViewStates.Visible;
                                            surfaceView.Visibility = ViewStates.Gone;
                                            lnrRedLine.Visibility = ViewStates.Gone;
                                            lnrAttendanceSucessfully.Visibility = ViewStates.Visible;

                                            ((MainActivity)this.Activity).refreshQrItem.SetVisible(true);

                                        }
                                        else
                                        {
                                            Utils.CustomToast(this.Activity, this.Resources.GetString(Resource.String.attendance_already_registered));
                                        }
                                    }
                                    else
                                    {
                                        // A failed update shows an alert whose OK button runs
                                        // HideScannerClicked, replacing the scanner frame with the
                                        // empty view.
                                        Utils.ShowAlert(this.Activity, string.Empty, this.Resources.GetString(Resource.String.attendance_not_registered),
                                            this.Resources.GetString(Resource.String.kOk),
                                                                        (HideScannerClicked), _result.ErrorMessage);
                                    }
                                }
                            }

                            // Reached after any service outcome, including a null result, so the
                            // indicator shown above is closed.
                            LoadingIndicator.Instance.Dismiss();
                        }
                        else
                        {
                            Utils.CustomToast(this.Activity, this.Resources.GetString(Resource.String.attendance_not_registered));
                        }
                    }
                    catch (Exception ex)
                    {
                        Utils.CustomToast(this.Activity, this.Resources.GetString(Resource.String.attendance_not_registered));
                        Utility.LogException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers failures while posting to the UI thread, not those inside the lambda. It
                // restores the success panel if the last update succeeded and the scanner
                // otherwise.
                if (attended)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    rltFrame.Visibility = ViewStates.Visible;
                    surfaceView.Visibility = ViewStates.Gone;
                    lnrRedLine.Visibility = ViewStates.Gone;
                    lnrAttendanceSucessfully.Visibility = ViewStates.Visible;

                    ((MainActivity)this.Activity).refreshQrItem.SetVisible(true);

                }
                else
                {
                    rltFrame.Visibility = ViewStates.Visible;
                    surfaceView.Visibility = ViewStates.Visible;
                    lnrRedLine.Visibility = ViewStates.Visible;
                    lnrAttendanceSucessfully.Visibility = ViewStates.Gone;
                }
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Puts the screen back into scanning mode, the reverse of the success branch. Making
        /// surfaceView visible again lets its surface be recreated, and SurfaceCreated then
        /// restarts the camera.
        /// </summary>
        public void Refreshview()
        {
            try
            {
                lnrEmptyView.Visibility = ViewStates.Gone;
                rltFrame.Visibility = ViewStates.Visible;
                surfaceView.Visibility = ViewStates.Visible;
                lnrRedLine.Visibility = ViewStates.Visible;
                lnrAttendanceSucessfully.Visibility = ViewStates.Gone;

                ((MainActivity)this.Activity).refreshQrItem.SetVisible(false);

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Alert callback for a failed update: a true argument hides the scanner and shows the
        /// empty view.
        /// </summary>
        private void HideScannerClicked(bool obj)
        {
            if (obj == true)
            {
                rltFrame.Visibility = ViewStates.Gone;
                lnrEmptyView.Visibility = ViewStates.Visible;
            }
        }

        #endregion

        #region SurfaceHolder

        /// <summary>
        /// Starts the preview on the view's own holder; cameraSource must already have been built
        /// by CheckMeeting, which is what registers these callbacks.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height)
        {
            cameraSource.Start(surfaceView.Holder);
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                cameraSource.Start(surfaceView.Holder);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The preview stops whenever the surface goes away, for example when surfaceView is set to
        /// Gone after a successful scan.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            try
            {
                cameraSource.Stop();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion

        #region DetectorProcessor
        /// <summary>
        /// Runs on the detector's thread for each processed frame, and an empty item array means no
        /// code was seen. Otherwise it vibrates for 400 ms and hands the first code's raw value to
        /// HandleScanResult. While the camera runs, every frame that still contains a code repeats
        /// the vibration and the call.
        /// </summary>
        void Android.Gms.Vision.Detector.IProcessor.ReceiveDetections(Android.Gms.Vision.Detector.Detections detections)
        {
            try
            {
                var sparseArrayQrCodes = detections.DetectedItems;
                if (sparseArrayQrCodes.Size() != 0)//Size == 0 mean no QRCode detected
                {
                    try
                    {
                        Vibrator vibe = (Vibrator)((MainActivity)this.Activity).GetSystemService(Context.VibratorService);
                        vibe.Vibrate(400);

                        var barcode = (Barcode)sparseArrayQrCodes.ValueAt(0);

                        this.HandleScanResult(barcode.RawValue);
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The processor holds nothing of its own to release.
        /// </summary>
        void Android.Gms.Vision.Detector.IProcessor.Release()
        {
        }

        #endregion

        #region GetMyLocation
        /// <summary>
        /// Registers for network-provider fixes with zero minimum time and distance, so every
        /// update reaches OnLocationChanged. Each call registers again and replaces lm.
        /// </summary>
        public void ObtainMyLocation()
        {
            try
            {
                lm = (LocationManager)Context.GetSystemService(Context.LocationService);
                lm.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the fix into the shared location, creating it if needed, and reruns CheckMeeting.
        /// As a result, every network fix queries the service again and, when the meeting is open,
        /// rebuilds the scanner.
        /// </summary>
        public async void OnLocationChanged(Android.Locations.Location _location)
        {
            try
            {
                if (_location != null)
                {
                    if (location == null)
                        location = new Xamarin.Essentials.Location();

                    location.Latitude = _location.Latitude;
                    location.Longitude = _location.Longitude;

                    await CheckMeeting();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The listener interface requires these; provider and status changes are not acted on.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }
        #endregion
    }
}
