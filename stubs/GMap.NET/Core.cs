// Replacement for GMap.NET (core and map providers): only the members ShapeFileConverter calls.
// No tile server can be reached here, so a provider is a named stand-in and fetches no tiles.
namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng) : this()
        {
            Lat = lat;
            Lng = lng;
        }
        public double Lat { get; set; }
        public double Lng { get; set; }
    }
    public enum MouseWheelZoomType
    {
        MousePositionAndCenter
    }
    public enum AccessMode
    {
        ServerOnly
    }
    public class GMaps
    {
        public static readonly GMaps Instance = new GMaps();
        /// <summary>
        /// Mode is only stored in this stub. In GMap.NET, ServerOnly makes the map read tiles from
        /// the server and never from its cache.
        /// </summary>
        public AccessMode Mode { get; set; }
    }
}
namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        protected GMapProvider(string name)
        {
            Name = name;
        }
        public string Name { get; private set; }
    }
    public class GoogleSatelliteMapProvider : GMapProvider
    {
        public static readonly GoogleSatelliteMapProvider Instance = new GoogleSatelliteMapProvider();
        GoogleSatelliteMapProvider() : base("GoogleSatelliteMap") { }
    }
    public class GoogleMapProvider : GMapProvider
    {
        public static readonly GoogleMapProvider Instance = new GoogleMapProvider();
        GoogleMapProvider() : base("GoogleMap") { }
    }
    public class BingMapProvider : GMapProvider
    {
        public static readonly BingMapProvider Instance = new BingMapProvider();
        BingMapProvider() : base("BingMap") { }
    }
    public class WikiMapiaMapProvider : GMapProvider
    {
        public static readonly WikiMapiaMapProvider Instance = new WikiMapiaMapProvider();
        WikiMapiaMapProvider() : base("WikiMapiaMap") { }
    }
    public class OpenCycleMapProvider : GMapProvider
    {
        public static readonly OpenCycleMapProvider Instance = new OpenCycleMapProvider();
        OpenCycleMapProvider() : base("OpenCycleMap") { }
    }
    public class OpenStreetMapProvider : GMapProvider
    {
        public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider();
        OpenStreetMapProvider() : base("OpenStreetMap") { }
    }
}
