/*
 * Shows a Google map of the schools and campuses held in ApplicationData, with markers grouped by
 * the maps utility ClusterManager and a bottom sheet that the map and image handlers hide. After
 * OnViewCreated requests the map, OnMapReady stores it and addSchool builds the NearBy list and a
 * marker per place; ViewCluster then sets up clustering, its click listeners and its renderer.
 * Tapping a marker or its info window looks up the NearBy item whose Name equals the marker title,
 * then opens ApplicationDataFragment with that item's Url over the content frame. Three image
 * buttons reset the camera while the sheet is visible. LinearFixed interpolates map positions, and
 * NearBy holds one place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Runtime;
using CalleZo.Droid;
using Android.Support.V4.View;
using Java.Lang;
using Android.Gms.Common;
using Java.Util;
using System.Linq.Expressions;
using Android.Text;
using static Android.Gms.Maps.GoogleMap;
using Exception = System.Exception;
using Com.Google.Maps.Android.Clustering;
using Android.Gms.Location;
using Com.Google.Maps;
using Square.Picasso;
using Com.Google.Maps.Android;

namespace CalleZo.Droid
{
    public class NearByFragment : BaseFragment, IOnMapReadyCallback, ActivityCompat.IOnRequestPermissionsResultCallback, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnInfoWindowClickListener
    {
        Android.Gms.Maps.MapFragment mapfragment;
        GoogleMap map;
        Marker marker;
        BottomSheetBehavior bottomSheetBehavior;
        CoordinatorLayout ncvBottom;
        /// <summary>
        /// Places currently on the map. Marker and info-window taps find their item here by
        /// matching Name against the marker title.
        /// </summary>
        List<NearBy> items = new List<NearBy>();
        ImageView imgSfcampus, imgOpsharefocus, imgOpimpactshare;
        bool IsAnimated;
        ClusterManager clusterManager;
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.nearby, null);
            // Found through the activity's FragmentManager rather than this fragment's child
            // manager, so the activity must already know a map fragment with this id. If it is
            // null, the GetMapAsync call in OnViewCreated throws and the error is logged.
            mapfragment = Activity.FragmentManager.FindFragmentById<Android.Gms.Maps.MapFragment>(Resource.Id.mapmarker);
            imgSfcampus = view.FindViewById<ImageView>(Resource.Id.imgsfcampus);
            imgOpsharefocus = view.FindViewById<ImageView>(Resource.Id.imgopsahrefocus);
            imgOpimpactshare = view.FindViewById<ImageView>(Resource.Id.imgimpactshare);
            ncvBottom = view.FindViewById<CoordinatorLayout>(Resource.Id.ncvBottom);
            return view;
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                // The map arrives later in OnMapReady. Until then map is null, which is why all
                // marker work starts there.
                mapfragment.GetMapAsync(this);
                // BottomSheetBehavior.From throws unless ncvBottom sits in a CoordinatorLayout
                // with a bottom-sheet behavior; that failure is only logged.
                bottomSheetBehavior = BottomSheetBehavior.From(ncvBottom);

                Utils.notifyventionAnalytics("Near By", this.ToString(), "Near By Page Click");
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {

                map = googleMap;
                addSchool();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void Map_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            try
            {
                NearBy data;

                // Markers are matched to data by title, which is the name with "&#39" replaced;
                // SingleOrDefault throws on two items with the same name and yields null when none
                // match, and the null Url access then lands in the catch.
                data = items.Where(x => x.Name == e.Marker.Title).SingleOrDefault();

                // The fragment is added rather than replaced and put on the back stack, so the map
                // stays underneath and Back returns to it.
                ApplicationDataFragment fragment = new ApplicationDataFragment(data.Url);
                var trans = Activity.SupportFragmentManager.BeginTransaction();
                trans.Add(Resource.Id.content_frame, fragment);
                trans.AddToBackStack(null);
                trans.Commit();

                // Handled = true consumes the tap, so the map does not also run its default marker
                // behavior.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void addSchool()
        {
            try
            {
                clusterManager = new ClusterManager(Activity, map);


                LatLng latling;
                // The starting camera target at zoom 9; the three image handlers reuse the same
                // values as their reset view.
                latling = new LatLng(27.9946243, -82.486301);

                CameraPosition cameraPosition = new CameraPosition.Builder()
                         .Target(latling)
                         .Zoom(9)
                         .Build();
                CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                map.MoveCamera(cameraUpdate);
                MarkerOptions markerOption;



                // Rebuilt from scratch on each call.
                items = new List<NearBy>();
                if (ApplicationData._objSchool.ListData != null)
                {

                    // Schools come first, sorted by name. Each name has "&#39" replaced with an
                    // apostrophe so that it equals the marker title set below.
                    foreach (School school in ApplicationData._objSchool.ListData.OrderBy(x => x.Name).ToList())
                    {
                        markerOption = new MarkerOptions();
                        NearBy nearby = new NearBy()
                        {
                            Name = school.Name.Replace("&#39", "'"),
                            Url = school.Url,
                            Chapter = school.Chapter,
                            Location = school.Address,
                            Latitude = (double)school.Latitude,
                            Longitude = (double)school.Longitude,
                        };
                        items.Add(nearby);
                        latling = new LatLng(school.Latitude, school.Longitude);
                        markerOption.SetPosition(latling);
                        markerOption.SetTitle(nearby.Name);
                        markerOption.SetSnippet(school.Address);
                        markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pbnschoolmarker));
                        var marker = clusterManager.AddMarker(markerOption);
                        // Schools get an empty phone number; campuses leave it unset.
                        nearby.PhoneNumber = "";
                    }
                }
                if (ApplicationData._objCamp != null)
                {
                    // Campuses are added after schools and skipped when any item already has the
                    // same cleaned name, so on a clash the earlier entry and its marker stay.
                    foreach (Campus camp in ApplicationData._objCamp.ListData.OrderBy(x => x.Name).ToList())
                    {
                        markerOption = new MarkerOptions();
                        NearBy nearby = new NearBy()
                        {
                            Name = camp.Name.Replace("&#39","'"),
                            Url = camp.Url,
                            Chapter = camp.Chapter,

                            Location = camp.Address,
                            Latitude = (double)camp.Latitude,
                            Longitude = (double)camp.Longitude,
                        };
                        if (!items.Where(x => x.Name == camp.Name.Replace("&#39", "'")).Any())
                        {
                            items.Add(nearby);
                            // The icon is chosen from the lower-cased name, and the first match
                            // wins. A name containing both "sharefocus" and "respectlife" gets the
                            // pbndeepsharefocus icon; a name containing neither gets pbndepcampus.
                            if (camp.Name.ToLower().Contains("sharefocus"))
                            {
                                markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pbndeepsharefocus));
                            }
                            else if (camp.Name.ToLower().Contains("respectlife"))
                            {
                                markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pbndeeprespctlife));
                            }
                            else
                            {
                                markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pbndepcampus));
                            }
                            latling = new LatLng(camp.Latitude, camp.Longitude);
                            markerOption.SetPosition(latling);
                            markerOption.SetTitle(nearby.Name);
                            var marker = clusterManager.AddMarker(markerOption);
                        }
                    }
                }
                // Clustering is configured only after every marker above has been created.
                ViewCluster();
                // The bottom sheet starts hidden, and the image handlers below do nothing unless
                // it is visible.
                ncvBottom.Visibility = ViewStates.Gone;
                // The handlers are attached only once the map exists, because each of them moves
                // its camera.
                imgSfcampus.Click += ImgSfcampus_Click;
                imgOpimpactshare.Click += ImgOpimpactshare_Click;
                imgOpsharefocus.Click += ImgOpsharefocus_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        void ViewCluster()
        {
            try
            {
               
                    // Configures a ClusterManager with non-hierarchical distance-based clustering,
                    // cluster and item click listeners, and a custom renderer.
                    clusterManager = new ClusterManager(Activity, map);
                    Java.Util.Collections.Sort(clusterManager.Algorithm.Items, new ClusterSort());
                    clusterManager.SetAlgorithm(new NonHierarchicalDistanceBasedAlgorithm());
                    clusterManager.SetOnClusterClickListener(new MyOnClusterClickListner(Activity,clusterManager, map));
                    clusterManager.SetOnClusterItemClickListener(new CustomClusterClick(Context,map,items,Activity));
                    clusterManager.Renderer = new MyClusterManager(Context,map, clusterManager);
                    // As the camera-idle listener, the manager re-clusters whenever the camera
                    // stops; as the marker-click listener, it routes marker taps to its cluster
                    // and item listeners.
                    map.SetOnCameraIdleListener(clusterManager);
                    map.SetOnMarkerClickListener(clusterManager);
               

            }
            catch(Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void ImgOpimpactshare_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts only while the bottom sheet is showing: it hides the sheet, returns the
                // camera to the start view at zoom 9 and makes all three images fully opaque
                // again.
                if (ncvBottom.Visibility == ViewStates.Visible)
                {
                    IsAnimated = true;
                    ncvBottom.Visibility = ViewStates.Gone;

                    LatLng latling;

                    latling = new LatLng(27.9946243, -82.486301);

                    CameraPosition cameraPosition = new CameraPosition.Builder()
                             .Target(latling)
                             .Zoom(9)
                             .Build();
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    map.MoveCamera(cameraUpdate);

                    imgSfcampus.Alpha = 1;
                    imgOpimpactshare.Alpha = 1;
                    imgOpsharefocus.Alpha = 1;

                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void ImgOpsharefocus_Click(object sender, EventArgs e)
        {
            try
            {
                // Same reset as ImgOpimpactshare_Click, and also only while the sheet is visible.
                if (ncvBottom.Visibility == ViewStates.Visible)
                {
                    IsAnimated = true;
                    ncvBottom.Visibility = ViewStates.Gone;

                    LatLng latling;

                    latling = new LatLng(27.9946243, -82.486301);

                    CameraPosition cameraPosition = new CameraPosition.Builder()
                             .Target(latling)
                             .Zoom(9)
                             .Build();
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    map.MoveCamera(cameraUpdate);

                    imgSfcampus.Alpha = 1;
                    imgOpimpactshare.Alpha = 1;
                    imgOpsharefocus.Alpha = 1;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void ImgSfcampus_Click(object sender, EventArgs e)
        {
            try
            {
                // Same reset as the other two image handlers.
                if (ncvBottom.Visibility == ViewStates.Visible)
                {
                    IsAnimated = true;
                    ncvBottom.Visibility = ViewStates.Gone;

                    LatLng latling;

                    latling = new LatLng(27.9946243, -82.486301);

                    CameraPosition cameraPosition = new CameraPosition.Builder()
                             .Target(latling)
                             .Zoom(9)
                             .Build();
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    map.MoveCamera(cameraUpdate);

                    imgSfcampus.Alpha = 1;
                    imgOpimpactshare.Alpha = 1;
                    imgOpsharefocus.Alpha = 1;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public bool OnMarkerClick(Marker marker)
        {
            try
            {
                   
                    // Centres on the tapped marker at zoom 15, a closer view than the start view's
                    // 9.
                    LatLng sourceLoc = new LatLng(marker.Position.Latitude, marker.Position.Longitude);

                    CameraPosition cameraPosition = new CameraPosition.Builder()
                        .Target(sourceLoc)
                        .Zoom(15)
                        .Build();
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                    map.MoveCamera(cameraUpdate);
                    // Subscribes Map_MarkerClick to the map's marker-click event; that handler
                    // opens the detail page for the tapped marker.
                    map.MarkerClick += Map_MarkerClick;
                ncvBottom.Visibility = ViewStates.Gone;
               
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            IsAnimated = true;
            // Returning false keeps the map's default marker handling, which moves the camera and
            // shows the info window, after this method's own camera move.
            return false;
        }

        public bool OnMyLocationButtonClick()
        {
            try
            {
                LatLng latling;
                // A fixed target at zoom 2, a far wider view than the markers' start view.
                latling = new LatLng(21.1455035, 79.086268);

                CameraPosition cameraPosition = new CameraPosition.Builder()
                    .Target(latling)
                    .Zoom(2)
                    .Build();
                CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
                map.MoveCamera(cameraUpdate);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            // Returning false lets the map's default my-location behavior run after this move.
            return false;
        }

        public void OnInfoWindowClick(Marker marker)
        {
            try
            {
                NearBy data;
                // Uses the same title lookup as Map_MarkerClick. No match gives a null item, and
                // duplicate names make SingleOrDefault throw; both end in the catch.
                data = items.Where(x => x.Name == marker.Title).SingleOrDefault();
                ApplicationDataFragment fragment = new ApplicationDataFragment(data.Url);
                var trans = Activity.SupportFragmentManager.BeginTransaction();
                trans.Add(Resource.Id.content_frame, fragment);
                trans.AddToBackStack(null);
                trans.Commit();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Interpolates between two positions, taking the shorter way around in longitude. Example:
    /// going from 170 to -170, the delta -340 is larger than 180 in size, so 360 is added to give
    /// 20. At fraction 0.5 the longitude is then 170 + 10 = 180 rather than 0. Latitude is
    /// interpolated linearly with no wrap.
    /// </summary>
    public class LinearFixed : LatLngInterpolator
    {
        public LatLng interpolate(float fraction, LatLng a, LatLng b)
        {
            var lat = (b.Latitude - a.Latitude) * fraction + a.Latitude;
            var lngDelta = b.Longitude - a.Longitude;
            if (Java.Lang.Math.Abs(lngDelta) > 180)
            {
                lngDelta -= Java.Lang.Math.Signum(lngDelta) * 360;
            }
            var lng = lngDelta * fraction + a.Longitude;
            return new LatLng(lat, lng);
        }
    }

    /// <summary>
    /// One mapped place. Name also serves as the key that marker titles are matched against.
    /// </summary>
    public class NearBy
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Chapter { get; set; }
        public string PhoneNumber { get; set; }
        public string Location { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
