// Replacement for GMap.NET's Windows Forms map control: only the members ShapeFileConverter
// calls. It projects by Web Mercator with 256-pixel tiles; no tiles can be fetched here, so the
// background is EmptyTileColor with the provider's name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public class GMapControl : UserControl
    {
        const double MAX_LATITUDE = 85.05112878;
        double dbZoom;
        PointLatLng stPosition;
        GMapProvider oProvider;
        Point? stDragStart;

        public event PolygonClick OnPolygonClick;
        public event PolygonEnter OnPolygonEnter;
        public event PolygonLeave OnPolygonLeave;
        public event MarkerEnter OnMarkerEnter;

        public GMapControl()
        {
            DoubleBuffered = true;
            MaxZoom = 24;
            Overlays = new MapItemCollection<GMapOverlay>(o => o.Control = this, Invalidate);
        }
        public MapItemCollection<GMapOverlay> Overlays { get; private set; }
        public int MinZoom { get; set; }
        public int MaxZoom { get; set; }
        public double Zoom
        {
            get { return dbZoom; }
            set { dbZoom = Math.Max(MinZoom, Math.Min(MaxZoom, value)); Invalidate(); }
        }
        public PointLatLng Position
        {
            get { return stPosition; }
            set { stPosition = value; Invalidate(); }
        }
        public GMapProvider MapProvider
        {
            get { return oProvider; }
            set { oProvider = value; Invalidate(); }
        }
        public Color EmptyTileColor { get; set; }
        public bool CanDragMap { get; set; }
        public bool MouseWheelZoomEnabled { get; set; }
        // Designer settings that no job depends on.
        public float Bearing { get; set; }
        /// <summary>
        /// This stub stores these settings and applies none of them. In GMap.NET, GrayScaleMode and
        /// NegativeMode recolour the tiles, ShowTileGridLines draws the tile grid and Bearing
        /// rotates the map.
        /// </summary>
        public bool GrayScaleMode { get; set; }
        public bool NegativeMode { get; set; }
        public int LevelsKeepInMemmory { get; set; }
        public int RetryLoadTile { get; set; }
        public bool ShowTileGridLines { get; set; }
        public Color SelectedAreaFillColor { get; set; }
        public HelperLineOptions HelperLineOption { get; set; }
        public ScaleModes ScaleMode { get; set; }
        public MouseWheelZoomType MouseWheelZoomType { get; set; }
        public bool RoutesEnabled { get; set; }
        public bool MarkersEnabled { get; set; }
        public bool PolygonsEnabled { get; set; }

        double fnMapSize()
        {
            return 256 * Math.Pow(2, dbZoom);
        }
        /// <summary>
        /// World pixel of a point at the current zoom: x grows east, y grows south.
        /// </summary>
        PointF fnWorldPixel(PointLatLng p)
        {
            double dbSin = Math.Sin(Math.Max(-MAX_LATITUDE, Math.Min(MAX_LATITUDE, p.Lat)) * Math.PI / 180);
            return new PointF((float)((p.Lng + 180) / 360 * fnMapSize()),
                (float)((0.5 - Math.Log((1 + dbSin) / (1 - dbSin)) / (4 * Math.PI)) * fnMapSize()));
        }
        PointF fnLocal(PointLatLng p)
        {
            PointF stCentre = fnWorldPixel(stPosition), stPoint = fnWorldPixel(p);
            return new PointF(stPoint.X - stCentre.X + Width / 2, stPoint.Y - stCentre.Y + Height / 2);
        }
        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            PointF stCentre = fnWorldPixel(stPosition);
            double dbX = stCentre.X + x - Width / 2, dbY = stCentre.Y + y - Height / 2;
            double dbMercator = Math.PI * (1 - 2 * dbY / fnMapSize());
            return new PointLatLng(Math.Atan(Math.Sinh(dbMercator)) * 180 / Math.PI, dbX / fnMapSize() * 360 - 180);
        }
        /// <summary>
        /// This stub only repaints, because OnPaint projects every point again on each paint.
        /// GMap.NET instead recomputes and stores the polygon's local pixel points here.
        /// </summary>
        public void UpdatePolygonLocalPosition(GMapPolygon polygon)
        {
            Invalidate();
        }
        IEnumerable<GMapOverlay> fnVisibleOverlays()
        {
            return Overlays.Where(o => o.IsVisibile).ToList();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(EmptyTileColor);
            if (oProvider != null)
                e.Graphics.DrawString(oProvider.Name, Font, Brushes.White, 4, 4);
            // This stub draws the polygons and markers of each visible overlay whether or not
            // PolygonsEnabled and MarkersEnabled are set. In GMap.NET, those flags switch that
            // drawing off.
            foreach (GMapOverlay oOverlay in fnVisibleOverlays())
            {
                foreach (GMapPolygon oPolygon in oOverlay.Polygons.Where(p => p.Points.Count > 1))
                {
                    PointF[] astLocal = oPolygon.Points.Select(fnLocal).ToArray();
                    if (oPolygon.Fill != null)
                        e.Graphics.FillPolygon(oPolygon.Fill, astLocal);
                    e.Graphics.DrawPolygon(oPolygon.Stroke, astLocal);
                }
                foreach (GMapMarker oMarker in oOverlay.Markers)
                    oMarker.OnRender(e.Graphics, Point.Round(fnLocal(oMarker.Position)));
            }
            base.OnPaint(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && CanDragMap)
                stDragStart = e.Location;
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            stDragStart = null;
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Pans while the right button drags, then updates which markers and polygons the pointer
        /// is over, raising the enter and leave events.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (stDragStart.HasValue)
            {
                Position = FromLocalToLatLng(Width / 2 + stDragStart.Value.X - e.X, Height / 2 + stDragStart.Value.Y - e.Y);
                stDragStart = e.Location;
            }
            PointLatLng stPoint = FromLocalToLatLng(e.X, e.Y);
            foreach (GMapOverlay oOverlay in fnVisibleOverlays())
            {
                foreach (GMapMarker oMarker in oOverlay.Markers.ToList())
                {
                    PointF stLocal = fnLocal(oMarker.Position);
                    bool flOver = Math.Abs(stLocal.X - e.X) <= GMapMarker.Radius && Math.Abs(stLocal.Y - e.Y) <= GMapMarker.Radius;
                    bool flEnter = flOver && !oMarker.IsMouseOver;
                    oMarker.IsMouseOver = flOver;
                    if (flEnter && OnMarkerEnter != null)
                        OnMarkerEnter(oMarker);
                }
                foreach (GMapPolygon oPolygon in oOverlay.Polygons.Where(p => p.IsHitTestVisible).ToList())
                    fnSetMouseOver(oPolygon, oPolygon.IsInside(stPoint));
            }
            base.OnMouseMove(e);
        }
        void fnSetMouseOver(GMapPolygon oPolygon, bool flOver)
        {
            if (flOver == oPolygon.IsMouseOver)
                return;
            oPolygon.IsMouseOver = flOver;
            if (flOver && OnPolygonEnter != null)
                OnPolygonEnter(oPolygon);
            else if (!flOver && OnPolygonLeave != null)
                OnPolygonLeave(oPolygon);
        }
        /// <summary>
        /// Under Mono the wheel goes to the focused control, so the map takes the focus when the
        /// pointer enters it.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            Focus();
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            foreach (GMapOverlay oOverlay in Overlays)
            {
                foreach (GMapMarker oMarker in oOverlay.Markers)
                    oMarker.IsMouseOver = false;
                foreach (GMapPolygon oPolygon in oOverlay.Polygons.ToList())
                    fnSetMouseOver(oPolygon, false);
            }
            base.OnMouseLeave(e);
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            PointLatLng stPoint = FromLocalToLatLng(e.X, e.Y);
            if (e.Button == MouseButtons.Left && OnPolygonClick != null)
            {
                foreach (GMapOverlay oOverlay in fnVisibleOverlays())
                {
                    foreach (GMapPolygon oPolygon in oOverlay.Polygons.Where(p => p.IsHitTestVisible && p.IsInside(stPoint)).ToList())
                        OnPolygonClick(oPolygon, e);
                }
            }
            base.OnMouseClick(e);
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (MouseWheelZoomEnabled)
            {
                Position = FromLocalToLatLng(e.X, e.Y);
                Zoom += Math.Sign(e.Delta);
            }
            base.OnMouseWheel(e);
        }
    }
}
