/*
 * Shows nearby places on a Google map around the device's location, and lets the user open a
 * place's details, dial it, or get directions to it. On resume the fragment checks fine-location
 * permission and reads the location through LocationHelper. When both coordinates are nonzero and
 * differ from the last ones, GetLocations asks UserService for nearby results, fills Pins from
 * each result's first address and redraws the markers in UpdateLocations. The map can become ready
 * before or after the data arrives: UpdateLocations returns early until OnMapReady has stored
 * googleMap, and both paths call it. Tapping a marker opens a bottom sheet for the matching
 * result, and network location updates through ILocationListener can also trigger a refetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Support.Design.Widget;
using Android.Widget;
using CalleZo.Models;
using Xamarin.Essentials;
using Android.OS;
using Android.Support.V4.Content;
using Plugin.Permissions;
using Android.Views;
using Android.Views.Animations;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Gms.Common;

namespace CalleZo.Droid
{
    /// <summary>
    /// Acts as its own map-ready callback, marker-click listener and location listener, so all map
    /// and location events land on this instance and share its fields.
    /// </summary>
    public class NearByGPSFragment : BaseFragment, IOnMapReadyCallback, GoogleMap.IOnMarkerClickListener, ILocationListener
    {
        #region DataMembers         
        MapView mapView;
        GoogleMap googleMap;
        /// <summary>
        /// Rebuilt on each successful fetch with the first address of every result, in result
        /// order, so Pins[i] belongs to locationsList[i].
        /// </summary>
        List<LocationByAddress> Pins = new List<LocationByAddress>();
        /// <summary>
        /// Counts delayed camera attempts in PostDelayInitMap; it is never reset, so the limit of
        /// four applies across the fragment's lifetime.
        /// </summary>
        private int initTry;
        private GoogleMap GMap;
        private BottomSheetDialog mBottomSheetDialog;
        /// <summary>
        /// Coarse and fine location are requested together under RequestLocationId, and
        /// OnRequestPermissionsResult matches on that code.
        /// </summary>
        private readonly string[] PermissionsStorage = { Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessFineLocation };
        const int RequestLocationId = 1000;
        /// <summary>
        /// location stays null until LocationHelper returns a fix, while previousLocation starts as
        /// a new Location whose coordinates are the default 0, so the first nonzero fix always
        /// differs from it.
        /// </summary>
        private Xamarin.Essentials.Location location,previousLocation = new Xamarin.Essentials.Location();
        /// <summary>
        /// The result shown in the bottom sheet, kept so a navigation started after a permission
        /// prompt still knows its destination.
        /// </summary>
        LocationByNearByModel objNearby; 
        List<LocationByNearByModel> locationsList;
        /// <summary>
        /// Set only when the startup path requests permission; OnRequestPermissionsResult reads it
        /// to choose between loading places and starting navigation.
        /// </summary>
        bool IsStarting;
        private Animation aniSlide;
        LocationManager lm;
        LinearLayout lnrLoader;
        /// <summary>
        /// The marker last tapped; its enlarged icon is shrunk back when the bottom sheet closes.
        /// </summary>
        Marker _marker;
        #endregion 

        public NearByGPSFragment()
        {
            // Required empty public constructor
        }

        #region Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates with a null parent, so layout parameters from the container are not applied to
        /// the root view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View mView = LayoutInflater.From(Activity).Inflate(Resource.Layout.fragment_nearby_google, null);
            return mView;
        }
        /// <summary>
        /// The loader is shown and the map hidden until the first fetch result arrives in
        /// GetLocations. MapView needs OnCreate forwarded before GetMapAsync, which later calls
        /// OnMapReady on this instance.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {   
                base.OnViewCreated(view, savedInstanceState);
                mapView = view.FindViewById<MapView>(Resource.Id.mapView);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrLoader.Visibility = ViewStates.Visible;
                mapView.Visibility = ViewStates.Gone;
                mapView.OnCreate(savedInstanceState);
                mapView.GetMapAsync(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// MapView needs the host's lifecycle forwarded to it. Each resume also rechecks permission
        /// and location, so returning to the screen can reload places if the device has moved.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                mapView.OnResume();
                PermissionGetLocatioDialog();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// Forwards pause to MapView to keep it in step with the fragment's lifecycle.
        /// </summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                mapView.OnPause();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// Forwards destroy to MapView so it can release its map resources along with the fragment.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                mapView.OnDestroy();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Registers this fragment for network-provider updates with a minimum time and distance of
        /// 0, so OnLocationChanged gets every fix the provider delivers. Callers check permission
        /// before this runs.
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
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// Startup path for location. With fine-location permission it reads a fix and may fetch
        /// places; without it, it marks IsStarting and asks for permission, and the rest continues
        /// in OnRequestPermissionsResult. IsnonResume only controls the loading indicator and
        /// defaults to false from OnResume.
        /// </summary>
        private async void PermissionGetLocatioDialog(bool IsnonResume = false)
        {
            try
            {
                int requestCode = RequestLocationId;

                if ((int)Activity.CheckSelfPermission(Manifest.Permission.AccessFineLocation) ==  (int)Android.Content.PM.Permission.Granted)
                {
                    ObtainMyLocation();
                    if (IsnonResume)
                        LoadingIndicator.Instance.Show(Activity);
                    // The indicator is dismissed after the await and, on failure, in the catch, so
                    // it does not stay on screen when GetLocation throws.
                    location = await LocationHelper.GetLocation();

                    if (IsnonResume)
                        LoadingIndicator.Instance.Dismiss();

                    // A null fix is taken to mean location is unavailable; the alert's button
                    // calls openSetting to open the device location settings.
                    if (location == null)
                    {
                        string title = $"{Plugin.Permissions.Abstractions.Permission.Location} Permission";
                        string message = $"To use the plugin the {Plugin.Permissions.Abstractions.Permission.Location} permission is required.";
                        string btnText = "Settings";
                        Utils.ShowAlert(Activity, title, btnText, string.Empty, openSetting, message);
                        return;
                    }

                    // Places are fetched only when both coordinates are nonzero and both differ
                    // from the previous fix. For example, previous (0,0) and new (18.5, 73.8)
                    // fetches, but a move from (18.5, 73.8) to (18.5, 73.9) does not, because the
                    // latitude is unchanged.
                    if ((location.Latitude != 0 &&
                location.Longitude != 0 &&
                (previousLocation.Latitude != location.Latitude &&
                 previousLocation.Longitude != location.Longitude)))
                    {
                        await GetLocations();
                    }
                    // The last fix is recorded whether or not a fetch happened.
                    previousLocation = location;
                }
                else
                {
                    IsStarting = true;
                    RequestPermissions(PermissionsStorage, RequestLocationId);
                }
            }
            catch (Exception e)
            {
                if (IsnonResume)
                    LoadingIndicator.Instance.Dismiss();
                Utility.LogException(e, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// Handles the answer to either permission request. Only the first grant result, which is
        /// coarse location, is checked. IsStarting separates the startup request, which loads
        /// places, from the navigate request, which opens directions to objNearby.
        /// </summary>
        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                if (requestCode == RequestLocationId)
                {
                    if ((int)grantResults[0] == (int)Android.Content.PM.Permission.Granted)
                    {
                        ObtainMyLocation();
                        location =  await LocationHelper.GetLocation();
                        if (location == null)
                        {
                            string title = $"{Plugin.Permissions.Abstractions.Permission.Location} Permission";
                            string message = $"To use the plugin the {Plugin.Permissions.Abstractions.Permission.Location} permission is required.";
                            string btnText = "Settings";
                            Utils.ShowAlert(Activity, title, btnText, string.Empty, openSetting, message);
                            return;
                        }
                        // The flag is cleared before use so a later navigate request is not taken
                        // for a startup one.
                        if (IsStarting)
                        {
                            IsStarting = false;
                            if ((location.Latitude != 0 &&
                    location.Longitude != 0 &&
                    (previousLocation.Latitude != location.Latitude &&
                     previousLocation.Longitude != location.Longitude)))
                            {
                                await GetLocations();
                            }
                            previousLocation = location;

                        }
                        else
                        {
                            
                            try
                            {
                                // Builds a Google Maps directions link from the current fix to the
                                // first address of the place shown in the bottom sheet, then
                                // closes the sheet.
                                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse($"https://www.google.com/maps/dir/{location?.Latitude},{location?.Longitude}/{objNearby.Address.FirstOrDefault().Latitude},{objNearby.Address.FirstOrDefault().Longitude}/"));
                                Activity.StartActivity(intent);
                                mBottomSheetDialog.Dismiss();
                            }
                            catch (System.Exception e1)
                            {
                                Utility.LogException(e1, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
                            }
                        }
                    }
                    else
                    {
                        // Permission denied: the bottom sheet opened for navigation is closed.
                        mBottomSheetDialog.Dismiss();
                    }
                }
            }catch(System.Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Fetches nearby places for the current location and redraws the map. Nothing happens when
        /// the network is unavailable. The map is revealed once a response, or an exception, comes
        /// back, and GetMapAsync runs again so OnMapReady redraws as well.
        /// </summary>
        public async Task GetLocations()
        {
            try
            {
                if (Utils.IsNetworkAvailable)
                {
                    using (UserService objUploadMedia = new UserService())
                    {
                        // location must be set before this call; every caller reaches it only
                        // after a non-null fix.
                        JResponse response = await objUploadMedia.GetLocationByNearBy(location.Latitude, location.Longitude);

                        lnrLoader.Visibility = ViewStates.Gone;
                        mapView.Visibility = ViewStates.Visible;

                        // Asks for the map again, which results in another OnMapReady call and so
                        // another UpdateLocations besides the one below.
                        mapView.GetMapAsync(this);

                        if (response != null)
                        {
                            if (response.Status == StatusType.Success && response.Result != null)
                            {
                                // The result is serialized back to a string and then deserialized
                                // into the model list.
                                locationsList = response.Result.ToString().Deserialize<List<LocationByNearByModel>>();
                                Pins.Clear();
                                foreach(var item in locationsList)
                                {
                                    // Only each result's first address becomes a pin; a result
                                    // with no addresses adds a null entry.
                                    Pins.Add(item.Address.FirstOrDefault());
                                }
                                UpdateLocations();
                                
                            }
                            else
                            {
                                Utils.CustomToast(Activity, response.ErrorMessage);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                mapView.Visibility = ViewStates.Visible;
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }

        #endregion
        #region Map         
        /// <summary>
        /// Stores the map, turns on the my-location layer and its button while hiding the compass
        /// and toolbar, then draws whatever pins are already loaded.
        /// </summary>
        public void OnMapReady(GoogleMap gmap)
        {
            try
            {
                googleMap =gmap;

                googleMap.MapType = GoogleMap.MapTypeNormal;
                googleMap.UiSettings.CompassEnabled = false;
                googleMap.UiSettings.MapToolbarEnabled = false;
                googleMap.UiSettings.MyLocationButtonEnabled = true;
                googleMap.MyLocationEnabled = true;
                UpdateLocations();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Redraws all markers: it clears the map, adds a tinted marker for each pin with valid
        /// coordinates, animates the camera to fit them all, and adds the current-location marker
        /// last. It returns early if the map is not ready yet or Play Services cannot initialize
        /// the map.
        /// </summary>
        void UpdateLocations()
        {
            try
            {
                if (googleMap == null)
                    return;

                try
                {
                    MapsInitializer.Initialize(Activity);
                }
                catch (GooglePlayServicesNotAvailableException e)
                {
                    Console.WriteLine("Google Play Services not available:" + e?.ToString());
                    return;
                }

                googleMap.Clear();
                var bounds = new LatLngBounds.Builder();
                for (int i = 0; i < Pins.Count; i++)
                {
                    // Pins with a NaN coordinate are skipped and do not widen the bounds.
                    if ((!Double.IsNaN(Pins[i].Latitude)) && !Double.IsNaN(Pins[i].Longitude))
                    {
                        var markerOpt = GetMarkerOptionsForAssignment(Pins[i].Latitude, Pins[i].Longitude);
                        markerOpt.Draggable(true);
                        bounds.Include(markerOpt.Position);
                        googleMap.CameraPosition.Target = markerOpt.Position;
                        var cameraPosition = new CameraPosition.Builder();
                        cameraPosition.Target(new LatLng(Pins[i].Latitude,Pins[i].Longitude));
                        cameraPosition.Zoom(2.0f);

                        CameraPosition camPos = cameraPosition.Build();
                        googleMap.AddMarker(markerOpt);

                    }
                }

                LatLngBounds bound = bounds.Build();
                // Fits the camera to every included pin with 150 pixels of padding on each side.
                CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(bound, 150);
                googleMap.AnimateCamera(cu);


                // Registered after every redraw, so taps on any marker reach OnMarkerClick.
                googleMap.SetOnMarkerClickListener(this);

                SetCurrentLocation();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Adds a marker with the default icon at the device's fix when one exists, which sets it
        /// apart from the tinted place markers.
        /// </summary>
        public void SetCurrentLocation()
        {
            try
            {
                if (location != null)
                {
                    googleMap.MyLocationEnabled = true;
                    var latlng = new LatLng(location.Latitude, location.Longitude);
                    var markerOpt = new MarkerOptions();
                    markerOpt.SetPosition(new LatLng(location.Latitude, location.Longitude));
                    markerOpt.SetIcon(BitmapDescriptorFactory.DefaultMarker());
                    markerOpt.Draggable(true);
                    googleMap.CameraPosition.Target = markerOpt.Position;
                    var cameraPosition = new CameraPosition.Builder();
                    cameraPosition.Target(new LatLng(location.Latitude,location.Longitude));
                    cameraPosition.Zoom(20.0f);

                    CameraPosition camPos = cameraPosition.Build();
                    googleMap.AddMarker(markerOpt);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// Creates the place marker style: the ic_map_marker drawable tinted with the navigation
        /// bar color in Multiply mode, turned into a bitmap and scaled to 100 by 100 pixels. If
        /// drawing fails, the error is logged and the options are returned without that position or
        /// icon.
        /// </summary>
        MarkerOptions GetMarkerOptionsForAssignment(double lat, double longi)
        {
            MarkerOptions markerOpt = new MarkerOptions();
            try
            {
                var vectorDrawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_map_marker);
                vectorDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                var bitmap = Utils.drawableToBitmap(vectorDrawable);
                // 100 pixels is the normal size; a selected marker is drawn at 200 and set back to
                // 100 when its sheet closes.
                var smallMarker = Bitmap.CreateScaledBitmap(bitmap, 100, 100, false);
                var icon = BitmapDescriptorFactory.FromBitmap(smallMarker);
                markerOpt.SetPosition(new LatLng(lat, longi));
                markerOpt.SetIcon(icon);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
            return markerOpt;
        }

        /// <summary>
        /// Retries moving the camera every 250 ms while the MapView still has zero width, because
        /// fitting bounds needs a laid-out map. Trace: initTry goes 1, 2, 3, 4 across callbacks,
        /// and the call made after the fourth returns at once, so there are at most four delayed
        /// checks.
        /// </summary>
        void PostDelayInitMap(LatLngBounds bounds)
        {
            try
            {
                if (initTry == 4)
                    return;

                mapView.PostDelayed(() =>
                {
                    initTry++;
                    if (mapView.Width == 0)
                    {
                        PostDelayInitMap(bounds);
                        return;
                    }
                    googleMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds, 100));
                }, 250);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(), Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Returns the first pin whose latitude and longitude both match the given position, or
        /// null when none does.
        /// </summary>
        private LocationByAddress GetCustomPin(LocationByAddress position)
        {
            try
            {
                foreach (LocationByAddress pin in Pins)
                {
                    if (pin.Latitude == position.Latitude && pin.Longitude == position.Longitude)
                    {
                        return pin;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(), Utility.GetLineNumber());
            }
            return null;
        }
        #endregion  
        /// <summary>
        /// Enlarges the tapped marker, finds its pin by latitude alone, and opens the bottom sheet
        /// for the result with the same AddressId. A marker whose latitude matches no pin, such as
        /// the current-location marker, gets the default icon back. Returning false keeps the map's
        /// default handling, which centers the camera on the marker and shows its info window.
        /// </summary>
        public bool OnMarkerClick(Marker marker)
        {
            try
            {
                _marker = marker;
                var vectorDrawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_map_marker);
                vectorDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                var bitmap = Utils.drawableToBitmap(vectorDrawable);
                var smallMarker = Bitmap.CreateScaledBitmap(bitmap, 200, 200, false);
                var icon = BitmapDescriptorFactory.FromBitmap(smallMarker);
                marker.SetIcon(icon);

                double selectedlat = marker.Position.Latitude;
                // Matching is by latitude only, so two pins on the same latitude resolve to the
                // first one in the list.
                int index = Pins.FindIndex(x => x.Latitude.Equals(selectedlat));

                if (index != -1)
                {
                    LocationByAddress pin = GetCustomPin(Pins[index]);

                    UserDataBottomSheet(locationsList.FirstOrDefault(x => x.Address.FirstOrDefault().AddressId == pin.AddressId));
                }
                else
                {
                    marker.SetIcon(BitmapDescriptorFactory.DefaultMarker());
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(), Utility.GetLineNumber());
            }
            return false;
        }

        /// <summary>
        /// Builds and shows a new bottom sheet for one result, with its name, chapter, formatted
        /// address and photo, plus actions to open the profile, dial, or navigate. Item is also
        /// stored in objNearby for a navigation that waits on a permission prompt.
        /// </summary>
        public void UserDataBottomSheet(LocationByNearByModel Item)
        {
            try
            {
                View view = Activity.LayoutInflater.Inflate(Resource.Layout.bottomsheet_user_data, null);
                mBottomSheetDialog = new BottomSheetDialog(Activity,Resource.Style.BottomSheetDialogStyle);
                mBottomSheetDialog.SetContentView(view);
                mBottomSheetDialog.Show();

                ImageView imgProfile = view.FindViewById<ImageView>(Resource.Id.imgProfile);
                TextView txtName = view.FindViewById<TextView>(Resource.Id.txtName);
                TextView txtChapterName = view.FindViewById<TextView>(Resource.Id.txtChapterName);
                TextView txtAddress = view.FindViewById<TextView>(Resource.Id.txtAddress);
                TextView txtCall = view.FindViewById<TextView>(Resource.Id.txtCall);
                TextView txtNavigate = view.FindViewById<TextView>(Resource.Id.txtNavigate);
                RelativeLayout rltNavigate = view.FindViewById<RelativeLayout>(Resource.Id.rltNavigate);
                RelativeLayout rltCall = view.FindViewById<RelativeLayout>(Resource.Id.rltCall);
                LinearLayout llMain = view.FindViewById<LinearLayout>(Resource.Id.llMain);


                txtName.Typeface = FontFactory.GetRobotoMedium(Activity);
                txtChapterName.Typeface = FontFactory.GetRobotoRegular(Activity);
                txtAddress.Typeface = FontFactory.GetRobotoRegular(Activity);
                txtCall.Typeface = FontFactory.GetRobotoRegular(Activity);
                txtNavigate.Typeface = FontFactory.GetRobotoRegular(Activity);

                // Removing the handler before adding it makes sure this dialog raises the icon
                // reset only once.
                mBottomSheetDialog.DismissEvent -= MBottomSheetDialog_DismissEvent;
                mBottomSheetDialog.DismissEvent += MBottomSheetDialog_DismissEvent;

                objNearby = Item;
                txtName.Text = Item.Name;
                txtChapterName.Text = Item.ChapterName;
                // Address parts are joined in order. Example: Address1 "12 Main", Address2 "Apt
                // 3", City "Pune", ZipCode 411001 gives "12 Main" then "12 MainApt 3 , " then "12
                // MainApt 3 , Pune , " and finally "12 MainApt 3 , Pune , 411001". A ZipCode of 0
                // is treated as absent.
                var address = Item.Address.FirstOrDefault();
                string fullAddress = string.Empty;
                if (address != null)
                {
                    fullAddress = address.Address1;
                    if (!string.IsNullOrEmpty(address.Address2))
                    {
                        fullAddress = fullAddress + address.Address2 + (!string.IsNullOrEmpty(fullAddress) ? " , " : "");
                    }
                    if (!string.IsNullOrEmpty(address.City))
                    {
                        fullAddress = fullAddress + address.City + (address.ZipCode != 0 ? " , " : "");
                    }
                    if (address.ZipCode != 0)
                    {
                        fullAddress += address.ZipCode;
                    }

                   
                }
                txtAddress.Text = fullAddress;
                // Load Image
                if (!string.IsNullOrEmpty(Item.LocalProfileUrl))
                {
                    // A remote photo is loaded only when a URL is present; otherwise the bundled
                    // profile icon is shown.
                    Utils.SetRemoteImage(imgProfile, Item.LocalProfileUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.icon_profile),
                                         100, 0, 10, 0, Color.White);
                }
                else
                {
                    imgProfile.SetImageResource(Resource.Drawable.icon_profile);

                }
                // Tapping the sheet body opens the business profile activity, keyed by the item's
                // UserId.
                llMain.Click += (sender2, e2) =>
                {
                    try
                    {
                        Intent intent = new Intent(Activity, typeof(BussinesProfileActivity));

                        intent.PutExtra("IsUserId", true);
                        intent.PutExtra("UserId", Item.UserId);
                        Activity.StartActivity(intent);
                        Utils.EnterAnim(Activity);
                        mBottomSheetDialog.Dismiss();
                    }
                    catch (System.Exception ex)
                    {
                        Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
                    }
                };

                // Opens the dialer with the number filled in, using ActionDial, which does not
                // place the call itself.
                rltCall.Click += (sender, e) =>
                {
                    try
                    {
                        Intent intent = new Intent(Intent.ActionDial);
                        intent.SetData(Android.Net.Uri.Parse("tel:" + Item.PhoneNumber));
                        Activity.StartActivity(intent);
                        mBottomSheetDialog.Dismiss();
                    }catch(Exception ex)
                    {
                        Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
                    }
                };

                // Below API 23 Android grants location at install time, so the location is read at
                // once, falling back to Xamarin.Essentials Geolocation when LocationHelper returns
                // null. From API 23 on, PermissionDialog checks or requests permission first.
                rltNavigate.Click += async (sender1, e1) =>
                { 
                    try {
                        if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                        {
                            location = await LocationHelper.GetLocation();
                            if (location == null)
                            {
                                location = await Geolocation.GetLocationAsync();
                            }
                            try
                            {
                                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse($"https://www.google.com/maps/dir/{ location?.Latitude},{ location?.Longitude}/{Item.Address.FirstOrDefault().Latitude},{Item.Address.FirstOrDefault().Longitude}/"));
                                Activity.StartActivity(intent);
                                mBottomSheetDialog.Dismiss();
                            }
                            catch (System.Exception ex)
                            {
                                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
                            }
                        }
                        else
                        {
                            PermissionDialog(false,Item);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
                    }
                };
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Sets the tapped marker back to the normal 100-pixel tinted icon when the sheet closes by
        /// any route.
        /// </summary>
        private void MBottomSheetDialog_DismissEvent(object sender, EventArgs e)
        {
            try
            {
                var vectorDrawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_map_marker);
                vectorDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                var bitmap = Utils.drawableToBitmap(vectorDrawable);
                var smallMarker = Bitmap.CreateScaledBitmap(bitmap, 100, 100, false);
                var icon = BitmapDescriptorFactory.FromBitmap(smallMarker);
                _marker.SetIcon(icon);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(), Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Navigation path: with fine-location permission it reads a fix and opens Google Maps
        /// directions to Item's first address. Without it, it requests permission and leaves
        /// IsStarting false, so OnRequestPermissionsResult treats the answer as a navigate request
        /// and uses objNearby.
        /// </summary>
        private async void PermissionDialog(bool IsnonResume = false,LocationByNearByModel Item =null)
        {
            try
            {
                int requestCode = RequestLocationId;

                if ((int)Activity.CheckSelfPermission(Manifest.Permission.AccessFineLocation) ==  (int)Android.Content.PM.Permission.Granted)
                {
                    if (IsnonResume)
                        LoadingIndicator.Instance.Show(Activity);
                    location = await LocationHelper.GetLocation();

                    if (IsnonResume)
                        LoadingIndicator.Instance.Dismiss();

                    if (location == null)
                    {
                        string title = $"{Plugin.Permissions.Abstractions.Permission.Location} Permission";
                        string message = $"To use the plugin the {Plugin.Permissions.Abstractions.Permission.Location} permission is required.";
                        string btnText = "Settings";
                        Utils.ShowAlert(Activity, title, btnText, string.Empty, openSetting, message);
                        return;
                    }
                    try
                    {
                        // The directions link has the form
                        // /maps/dir/originLat,originLng/destLat,destLng/, with the current fix as
                        // origin.
                        Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse($"https://www.google.com/maps/dir/{location?.Latitude},{location?.Longitude}/{Item.Address.FirstOrDefault().Latitude},{Item.Address.FirstOrDefault().Longitude}/"));
                        Activity.StartActivity(intent);
                        mBottomSheetDialog.Dismiss();
                    }
                    catch (System.Exception ex)
                    {
                        Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
                    }
                }
                else
                {
                    RequestPermissions(PermissionsStorage, RequestLocationId);
                }
            }
            catch (Exception e)
            {
                if (IsnonResume)
                    LoadingIndicator.Instance.Dismiss();
                Utility.LogException(e, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }
        /// <summary>
        /// Callback for the alert's button. Only a true argument opens the system location-source
        /// settings. NewTask is needed because the activity is started from the application context
        /// rather than from an activity.
        /// </summary>
        private void openSetting(bool obj)
        {
            try
            {
                if (obj)
                {
                    Intent _intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                    _intent.AddFlags(ActivityFlags.NewTask);
                    Android.App.Application.Context.StartActivity(_intent);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(), Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// Receives network-provider fixes once ObtainMyLocation has registered. It does nothing
        /// until an earlier LocationHelper call has set location, and it copies only the
        /// coordinates into that object. It applies the same change test as the startup path, but
        /// previousLocation is updated only after a fetch actually ran.
        /// </summary>
        public async void OnLocationChanged(Android.Locations.Location _location)
        {
            try
            {
                if (_location != null && location !=null)
                {
                    location.Latitude = _location.Latitude;
                    location.Longitude = _location.Longitude;

                    if ((location.Latitude != 0 &&
                location.Longitude != 0 &&
                (previousLocation.Latitude != location.Latitude &&
                 previousLocation.Longitude != location.Longitude)))
                    {
                        await GetLocations();
                        previousLocation = location;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetCurrentClassPath(), Utility.GetCurrentMethod(),Utility.GetLineNumber());
            }
        }

        /// <summary>
        /// No action is taken when the provider is turned off; existing markers stay as they are.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
           
        }

        /// <summary>
        /// No action is taken when the provider is turned on; the next fix arrives through
        /// OnLocationChanged.
        /// </summary>
        public void OnProviderEnabled(string provider)
        {
            
        }

        /// <summary>
        /// Required by ILocationListener; status changes are ignored.
        /// </summary>
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
           
        }
    }
}
