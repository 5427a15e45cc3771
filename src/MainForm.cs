/*
 * Loads polygon shapefiles and their dBASE tables into a GMap.NET map, lets the user draw, drag
 * and delete rings, and writes the result back as .shp, .shx and .dbf files or as a run-length
 * grid map file. All shape data lives in form fields: gastPolygon holds one ring per entry,
 * gstRecords holds each entry's record number, type and area, and goMainOverlay shows entry i as
 * Polygons[i + 1] because slot 0 holds the extent rectangle or an empty placeholder. Rings of one
 * record nest through the five-slot as32Position path, whose depth decides whether a ring is an
 * outer ring, a hole or an island, which in turn drives colors, area totals and deletion.
 * fnOpenShapeFile or the drawing handlers fill this state, fnDrawMap rebuilds the overlays from
 * it, and fnConvertToShapeFile or fnSaveDataFile (through fnConvertToPPDatFile) read it to write
 * files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;
using System.Diagnostics;
namespace ShapeFileConverter
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Side length of gau8Field in cells. fnConvertToPPDatFile uses one cell per meter, so
        /// every ring must lie within 4860 m east and north of gstMinPoint or the grid map is
        /// refused.
        /// </summary>
        const UInt16 MAXN = 4860;

        /// <summary>
        /// Index of the DBaseDataGridView column last entered or whose header was last clicked;
        /// fnUpdateForm writes the name returned by DBaseForm into this column.
        /// </summary>
        int gs32ColumnNumber = 0;
        /// <summary>
        /// Shape type codes in the same order as gasShapeType, so one index names a code;
        /// fnOpenShapeFile finds the file header's type by its position here.
        /// </summary>
        byte[] gau8ShapeType = { (byte)eShapeType.NULL_SHAPE, (byte)eShapeType.POINT, (byte)eShapeType.POLYLINE, (byte)eShapeType.POLYGON,
                                 (byte)eShapeType.MULTIPOINT, (byte)eShapeType.POINT_Z,(byte)eShapeType.POLYLINE_Z, (byte)eShapeType.POLYGON_Z,
                                 (byte)eShapeType.MULTIPOINT_Z, (byte)eShapeType.POINT_M, (byte)eShapeType.POLYLINE_M, (byte)eShapeType.POLYGON_M,
                                 (byte)eShapeType.MULTIPOINT_M, (byte)eShapeType.MULTIPATCH };
        /// <summary>
        /// Display names parallel to gau8ShapeType, one per code.
        /// </summary>
        string[] gasShapeType = {"Null Shape","Point","PolyLine","Polygon","MultiPoint","PointZ","PolyLineZ","PolygonZ","MultiPointZ","PointM","PolyLineM",
                                   "PolygonM","MultiPointM","Multipatch"};
        /// <summary>
        /// Fixed pool of 100 ring entries. fnMainInit sizes the per-entry arrays of gstRecords from
        /// its length, and loading and drawing both refuse to add entries once it is full.
        /// </summary>
        stPOLYGON[] gastPolygon = new stPOLYGON[100];
        /// <summary>
        /// dBASE fields as last read by fnOpenShapeFile: one stLABEL_NAME per field, each with a
        /// label and one trimmed string per record.
        /// </summary>
        stDBASE_DATA gstDBase = new stDBASE_DATA();
        /// <summary>
        /// Live entries are 0 to s32NumberOfEntries - 1. Entries that are parts of one shape share
        /// a record number, and record numbers start at 1 so record r maps to DBaseDataGridView row
        /// r - 1.
        /// </summary>
        stRECORDS gstRecords = new stRECORDS();
        /// <summary>
        /// Field-naming dialog; fnMainInit replaces it on every reset and routes its fnUpdateForm
        /// callback to fnMarshalToForm.
        /// </summary>
        public DBaseForm fDBaseForm;
        /// <summary>
        /// Southwest corner of all points. It is the origin for the meter offsets in
        /// fnCalculateArea and fnConvertToPPDatFile and the start point written by fnSaveDataFile.
        /// </summary>
        PointLatLng gstMinPoint = new PointLatLng();
        /// <summary>
        /// Northeast corner of all points; with gstMinPoint it spans the red extent rectangle
        /// fnDrawMap puts at Polygons[0].
        /// </summary>
        PointLatLng gstMaxPoint = new PointLatLng();
        /// <summary>
        /// Holds the extent rectangle or empty placeholder at Polygons[0], one polygon per entry
        /// after it, and while drawing the yellow cursor marker followed by one green marker per
        /// placed vertex.
        /// </summary>
        GMapOverlay goMainOverlay = new GMapOverlay("polygons");
        /// <summary>
        /// Green vertex markers of the selected polygon; marker index, vertex index and
        /// GPSPointsDataGridView row index all match.
        /// </summary>
        GMapOverlay goMarkersOverlay = new GMapOverlay("markers");
        /// <summary>
        /// Holds at most one yellow marker that highlights the hovered or current vertex; MouseMove
        /// moves Markers[0] of this overlay during a drag.
        /// </summary>
        GMapOverlay goTempMarkerOverlay = new GMapOverlay("TempMarkerOverlay");
        /// <summary>
        /// Polygon whose vertices are listed in GPSPointsDataGridView and can be dragged; null when
        /// nothing is selected.
        /// </summary>
        GMapPolygon goCurrentPolygonSelected;
        /// <summary>
        /// Marker created most recently by Start Polygon or a drawing click.
        /// </summary>
        GMarkerGoogle goMarker;
        /// <summary>
        /// Cell states indexed [x, y], filled by fnConvertToPPDatFile and run-length encoded by
        /// fnSaveDataFile; about 23.6 million cells.
        /// </summary>
        eSPRAY_STATE[,] gau8Field = new eSPRAY_STATE[MAXN, MAXN];
        /// <summary>
        /// Stack of polygons under the cursor, outermost first, up to five levels. The number of
        /// non-null leading slots tells MouseDown how deeply a new ring starts and which record it
        /// joins.
        /// </summary>
        GMapPolygon[] gaoPolygons = new GMapPolygon[5];
        /// <summary>
        /// Index in goMarkersOverlay of the vertex being dragged, or -1 when no drag is in
        /// progress.
        /// </summary>
        int gs32MarkerMoveIndex = -1;
        /// <summary>
        /// Winding the ring being drawn must end up with: clockwise for outer rings and islands,
        /// counter-clockwise for holes. MouseDown sets it on the first click and
        /// StartPointButton_Click enforces it on stop.
        /// </summary>
        eDIRECTION geDirection = eDIRECTION.CLOCKWISE;
        List<PointLatLng> gaoPoints = new List<PointLatLng>();
        /// <summary>
        /// While false, programmatic changes stay quiet: MapsComboBox_SelectedIndexChanged skips
        /// its redraw, and DBaseDataGridView_RowEnter ignores one event and sets the flag back to
        /// true.
        /// </summary>
        bool gflUpdate = true;
        /// <summary>
        /// Map center that fnDrawMap restores on every redraw.
        /// </summary>
        PointLatLng goCurrentPoint;
        /// <summary>
        /// Highest record number in use; MouseDown gives a new outer ring the number after it.
        /// </summary>
        int gs32NextRecord = 0;
        /// <summary>
        /// True between Start Polygon and Stop Polygon; left clicks then add vertices instead of
        /// picking markers to drag.
        /// </summary>
        bool gflEditPolygon = false;
        /// <summary>
        /// Grid extents of the last rasterization. After fnConvertToPPDatFile the minimums are 0
        /// and the maximums hold the map's width and height in cells.
        /// </summary>
        Int16 gs16MinX, gs16MinY, gs16MaxX, gs16MaxY;
        /// <summary>
        /// Signature of fnUpdateForm, so fnMarshalToForm can pass it to Invoke.
        /// </summary>
        private delegate void MarshalToForm(string sComponent, string sActionText);
        public MainForm()
        {
            InitializeComponent();
            // Overlay order matters: goMarkersOverlay is added first, so the Overlays[0] toggled
            // at the end of fnDrawMap is the marker overlay.
            GMapControl.Overlays.Add(goMarkersOverlay);
            GMapControl.Overlays.Add(goMainOverlay);
            GMapControl.Overlays.Add(goTempMarkerOverlay);
            fnMainInit();
        }
        /// <summary>
        /// Resets the map and all shape state to empty. fnOpenShapeFile and New Map call it before
        /// loading or drawing, so nothing from an earlier map survives.
        /// </summary>
        private void fnMainInit()
        {
            gstMaxPoint.Lng = gstMaxPoint.Lat = 0;
            gstMinPoint.Lng = gstMinPoint.Lat = 0;
            GPSPointsDataGridView.Rows.Clear();
            // Leaves one blank row, which the drawing code fills with the live cursor position.
            GPSPointsDataGridView.RowCount = 1;
            gstRecords.s32NumberOfEntries = 0;
            gs32NextRecord = 0;
            // Setting MapsComboBox.Text raises SelectedIndexChanged; with gflUpdate false the
            // handler does not redraw during the reset.
            gflUpdate = false;
            MapsComboBox.Text = "Google Maps";
            gflUpdate = true;
            goMainOverlay.Clear();
            goMarkersOverlay.Clear();
            // Per-entry arrays are recreated at pool size, dropping earlier record numbers, shape
            // types and areas.
            gstRecords.as32RecordNumber = new int[gastPolygon.Length];
            gstRecords.aeShapeType = new eShapeType[gastPolygon.Length];
            gstRecords.adbArea = new double[gastPolygon.Length];
            // Each entry gets a fresh five-slot nesting path and an empty point list; the nesting
            // code and drawing handlers index these without null checks.
            for (int s32I = 0; s32I < gastPolygon.Length; s32I++)
            {
                gastPolygon[s32I].as32Position = new Int32[5];
                gastPolygon[s32I].astPoints = new List<PointLatLng>();
            }
            // A new DBaseForm is built on every reset and its callback is pointed back at this
            // form.
            fDBaseForm = new DBaseForm();
            fDBaseForm.fnUpdateForm = new DBaseForm.deUpdateForm(fnMarshalToForm);
            PlusButton.BackColor = Color.Transparent;
            MinusButton.BackColor = Color.Transparent;
        }
        /// <summary>
        /// DBaseForm calls this through its deUpdateForm delegate. Control.Invoke runs fnUpdateForm
        /// on the thread that owns this form and waits for it to finish.
        /// </summary>
        private void fnMarshalToForm(string sComponent, string sActionText)
        {
            this.Invoke(new MarshalToForm(fnUpdateForm), sComponent, sActionText);
        }
        /// <summary>
        /// Acts only on "Grower Information"; any other component name is ignored. It re-enables
        /// the map that CellEnter or the header click disabled while DBaseForm was open.
        /// </summary>
        private void fnUpdateForm(string sComponent, string sActionText)
        {
            switch (sComponent)
            {
                case "Grower Information":
                    GMapControl.Enabled = true;
                    // When the edited column is the last one, the blank trailing column, a new
                    // blank column is appended first so one always remains for adding a field.
                    // Example: columns A, B and blank (count 3); editing column 2 gives 3 == 2 +
                    // 1, so a fourth column is added and column 2 takes the new name.
                    if (DBaseDataGridView.Columns.Count == gs32ColumnNumber + 1)
                    {
                        DBaseDataGridView.Columns.Add("", "");
                        DBaseDataGridView.Columns[gs32ColumnNumber].SortMode = DataGridViewColumnSortMode.NotSortable;
                    }
                    DBaseDataGridView.Columns[gs32ColumnNumber].HeaderText = sActionText;
                    break;
            }
        }
        /// <summary>
        /// Writes .shp, .shx and .dbf files named after SaveFileDialog.FileName. Records first go
        /// to TempFile.txt and TempSHX.txt in the working directory, because each 100-byte header
        /// holds a file length that is known only after the records are written; the header and
        /// temp data are then copied to the final files. Each record number from 1 upward becomes
        /// one polygon record whose parts are all entries with that number. The dBASE table is
        /// built in memory from DBaseDataGridView.
        /// </summary>
        private void fnConvertToShapeFile()
        {
            FileStream gfTempFile;
            FileStream gfTempFileIn;
            FileStream gfTempFileSHXIn;
            FileStream gfShapeFile;
            BinaryWriter gBWriter;
            //------

            if (File.Exists("TempSHX.txt"))
                File.Delete("TempSHX.txt");
            // Temp index file: two big-endian 32-bit values per record, written while the records
            // are built.
            FileStream gfTempFileSHX = new FileStream("TempSHX.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryWriter gBWriterSHX = new BinaryWriter(gfTempFileSHX);

            if (File.Exists("TempFile.txt"))
                File.Delete("TempFile.txt");
            gfTempFile = new FileStream("TempFile.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            gBWriter = new BinaryWriter(gfTempFile);

            // gau8Buff is the 100-byte header shared by .shp and .shx; only the file-length field
            // at bytes 24 to 27 differs between them.
            byte[] gau8Buff = new byte[10000];
            byte[] gau8TempBuff;
            DoubleUnion uUnion = new DoubleUnion();
            // File code 9994 goes into bytes 0 to 3 with u8_3 first, the big-endian order the
            // shapefile standard uses for this field.
            uUnion.u32_0 = 9994;
            gau8Buff[0] = uUnion.u8_3;
            gau8Buff[1] = uUnion.u8_2;
            gau8Buff[2] = uUnion.u8_1;
            gau8Buff[3] = uUnion.u8_0;
            // Version 1000 goes into bytes 28 to 31 with u8_0 first, the little-endian order of
            // this field.
            uUnion.u32_0 = 1000;
            gau8Buff[28] = uUnion.u8_0;
            gau8Buff[29] = uUnion.u8_1;
            gau8Buff[30] = uUnion.u8_2;
            gau8Buff[31] = uUnion.u8_3;
            // Shape type at byte 32; its other three bytes stay zero from the array's
            // initialization.
            gau8Buff[32] = (byte)eShapeType.POLYGON;

            // The file box is the extent of every point written. With no entries it stays at min
            // 100000 and max -100000.
            PointLatLng stMinPoint = new PointLatLng(100000, 100000);
            PointLatLng stMaxPoint = new PointLatLng(-100000, -100000);
            for( int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++ )
            {
                foreach (PointLatLng stPoint in gastPolygon[s32I].astPoints)
                {
                    if( stPoint.Lng < stMinPoint.Lng )
                        stMinPoint.Lng = stPoint.Lng;
                    if (stPoint.Lat < stMinPoint.Lat)
                        stMinPoint.Lat = stPoint.Lat;
                    if (stPoint.Lng > stMaxPoint.Lng)
                        stMaxPoint.Lng = stPoint.Lng;
                    if (stPoint.Lat > stMaxPoint.Lat)
                        stMaxPoint.Lat = stPoint.Lat;
                }
            }
            // Bounding box as four little-endian doubles at bytes 36 to 67 in the order Xmin,
            // Ymin, Xmax, Ymax, with longitude as X and latitude as Y.
            uUnion.db = stMinPoint.Lng;
            gau8Buff[36] = uUnion.u8_0;
            gau8Buff[37] = uUnion.u8_1;
            gau8Buff[38] = uUnion.u8_2;
            gau8Buff[39] = uUnion.u8_3;
            gau8Buff[40] = uUnion.u8_4;
            gau8Buff[41] = uUnion.u8_5;
            gau8Buff[42] = uUnion.u8_6;
            gau8Buff[43] = uUnion.u8_7;

            uUnion.db = stMinPoint.Lat;
            gau8Buff[44] = uUnion.u8_0;
            gau8Buff[45] = uUnion.u8_1;
            gau8Buff[46] = uUnion.u8_2;
            gau8Buff[47] = uUnion.u8_3;
            gau8Buff[48] = uUnion.u8_4;
            gau8Buff[49] = uUnion.u8_5;
            gau8Buff[50] = uUnion.u8_6;
            gau8Buff[51] = uUnion.u8_7;

            uUnion.db = stMaxPoint.Lng;
            gau8Buff[52] = uUnion.u8_0;
            gau8Buff[53] = uUnion.u8_1;
            gau8Buff[54] = uUnion.u8_2;
            gau8Buff[55] = uUnion.u8_3;
            gau8Buff[56] = uUnion.u8_4;
            gau8Buff[57] = uUnion.u8_5;
            gau8Buff[58] = uUnion.u8_6;
            gau8Buff[59] = uUnion.u8_7;

            uUnion.db = stMaxPoint.Lat;
            gau8Buff[60] = uUnion.u8_0;
            gau8Buff[61] = uUnion.u8_1;
            gau8Buff[62] = uUnion.u8_2;
            gau8Buff[63] = uUnion.u8_3;
            gau8Buff[64] = uUnion.u8_4;
            gau8Buff[65] = uUnion.u8_5;
            gau8Buff[66] = uUnion.u8_6;
            gau8Buff[67] = uUnion.u8_7;

            // Record numbers written start at 1 and rise by one per pass.
            DoubleUnion uRecordNumber = new DoubleUnion();
            DoubleUnion uContentLength = new DoubleUnion();
            uContentLength.u64 = 0;

            // s32Records counts entries not yet written. uContentOffset is the .shx offset in
            // 16-bit words; it starts at 50 because the 100-byte header is 50 words.
            // uContentLength carries the previous record's content length, in words, plus 4.
            int s32GaoDataIndex = 0;
            int s32Records = gstRecords.s32NumberOfEntries;
            DoubleUnion uContentOffset = new DoubleUnion();
            uContentOffset.u32_0 = 50;
            uRecordNumber.u64 = 1;
            byte[] gau8Offset = new byte[4];
            // Each pass writes the record numbered uRecordNumber. s32Records drops once per entry
            // written, so the loop ends only after every entry's record number has been reached.
            while (s32Records > 0)
            {
                // Each offset is the previous offset plus the previous content length plus 4
                // header words. Example: a first record of one 5-point part has 44 + 4 + 80 = 128
                // content bytes, 64 words, so the second record starts at 50 + 64 + 4 = 118 words.
                uContentOffset.u32_0 += uContentLength.u32_0;

                // Index entry part one: the record's offset in words, big-endian.
                gau8Offset[0] = uContentOffset.u8_3;
                gau8Offset[1] = uContentOffset.u8_2;
                gau8Offset[2] = uContentOffset.u8_1;
                gau8Offset[3] = uContentOffset.u8_0;
                gBWriterSHX.Write(gau8Offset, 0, 4);

                s32GaoDataIndex = 0;
                // Record header: big-endian record number followed by big-endian content length in
                // words.
                gau8TempBuff = new byte[10000];
                gau8TempBuff[s32GaoDataIndex++] = uRecordNumber.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uRecordNumber.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uRecordNumber.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uRecordNumber.u8_0;
                DoubleUnion uNumberOfParts = new DoubleUnion();
                DoubleUnion uNumberOfPoints = new DoubleUnion();
                // Part start indexes get a slot per entry, as many parts as a record can have.
                DoubleUnion[] auPartStart = new DoubleUnion[gstRecords.s32NumberOfEntries];
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
                {
                    auPartStart[s32I] = new DoubleUnion();
                }
                // Counters restart per record, and the record box is rebuilt from the sentinel
                // values below.
                uNumberOfParts.u32_0 = 0;
                uNumberOfPoints.u32_0 = 0;
                // 44 bytes cover shape type (4), box (32), part count (4) and point count (4);
                // parts and points are added below.
                uContentLength.u32_0 = 44;
                stMinPoint = new PointLatLng(100000, 100000);
                stMaxPoint = new PointLatLng(-100000, -100000);
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
                {
                    // Matching entries become parts in entry order, each starting at the number of
                    // points already counted. Example: entries of 5 and 4 points give part starts
                    // 0 and 5 and 9 points, adding 2 × 4 + 9 × 16 = 152 bytes to the 44.
                    if (uRecordNumber.u32_0 == gstRecords.as32RecordNumber[s32I])
                    {
                        s32Records--;
                        uContentLength.u32_0 += 4;
                        auPartStart[uNumberOfParts.u32_0].u32_0 = uNumberOfPoints.u32_0;
                        uNumberOfParts.u32_0++;
                        uNumberOfPoints.u32_0 += (UInt32)gastPolygon[s32I].astPoints.Count;
                        uContentLength.u32_0 += (UInt32)(gastPolygon[s32I].astPoints.Count * 16);//2 points *(32 /4)
                        // The record box is the extent of the points of all its parts.
                        foreach (PointLatLng stPoint in gastPolygon[s32I].astPoints)
                        {
                            if (stMinPoint.Lng > stPoint.Lng)
                                stMinPoint.Lng = stPoint.Lng;
                            if (stMinPoint.Lat > stPoint.Lat)
                                stMinPoint.Lat = stPoint.Lat;
                            if (stMaxPoint.Lng < stPoint.Lng)
                                stMaxPoint.Lng = stPoint.Lng;
                            if (stMaxPoint.Lat < stPoint.Lat)
                                stMaxPoint.Lat = stPoint.Lat;
                        }
                    }
                }
                // Content length converted from bytes to 16-bit words, as the record header and
                // index expect.
                uContentLength.u32_0 /= 2;
                gau8TempBuff[s32GaoDataIndex++] = uContentLength.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uContentLength.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uContentLength.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uContentLength.u8_0;

                // Index entry part two: the same content length, big-endian.
                gau8Offset[0] = uContentLength.u8_3;
                gau8Offset[1] = uContentLength.u8_2;
                gau8Offset[2] = uContentLength.u8_1;
                gau8Offset[3] = uContentLength.u8_0;
                gBWriterSHX.Write(gau8Offset, 0, 4);

                // Adding the 4-word record header here makes the next pass's offset step correct.
                uContentLength.u32_0 += 4;

                // Shape type as a 32-bit little-endian integer; its upper three bytes are left
                // zero by skipping them.
                gau8TempBuff[s32GaoDataIndex++] = (byte)eShapeType.POLYGON;
                s32GaoDataIndex += 3;
                uUnion.db = stMinPoint.Lng;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_4;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_5;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_6;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_7;
                uUnion.db = stMinPoint.Lat;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_4;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_5;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_6;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_7;
                uUnion.db = stMaxPoint.Lng;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_4;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_5;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_6;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_7;
                uUnion.db = stMaxPoint.Lat;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_4;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_5;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_6;
                gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_7;

                // Part count and point count as little-endian 32-bit integers, followed by one
                // little-endian start index per part.
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfParts.u8_0;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfParts.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfParts.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfParts.u8_3;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfPoints.u8_0;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfPoints.u8_1;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfPoints.u8_2;
                gau8TempBuff[s32GaoDataIndex++] = uNumberOfPoints.u8_3;

                for (int s32I = 0; s32I < uNumberOfParts.u32_0; s32I++)
                {
                    gau8TempBuff[s32GaoDataIndex++] = auPartStart[s32I].u8_0;
                    gau8TempBuff[s32GaoDataIndex++] = auPartStart[s32I].u8_1;
                    gau8TempBuff[s32GaoDataIndex++] = auPartStart[s32I].u8_2;
                    gau8TempBuff[s32GaoDataIndex++] = auPartStart[s32I].u8_3;
                }
                // Header, box, counts and part starts are written in one block; the points follow
                // in a second pass.
                gBWriter.Write(gau8TempBuff, 0, s32GaoDataIndex);
                s32GaoDataIndex = 0;

                // Points are written in the same entry order used for the part starts, so each
                // start index lines up with its part's first point.
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
                {
                    if (uRecordNumber.u32_0 == gstRecords.as32RecordNumber[s32I])
                    {
                        for (int s32J = 0; s32J < gastPolygon[s32I].astPoints.Count; s32J++)
                        {
                            // Each point is X then Y, longitude then latitude, as little-endian
                            // doubles, written out 16 bytes at a time.
                            uUnion.db = gastPolygon[s32I].astPoints[s32J].Lng;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_4;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_5;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_6;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_7;
                            uUnion.db = gastPolygon[s32I].astPoints[s32J].Lat;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_4;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_5;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_6;
                            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_7;
                            gBWriter.Write(gau8TempBuff, 0, s32GaoDataIndex);
                            s32GaoDataIndex = 0;
                        }
                    }
                }
                // Advances to the next record number whether or not any entry carried this one.
                uRecordNumber.u32_0++;
            }
            // .shp length in 16-bit words, header included: (temp length + 100) / 2. Example: 228
            // bytes of records give (228 + 100) / 2 = 164 words.
            uUnion.u64 = (ulong)(gfTempFile.Length + 100) / 2;
            gau8Buff[24] = uUnion.u8_3;
            gau8Buff[25] = uUnion.u8_2;
            gau8Buff[26] = uUnion.u8_1;
            gau8Buff[27] = uUnion.u8_0;
            //Close Write Files
            gBWriter.Close();
            gfTempFile.Close();
            gBWriterSHX.Close();
            gfTempFileSHX.Close();


            // The output is opened with FileMode.OpenOrCreate, which does not truncate, so an
            // older longer file is deleted first to keep stale bytes off its end.
            if (File.Exists(SaveFileDialog.FileName))
                File.Delete(SaveFileDialog.FileName);
            gfTempFileIn = new FileStream("TempFile.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryReader gBReader = new BinaryReader(gfTempFileIn);
            gfShapeFile = new FileStream(SaveFileDialog.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            gBWriter = new BinaryWriter(gfShapeFile);
            // Header first, then the record bytes copied from the temp file.
            gBWriter.Write(gau8Buff, 0, 100);
            int s32TimesToWrite = 0;
            int s32BytesToRead = (int)gfTempFileIn.Length;

            gau8TempBuff = new byte[10000];
            // Copies the temp file in 10000-byte chunks; the last, shorter chunk ends the loop,
            // including a zero-byte one.
            while (true)
            {
                if (s32BytesToRead < 10000)
                {
                    gBReader.Read(gau8TempBuff, 0, s32BytesToRead);
                    gBWriter.Write(gau8TempBuff, 0, s32BytesToRead);
                    break;
                }
                else
                {
                    gBReader.Read(gau8TempBuff, 0, 10000);
                    gBWriter.Write(gau8TempBuff, 0, 10000);
                    s32BytesToRead -= 10000;
                    s32TimesToWrite++;
                }
            }

            gBWriter.Close();
            gfShapeFile.Close();
            gBReader.Close();
            gfTempFileIn.Close();

            // .shx path: the text after the last '.' is replaced, so "farm.shp" becomes
            // "farm.shx"; a name with no '.' becomes just "shx".
            string sFileName = SaveFileDialog.FileName.Substring(0, SaveFileDialog.FileName.LastIndexOf('.') + 1) + "shx";
            if (File.Exists(sFileName))
                File.Delete(sFileName);
            gfTempFileSHXIn = new FileStream("TempSHX.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            gBReader = new BinaryReader(gfTempFileSHXIn);
            gfShapeFile = new FileStream(sFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            gBWriter = new BinaryWriter(gfShapeFile);
            // Same header with the .shx length. Example: 3 records give 24 index bytes and (24 +
            // 100) / 2 = 62 words.
            uUnion.u64 = (ulong)(gfTempFileSHXIn.Length + 100) / 2;
            gau8Buff[24] = uUnion.u8_3;
            gau8Buff[25] = uUnion.u8_2;
            gau8Buff[26] = uUnion.u8_1;
            gau8Buff[27] = uUnion.u8_0;
            gBWriter.Write(gau8Buff, 0, 100);
            s32TimesToWrite = 0;
            s32BytesToRead = (int)gfTempFileSHXIn.Length;

            gau8TempBuff = new byte[10000];
            while (true)
            {
                if (s32BytesToRead < 10000)
                {
                    gBReader.Read(gau8TempBuff, s32TimesToWrite * 10000, s32BytesToRead);
                    gBWriter.Write(gau8TempBuff, 0, s32BytesToRead);
                    break;
                }
                else
                {
                    gBReader.Read(gau8TempBuff, s32TimesToWrite * 10000, 10000);
                    gBWriter.Write(gau8TempBuff, 0, 10000);
                    s32BytesToRead -= 10000;
                    s32TimesToWrite++;
                }
            }

            gBWriter.Close();
            gfShapeFile.Close();
            gBReader.Close();
            gfTempFileSHXIn.Close();
            //Write DBF File
            s32GaoDataIndex = 0;
            gau8TempBuff[s32GaoDataIndex++] = 0x03;                              // ESTE ES EL ID dBASE III
                                                                                 //byte1
            gau8TempBuff[s32GaoDataIndex++] = (byte)(DateTime.Now.Year % 100);   // de AA
                                                                                 //byte2
            gau8TempBuff[s32GaoDataIndex++] = (byte)(DateTime.Now.Month % 100);  // de MM
                                                                                 //byte3
            gau8TempBuff[s32GaoDataIndex++] = (byte)(DateTime.Now.Day % 100);    // de DD
                                                                                 //byte4 - 7 40
            uUnion.u32_0 = (UInt32)DBaseDataGridView.Rows.Count; //Number of records
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_2;
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_3;
            uUnion.u32_0 = 0;
            //Number of fields
            for (int s32I = 0; s32I < DBaseDataGridView.Columns.Count; s32I++)
            {
                if (DBaseDataGridView.Columns[s32I].HeaderText != "")
                    uUnion.u32_0++;
            }
            int s32NumberOfFields = (int)uUnion.u32_0;

            // Empty cells become "" so the width scan and record writer below can call ToString on
            // every value.
            for (int s32I = 0; s32I < s32NumberOfFields; s32I++)
            {
                for (int s32J = 0; s32J < DBaseDataGridView.Rows.Count; s32J++)
                {
                    if (DBaseDataGridView.Rows[s32J].Cells[s32I].Value == null)
                        DBaseDataGridView.Rows[s32J].Cells[s32I].Value = "";
                }
            }
            // Header size is 32 bytes of file header, 32 per field descriptor and 1 terminator
            // byte. Example: 2 fields give 2 × 32 + 33 = 97.
            uUnion.u32_0 = uUnion.u32_0 * 32 + 33;
            //byte8 - 9 2
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;//Size of header
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
            int[] s32FieldSize = new int[s32NumberOfFields];
            // Each field's width is its longest value; a column holding only empty strings gets
            // width 0.
            for (int s32I = 0; s32I < s32NumberOfFields; s32I++)
            {
                for (int s32J = 0; s32J < DBaseDataGridView.Rows.Count; s32J++)
                {
                    if (s32FieldSize[s32I] < DBaseDataGridView.Rows[s32J].Cells[s32I].Value.ToString().Length)
                        s32FieldSize[s32I] = DBaseDataGridView.Rows[s32J].Cells[s32I].Value.ToString().Length;
                }
            }
            //byte10 -11 2
            uUnion.u32_0 = 1;
            for (int s32I = 0; s32I < s32NumberOfFields; s32I++)
                uUnion.u32_0 += (UInt32)s32FieldSize[s32I];
            // Record size is the deletion-flag byte plus the sum of field widths. Each record is
            // the flag (a space) and then the fields back to back with space padding, the same
            // layout fnOpenShapeFile reads back.
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_0;//Size of Record data
            gau8TempBuff[s32GaoDataIndex++] = uUnion.u8_1;
            // The buffer grows by the bytes of all records, so the table fits whatever its size.
            Array.Resize(ref gau8TempBuff, 10000 + DBaseDataGridView.Rows.Count * (int)uUnion.u32_0);
            // Bytes 12 to 31 of the file header are zero.
            for (int s32I = 12; s32I < 32; s32I++)
                gau8TempBuff[s32GaoDataIndex++] = 0x00;

            // One 32-byte descriptor per field: the ASCII name padded with zeros to 11 bytes, type
            // 'C' (character) at byte 11, width at byte 16 and 0 decimals at byte 17.
            for (int s32I = 0; s32I < s32NumberOfFields; s32I++)
            {
                byte[] gbuff = Encoding.ASCII.GetBytes(DBaseDataGridView.Columns[s32I].HeaderText);
                for (int iJ = 0; iJ < gbuff.Length; iJ++)//Name of field
                    gau8TempBuff[s32GaoDataIndex++] = gbuff[iJ];
                for (int iJ = gbuff.Length; iJ < 11; iJ++)
                    gau8TempBuff[s32GaoDataIndex++] = 0x00;
                gau8TempBuff[s32GaoDataIndex++] = (0x43);//Type of field
                for (int iJ = 12; iJ < 16; iJ++)
                    gau8TempBuff[s32GaoDataIndex++] = 0x00;
                gau8TempBuff[s32GaoDataIndex++] = (byte)(s32FieldSize[s32I]);//Size of field
                gau8TempBuff[s32GaoDataIndex++] = (0x00);//Size of decimal
                gau8TempBuff[s32GaoDataIndex++] = (0x02);
                for (int iJ = 19; iJ < 32; iJ++)
                    gau8TempBuff[s32GaoDataIndex++] = 0x00;
            }
            // 0x0D terminates the field descriptors, which makes the header size come out as
            // computed above.
            gau8TempBuff[s32GaoDataIndex++] = (0x0D);
            // Each record is a space deletion flag, then every field's ASCII text padded with
            // spaces to its width.
            for (int s32I = 0; s32I < DBaseDataGridView.Rows.Count; s32I++)
            {
                gau8TempBuff[s32GaoDataIndex++] = 0x20;
                for (int s32J = 0; s32J < s32NumberOfFields; s32J++)
                {
                    byte[] gbuff = Encoding.ASCII.GetBytes(DBaseDataGridView.Rows[s32I].Cells[s32J].Value.ToString());
                    for (int iJ = 0; iJ < gbuff.Length; iJ++)
                        gau8TempBuff[s32GaoDataIndex++] = gbuff[iJ];
                    for (int iJ = gbuff.Length; iJ < s32FieldSize[s32J]; iJ++)
                        gau8TempBuff[s32GaoDataIndex++] = 0x20;
                }
            }
            // 0x1A is the dBASE end-of-file marker. The whole table is built in the buffer before
            // any of it is written.
            gau8TempBuff[s32GaoDataIndex++] = (0x1A);
            // .dbf path derived from the save name in the same way as the .shx path.
            sFileName = SaveFileDialog.FileName.Substring(0, SaveFileDialog.FileName.LastIndexOf('.') + 1) + "dbf";
            if (File.Exists(sFileName))
                File.Delete(sFileName);
            gfShapeFile = new FileStream(sFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            gBWriter = new BinaryWriter(gfShapeFile);
            gBWriter.Write(gau8TempBuff, 0, s32GaoDataIndex);
            gBWriter.Close();
            gfShapeFile.Close();
        }
        /// <summary>
        /// Loads the chosen shapefile and redraws the map. It proceeds only when the dialog's file
        /// name is an existing file, which also stops a cancelled dialog with no earlier choice.
        /// </summary>
        private void OpenShapefileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShapefileOpenFileDialog.ShowDialog();
            if (!File.Exists(ShapefileOpenFileDialog.FileName))
                return;
            fnOpenShapeFile(ShapefileOpenFileDialog.FileName, true);
        }
        /// <summary>
        /// Reads a polygon shapefile into the entry pool, one entry per part, and computes each
        /// part's area, winding and nesting path within its record. It calls fnMainInit first, so
        /// all earlier shape state is lost. With flUpdateMap true it also zooms to the data,
        /// redraws, and loads the matching .dbf into DBaseDataGridView; batch conversion passes
        /// false and needs only the entries.
        /// </summary>
        private void fnOpenShapeFile(string sFilePath, bool flUpdateMap)
        {
            byte[] gau8Buff = new byte[1000];
            Stream ginput;
            UInt32 u32FileOffset = 0;
            DoubleUnion uFileLength = new DoubleUnion(), uTempUnion1 = new DoubleUnion(), uContentLength = new DoubleUnion();
            // The dialog is used only for its OpenFile method on the given path, which opens the
            // file read-only.
            OpenFileDialog fileopendialog = new OpenFileDialog();
            fnMainInit();
            StartSprayPolygonButton.Enabled = true;
            fileopendialog.FileName = sFilePath;
            ginput = fileopendialog.OpenFile();
            // The 100-byte file header; u32FileOffset tracks how many bytes have been consumed.
            ginput.Read(gau8Buff, 0, 100);
            u32FileOffset += 100;
            uFileLength.u32_0 = 0;
            // File length is a big-endian count of 16-bit words at bytes 24 to 27; doubling it
            // gives the byte length that ends the record loop.
            uFileLength.u8_3 = gau8Buff[24];
            uFileLength.u8_2 = gau8Buff[25];
            uFileLength.u8_1 = gau8Buff[26];
            uFileLength.u8_0 = gau8Buff[27];
            uFileLength.u32_0 *= 2;
            // Header shape type byte; the loop below counts its position in gau8ShapeType and ends
            // at 14 when the code is not in the table.
            uTempUnion1.u8_0 = gau8Buff[32];
            byte u8Count = 0;
            DoubleUnion uRecordNumber = new DoubleUnion();
            foreach (byte u8Temp in gau8ShapeType)
            {
                if (u8Temp == uTempUnion1.u8_0)
                    break;
                u8Count++;
            }
            uTempUnion1.db = 0;
            uTempUnion1.u32_0 = 0;
            uRecordNumber.u32_0 = 0;
            uContentLength.u32_0 = 0;
            int s32PolyDataIndex = 0;
            // Sentinels far outside degree ranges, so the first point read replaces both corners.
            gstMinPoint = new PointLatLng(100000, 100000);
            gstMaxPoint = new PointLatLng(-100000, -100000);
            //Polygon Record Header
            gstRecords.s32NumberOfEntries = 0;
            while (u32FileOffset < uFileLength.u32_0)
            {
                // A full pool ends reading; later records are not loaded.
                if (gstRecords.s32NumberOfEntries >= gastPolygon.Length)
                    break;
                gau8Buff = new byte[4];
                ginput.Read(gau8Buff, 0, 4);
                u32FileOffset += 4;
                // Record number, big-endian; it becomes the record number of every part of this
                // record.
                uRecordNumber.u8_3 = gau8Buff[0];
                uRecordNumber.u8_2 = gau8Buff[1];
                uRecordNumber.u8_1 = gau8Buff[2];
                uRecordNumber.u8_0 = gau8Buff[3];
                ginput.Read(gau8Buff, 0, 4);
                u32FileOffset += 4;
                uContentLength.u8_3 = gau8Buff[0];
                uContentLength.u8_2 = gau8Buff[1];
                uContentLength.u8_1 = gau8Buff[2];
                uContentLength.u8_0 = gau8Buff[3];
                // Content length from words to bytes. A length under 4 bytes, too short for the
                // shape type, or past the end of the stream ends reading.
                uContentLength.u32_0 *= 2;
                if (uContentLength.u32_0 < 4 || uContentLength.u32_0 > ginput.Length - ginput.Position)
                    break;
                gau8Buff = new byte[uContentLength.u32_0];
                ginput.Read(gau8Buff, 0, (int)uContentLength.u32_0);
                u32FileOffset += uContentLength.u32_0;
                UInt32 u32Data = 0;
                // Only the low byte of the 32-bit shape type is used. Non-polygon types add no
                // points and do not advance the entry count, so the next record reuses this slot.
                gstRecords.aeShapeType[gstRecords.s32NumberOfEntries] = (eShapeType)gau8Buff[u32Data];
                u32Data += 4;
                switch (gstRecords.aeShapeType[gstRecords.s32NumberOfEntries])
                {
                    case eShapeType.NULL_SHAPE:
                        break;
                    case eShapeType.POINT:
                        break;
                    case eShapeType.MULTIPOINT:
                        break;
                    case eShapeType.POLYLINE:
                        break;
                    case eShapeType.POLYGON:
                    case eShapeType.POLYGON_Z:
                        // The record's four box values are stored on the entry of its first part,
                        // in the order Xmin, Ymin, Xmax, Ymax.
                        for (byte u8BoxSection = 0; u8BoxSection < 4; u8BoxSection++)//MBR
                        {
                            uTempUnion1.u8_0 = gau8Buff[u32Data++];
                            uTempUnion1.u8_1 = gau8Buff[u32Data++];
                            uTempUnion1.u8_2 = gau8Buff[u32Data++];
                            uTempUnion1.u8_3 = gau8Buff[u32Data++];
                            uTempUnion1.u8_4 = gau8Buff[u32Data++];
                            uTempUnion1.u8_5 = gau8Buff[u32Data++];
                            uTempUnion1.u8_6 = gau8Buff[u32Data++];
                            uTempUnion1.u8_7 = gau8Buff[u32Data++];
                            switch (u8BoxSection)
                            {
                                case 0:
                                    gastPolygon[s32PolyDataIndex].stBoundingBox.stMinPoint.Lng = uTempUnion1.db;
                                    break;
                                case 1:
                                    gastPolygon[s32PolyDataIndex].stBoundingBox.stMinPoint.Lat = uTempUnion1.db;
                                    break;
                                case 2:
                                    gastPolygon[s32PolyDataIndex].stBoundingBox.stMaxPoint.Lng = uTempUnion1.db;
                                    break;
                                case 3:
                                    gastPolygon[s32PolyDataIndex].stBoundingBox.stMaxPoint.Lat = uTempUnion1.db;
                                    break;
                            }
                        }
                        // Part count and point count, little-endian, follow the box at content
                        // bytes 36 to 43.
                        uTempUnion1.u8_0 = gau8Buff[u32Data++];
                        uTempUnion1.u8_1 = gau8Buff[u32Data++];
                        uTempUnion1.u8_2 = gau8Buff[u32Data++];
                        uTempUnion1.u8_3 = gau8Buff[u32Data++];
                        int s32NumberOfParts = (int)uTempUnion1.u32_0;
                        uTempUnion1.u8_0 = gau8Buff[u32Data++];
                        uTempUnion1.u8_1 = gau8Buff[u32Data++];
                        uTempUnion1.u8_2 = gau8Buff[u32Data++];
                        uTempUnion1.u8_3 = gau8Buff[u32Data++];
                        int s32NumberOfPoints = (int)uTempUnion1.u32_0;
                        // Skips the record when a count is negative, when its parts would not fit
                        // the remaining pool, or when its part array and points would run past the
                        // content. Example: 2 parts and 9 points need 44 + 8 + 144 = 196 bytes.
                        if (s32NumberOfParts < 0 || s32NumberOfPoints < 0 ||
                            s32NumberOfParts > gastPolygon.Length - s32PolyDataIndex ||
                            u32Data + 4L * s32NumberOfParts + 16L * s32NumberOfPoints > gau8Buff.Length)
                            break;
                        // Start index of each part into the record's point array.
                        int[] s32StartIndex = new int[s32NumberOfParts];
                        for (int s32I = 0; s32I < s32NumberOfParts; s32I++)
                        {
                            uTempUnion1.u8_0 = gau8Buff[u32Data++];
                            uTempUnion1.u8_1 = gau8Buff[u32Data++];
                            uTempUnion1.u8_2 = gau8Buff[u32Data++];
                            uTempUnion1.u8_3 = gau8Buff[u32Data++];
                            s32StartIndex[s32I] = (int)uTempUnion1.u32_0;
                        }
                        // Start indexes that are negative, out of order or past the point count
                        // skip the record.
                        if (!fnPartIndexesValid(s32StartIndex, s32NumberOfPoints))
                            break;
                        for (UInt32 u32PolyPart = 0; u32PolyPart < s32NumberOfParts; u32PolyPart++)
                        {
                            int s32PartLength = 0;
                            // The last part runs to the point count, the others to the next start.
                            // Example: starts 0 and 5 with 9 points give parts of 5 and 4 points.
                            if ((u32PolyPart + 1) == s32NumberOfParts)
                            {
                                s32PartLength = s32NumberOfPoints - s32StartIndex[u32PolyPart];
                            }
                            else
                            {
                                s32PartLength = s32StartIndex[u32PolyPart + 1] - s32StartIndex[u32PolyPart];
                            }
                            for (int s32I = 0; s32I < s32PartLength; s32I++)
                            {
                                uTempUnion1.u8_0 = gau8Buff[u32Data++];
                                uTempUnion1.u8_1 = gau8Buff[u32Data++];
                                uTempUnion1.u8_2 = gau8Buff[u32Data++];
                                uTempUnion1.u8_3 = gau8Buff[u32Data++];
                                uTempUnion1.u8_4 = gau8Buff[u32Data++];
                                uTempUnion1.u8_5 = gau8Buff[u32Data++];
                                uTempUnion1.u8_6 = gau8Buff[u32Data++];
                                uTempUnion1.u8_7 = gau8Buff[u32Data++];//Long
                                PointLatLng stPoint = new PointLatLng();
                                stPoint.Lng = uTempUnion1.db;
                                // The map-wide extent grows with every point read, across all
                                // records.
                                if (uTempUnion1.db > gstMaxPoint.Lng)
                                    gstMaxPoint.Lng = uTempUnion1.db;
                                if (uTempUnion1.db < gstMinPoint.Lng)
                                    gstMinPoint.Lng = uTempUnion1.db;
                                uTempUnion1.u8_0 = gau8Buff[u32Data++];
                                uTempUnion1.u8_1 = gau8Buff[u32Data++];
                                uTempUnion1.u8_2 = gau8Buff[u32Data++];
                                uTempUnion1.u8_3 = gau8Buff[u32Data++];
                                uTempUnion1.u8_4 = gau8Buff[u32Data++];
                                uTempUnion1.u8_5 = gau8Buff[u32Data++];
                                uTempUnion1.u8_6 = gau8Buff[u32Data++];
                                uTempUnion1.u8_7 = gau8Buff[u32Data++];//Latitude
                                stPoint.Lat = uTempUnion1.db;
                                if (uTempUnion1.db > gstMaxPoint.Lat)
                                    gstMaxPoint.Lat = uTempUnion1.db;
                                if (uTempUnion1.db < gstMinPoint.Lat)
                                    gstMinPoint.Lat = uTempUnion1.db;
                                gastPolygon[s32PolyDataIndex].astPoints.Add(stPoint);
                            }
                            // Each part becomes its own entry carrying the record number;
                            // POLYGON_Z parts are stored as POLYGON.
                            gstRecords.as32RecordNumber[gstRecords.s32NumberOfEntries] = (int)uRecordNumber.u32_0;
                            gstRecords.aeShapeType[gstRecords.s32NumberOfEntries] = eShapeType.POLYGON;
                            // The area uses the extent gathered so far as its origin, and the
                            // entry count advances only after it has been computed.
                            fnCalculateArea(gstRecords.s32NumberOfEntries);
                            gstRecords.s32NumberOfEntries++;
                            fnCalculateDirection(s32PolyDataIndex);
                            s32PolyDataIndex++;
                        }
                        // Builds as32Position, a path of up to five slots, for this record's
                        // parts. Slot 0 holds the record number. A part whose first point lies
                        // inside an earlier part of the same record copies that part's path and
                        // sets the next free slot to one more than any earlier part with the same
                        // path holds there. Each nesting level therefore lengthens the path by
                        // one, and siblings get distinct numbers: two holes become [r,1] and [r,2].
                        List<GMapPolygon> stPoly = new List<GMapPolygon>();
                        for (Int32 s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
                        {
                            if (gstRecords.as32RecordNumber[s32I] == uRecordNumber.u32_0)
                            {
                                Int32 s32LocOfOut = 0;
                                for (Int32 s32K = 0; s32K < stPoly.Count; s32K++)
                                {
                                    // Tag holds the entry index of an earlier part; a part counts
                                    // as inside another when its first point lies in that part.
                                    if (Convert.ToInt32(stPoly[s32K].Tag) != s32I && stPoly[s32K].IsInside(gastPolygon[s32I].astPoints[0]))
                                    {
                                        for (Int32 s32J = 0; s32J < 5; s32J++)
                                        {
                                            if (gastPolygon[s32I].as32Position[s32J] > gastPolygon[Convert.ToInt32(stPoly[s32K].Tag)].as32Position[s32J])
                                            {
                                                s32LocOfOut = s32J;
                                                break;
                                            }
                                            else
                                            {
                                                gastPolygon[s32I].as32Position[s32J] = gastPolygon[Convert.ToInt32(stPoly[s32K].Tag)].as32Position[s32J];
                                            }
                                        }
                                    }
                                }
                                // The part's own path already exceeded the container's at this
                                // slot, so only that slot is raised by one.
                                if (s32LocOfOut > 0)
                                    gastPolygon[s32I].as32Position[s32LocOfOut]++;
                                else
                                {
                                    for (Int32 s32J = 0; s32J < 5; s32J++)
                                    {
                                        if (gastPolygon[s32I].as32Position[s32J] == 0)
                                        {
                                            gastPolygon[s32I].as32Position[s32J] = 1;
                                            foreach (GMapPolygon stSibling in stPoly)
                                            {
                                                Int32[] as32Sibling = gastPolygon[Convert.ToInt32(stSibling.Tag)].as32Position;
                                                if (s32J > 0 && as32Sibling.Take(s32J).SequenceEqual(gastPolygon[s32I].as32Position.Take(s32J)) && as32Sibling[s32J] >= gastPolygon[s32I].as32Position[s32J])
                                                    gastPolygon[s32I].as32Position[s32J] = as32Sibling[s32J] + 1;
                                            }
                                            break;
                                        }
                                    }
                                }
                                // The record's first part, with nothing yet to compare against,
                                // takes the record number in slot 0.
                                if (stPoly.Count == 0)
                                {
                                    gastPolygon[s32I].as32Position[0] = (Int32)uRecordNumber.u32_0;
                                }
                                // A throwaway GMapPolygon used only for containment tests of the
                                // record's later parts.
                                GMapPolygon stCurrPoly = new GMapPolygon(gastPolygon[s32I].astPoints, "");
                                stCurrPoly.Tag = s32I;
                                stPoly.Add(stCurrPoly);
                            }
                        }
                        break;
                    case eShapeType.POINT_Z:
                        break;
                    case eShapeType.MULTIPOINT_Z:
                        break;
                    case eShapeType.POLYLINE_Z:
                        break;
                    case eShapeType.POINT_M:
                        break;
                    case eShapeType.MULTIPOINT_M:
                        break;
                    case eShapeType.POLYLINE_M:
                        break;
                    case eShapeType.POLYGON_M:
                        break;
                    case eShapeType.MULTIPATCH:
                        break;
                }
            }
            // The last record number read becomes gs32NextRecord, so the next outer ring drawn
            // gets the number after it.
            gs32NextRecord = (int)uRecordNumber.u32_0;
            // The map opens centered on the southwest corner of the data.
            goCurrentPoint.Lat = gstMinPoint.Lat;
            goCurrentPoint.Lng = gstMinPoint.Lng;
            ginput.Close();
            if (flUpdateMap)
            {
                GMapControl.Zoom = 16;
                fnDrawMap(true);
                // The .dbf name comes from ShapefileOpenFileDialog.FileName, the same path the
                // open menu passes in; batch conversion passes false and never reaches this code.
                string fileName = ShapefileOpenFileDialog.FileName.Substring(0, ShapefileOpenFileDialog.FileName.LastIndexOf('.') + 1) + "dbf";
                if (File.Exists(fileName))
                {
                    FileStream dbaseFileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    BinaryReader reader = new BinaryReader(dbaseFileStream);
                    gau8Buff = new byte[dbaseFileStream.Length];
                    reader.Read(gau8Buff, 0, (int)dbaseFileStream.Length);
                    reader.Close();
                    dbaseFileStream.Close();
                    // The table is parsed only when its header sizes and record count fit the
                    // bytes read; otherwise the grid keeps no dBASE columns.
                    if (fnDBaseLayoutValid(gau8Buff))
                    {
                        DoubleUnion uSize = new DoubleUnion();
                        uSize.u8_0 = gau8Buff[4];
                        uSize.u8_1 = gau8Buff[5];
                        uSize.u8_2 = gau8Buff[6];
                        uSize.u8_3 = gau8Buff[7];
                        gstDBase.u32NumberOfRecords = uSize.u32_0;
                        DoubleUnion uHeaderOffset = new DoubleUnion();
                        uHeaderOffset.u8_0 = gau8Buff[8];
                        uHeaderOffset.u8_1 = gau8Buff[9];
                        DoubleUnion uFieldLength = new DoubleUnion();
                        uFieldLength.u8_0 = gau8Buff[10];
                        uFieldLength.u8_1 = gau8Buff[11];
                        //Get the number of fields:
                        Int32 s32NumberOfFields = (uHeaderOffset.u16_0 - 33) / 32;
                        gstDBase.astData = new stLABEL_NAME[s32NumberOfFields];
                        for (byte u8ColumnCount = 0; u8ColumnCount < (uHeaderOffset.u16_0 - 33) / 32; u8ColumnCount++)
                            gstDBase.astData[u8ColumnCount].asName = new string[gstDBase.u32NumberOfRecords];
                        // Field descriptors start at byte 32 and are 32 bytes each; the label is
                        // read from the first 10 bytes and the width from byte 16.
                        u32FileOffset = 32;
                        DBaseDataGridView.Rows.Clear();
                        DBaseDataGridView.Columns.Clear();
                        // Adding rows below raises RowEnter; with gflUpdate false that handler
                        // ignores one event instead of bolding a polygon.
                        gflUpdate = false;
                        for (byte u8Column = 0; u8Column < s32NumberOfFields; u8Column++)
                        {
                            // The label is cut at its first NUL, so padding bytes are dropped.
                            gstDBase.astData[u8Column].sLabel = Encoding.UTF8.GetString(gau8Buff, (int)u32FileOffset, 10);
                            if (gstDBase.astData[u8Column].sLabel.Contains('\0'))
                                gstDBase.astData[u8Column].sLabel = gstDBase.astData[u8Column].sLabel.Substring(0, gstDBase.astData[u8Column].sLabel.IndexOf('\0'));
                            u32FileOffset += 16;
                            byte u8FieldLength = gau8Buff[u32FileOffset];
                            u32FileOffset += 16;
                            // Field k of record r starts at header size + 1 (the record's
                            // deletion-flag byte) + r * record size + the widths of fields before
                            // k. uHeaderOffset carries that running sum. Example: header 97,
                            // widths 10 and 6, record size 17: record 2, field 2 starts at 97 + 1
                            // + 34 + 10 = 142.
                            for (Int32 s32RecordCount = 0; s32RecordCount < gstDBase.u32NumberOfRecords; s32RecordCount++)
                                gstDBase.astData[u8Column].asName[s32RecordCount] = Encoding.UTF8.GetString(gau8Buff, uHeaderOffset.u16_0 + 1 + s32RecordCount * uFieldLength.u16_0, u8FieldLength).TrimEnd(' ').TrimStart(' ');
                            // uHeaderOffset becomes the running start of the next field within
                            // each record.
                            uHeaderOffset.u16_0 += u8FieldLength;
                            DBaseDataGridView.Columns.Add("Column" + u8Column, gstDBase.astData[u8Column].sLabel);
                            DBaseDataGridView.Columns[u8Column].SortMode = DataGridViewColumnSortMode.NotSortable;
                        }
                        for (UInt32 u32Record = 0; u32Record < gstDBase.u32NumberOfRecords; u32Record++)
                        {
                            DBaseDataGridView.Rows.Add();
                            for (byte u8Column = 0; u8Column < s32NumberOfFields; u8Column++)
                                DBaseDataGridView.Rows[(int)u32Record].Cells[u8Column].Value = gstDBase.astData[u8Column].asName[u32Record];
                        }
                        gflUpdate = true;
                    }
                }
                // A blank trailing column is added even when no .dbf was found; entering one of
                // its cells opens DBaseForm to name a new field.
                DBaseDataGridView.Columns.Add("", "");
            }
        }
        /// <summary>
        /// Returns true when every start index is at least 0 and below the next start, the point
        /// count standing in after the last. Example: starts 0 and 5 are valid for 9 points but not
        /// for 5, since 5 is not below 5.
        /// </summary>
        private static bool fnPartIndexesValid(int[] as32StartIndex, int s32NumberOfPoints)
        {
            for (int s32I = 0; s32I < as32StartIndex.Length; s32I++)
            {
                int s32Next = (s32I + 1 < as32StartIndex.Length) ? as32StartIndex[s32I + 1] : s32NumberOfPoints;
                if (as32StartIndex[s32I] < 0 || as32StartIndex[s32I] >= s32Next)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true when a dBASE buffer is long enough for its own header, field descriptors
        /// and all records, so the reader can index it without running past the end.
        /// </summary>
        private static bool fnDBaseLayoutValid(byte[] au8Buff)
        {
            if (au8Buff.Length < 32)
                return false;
            // Record count, header size and record size are little-endian fields at bytes 4, 8 and
            // 10; the count is built in a long so the top byte cannot turn it negative.
            long s64Records = au8Buff[4] | (au8Buff[5] << 8) | (au8Buff[6] << 16) | ((long)au8Buff[7] << 24);
            int s32HeaderSize = au8Buff[8] | (au8Buff[9] << 8);
            int s32RecordSize = au8Buff[10] | (au8Buff[11] << 8);
            if (s32HeaderSize < 33 || s32HeaderSize > au8Buff.Length)
                return false;
            int s32Fields = (s32HeaderSize - 33) / 32;
            long s64FieldTotal = 0;
            // Each field's width byte sits 16 bytes into its descriptor; the widths together
            // cannot exceed the record size.
            for (int s32I = 0; s32I < s32Fields; s32I++)
                s64FieldTotal += au8Buff[32 + 32 * s32I + 16];
            if (s64FieldTotal > s32RecordSize)
                return false;
            // Every record must fit after the header.
            return s32HeaderSize + s64Records * s32RecordSize <= au8Buff.Length;
        }
        /// <summary>
        /// Computes an entry's area in acres into gstRecords.adbArea. Points are turned into meter
        /// offsets from gstMinPoint, each integer x column from the smallest to the largest x is
        /// scanned for where the ring's edges cross it, and the cells between each pair of
        /// crossings are counted as one square meter each.
        /// </summary>
        private void fnCalculateArea(Int32 s32Record)
        {
            PointLatLng stNewPoint = new PointLatLng();
            PointLatLng stMin = new PointLatLng();
            PointLatLng stMax = new PointLatLng();
            // This local list shadows the field of the same name and holds the meter offsets of
            // this ring only.
            List<PointLatLng> gaoPoints = new List<PointLatLng>(5000);

            Int32 s32Area = 0;
            int[] s32Circs;
            int s32IP, s32IA;
            // The grid extents are reset here as a side effect; fnConvertToPPDatFile sets them
            // again before use.
            gs16MinX = 0x7FFF;
            gs16MinY = 0x7FFF;
            gs16MaxX = 0;
            gs16MaxY = 0;

            // The maximum starts at 0 because offsets from gstMinPoint are not negative while it
            // is the southwest corner of all points.
            stMin.Lng = 100000;
            stMin.Lat = 100000;
            stMax.Lng = 0;
            stMax.Lat = 0;
            //compute top left and bottom right corner coordinates
            for (Int32 s32Pos = 0; s32Pos < gastPolygon[s32Record].astPoints.Count; s32Pos++)
            {
                stNewPoint = J1939Pos2UTM(gstMinPoint.Lat, gstMinPoint.Lng, gastPolygon[s32Record].astPoints[s32Pos].Lat, gastPolygon[s32Record].astPoints[s32Pos].Lng);
                gaoPoints.Add(stNewPoint);
                if (stMin.Lng > stNewPoint.Lng)
                    stMin.Lng = stNewPoint.Lng;
                if (stMax.Lng < stNewPoint.Lng)
                    stMax.Lng = stNewPoint.Lng;
                if (stMin.Lat > stNewPoint.Lat)
                    stMin.Lat = stNewPoint.Lat;
                if (stMax.Lat < stNewPoint.Lat)
                    stMax.Lat = stNewPoint.Lat;
            }
            // One slot per edge, enough for every crossing of a column.
            s32Circs = new int[gastPolygon[s32Record].astPoints.Count - 1];
            int s32K, s32J;
            int s32Temp;
            for (int s32X = (int)stMin.Lng; s32X < (int)(stMax.Lng) + 1; s32X++)
            {
                s32IA = 0;
                // The points are treated as a closed ring whose last point repeats the first, as
                // shapefile rings and rings closed by StartPointButton_Click are. s32J trails
                // s32K, so each step tests edge (s32J, s32K), starting with the edge from point
                // Count - 2 to point 0.
                s32J = gastPolygon[s32Record].astPoints.Count - 1 - 1;
                for (s32K = 0; s32K < gastPolygon[s32Record].astPoints.Count - 1; s32K++)
                {
                    if ((gaoPoints[s32K].Lng <= s32X && gaoPoints[s32J].Lng >= s32X) ||
                        (gaoPoints[s32J].Lng <= s32X && gaoPoints[s32K].Lng >= s32X))
                    {
                        // Linear interpolation gives the crossing's y, truncated to a whole meter.
                        Double dISect = gaoPoints[s32K].Lat + (s32X - gaoPoints[s32K].Lng) / (gaoPoints[s32J].Lng - gaoPoints[s32K].Lng) * (gaoPoints[s32J].Lat - gaoPoints[s32K].Lat);
                        s32Circs[s32IA++] = (int)dISect;
                    }
                    s32J = s32K;
                }

                // Gnome sort: a swap steps back one place, otherwise it moves forward, leaving the
                // crossings in ascending order.
                s32K = 0;
                while (s32K < s32IA - 1)
                {
                    if (s32Circs[s32K] > s32Circs[s32K + 1])
                    {
                        s32Temp = s32Circs[s32K];
                        s32Circs[s32K] = s32Circs[s32K + 1];
                        s32Circs[s32K + 1] = s32Temp;
                        if (s32K > 0)
                            s32K--;
                    }
                    else
                    {
                        s32K++;
                    }
                }

                // Crossings pair up as entry and exit; each span is clamped to the ring's y range
                // and counts the cells from its start to its end inclusive. Example: crossings 3
                // and 7 add 5 cells.
                for (s32K = 0; s32K < s32IA; s32K += 2)
                {
                    if (s32Circs[s32K] >= (int)(stMax.Lat))
                        break;
                    if (s32Circs[s32K + 1] > (int)(stMin.Lat))
                    {
                        if (s32Circs[s32K] < (int)(stMin.Lat))
                            s32Circs[s32K] = (int)(stMin.Lat);
                        if (s32Circs[s32K + 1] > (int)(stMax.Lat))
                            s32Circs[s32K + 1] = (int)(stMax.Lat);
                        for (s32IP = s32Circs[s32K]; s32IP < s32Circs[s32K + 1] + 1; ++s32IP)
                            ++s32Area;
                    }
                }
            }
            // Square meters to acres. Example: 40468 cells give about 10 acres.
            gstRecords.adbArea[s32Record] = s32Area * 0.000247105;
        }
        /// <summary>
        /// Finds a ring's winding from the sum of (x2 - x1)(y2 + y1) over all edges, longitude as x
        /// and latitude as y, closing edge included. Example: points (0,0), (0,1), (1,1), (1,0) sum
        /// to 2, so the ring is clockwise.
        /// </summary>
        private void fnCalculateDirection(Int32 s32PolygonIndex)
        {
            double dDirection = 0;

            for (int s32I = 0; s32I < gastPolygon[s32PolygonIndex].astPoints.Count - 1; s32I++)
                dDirection += (gastPolygon[s32PolygonIndex].astPoints[s32I + 1].Lng - gastPolygon[s32PolygonIndex].astPoints[s32I].Lng) * (gastPolygon[s32PolygonIndex].astPoints[s32I + 1].Lat + gastPolygon[s32PolygonIndex].astPoints[s32I].Lat);
            dDirection += (gastPolygon[s32PolygonIndex].astPoints[0].Lng - gastPolygon[s32PolygonIndex].astPoints[gastPolygon[s32PolygonIndex].astPoints.Count - 1].Lng) * (gastPolygon[s32PolygonIndex].astPoints[0].Lat + gastPolygon[s32PolygonIndex].astPoints[gastPolygon[s32PolygonIndex].astPoints.Count - 1].Lat);

            // A positive sum means clockwise; zero, as from fewer than three distinct points,
            // falls to counter-clockwise.
            if (dDirection > 0)
                gastPolygon[s32PolygonIndex].eDirection = eDIRECTION.CLOCKWISE;
            else
                gastPolygon[s32PolygonIndex].eDirection = eDIRECTION.COUNTER_CLOCKWISE;
        }
        /// <summary>
        /// Applies the map source chosen in MapsComboBox and recenters on goCurrentPoint. With
        /// flFill true it also clears every overlay and rebuilds the extent rectangle and one
        /// polygon per POLYGON entry, which drops any selection markers.
        /// </summary>
        private void fnDrawMap(Boolean flFill)
        {

            // Text that matches no case leaves the current provider in place.
            switch (MapsComboBox.Text)
            {
                case "Google Satellite":
                    GMapControl.MapProvider = GMap.NET.MapProviders.GoogleSatelliteMapProvider.Instance;
                    break;
                case "Google Maps":
                    GMapControl.MapProvider = GMap.NET.MapProviders.GoogleMapProvider.Instance;
                    break;
                case "Bing Maps":
                    GMapControl.MapProvider = GMap.NET.MapProviders.BingMapProvider.Instance;
                    break;
                case "Wiki Maps":
                    GMapControl.MapProvider = GMap.NET.MapProviders.WikiMapiaMapProvider.Instance;
                    break;
                case "Open Cycle Maps":
                    GMapControl.MapProvider = GMap.NET.MapProviders.OpenCycleMapProvider.Instance;
                    break;
                case "Open Street Maps":
                    GMapControl.MapProvider = GMap.NET.MapProviders.OpenStreetMapProvider.Instance;
                    break;
            }
            // Tiles are fetched from the server only, never from the local cache.
            GMap.NET.GMaps.Instance.Mode = GMap.NET.AccessMode.ServerOnly;
            GMapControl.Position = goCurrentPoint;
            if (flFill)
            {
                goMarkersOverlay.Clear();
                goTempMarkerOverlay.Clear();
                goMainOverlay.Clear();
                List<PointLatLng> points = new List<PointLatLng>();
                // The extent rectangle from the two corners, transparent and outlined in red, goes
                // to Polygons[0], so entry i lands at Polygons[i + 1] as long as every entry is a
                // polygon.
                points.Add(gstMinPoint);
                points.Add(new PointLatLng(gstMinPoint.Lat, gstMaxPoint.Lng));
                points.Add(gstMaxPoint);
                points.Add(new PointLatLng(gstMaxPoint.Lat, gstMinPoint.Lng));
                GMapPolygon oPolygon = new GMapPolygon(points, "mypolygon");
                oPolygon.Fill = new SolidBrush(Color.FromArgb(0, Color.White));
                oPolygon.Stroke = new Pen(Color.Red, 1);
                goMainOverlay.Polygons.Add(oPolygon);
                Int32 s32Value = 0;
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
                {
                    if (gstRecords.aeShapeType[s32I] == eShapeType.POLYGON)
                    {
                        oPolygon = new GMapPolygon(gastPolygon[s32I].astPoints, "polygon" + s32Value);
                        // Tag holds the record number as text; OnPolygonEnter uses it to select
                        // the matching dBASE row.
                        oPolygon.Tag = gstRecords.as32RecordNumber[s32I].ToString();
                        oPolygon.IsHitTestVisible = true;
                        // Clockwise rings are drawn red and counter-clockwise rings black,
                        // matching the colors MouseDown gives to new rings.
                        if (gastPolygon[s32I].eDirection == eDIRECTION.CLOCKWISE)
                        {
                            oPolygon.Fill = new SolidBrush(Color.FromArgb(40, Color.Red));
                            oPolygon.Stroke = new Pen(Color.Red, 1);
                        }
                        else
                        {
                            oPolygon.Fill = new SolidBrush(Color.FromArgb(40, Color.Black));
                            oPolygon.Stroke = new Pen(Color.Black, 1);
                        }
                        goMainOverlay.Polygons.Add(oPolygon);
                        s32Value++;
                    }
                }
            }
            // The first overlay, goMarkersOverlay, is hidden and shown again.
            GMapControl.Overlays[0].IsVisibile = false;
            GMapControl.Overlays[0].IsVisibile = true;
        }
        /// <summary>
        /// Rasterizes every entry into gau8Field on a one-meter grid anchored at gstMinPoint, with
        /// X from the longitude offset and Y from the latitude offset. Clockwise rings mark SPRAY.
        /// Counter-clockwise rings mark NO_SPRAY, which then becomes OUT_OF_BOUNDS. A hole
        /// therefore clears only cells set by rings processed before it. Returns false when the map
        /// is too big for the grid.
        /// </summary>
        private bool fnConvertToPPDatFile()
        {
            PointLatLng stNewPoint = new PointLatLng();

            eSPRAY_STATE eSprayState = eSPRAY_STATE.SPRAY;

            PointLatLng stTopLeft = new PointLatLng();
            PointLatLng stBottomRight = new PointLatLng();

            int[] s32TempOrderArray;
            int s32EndIdx;
            int s32IteratorX, s32I, s32J;
            int s32Swap;
            gs16MinX = 0x7FFF;
            gs16MinY = 0x7FFF;
            gs16MaxX = 0;
            gs16MaxY = 0;
            // The whole grid starts as OUT_OF_BOUNDS, so only cells inside some ring become
            // anything else.
            for (s32I = 0; s32I < MAXN; s32I++)
            {
                for (s32J = 0; s32J < MAXN; s32J++)
                {
                    gau8Field[s32I, s32J] = eSPRAY_STATE.OUT_OF_BOUNDS;
                }
            }
            // Entries are rasterized in entry order, and a later ring overwrites cells set by an
            // earlier one.
            for (int s32Polygon = 0; s32Polygon < gstRecords.s32NumberOfEntries; s32Polygon++)
            {
                stTopLeft.Lng = 100000;
                stTopLeft.Lat = 100000;
                stBottomRight.Lng = 0;
                stBottomRight.Lat = 0;
                // The cell state comes from the winding.
                if (gastPolygon[s32Polygon].eDirection == eDIRECTION.COUNTER_CLOCKWISE)
                    eSprayState = eSPRAY_STATE.NO_SPRAY;
                else
                    eSprayState = eSPRAY_STATE.SPRAY;
                List<PointLatLng> gaoPoints = new List<PointLatLng>(5000);

                //compute top left and bottom right corner coordinates
                for (Int32 s32Pos = 0; s32Pos < gastPolygon[s32Polygon].astPoints.Count; s32Pos++)
                {
                    stNewPoint = J1939Pos2UTM(gstMinPoint.Lat, gstMinPoint.Lng, gastPolygon[s32Polygon].astPoints[s32Pos].Lat, gastPolygon[s32Polygon].astPoints[s32Pos].Lng);
                    gaoPoints.Add(stNewPoint);
                    if (stTopLeft.Lng > stNewPoint.Lng)
                        stTopLeft.Lng = stNewPoint.Lng;
                    if (stBottomRight.Lng < stNewPoint.Lng)
                        stBottomRight.Lng = stNewPoint.Lng;
                    if (stTopLeft.Lat > stNewPoint.Lat)
                        stTopLeft.Lat = stNewPoint.Lat;
                    if (stBottomRight.Lat < stNewPoint.Lat)
                        stBottomRight.Lat = stNewPoint.Lat;
                }
                // One slot per edge, enough for every crossing of a column.
                s32TempOrderArray = new int[gastPolygon[s32Polygon].astPoints.Count - 1];

                // A ring reaching MAXN meters east or north of gstMinPoint does not fit the grid,
                // so conversion stops with a message.
                if (stBottomRight.Lng >= MAXN || stBottomRight.Lat >= MAXN)
                {
                    MessageBox.Show("Cannot build a Pinpoint II map because the map is too big.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //move points if fractional
                if ((stTopLeft.Lng - (Int32)(stTopLeft.Lng) < 0.5F) && (stTopLeft.Lng > 0) && (stTopLeft.Lng > 1))
                    stTopLeft.Lng = (Int32)(stTopLeft.Lng - 1);
                else
                    stTopLeft.Lng = (Int32)(stTopLeft.Lng);

                if ((stTopLeft.Lat - (Int32)(stTopLeft.Lat) < 0.5F) && (stTopLeft.Lat > 0) && (stTopLeft.Lng > 1))
                    stTopLeft.Lat = (Int32)(stTopLeft.Lat - 1);
                else
                    stTopLeft.Lat = (Int32)(stTopLeft.Lat);

                if ((stBottomRight.Lng - (Int32)(stBottomRight.Lng) < 0.5F) && (stBottomRight.Lng > 1))
                    stBottomRight.Lng = (Int32)(stBottomRight.Lng);
                else
                    stBottomRight.Lng = (Int32)(stBottomRight.Lng + 1);
                if ((stBottomRight.Lat - (Int32)(stBottomRight.Lat) < 0.5F) && (stBottomRight.Lat > 1))
                    stBottomRight.Lat = (Int32)(stBottomRight.Lat);
                else
                    stBottomRight.Lat = (Int32)(stBottomRight.Lat + 1);

                // Each integer column from the left edge up to, but not including, the right edge
                // is scanned.
                for (s32IteratorX = (int)(stTopLeft.Lng); s32IteratorX < (int)(stBottomRight.Lng); s32IteratorX++)
                {
                    s32EndIdx = 0;
                    // As in fnCalculateArea, the last point is taken to repeat the first, and edge
                    // (s32J, s32I) starts with the edge from point Count - 2 to point 0.
                    s32J = gastPolygon[s32Polygon].astPoints.Count - 1 - 1;
                    for (s32I = 0; s32I < gastPolygon[s32Polygon].astPoints.Count - 1; s32I++)
                    {
                        if ((gaoPoints[s32I].Lng <= s32IteratorX && gaoPoints[s32J].Lng >= s32IteratorX) ||
                                (gaoPoints[s32J].Lng < s32IteratorX && gaoPoints[s32I].Lng > s32IteratorX))
                        {
                            Double dTempOrder = 0;
                            // A vertical edge has no single crossing, so its start y is used.
                            if (gaoPoints[s32J].Lng - gaoPoints[s32I].Lng == 0)
                                dTempOrder = gaoPoints[s32I].Lat;
                            else
                                dTempOrder = gaoPoints[s32I].Lat + (s32IteratorX - gaoPoints[s32I].Lng) / (gaoPoints[s32J].Lng - gaoPoints[s32I].Lng) * (gaoPoints[s32J].Lat - gaoPoints[s32I].Lat);

                            // Crossings round to the nearest cell. Example: 5.6 becomes 6 and 5.4
                            // becomes 5.
                            if (((dTempOrder) - (Int32)(dTempOrder)) > 0.5)
                                dTempOrder++;
                            s32TempOrderArray[s32EndIdx++] = (int)dTempOrder;
                        }
                        s32J = s32I;
                    }
                    s32I = 0;
                    // Same gnome sort as in fnCalculateArea, leaving the crossings ascending.
                    while (s32I < s32EndIdx - 1)
                    {
                        if (s32TempOrderArray[s32I] > s32TempOrderArray[s32I + 1])
                        {
                            s32Swap = s32TempOrderArray[s32I];
                            s32TempOrderArray[s32I] = s32TempOrderArray[s32I + 1];
                            s32TempOrderArray[s32I + 1] = s32Swap;
                            if (s32I > 0)
                                s32I--;
                        }
                        else
                        {
                            s32I++;
                        }
                    }
                    for (s32I = 0; s32I < s32EndIdx; s32I += 2)
                    {
                        // A span longer than the grid ends conversion with the same message as an
                        // oversized box.
                        if (s32TempOrderArray[s32I + 1] - s32TempOrderArray[s32I] > MAXN)
                        {
                            MessageBox.Show("Cannot build a Pinpoint II map because the map is too big.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (s32TempOrderArray[s32I] >= (int)(stBottomRight.Lat))
                            break;
                        // The span is clamped to the box and filled from its start up to, but not
                        // including, its end. Example: crossings 10 and 14 mark cells 10 to 13.
                        if (s32TempOrderArray[s32I + 1] > (int)(stTopLeft.Lat))
                        {
                            if (s32TempOrderArray[s32I] < (int)(stTopLeft.Lat))
                                s32TempOrderArray[s32I] = (int)(stTopLeft.Lat);
                            if (s32TempOrderArray[s32I + 1] > (int)(stBottomRight.Lat))
                                s32TempOrderArray[s32I + 1] = (int)(stBottomRight.Lat);
                            for (s32J = s32TempOrderArray[s32I]; s32J < s32TempOrderArray[s32I + 1]; s32J++)
                                gau8Field[s32IteratorX, s32J] = eSprayState;
                        }
                    }
                }
                //filling
                for (s32I = (int)(stTopLeft.Lng); s32I < stBottomRight.Lng; s32I++)
                {
                    for (int s32J1 = (int)(stTopLeft.Lat); s32J1 < stBottomRight.Lat; s32J1++)
                    {
                        if (gau8Field[s32I, s32J1] == eSPRAY_STATE.NO_SPRAY)
                            gau8Field[s32I, s32J1] = eSPRAY_STATE.OUT_OF_BOUNDS;
                    }
                }
                // The grid extents grow to cover every ring's snapped box.
                if (gs16MaxX < stBottomRight.Lng)
                    gs16MaxX = (Int16)stBottomRight.Lng;
                if (gs16MinX > stTopLeft.Lng)
                    gs16MinX = (Int16)stTopLeft.Lng;
                if (gs16MaxY < stBottomRight.Lat)
                    gs16MaxY = (Int16)stBottomRight.Lat;
                if (gs16MinY > stTopLeft.Lat)
                    gs16MinY = (Int16)stTopLeft.Lat;
            }
            // Extents are shifted so the minimums are 0 and the maximums become width and height.
            // Example: x from 11 to 41 gives width 30.
            gs16MaxX -= gs16MinX;
            gs16MinX = 0;
            gs16MaxY -= gs16MinY;
            gs16MinY = 0;
            return true;
        }
        /// <summary>
        /// Reverses the coordinate encoding fnSaveDataFile writes. Example: 1145000000 × 0.0000001
        /// - 210 = -95.5.
        /// </summary>
        double J1939toDeg(double J1939FormatLatLon)
        {
            return ((J1939FormatLatLon) * 0.0000001) - 210;
        }
        /// <summary>
        /// Degrees to radians with a fixed value of pi.
        /// </summary>
        private double Deg2Rad(double Deg)
        {
            return ((3.14159265359 * Deg) / 180);
        }
        /// <summary>
        /// Turns a point into meter offsets from the base point: Lng is the east-west distance and
        /// Lat the north-south distance. dMeridianRadius is the WGS84 meridional radius of curvature
        /// at the base latitude, so Lat is dMeridianRadius times the latitude difference in radians.
        /// </summary>
        private PointLatLng J1939Pos2UTM(double Base_Latitude, double Base_Longitude, double Point_Latitude, double Point_Longitude)
        {
            double dBaseLatRad;
            double dPointLatRad;
            double dBaseLngRad;
            double dPointLngRad;
            double dMeridianRadius;
            double dPrimeVerticalRadius;
            PointLatLng stTempPoint = new PointLatLng();
            dBaseLatRad = Deg2Rad(Base_Latitude);
            dPointLatRad = Deg2Rad(Point_Latitude);
            dBaseLngRad = Deg2Rad(Base_Longitude);
            dPointLngRad = Deg2Rad(Point_Longitude);

            dMeridianRadius = 6335439.327128563 / Math.Pow(1 - 0.006694380015894481 * Math.Sin(dBaseLatRad) * Math.Sin(dBaseLatRad), 1.5);
            dPrimeVerticalRadius = 6378137.0 / Math.Pow(1 - 0.006694380015894481 * Math.Sin(dBaseLatRad) * Math.Sin(dBaseLatRad), 0.5);
            // East-west distance scales the longitude difference by the cosine of the base
            // latitude and the prime vertical radius, so points east of the base give positive Lng
            // and points north give positive Lat. Example: 0.001 degree of latitude near 40
            // degrees north comes to about 111 m.
            stTempPoint.Lng = Math.Cos(dBaseLatRad) * dPrimeVerticalRadius * (dPointLngRad - dBaseLngRad);
            stTempPoint.Lat = dMeridianRadius * (dPointLatRad - dBaseLatRad);
            return stTempPoint;
        }
        /// <summary>
        /// Shows acre totals for the ring at s32Record. Total Acres is that ring's own area.
        /// Sprayable Acres adds every ring whose path starts with this ring's path and ends at an
        /// even depth, and subtracts those ending at an odd depth other than this ring's own depth.
        /// Example: a 10-acre outer ring with a 2-acre hole shows 10 total and 8 sprayable.
        /// </summary>
        private void fnUpdateAreaTextBox(Int32 s32Record)
        {
            double dAcreTotals = 0;

            // The loop leaves s32Count as the number of leading non-zero path slots, counting slot
            // 0 even when it is zero; at most 5.
            Int32 s32Count = 1;
            for (; s32Count < 5; s32Count++)
            {
                if (gastPolygon[s32Record].as32Position[s32Count] == 0)
                    break;
            }

            // Only rings whose path begins with the selected ring's path take part: the ring
            // itself and everything nested inside it.
            for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
            {
                Int32 s32J = 0;
                for (; s32J < s32Count; s32J++)
                {
                    if (gastPolygon[s32I].as32Position[s32J] != gastPolygon[s32Record].as32Position[s32J])
                        break;
                }
                if (s32J == s32Count)
                {
                    // s32K becomes the index of the ring's deepest non-zero slot; odd depths are
                    // holes, even depths are outer rings and islands.
                    Int32 s32K = s32Count;
                    for (; s32K < 5; s32K++)
                    {
                        if (gastPolygon[s32I].as32Position[s32K] == 0)
                            break;
                    }
                    s32K--;
                    if (s32K % 2 > 0)
                    {
                        // A selected hole does not subtract its own area, so its sprayable total
                        // is the islands inside it.
                        if (s32K != s32Count - 1)
                            dAcreTotals -= gstRecords.adbArea[s32I];
                    }
                    else
                        dAcreTotals += gstRecords.adbArea[s32I];
                }
            }
            SprayableAcresTextBox.Text = dAcreTotals.ToString();
            TotalAcresTextBox.Text = gstRecords.adbArea[s32Record].ToString();
        }
        /// <summary>
        /// Selects a clicked polygon when no drag or drawing is under way, shows its acres, lists
        /// its vertices, and adds green markers when Show Points is checked. A second click on the
        /// already selected polygon does nothing more.
        /// </summary>
        private void GMapControl_OnPolygonClick(GMapPolygon item, MouseEventArgs e)
        {
            if (gs32MarkerMoveIndex == -1 && gflEditPolygon == false)
            {
                GMarkerGoogle oMarker;
                for (int s32I = 0; s32I < goMainOverlay.Polygons.Count; s32I++)
                {
                    if (goMainOverlay.Polygons[s32I] == item)
                    {
                        // Overlay index minus one gives the entry index, since Polygons[0] is the
                        // extent rectangle.
                        s32I--;
                        fnUpdateAreaTextBox(s32I);
                        break;
                    }
                }
                // A different polygon replaces the selection and clears the old markers; the same
                // polygon again returns, which keeps its markers from being added twice.
                if (goCurrentPolygonSelected == null)
                    goCurrentPolygonSelected = item;
                else if (goCurrentPolygonSelected != item)
                {
                    goMarkersOverlay.Clear();
                    goCurrentPolygonSelected = item;
                }
                else
                {
                    return;
                }
                DeletePolygonButton.Enabled = true;
                goTempMarkerOverlay.Clear();
                // One grid row per vertex, so row index, vertex index and marker index line up.
                GPSPointsDataGridView.RowCount = item.Points.Count;
                for (int s32I = 0; s32I < item.Points.Count; s32I++)
                {
                    if (GPSPointsCheckBox.Checked)
                    {
                        oMarker = new GMarkerGoogle(item.Points[s32I], GMarkerGoogleType.green);
                        goMarkersOverlay.Markers.Add(oMarker);
                    }
                    GPSPointsDataGridView.Rows[s32I].Cells[0].Value = item.Points[s32I].Lat.ToString();
                    GPSPointsDataGridView.Rows[s32I].Cells[1].Value = item.Points[s32I].Lng.ToString();
                }
            }
        }
        /// <summary>
        /// Tracks nested hover: entering a polygon pushes it onto gaoPolygons, makes the polygon
        /// below it stop taking hit tests so the inner one gets mouse events, bolds it and selects
        /// its record's dBASE row.
        /// </summary>
        private void GMapControl_OnPolygonEnter(GMapPolygon item)
        {
            for (int s32I = 0; s32I < goMainOverlay.Polygons.Count; s32I++)
            {
                // Entering an outer ring, whose path slot 1 is 0, starts a fresh stack.
                if (goMainOverlay.Polygons[s32I] == item && gastPolygon[s32I - 1].as32Position[1] == 0)
                {
                    for (byte u8I = 0; u8I < 5; u8I++)
                        gaoPolygons[u8I] = null;
                    break;
                }
            }
            // The polygon is stored at the first empty slot or at its own slot, so entering it
            // again does not push it twice.
            for (byte u8I = 0; u8I < 5; u8I++)
            {
                if (gaoPolygons[u8I] == null || gaoPolygons[u8I] == item)
                {
                    if (u8I > 0)
                    {
                        gaoPolygons[u8I - 1].IsHitTestVisible = false;
                        gaoPolygons[u8I - 1].Stroke.Width = 1;
                    }
                    gaoPolygons[u8I] = item;
                    break;
                }
            }
            if (DBaseDataGridView.Rows.Count != 0)
            {
                // Record number from the polygon's Tag; record r is dBASE row r - 1.
                DBaseDataGridView.Rows[Convert.ToInt32((item.Tag)) - 1].Selected = true;
                DBaseDataGridView.CurrentCell = DBaseDataGridView.Rows[Convert.ToInt32(item.Tag) - 1].Cells[0];
            }
            item.Stroke.Width = 3;
        }
        /// <summary>
        /// Pops a left polygon from the hover stack and hands hit testing and the bold outline back
        /// to the polygon it was nested in.
        /// </summary>
        private void GMapControl_OnPolygonLeave(GMapPolygon item)
        {
            // Leaves are ignored while the left button is held, so dragging a vertex does not
            // unwind the hover stack.
            if (MouseButtons != MouseButtons.Left)
            {
                for (byte u8I = 0; u8I < 5; u8I++)
                {
                    if (gaoPolygons[u8I] == null)
                        break;
                    if (gaoPolygons[u8I] == item)
                    {
                        gaoPolygons[u8I] = null;
                        if (u8I > 0)
                        {
                            gaoPolygons[u8I - 1].IsHitTestVisible = true;
                            gaoPolygons[u8I - 1].Stroke.Width = 3;
                        }
                        break;
                    }
                }
                item.Stroke.Width = 1;
            }
        }
        /// <summary>
        /// Drops the selection and all vertex and highlight markers; the listed rows stay but are
        /// unselected.
        /// </summary>
        private void GPSPointsClearPointsButton_Click(object sender, EventArgs e)
        {
            goCurrentPolygonSelected = null;
            for (int s32I = 0; s32I < GPSPointsDataGridView.Rows.Count; s32I++)
            {
                GPSPointsDataGridView.Rows[s32I].Selected = false;
            }
            goMarkersOverlay.Clear();
            goTempMarkerOverlay.Clear();
        }
        /// <summary>
        /// Hovering a green vertex marker selects its grid row and puts the yellow highlight on it;
        /// markers of other overlays are ignored.
        /// </summary>
        private void GMapControl_OnMarkerEnter(GMapMarker item)
        {
            if (item.Overlay == goMarkersOverlay)
            {
                for (int s32I = 0; s32I < GPSPointsDataGridView.Rows.Count; s32I++)
                {
                    GPSPointsDataGridView.Rows[s32I].Selected = false;
                }
                Int32 s32Index = goMarkersOverlay.Markers.IndexOf(item);
                // The index is checked against the row count, since markers and rows can differ
                // after the grid has been refilled.
                if (s32Index >= 0 && s32Index < GPSPointsDataGridView.Rows.Count)
                {
                    GPSPointsDataGridView.Rows[s32Index].Selected = true;
                    goTempMarkerOverlay.Clear();
                    goTempMarkerOverlay.Markers.Add(new GMarkerGoogle(item.Position, GMarkerGoogleType.yellow));
                }
            }
        }
        /// <summary>
        /// A left press adds a vertex while drawing; otherwise it starts a drag when the cursor is
        /// over a green vertex marker.
        /// </summary>
        private void GMapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (gflEditPolygon)
                {
                    // The first click of a new ring decides its record number and winding from how
                    // many polygons are stacked under the cursor.
                    if (gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count == 0)
                    {
                        int s32PolygonNumber = 0;
                        // s32PolygonNumber becomes the hover stack depth: 0 on empty map, 1 inside
                        // an outer ring, 2 inside a hole.
                        for (; s32PolygonNumber < 5; s32PolygonNumber++)
                        {
                            if (gaoPolygons[s32PolygonNumber] == null)
                                break;
                        }
                        //if inner polygon
                        goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Tag = gs32NextRecord.ToString();
                        if (s32PolygonNumber > 0)
                        {
                            // A ring started inside another joins the record of the innermost
                            // polygon under the cursor.
                            gstRecords.as32RecordNumber[gstRecords.s32NumberOfEntries] = Convert.ToInt32((gaoPolygons[s32PolygonNumber - 1].Tag).ToString());
                        }
                        //if outter polygon
                        else
                        {
                            // A ring started on empty map opens a new record.
                            gs32NextRecord++;
                            gstRecords.as32RecordNumber[gstRecords.s32NumberOfEntries] = gs32NextRecord;
                        }
                        // An odd depth makes a hole, drawn black and required counter-clockwise;
                        // an even depth makes an outer ring or island, drawn red and required
                        // clockwise.
                        if (s32PolygonNumber % 2 == 1)
                        {
                            geDirection = eDIRECTION.COUNTER_CLOCKWISE;
                            goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Fill = new SolidBrush(Color.FromArgb(40, Color.Black));
                            goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Stroke = new Pen(Color.Black, 1);
                        }
                        else
                        {
                            geDirection = eDIRECTION.CLOCKWISE;
                            goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Fill = new SolidBrush(Color.FromArgb(40, Color.Red));
                            goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Stroke = new Pen(Color.Red, 1);
                        }
                    }

                    // The vertex is stored in the entry, marked green, listed in the grid and
                    // appended to the entry's overlay polygon.
                    PointLatLng point = GMapControl.FromLocalToLatLng(e.X, e.Y);
                    goMarker = new GMarkerGoogle(point, GMarkerGoogleType.green);
                    goMainOverlay.Markers.Add(goMarker);
                    gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Add(point);
                    GPSPointsDataGridView.RowCount++;
                    GPSPointsDataGridView.Rows[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count - 1].Cells[0].Value = point.Lat.ToString();
                    GPSPointsDataGridView.Rows[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count - 1].Cells[1].Value = point.Lng.ToString();
                    goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Points.Add(point);
                }
                else
                {
                    // The first green marker under the cursor becomes the drag target; none leaves
                    // gs32MarkerMoveIndex at -1.
                    for (Int32 s32I = 0; s32I < goMarkersOverlay.Markers.Count; s32I++)
                    {
                        if (goMarkersOverlay.Markers[s32I].IsMouseOver)
                        {
                            gs32MarkerMoveIndex = s32I;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// While drawing, the yellow cursor marker, the live point of the new ring and the grid row
        /// after the last placed vertex follow the mouse. While dragging, the held vertex moves,
        /// the entry takes the polygon's updated points, and its area and acre boxes are
        /// recomputed.
        /// </summary>
        private void GMapControl_MouseMove(object sender, MouseEventArgs e)
        {
            PointLatLng point = GMapControl.FromLocalToLatLng(e.X, e.Y);
            if (gflEditPolygon)
            {
                // Markers[0] of the main overlay is the yellow cursor marker added when drawing
                // started.
                goMainOverlay.Markers[0].Position = point;
                goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Points[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count] = point;
                GMapControl.UpdatePolygonLocalPosition(goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1]);
                GPSPointsDataGridView.Rows[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count].Cells[0].Value = (point.Lat).ToString();
                GPSPointsDataGridView.Rows[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count].Cells[1].Value = (point.Lng).ToString();
            }
            else if (e.Button == MouseButtons.Left && gs32MarkerMoveIndex != -1)
            {
                //if edge point
                if (gs32MarkerMoveIndex == 0 || gs32MarkerMoveIndex == goCurrentPolygonSelected.Points.Count - 1)
                {
                    goMarkersOverlay.Markers[0].Position = point;
                    goCurrentPolygonSelected.Points[0] = point;
                    goMarkersOverlay.Markers[goCurrentPolygonSelected.Points.Count - 1].Position = point;
                    goCurrentPolygonSelected.Points[goCurrentPolygonSelected.Points.Count - 1] = point;
                    GPSPointsDataGridView.Rows[0].Cells[0].Value = (point.Lat).ToString();
                    GPSPointsDataGridView.Rows[0].Cells[1].Value = (point.Lng).ToString();
                    GPSPointsDataGridView.Rows[goCurrentPolygonSelected.Points.Count - 1].Cells[0].Value = (point.Lat).ToString();
                    GPSPointsDataGridView.Rows[goCurrentPolygonSelected.Points.Count - 1].Cells[1].Value = (point.Lng).ToString();
                    for (int s32I = 1; s32I < goMainOverlay.Polygons.Count; s32I++)
                    {
                        if (goMainOverlay.Polygons[s32I] == goCurrentPolygonSelected)
                        {
                            // The entry is given the polygon's own point list, so later edits to
                            // either one show in both.
                            gastPolygon[s32I - 1].astPoints = goCurrentPolygonSelected.Points;
                            fnCalculateArea(s32I - 1);
                            fnUpdateAreaTextBox(s32I - 1);
                            break;
                        }
                    }
                }
                else
                {
                    goMarkersOverlay.Markers[gs32MarkerMoveIndex].Position = point;
                    goCurrentPolygonSelected.Points[gs32MarkerMoveIndex] = point;
                    GPSPointsDataGridView.Rows[gs32MarkerMoveIndex].Cells[0].Value = (point.Lat).ToString();
                    GPSPointsDataGridView.Rows[gs32MarkerMoveIndex].Cells[1].Value = (point.Lng).ToString();
                    for (int s32I = 1; s32I < goMainOverlay.Polygons.Count; s32I++)
                    {
                        if (goMainOverlay.Polygons[s32I] == goCurrentPolygonSelected)
                        {
                            gastPolygon[s32I - 1].astPoints = goCurrentPolygonSelected.Points;
                            fnCalculateArea(s32I - 1);
                            fnUpdateAreaTextBox(s32I - 1);
                            break;
                        }
                    }
                }
                // Local screen positions are refreshed so the moved polygon redraws, and the
                // yellow highlight follows the vertex.
                GMapControl.UpdatePolygonLocalPosition(goCurrentPolygonSelected);
                goTempMarkerOverlay.Markers[0].Position = point;
            }
        }
        /// <summary>
        /// Ends a drag: the map extent is recomputed from every entry and the map redrawn, which
        /// rebuilds the overlays.
        /// </summary>
        private void GMapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (gs32MarkerMoveIndex != -1)
            {
                // Sentinels beyond any degree value, so the first point read replaces all four.
                gstMinPoint.Lat = 1000;
                gstMaxPoint.Lat = -1000;
                gstMinPoint.Lng = 1000;
                gstMaxPoint.Lng = -1000;
                for (int s32I = 1; s32I < goMainOverlay.Polygons.Count; s32I++)
                {
                    if (goMainOverlay.Polygons[s32I] == goCurrentPolygonSelected)
                    {
                        gastPolygon[s32I - 1].astPoints = goCurrentPolygonSelected.Points;
                        for (int s32J = 0; s32J < gstRecords.s32NumberOfEntries; s32J++)
                        {
                            for (int s32K = 0; s32K < gastPolygon[s32J].astPoints.Count; s32K++)
                            {
                                if (gastPolygon[s32J].astPoints[s32K].Lat < gstMinPoint.Lat)
                                    gstMinPoint.Lat = gastPolygon[s32J].astPoints[s32K].Lat;
                                if (gastPolygon[s32J].astPoints[s32K].Lat > gstMaxPoint.Lat)
                                    gstMaxPoint.Lat = gastPolygon[s32J].astPoints[s32K].Lat;
                                if (gastPolygon[s32J].astPoints[s32K].Lng < gstMinPoint.Lng)
                                    gstMinPoint.Lng = gastPolygon[s32J].astPoints[s32K].Lng;
                                if (gastPolygon[s32J].astPoints[s32K].Lng > gstMaxPoint.Lng)
                                    gstMaxPoint.Lng = gastPolygon[s32J].astPoints[s32K].Lng;
                            }
                        }
                        fnDrawMap(true);
                        break;
                    }
                }
            }
            gs32MarkerMoveIndex = -1;
        }
        /// <summary>
        /// Entering a grid row moves the yellow highlight onto that row's green marker, when one
        /// exists.
        /// </summary>
        private void GPSPointsDataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < goMarkersOverlay.Markers.Count)
            {
                goTempMarkerOverlay.Clear();
                goTempMarkerOverlay.Markers.Add(new GMarkerGoogle(goMarkersOverlay.Markers[e.RowIndex].Position, GMarkerGoogleType.yellow));
            }
        }

        /// <summary>
        /// Checking Show Points relists and marks the selected polygon's vertices; unchecking
        /// removes the green markers.
        /// </summary>
        private void GPSPointsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (goCurrentPolygonSelected != null && GPSPointsCheckBox.Checked)
            {
                GPSPointsDataGridView.RowCount = goCurrentPolygonSelected.Points.Count;
                GMarkerGoogle oMarker;
                for (int s32I = 0; s32I < goCurrentPolygonSelected.Points.Count; s32I++)
                {
                    if (GPSPointsCheckBox.Checked)
                    {
                        oMarker = new GMarkerGoogle(goCurrentPolygonSelected.Points[s32I], GMarkerGoogleType.green);
                        goMarkersOverlay.Markers.Add(oMarker);
                    }
                    GPSPointsDataGridView.Rows[s32I].Cells[0].Value = goCurrentPolygonSelected.Points[s32I].Lat.ToString();
                    GPSPointsDataGridView.Rows[s32I].Cells[1].Value = goCurrentPolygonSelected.Points[s32I].Lng.ToString();
                }
            }
            else if (!GPSPointsCheckBox.Checked)
            {
                goMarkersOverlay.Clear();
            }
        }

        /// <summary>
        /// Redraws tiles from the chosen source without rebuilding polygons. Google Satellite is
        /// replaced by Google Maps below zoom 11, and the current center is kept so the view does
        /// not jump.
        /// </summary>
        private void MapsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (gflUpdate)
            {
                if (MapsComboBox.Text == "Google Satellite" && GMapControl.Zoom < 11)
                    MapsComboBox.Text = "Google Maps";
                goCurrentPoint = GMapControl.Position;
                fnDrawMap(false);
            }
        }

        /// <summary>
        /// Starts an empty map centered at 38, -95 at zoom 3 with drawing enabled. The empty
        /// polygon added here takes Polygons[0], so drawn entries still land at Polygons[i + 1].
        /// </summary>
        private void NewMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fnMainInit();
            goCurrentPoint = new PointLatLng(38, -95);
            GMapControl.Zoom = 3;
            fnDrawMap(false);
            StartSprayPolygonButton.Enabled = true;
            GMapPolygon gstPolygon = new GMapPolygon(new List<PointLatLng>(), "polygon" + gstRecords.s32NumberOfEntries);
            goMainOverlay.Polygons.Add(gstPolygon);
            DBaseDataGridView.ColumnCount = 0;
            DBaseDataGridView.RowCount = 0;
        }

        /// <summary>
        /// Toggles drawing. A null sender, from a double-click on the map, can only stop drawing,
        /// never start it, and drawing does not start once all entry slots are filled.
        /// </summary>
        private void StartPointButton_Click(object sender, EventArgs e)
        {
            // The hover stack's outermost slot is cleared on every start or stop.
            gaoPolygons[0] = null;
            if (StartSprayPolygonButton.Text == "Start Polygon" && sender != null && gstRecords.s32NumberOfEntries < gastPolygon.Length)
            {
                DeletePolygonButton.Enabled = false;
                StartSprayPolygonButton.Text = "Stop Polygon";
                gflEditPolygon = true;
                GPSPointsDataGridView.Rows.Clear();
                GPSPointsDataGridView.RowCount = 1;
                // The yellow cursor marker becomes Markers[0] of the main overlay; MouseMove moves
                // it and MouseDown adds green markers after it.
                goMarker = new GMarkerGoogle(goCurrentPoint, GMarkerGoogleType.yellow);
                goMainOverlay.Markers.Add(goMarker);
                gastPolygon[gstRecords.s32NumberOfEntries].astPoints = new List<PointLatLng>();
                gstRecords.aeShapeType[gstRecords.s32NumberOfEntries] = eShapeType.POLYGON;
                GMapPolygon gstPolygon;
                gstPolygon = new GMapPolygon(new List<PointLatLng>(), "polygon" + gstRecords.s32NumberOfEntries);
                // The new entry's overlay polygon lands at index entry count + 1, seeded with the
                // current center as its live point.
                goMainOverlay.Polygons.Add(gstPolygon);
                goMainOverlay.Polygons[gstRecords.s32NumberOfEntries + 1].Points.Add(goCurrentPoint);
            }
            else if (StartSprayPolygonButton.Text == "Stop Polygon")
            {
                StartSprayPolygonButton.Text = "Start Polygon";
                gflEditPolygon = false;

                // Removing the cursor marker makes Markers[0] the green marker of the first
                // vertex.
                goMainOverlay.Markers.RemoveAt(0);

                if (GPSPointsDataGridView.RowCount == 0)
                    return;
                // The trailing row showed the live cursor position, not a vertex.
                if (GPSPointsDataGridView.RowCount > 1)
                    GPSPointsDataGridView.RowCount--;
                // Fewer than three vertices cannot form a ring; the points are dropped and the map
                // redrawn without it.
                if (gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count < 3)
                {
                    gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Clear();
                    fnDrawMap(true);
                    return;
                }
                // The ring is closed by repeating the first vertex, the closed form the area,
                // winding and raster code expect.
                gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Add(goMainOverlay.Markers[0].Position);

                // The map extent is recomputed over all entries, the new one included, before it
                // is committed.
                gstMinPoint.Lng = 100000;
                gstMinPoint.Lat = 100000;
                gstMaxPoint.Lng = -100000;
                gstMaxPoint.Lat = -100000;
                //Getting the new map coordinates
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries + 1; s32I++)
                {
                    for (int s32J = 0; s32J < gastPolygon[s32I].astPoints.Count; s32J++)
                    {
                        if (gastPolygon[s32I].astPoints[s32J].Lat < gstMinPoint.Lat)
                            gstMinPoint.Lat = gastPolygon[s32I].astPoints[s32J].Lat;
                        if (gastPolygon[s32I].astPoints[s32J].Lat > gstMaxPoint.Lat)
                            gstMaxPoint.Lat = gastPolygon[s32I].astPoints[s32J].Lat;
                        if (gastPolygon[s32I].astPoints[s32J].Lng < gstMinPoint.Lng)
                            gstMinPoint.Lng = gastPolygon[s32I].astPoints[s32J].Lng;
                        if (gastPolygon[s32I].astPoints[s32J].Lng > gstMaxPoint.Lng)
                            gstMaxPoint.Lng = gastPolygon[s32I].astPoints[s32J].Lng;
                    }
                }

                // The new entry's box is set to the map-wide extent just computed.
                gastPolygon[gstRecords.s32NumberOfEntries].stBoundingBox.stMinPoint.Lng = gstMinPoint.Lng;
                gastPolygon[gstRecords.s32NumberOfEntries].stBoundingBox.stMinPoint.Lat = gstMinPoint.Lat;
                gastPolygon[gstRecords.s32NumberOfEntries].stBoundingBox.stMaxPoint.Lng = gstMaxPoint.Lng;
                gastPolygon[gstRecords.s32NumberOfEntries].stBoundingBox.stMaxPoint.Lat = gstMaxPoint.Lat;
                goCurrentPoint = GMapControl.Position;
                fnCalculateDirection(gstRecords.s32NumberOfEntries);
                // A ring drawn the wrong way round is reversed in place. Example: an outer ring
                // drawn counter-clockwise has its point order flipped and becomes clockwise.
                if (gastPolygon[gstRecords.s32NumberOfEntries].eDirection != geDirection)
                {
                    for (int s32I = 0; s32I < gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count / 2; s32I++)
                    {
                        PointLatLng tempPoint;
                        tempPoint = gastPolygon[gstRecords.s32NumberOfEntries].astPoints[s32I];
                        gastPolygon[gstRecords.s32NumberOfEntries].astPoints[s32I] = gastPolygon[gstRecords.s32NumberOfEntries].astPoints[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count - s32I - 1];
                        gastPolygon[gstRecords.s32NumberOfEntries].astPoints[gastPolygon[gstRecords.s32NumberOfEntries].astPoints.Count - s32I - 1] = tempPoint;

                    }
                    gastPolygon[gstRecords.s32NumberOfEntries].eDirection = geDirection;
                }

                // The entry is committed only after its points and winding are final.
                gstRecords.s32NumberOfEntries++;
                List<GMapPolygon> stPoly = new List<GMapPolygon>();
                // For each earlier ring of the same record that holds the new ring's first point,
                // path slots are copied until the new path's slot is larger or a zero slot past
                // slot 0 is copied.
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries - 1; s32I++)
                {
                    if (gstRecords.as32RecordNumber[s32I] == gstRecords.as32RecordNumber[gstRecords.s32NumberOfEntries - 1])
                    {
                        GMapPolygon stCurrPoly = new GMapPolygon(gastPolygon[s32I].astPoints, "");
                        stCurrPoly.Tag = s32I;
                        stPoly.Add(stCurrPoly);
                        if (stPoly[stPoly.Count - 1].IsInside(gastPolygon[gstRecords.s32NumberOfEntries - 1].astPoints[0]))
                        {
                            for (int s32J = 0; s32J < 5; s32J++)
                            {
                                if (gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[s32J] > gastPolygon[s32I].as32Position[s32J])
                                    break;
                                else
                                {
                                    gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[s32J] = gastPolygon[s32I].as32Position[s32J];
                                }
                                if (gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[s32J] == 0 && s32J != 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                // An outer ring, which copied nothing, takes its record number in slot 0.
                if (gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[0] == 0)
                {
                    gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[0] = gstRecords.as32RecordNumber[gstRecords.s32NumberOfEntries - 1];
                }
                // The first zero slot of the new path gets one more than the largest value any
                // ring with the same leading slots holds there. Example: a second hole in record
                // 3, beside [3,1], becomes [3,2].
                Int32 s32PositionMax = 0;
                Int32 s32Index = 0;
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries - 1; s32I++)
                {
                    for (int s32J = 0; s32J < 5; s32J++)
                    {
                        if (gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[s32J] == 0)
                        {
                            s32Index = s32J;
                            if (gastPolygon[s32I].as32Position[s32J] > s32PositionMax)
                                s32PositionMax = gastPolygon[s32I].as32Position[s32J];
                            break;
                        }
                        else
                        {
                            if (gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[s32J] != gastPolygon[s32I].as32Position[s32J])
                                break;
                        }
                    }
                }
                if (s32Index > 0)
                    gastPolygon[gstRecords.s32NumberOfEntries - 1].as32Position[s32Index] = s32PositionMax + 1;
                DeletePolygonButton.Enabled = true;
                // The new ring, the last overlay polygon, becomes the selection.
                goCurrentPolygonSelected = goMainOverlay.Polygons[(goMainOverlay.Polygons.Count - 1)];
                fnCalculateArea(gstRecords.s32NumberOfEntries - 1);
                fnUpdateAreaTextBox(gstRecords.s32NumberOfEntries - 1);
                fnDrawMap(true);
                Int32 s32MaxRecordNumber = 0;
                for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
                {
                    if (gstRecords.as32RecordNumber[s32I] > s32MaxRecordNumber)
                        s32MaxRecordNumber = gstRecords.as32RecordNumber[s32I];
                }
                // The dBASE grid gets one row per record number, up to the highest in use.
                DBaseDataGridView.RowCount = s32MaxRecordNumber;
            }
        }

        /// <summary>
        /// Deletes the selected ring and every ring nested inside it. Deleting an outer ring
        /// deletes the whole record and its dBASE row and renumbers later records down by one;
        /// deleting a nested ring renumbers its later siblings down. The extent is then recomputed
        /// and the map redrawn.
        /// </summary>
        private void DeletePolygonButton_Click(object sender, EventArgs e)
        {
            if (goCurrentPolygonSelected != null)
            {
                int s32I = 0;
                // The polygon is found by Name; overlay index minus one gives the entry index.
                for (; goMainOverlay.Polygons[s32I].Name != goCurrentPolygonSelected.Name; s32I++)
                {

                }
                s32I--;
                int s32Record = gstRecords.as32RecordNumber[s32I];
                int[] s32Position = gastPolygon[s32I].as32Position;
                byte u8I = 0;
                // u8I becomes the depth of the deleted ring's path: 1 for an outer ring, 2 for a
                // hole.
                for (; u8I < 5; u8I++)
                {
                    if (s32Position[u8I] == 0)
                    {
                        break;
                    }
                }
                GPSPointsDataGridView.Rows.Clear();
                DeletePolygonButton.Enabled = false;
                goCurrentPolygonSelected = null;
                Boolean flDelete = false;
                // Only an outer ring takes its dBASE row with it.
                if (u8I == 1)
                {
                    flDelete = true;
                    DBaseDataGridView.Rows.RemoveAt(gstRecords.as32RecordNumber[s32I] - 1);
                }
                // Every entry whose path begins with the deleted path is removed by shifting later
                // entries down; s32J steps back so the entry moved into this slot is checked too.
                for (int s32J = 0; s32J < gstRecords.s32NumberOfEntries; s32J++)
                {
                    byte u8J = 0;
                    for (; u8J < u8I; u8J++)
                    {
                        if (gastPolygon[s32J].as32Position[u8J] != s32Position[u8J])
                            break;
                    }
                    if (u8J == u8I)
                    {
                        gstRecords.s32NumberOfEntries--;
                        for (int s32K = s32J; s32K < gstRecords.s32NumberOfEntries; s32K++)
                        {
                            gastPolygon[s32K] = gastPolygon[s32K + 1];
                            gstRecords.aeShapeType[s32K] = gstRecords.aeShapeType[s32K + 1];
                            gstRecords.as32RecordNumber[s32K] = gstRecords.as32RecordNumber[s32K + 1];
                        }
                        gstRecords.as32RecordNumber[gstRecords.s32NumberOfEntries] = 0;
                        gastPolygon[gstRecords.s32NumberOfEntries].as32Position = new Int32[5];
                        gastPolygon[gstRecords.s32NumberOfEntries].astPoints = new List<PointLatLng>();
                        s32J--;
                    }
                }
                // Siblings after the deleted ring are renumbered down at its depth. Example:
                // deleting [3,2] turns [3,3] into [3,2].
                for (int s32J = 0; s32J < gstRecords.s32NumberOfEntries; s32J++)
                {
                    int s32K = 0;
                    for (; s32K < u8I - 1; s32K++)
                    {
                        if (gastPolygon[s32J].as32Position[s32K] != s32Position[s32K])
                            break;
                    }
                    if (s32K == u8I - 1)
                    {
                        if (gastPolygon[s32J].as32Position[u8I - 1] > s32Position[u8I - 1])
                            gastPolygon[s32J].as32Position[u8I - 1] -= 1;
                    }
                }
                // Record numbers above the deleted record drop by one so they still match the
                // dBASE rows left after the removal.
                if (flDelete)
                {
                    for (int s32J = 0; s32J < gstRecords.s32NumberOfEntries; s32J++)
                    {
                        if (gstRecords.as32RecordNumber[s32J] > s32Record)
                        {
                            gstRecords.as32RecordNumber[s32J]--;
                        }
                    }
                }
                u8I--;
                //Find the new largest Record number
                gs32NextRecord = 0;
                for (int s32J = 0; s32J < gstRecords.s32NumberOfEntries; s32J++)
                {
                    if (gs32NextRecord < gastPolygon[s32J].as32Position[0])
                        gs32NextRecord = gastPolygon[s32J].as32Position[0];
                }
                // The extent is rebuilt from the remaining entries with sentinel starting values.
                gstMinPoint.Lng = 100000;
                gstMinPoint.Lat = 100000;
                gstMaxPoint.Lng = -100000;
                gstMaxPoint.Lat = -100000;
                for (int s32I1 = 0; s32I1 < gstRecords.s32NumberOfEntries + 1; s32I1++)
                {
                    s32I = 0;
                    for (; s32I < gastPolygon[s32I1].astPoints.Count; s32I++)
                    {
                        if (gastPolygon[s32I1].astPoints[s32I].Lat < gstMinPoint.Lat)
                            gstMinPoint.Lat = gastPolygon[s32I1].astPoints[s32I].Lat;
                        if (gastPolygon[s32I1].astPoints[s32I].Lat > gstMaxPoint.Lat)
                            gstMaxPoint.Lat = gastPolygon[s32I1].astPoints[s32I].Lat;
                        if (gastPolygon[s32I1].astPoints[s32I].Lng < gstMinPoint.Lng)
                            gstMinPoint.Lng = gastPolygon[s32I1].astPoints[s32I].Lng;
                        if (gastPolygon[s32I1].astPoints[s32I].Lng > gstMaxPoint.Lng)
                            gstMaxPoint.Lng = gastPolygon[s32I1].astPoints[s32I].Lng;
                    }
                }
                SprayableAcresTextBox.Text = "";
                TotalAcresTextBox.Text = "";
                fnDrawMap(true);
            }
        }
        /// <summary>
        /// Writes the shapefile set after a save dialog; cancel or an empty name writes nothing.
        /// </summary>
        private void SaveAsShapefileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult eRes = SaveFileDialog.ShowDialog();
            if (eRes == DialogResult.Cancel)
                return;
            if (SaveFileDialog.FileName == "" || SaveFileDialog.FileName == null)
            {
                MessageBox.Show("Invalid File Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
                fnConvertToShapeFile();
        }
        private void SaveAsPinpoint1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Writes the map file: a 16-byte header, then run-length cell data, then a 4-byte
        /// little-endian count of data bytes. Nothing is written when the map is too big.
        /// </summary>
        private void fnSaveDataFile(string sPath)
        {
            // No file is created or deleted when the map does not fit the grid.
            if (!fnConvertToPPDatFile())
                return;
            if (File.Exists(sPath))
                File.Delete(sPath);
            FileStream gMapFileStream = new FileStream(sPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryWriter gMapFileWriter = new BinaryWriter(gMapFileStream);
            byte[] gau8Buff = new byte[MAXN * MAXN];
            UInt32 u32Value;
            byte u8Count = 0;
            // Header fields are little-endian 16-bit values: the minimums, both 0 after
            // fnConvertToPPDatFile, then height and width in cells.
            gau8Buff[u8Count++] = (byte)(gs16MinX & 0x00FF);//Weird mapping system
            gau8Buff[u8Count++] = (byte)(gs16MinX >> 8);
            gau8Buff[u8Count++] = (byte)(gs16MinY & 0x00FF);
            gau8Buff[u8Count++] = (byte)(gs16MinY >> 8);

            gau8Buff[u8Count++] = (byte)(gs16MaxY & 0x00FF);//Height of map
            gau8Buff[u8Count++] = (byte)(gs16MaxY >> 8);
            gau8Buff[u8Count++] = (byte)(gs16MaxX & 0x00FF);//Width of map
            gau8Buff[u8Count++] = (byte)(gs16MaxX >> 8);

            // The southwest corner is stored as degrees × 10000000 + 2100000000 in an unsigned
            // 32-bit value. Example: longitude -95.5 gives 1145000000.
            u32Value = (UInt32)(gstMinPoint.Lng * 10000000 + 2100000000); //Starting point
            gau8Buff[u8Count++] = (byte)(u32Value & 0x000000FF);
            gau8Buff[u8Count++] = (byte)((u32Value >> 8) & 0x000000FF);
            gau8Buff[u8Count++] = (byte)((u32Value >> 16) & 0x000000FF);
            gau8Buff[u8Count++] = (byte)((u32Value >> 24) & 0x000000FF);
            u32Value = (UInt32)(gstMinPoint.Lat * 10000000 + 2100000000);
            gau8Buff[u8Count++] = (byte)(u32Value & 0x000000FF);
            gau8Buff[u8Count++] = (byte)((u32Value >> 8) & 0x000000FF);
            gau8Buff[u8Count++] = (byte)((u32Value >> 16) & 0x000000FF);
            gau8Buff[u8Count++] = (byte)((u32Value >> 24) & 0x000000FF);
            gMapFileWriter.Write(gau8Buff, 0, u8Count);
            // u32Count indexes the run data, which reuses the buffer from byte 0 after the header
            // has been written.
            UInt32 u32Count = 0;
            byte u8Array = 0;
            // The grid is run-length encoded x by x, y inner, into (count, state) byte pairs; a
            // run ends at a state change or at 255 cells. Example: 300 equal cells become (255, s)
            // and (45, s).
            eSPRAY_STATE teStateData = gau8Field[0, 0];

            for (UInt32 u32X = 0; u32X < MAXN; u32X++)
            {
                for (UInt32 u32Y = 0; u32Y < MAXN; u32Y++)
                {
                    // u8Array is 0 only before the first cell, which opens the first run.
                    if (u8Array == 0)
                    {
                        teStateData = gau8Field[u32X, u32Y];
                        u8Array = 1;
                    }
                    //Data next to or set differently occupy a new block else increment block
                    else if (gau8Field[u32X, u32Y] != teStateData || u8Array == 0xFF)
                    {
                        gau8Buff[u32Count++] = u8Array;
                        gau8Buff[u32Count++] = (byte)(teStateData);
                        teStateData = gau8Field[u32X, u32Y];
                        u8Array = 1;
                    }
                    else
                    {
                        u8Array++;
                    }
                }
            }
            // The last open run is flushed after the scan.
            if (u8Array > 0)
            {
                gau8Buff[u32Count++] = u8Array;
                gau8Buff[u32Count++] = (byte)(teStateData);
            }
            if (u32Count != 0)
            {
                gMapFileWriter.Write(gau8Buff, 0, (int)u32Count);
            }
            // The file ends with the number of run bytes, little-endian.
            for (byte u8I = 0; u8I < 4; u8I++)
            {
                gMapFileWriter.Write((byte)((u32Count >> (8 * u8I)) & 0x000000FF));
            }
            gMapFileWriter.Close();
            gMapFileStream.Close();
        }
        /// <summary>
        /// Asks where to write the grid map, defaulting to the opened shapefile's name with .dat,
        /// for example "farm.shp" to "farm.dat", or Map0.dat when none was opened.
        /// </summary>
        private void SaveAsPinpoint2MapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainSaveFileDialog.DefaultExt = ".dat";
            MainSaveFileDialog.Filter = "(*.dat)|*.dat";
            if (ShapefileOpenFileDialog.FileName == "" || ShapefileOpenFileDialog.FileName == null)
                MainSaveFileDialog.FileName = "Map0.dat";
            else
            {
                string sFileName = ShapefileOpenFileDialog.FileName.Substring(0, ShapefileOpenFileDialog.FileName.LastIndexOf('.'));
                MainSaveFileDialog.FileName = sFileName + ".dat";
            }
            DialogResult eRes = MainSaveFileDialog.ShowDialog();
            if (eRes == DialogResult.Cancel)
                return;

            if (MainSaveFileDialog.FileName == "" || MainSaveFileDialog.FileName == null)
            {
                MessageBox.Show("Invalid File Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            fnSaveDataFile(MainSaveFileDialog.FileName);
        }

        /// <summary>
        /// Bolds the polygon of the entered dBASE row. While gflUpdate is false it ignores the
        /// event and sets the flag back to true.
        /// </summary>
        private void DBaseDataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (gflUpdate == false)
            {
                gflUpdate = true;
                return;
            }
            // Overlay polygons 1 to entry count are the entries; all are reset to a thin outline
            // first.
            for (int s32I = 1; s32I < gstRecords.s32NumberOfEntries + 1; s32I++)
            {
                goMainOverlay.Polygons[s32I].Stroke.Width = 1;
            }
            for (int s32I = 0; s32I < gstRecords.s32NumberOfEntries; s32I++)
            {
                // Row r belongs to record r + 1; only the first entry of that record is bolded.
                if (gstRecords.as32RecordNumber[s32I] == e.RowIndex + 1)
                {
                    goMainOverlay.Polygons[s32I + 1].Stroke.Width = 3;
                    goMainOverlay.Control.Invalidate(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Entering a cell of a column with no header opens DBaseForm to name a new field, and the
        /// map is disabled until fnUpdateForm runs.
        /// </summary>
        private void DBaseDataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            gs32ColumnNumber = e.ColumnIndex;
            if (DBaseDataGridView.Columns[e.ColumnIndex].HeaderText == "")
            {
                GMapControl.Enabled = false;
                fDBaseForm.Show();
            }
        }

        /// <summary>
        /// A header click opens DBaseForm with the column's current name for renaming, disabling
        /// the map until fnUpdateForm runs.
        /// </summary>
        private void DBaseDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            gs32ColumnNumber = e.ColumnIndex;
            fDBaseForm.sColumnName = DBaseDataGridView.Columns[gs32ColumnNumber].HeaderText;
            GMapControl.Enabled = false;
            fDBaseForm.Show();
        }

        private void GPSPointsDataGridView_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void PlusButton_Click(object sender, EventArgs e)
        {
            GMapControl.Zoom++;
        }

        private void MinusButton_Click(object sender, EventArgs e)
        {
            GMapControl.Zoom--;
        }


        /// <summary>
        /// Converts each chosen shapefile to a .dat grid map beside it, for example "farm.shp" to
        /// "farm.dat". Each file replaces all shape state before the next, so the last file stays
        /// loaded but is not drawn.
        /// </summary>
        private void BatchPinpoint2MapConversionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BatchOpenFileDialog.ShowDialog();
            string[] sFileNames = BatchOpenFileDialog.FileNames;
            if (sFileNames.Length != 0)
            {
                for (int s32I = 0; s32I < sFileNames.Length; s32I++)
                {
                    fnOpenShapeFile(sFileNames[s32I], false);
                    string sName = sFileNames[s32I].Substring(0, sFileNames[s32I].LastIndexOf('.'));
                    fnSaveDataFile(sName + ".dat");
                }
            }
        }

        /// <summary>
        /// A double-click only stops drawing, because a null sender cannot start a ring.
        /// </summary>
        private void GMapControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            StartPointButton_Click(null, null);
        }

        private void versionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Version 1.00.16", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Starts Internet Explorer with the manual's address as its argument.
        /// </summary>
        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("IExplore.exe", "manual.example/maps");
        }
    }
}
