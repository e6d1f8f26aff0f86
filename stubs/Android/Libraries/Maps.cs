// Stand-in of Google Maps for Android and its marker clustering: a map keeps its markers and its camera; no tiles
// are drawn. Also Google Play services' availability check, which always finds the services.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => Latitude.ToString("0.######") + "," + Longitude.ToString("0.######");
    }

    public class BitmapDescriptor : Java.Lang.Object { }

    public static class BitmapDescriptorFactory
    {
        public const float HueRed = 0f;
        public const float HueAzure = 210f;
        /// <summary>
        /// Each of these four ignores its argument and returns a blank descriptor, unlike the Maps
        /// SDK, whose descriptor carries the resource, bitmap or hue.
        /// </summary>
        public static BitmapDescriptor FromResource(int id) => new BitmapDescriptor();
        public static BitmapDescriptor FromBitmap(Bitmap bitmap) => new BitmapDescriptor();
        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor();
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor();
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng position; internal string title, snippet; internal BitmapDescriptor icon;
        public MarkerOptions SetPosition(LatLng latlng) { position = latlng; return this; }
        public LatLng Position => position;
        /// <summary>
        /// Draggable, like Anchor below, ignores its argument; in the Maps SDK they set the
        /// marker's draggability and its icon's anchor point.
        /// </summary>
        public MarkerOptions Draggable(bool draggable) => this;
        public MarkerOptions SetTitle(string title) { this.title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { this.snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { this.icon = icon; return this; }
        public MarkerOptions InvokeIcon(BitmapDescriptor icon) => SetIcon(icon);
        public MarkerOptions Anchor(float u, float v) => this;
    }

    public class Marker : Java.Lang.Object
    {
        /// <summary>
        /// The options' icon is not copied, and SetIcon below does nothing, whereas a Maps SDK
        /// marker shows the icon it is given.
        /// </summary>
        internal Marker(MarkerOptions o) { Position = o.position; Title = o.title; Snippet = o.snippet; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public string Id { get; } = Guid.NewGuid().ToString("N");
        public void SetIcon(BitmapDescriptor icon) { }
        public void ShowInfoWindow() { }
        /// <summary>
        /// Only sets the flag; the marker stays in GoogleMap.Markers, unlike the Maps SDK, where
        /// Remove takes it off the map.
        /// </summary>
        public void Remove() => Removed = true;
        internal bool Removed;
    }

    public class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        public class Builder : Java.Lang.Object
        {
            readonly List<LatLng> points = new List<LatLng>();
            public Builder Include(LatLng point) { points.Add(point); return this; }
            public LatLngBounds Build() => new LatLngBounds(new LatLng(points.Min(p => p.Latitude), points.Min(p => p.Longitude)), new LatLng(points.Max(p => p.Latitude), points.Max(p => p.Longitude)));
        }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public LatLng Target { get; set; }
        public float Zoom { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            readonly CameraPosition position = new CameraPosition();
            public Builder() { }
            public Builder Target(LatLng target) { position.Target = target; return this; }
            public Builder Zoom(float zoom) { position.Zoom = zoom; return this; }
            /// <summary>
            /// Bearing and Tilt drop their values, where the Maps SDK's builder stores them in the
            /// position it builds.
            /// </summary>
            public Builder Bearing(float bearing) => this;
            public Builder Tilt(float tilt) => this;
            public CameraPosition Build() => position;
        }
    }
}

namespace Android.Gms.Maps
{
    using global::Android.Gms.Maps.Model;

    public class CameraUpdate : Java.Lang.Object
    {
        internal Func<CameraPosition, CameraPosition> Apply;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition position) => new CameraUpdate { Apply = _ => position };
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate { Apply = p => new CameraPosition.Builder().Target(latLng).Zoom(p.Zoom).Build() };
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate { Apply = _ => new CameraPosition.Builder().Target(latLng).Zoom(zoom).Build() };
        /// <summary>
        /// Only re-centres on the bounds and keeps the current zoom, ignoring padding; the Maps SDK
        /// instead picks the zoom that fits the bounds inside the padded map.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate { Apply = p => new CameraPosition.Builder().Target(bounds.Center).Zoom(p.Zoom).Build() };
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate { Apply = p => new CameraPosition.Builder().Target(p.Target).Zoom(zoom).Build() };
    }

    public static class MapsInitializer
    {
        public static int Initialize(Context context) => 0;
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; }
        public bool CompassEnabled { get; set; }
        public bool MapToolbarEnabled { get; set; }
        public void SetAllGesturesEnabled(bool enabled) { }
    }

    public interface IOnMapReadyCallback { void OnMapReady(GoogleMap googleMap); }

    /// <summary>A map: its markers and camera, which the device prints.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        public readonly List<Marker> Markers = new List<Marker>();
        IOnMarkerClickListener markerClickListener;
        IOnCameraIdleListener cameraIdleListener;

        public UiSettings UiSettings { get; } = new UiSettings();
        public bool MyLocationEnabled { get; set; }
        public int MapType { get; set; } = MapTypeNormal;
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition.Builder().Target(new LatLng(0, 0)).Zoom(2).Build();
        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public Marker AddMarker(MarkerOptions options) { var m = new Marker(options); Markers.Add(m); return m; }
        public void Clear() => Markers.Clear();
        /// <summary>
        /// The camera moves at once and the idle listener runs before MoveCamera returns, whereas
        /// the Maps SDK reports idle later, once the camera has stopped.
        /// </summary>
        public void MoveCamera(CameraUpdate update) { CameraPosition = update.Apply(CameraPosition); cameraIdleListener?.OnCameraIdle(); }
        /// <summary>
        /// Jumps at once, as MoveCamera does, with no animation.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => markerClickListener = listener;
        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) => cameraIdleListener = listener;
        /// <summary>
        /// Both of these listeners are dropped, so info-window and my-location-button taps never
        /// reach the app, unlike the Maps SDK.
        /// </summary>
        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) { }
        public void SetOnMyLocationButtonClickListener(IOnMyLocationButtonClickListener listener) { }

        /// <summary>The device tapped a marker.</summary>
        public bool ClickMarker(Marker marker)
        {
            if (MarkerClick != null) { var args = new MarkerClickEventArgs(true, marker); MarkerClick(this, args); return args.Handled; }
            return markerClickListener?.OnMarkerClick(marker) ?? false;
        }

        public interface IOnMarkerClickListener { bool OnMarkerClick(Marker marker); }
        public interface IOnCameraIdleListener { void OnCameraIdle(); }
        public interface IOnInfoWindowClickListener { void OnInfoWindowClick(Marker marker); }
        public interface IOnMyLocationButtonClickListener { bool OnMyLocationButtonClick(); }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }
    }

    /// <summary>A layout's map fragment: GetMapAsync hands its map to the callback.</summary>
    public class MapFragment : Java.Lang.Object
    {
        public GoogleMap Map { get; } = new GoogleMap();
        public void GetMapAsync(IOnMapReadyCallback callback) => Android.Host.Platform.Post(() => callback.OnMapReady(Map));
    }

    /// <summary>The map's view: GetMapAsync hands its map to the callback.</summary>
    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context) { }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GoogleMap Map { get; } = new GoogleMap();
        public void GetMapAsync(IOnMapReadyCallback callback) => Android.Host.Platform.Post(() => callback.OnMapReady(Map));
        public void OnCreate(Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnDestroy() { }
        public void OnLowMemory() { }
        public void OnSaveInstanceState(Bundle outState) { }
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    public class GooglePlayServicesNotAvailableException : Java.Lang.Exception { }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        public bool IsUserResolvableError(int errorCode) => false;
    }
}

namespace Com.Google.Maps.Android.Clustering
{
    using global::Android.Gms.Maps;
    using global::Android.Gms.Maps.Model;

    public interface IClusterItem
    {
        LatLng Position { get; }
        string Title { get; }
        string Snippet { get; }
    }

    public interface ICluster
    {
        LatLng Position { get; }
    }

    /// <summary>Where the cluster manager keeps its items. The app names it from this namespace (the library has it in
    /// Clustering.Algo).</summary>
    public interface IAlgorithm
    {
        System.Collections.IList Items { get; }
    }

    public class NonHierarchicalDistanceBasedAlgorithm : Java.Lang.Object, IAlgorithm
    {
        public System.Collections.IList Items { get; } = new List<IClusterItem>();
    }

    /// <summary>Markers grouped by the clustering library; here each item is its own marker, so no cluster forms and a
    /// tap on an item's marker goes to the item-click listener.</summary>
    public class ClusterManager : Java.Lang.Object, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMarkerClickListener
    {
        readonly GoogleMap map;
        readonly Dictionary<Marker, IClusterItem> itemMarkers = new Dictionary<Marker, IClusterItem>();
        IOnClusterItemClickListener itemClickListener;
        public ClusterManager(Context context, GoogleMap map) { this.map = map; }
        public IAlgorithm Algorithm { get; private set; } = new NonHierarchicalDistanceBasedAlgorithm();
        public View.DefaultClusterRenderer Renderer { get; set; }
        public void AddItem(IClusterItem item) { Algorithm.Items.Add(item); itemMarkers[map.AddMarker(new MarkerOptions().SetPosition(item.Position).SetTitle(item.Title).SetSnippet(item.Snippet))] = item; }
        public void AddItems(IEnumerable<IClusterItem> items) { foreach (var i in items) AddItem(i); }
        /// <summary>
        /// map.Clear removes every marker on the map, including any not made from items, whereas
        /// the library's ClearItems drops only the cluster items.
        /// </summary>
        public void ClearItems() { Algorithm.Items.Clear(); itemMarkers.Clear(); map.Clear(); }
        public Marker AddMarker(MarkerOptions options) => map.AddMarker(options);
        /// <summary>The new algorithm takes over the items, as in the library.</summary>
        public void SetAlgorithm(IAlgorithm algorithm) { foreach (var i in Algorithm.Items) algorithm.Items.Add(i); Algorithm = algorithm; }
        /// <summary>No cluster forms here, so this listener is never called.</summary>
        public void SetOnClusterClickListener(IOnClusterClickListener listener) { }
        public void SetOnClusterItemClickListener(IOnClusterItemClickListener listener) => itemClickListener = listener;
        public void Cluster() { }
        public void OnCameraIdle() { }
        public bool OnMarkerClick(Marker marker) => itemMarkers.TryGetValue(marker, out var item) && itemClickListener != null && itemClickListener.OnClusterItemClick(item);

        public interface IOnClusterClickListener { bool OnClusterClick(ICluster cluster); }
        public interface IOnClusterItemClickListener { bool OnClusterItemClick(IClusterItem item); }
    }
}

namespace Com.Google.Maps.Android.Clustering.View
{
    using global::Android.Gms.Maps;

    /// <summary>Draws the cluster manager's markers; the map stand-in draws none, so it has nothing to do here.</summary>
    public class DefaultClusterRenderer : Java.Lang.Object
    {
        public DefaultClusterRenderer(Context context, GoogleMap map, ClusterManager clusterManager) { }
    }
}

namespace Android.Gms.Vision
{
    /// <summary>Stand-in of the camera and its barcode detector: what the camera reads is the device's scan command.</summary>
    public abstract class Detector : Java.Lang.Object
    {
        IProcessor processor;
        public void SetProcessor(IProcessor processor) => this.processor = processor;
        /// <summary>
        /// Always true, where the Vision library reports false until its detector dependencies have
        /// been downloaded.
        /// </summary>
        public bool IsOperational => true;
        public void Release() { }
        internal void Receive(Java.Lang.Object item) => processor?.ReceiveDetections(new Detections(item));

        public interface IProcessor
        {
            void ReceiveDetections(Detections detections);
            void Release();
        }

        public class Detections : Java.Lang.Object
        {
            public Detections(Java.Lang.Object item) { DetectedItems = new Android.Util.SparseArray(); DetectedItems.Put(0, item); }
            public Android.Util.SparseArray DetectedItems { get; }
        }
    }

    public class CameraSource : Java.Lang.Object
    {
        readonly Detector detector;
        CameraSource(Detector detector) { this.detector = detector; }
        public void Start(Android.Views.ISurfaceHolder holder)
        {
            Android.Host.Platform.Scanner = text => detector.Receive(new Barcodes.Barcode { RawValue = text, DisplayValue = text });
        }
        public void Stop() => Android.Host.Platform.Scanner = null;
        public void Release() => Stop();

        public class Builder : Java.Lang.Object
        {
            readonly Detector detector;
            public Builder(Context context, Detector detector) { this.detector = detector; }
            public Builder SetRequestedPreviewSize(int width, int height) => this;
            public Builder SetAutoFocusEnabled(bool enabled) => this;
            public Builder SetRequestedFps(float fps) => this;
            public CameraSource Build() => new CameraSource(detector);
        }
    }
}

namespace Android.Gms.Vision.Barcodes
{
    public class Barcode : Java.Lang.Object
    {
        public const int QrCode = 256;
        public string RawValue { get; set; }
        public string DisplayValue { get; set; }
    }

    public class BarcodeFormat
    {
        public const int QrCode = 256;
    }

    public class BarcodeDetector : Android.Gms.Vision.Detector
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            /// <summary>
            /// The formats are ignored: whatever text the scan command gives is reported, unlike
            /// the Vision detector, which only returns barcodes of the requested formats.
            /// </summary>
            public Builder SetBarcodeFormats(int formats) => this;
            public BarcodeDetector Build() => new BarcodeDetector();
        }
    }
}

namespace Android.Util
{
    public class SparseArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, Java.Lang.Object> items = new SortedDictionary<int, Java.Lang.Object>();
        public void Put(int key, Java.Lang.Object value) => items[key] = value;
        public int Size() => items.Count;
        public Java.Lang.Object ValueAt(int index) => items.Values.ElementAt(index);
        public int KeyAt(int index) => items.Keys.ElementAt(index);
        public Java.Lang.Object Get(int key) => items.TryGetValue(key, out var v) ? v : null;
    }
}
