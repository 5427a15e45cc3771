// Replacement for GMap.NET (overlays, polygons and markers): only the members ShapeFileConverter
// calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace GMap.NET.WindowsForms
{
    public delegate void PolygonClick(GMapPolygon item, MouseEventArgs e);
    public delegate void PolygonEnter(GMapPolygon item);
    public delegate void PolygonLeave(GMapPolygon item);
    public delegate void MarkerEnter(GMapMarker item);
    public enum HelperLineOptions
    {
        DontShow
    }
    public enum ScaleModes
    {
        Integer
    }
    /// <summary>
    /// An ordered list that reports each added item and redraws the map on every change.
    /// </summary>
    public class MapItemCollection<T> : Collection<T>
    {
        readonly Action<T> fnAdded;
        readonly Action fnChanged;
        public MapItemCollection(Action<T> added, Action changed)
        {
            fnAdded = added;
            fnChanged = changed;
        }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            fnAdded(item);
            fnChanged();
        }
        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            fnAdded(item);
            fnChanged();
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            fnChanged();
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            fnChanged();
        }
    }
    public class GMapOverlay
    {
        bool flVisible = true;
        /// <summary>
        /// This stub drops the id. GMap.NET keeps it as the overlay's Id.
        /// </summary>
        public GMapOverlay(string id)
        {
            Polygons = new MapItemCollection<GMapPolygon>(p => { }, Refresh);
            Markers = new MapItemCollection<GMapMarker>(m => m.Overlay = this, Refresh);
        }
        public GMapControl Control { get; internal set; }
        public MapItemCollection<GMapPolygon> Polygons { get; private set; }
        public MapItemCollection<GMapMarker> Markers { get; private set; }
        public bool IsVisibile
        {
            get { return flVisible; }
            set { flVisible = value; Refresh(); }
        }
        public void Clear()
        {
            Polygons.Clear();
            Markers.Clear();
        }
        internal void Refresh()
        {
            if (Control != null)
                Control.Invalidate();
        }
    }
    public class GMapPolygon
    {
        public GMapPolygon(List<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
            Name = name;
            Fill = new SolidBrush(Color.FromArgb(40, Color.MidnightBlue));
            Stroke = new Pen(Color.MidnightBlue, 1);
        }
        public string Name { get; set; }
        public List<PointLatLng> Points { get; private set; }
        public Brush Fill { get; set; }
        public Pen Stroke { get; set; }
        public object Tag { get; set; }
        public bool IsHitTestVisible { get; set; }
        internal bool IsMouseOver { get; set; }
        /// <summary>
        /// Ray casting on latitude/longitude: a point is inside when a ray toward growing
        /// longitude crosses the ring an odd number of times.
        /// </summary>
        public bool IsInside(PointLatLng p)
        {
            bool flInside = false;
            for (int i = 0, j = Points.Count - 1; i < Points.Count; j = i++)
            {
                if ((Points[i].Lat > p.Lat) != (Points[j].Lat > p.Lat) &&
                    p.Lng < (Points[j].Lng - Points[i].Lng) * (p.Lat - Points[i].Lat) / (Points[j].Lat - Points[i].Lat) + Points[i].Lng)
                    flInside = !flInside;
            }
            return flInside;
        }
    }
    public abstract class GMapMarker
    {
        PointLatLng stPosition;
        protected GMapMarker(PointLatLng pos)
        {
            stPosition = pos;
        }
        public PointLatLng Position
        {
            get { return stPosition; }
            set
            {
                stPosition = value;
                if (Overlay != null)
                    Overlay.Refresh();
            }
        }
        public GMapOverlay Overlay { get; internal set; }
        public bool IsMouseOver { get; internal set; }
        /// <summary>
        /// Half the side of the square around Position that the marker covers, in pixels.
        /// </summary>
        internal const int Radius = 6;
        public abstract void OnRender(Graphics g, Point stLocal);
    }
}
namespace GMap.NET.WindowsForms.Markers
{
    public enum GMarkerGoogleType
    {
        green,
        yellow
    }
    public class GMarkerGoogle : GMapMarker
    {
        readonly GMarkerGoogleType eType;
        public GMarkerGoogle(PointLatLng p, GMarkerGoogleType type) : base(p)
        {
            eType = type;
        }
        /// <summary>
        /// This stub draws a filled circle 2 × Radius wide, centred on the position. GMap.NET's
        /// GMarkerGoogle draws a pin image in the chosen colour.
        /// </summary>
        public override void OnRender(Graphics g, Point stLocal)
        {
            using (Brush oBrush = new SolidBrush(eType == GMarkerGoogleType.green ? Color.LimeGreen : Color.Yellow))
                g.FillEllipse(oBrush, stLocal.X - Radius, stLocal.Y - Radius, 2 * Radius, 2 * Radius);
            g.DrawEllipse(Pens.Black, stLocal.X - Radius, stLocal.Y - Radius, 2 * Radius, 2 * Radius);
        }
    }
}
namespace GMap.NET.WindowsForms.ToolTips
{
    /// <summary>
    /// Tool tip drawn beside a marker; ShapeFileConverter imports the namespace but shows none.
    /// </summary>
    public class GMapToolTip
    {
    }
}
