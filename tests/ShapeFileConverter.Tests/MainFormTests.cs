/*
 * NUnit tests that open MainForm on screen and act on it the way a user would, with a few
 * shortcuts. They press its buttons and menu items, call the stub map's protected mouse handlers
 * directly, and reach private fields and methods by reflection. Each test runs in a fresh
 * temporary directory that is also the working directory. It writes sample .shp and .dbf files
 * there with ShapeFileBuilder, then opens, draws, selects, deletes or saves. Afterwards it checks
 * the form's record table, ring array, overlays, attribute grid and acre boxes, and the bytes of
 * the saved .shx, .shp, .dbf and .dat files. Screen points come from fnCentre as pixel offsets
 * from the map centre, so their size in degrees depends on the zoom a test sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using NUnit.Framework;

namespace ShapeFileConverter.Tests
{
    /// <summary>
    /// Drives MainForm as Program creates it, through its own handlers and private methods.
    /// </summary>
    [TestFixture]
    public class MainFormTests
    {
        /// <summary>
        /// Every private field, private method and protected handler below is found with these
        /// flags. They cover instance members only, so a misspelt or static name gives null, and
        /// the next call on it throws NullReferenceException.
        /// </summary>
        const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;
        // Record 1: a 0.002-degree square from (38, -95) with a hole; record 2 lies east of it.
        static readonly double[] adbOuter = { -95.0, 38.0, -95.0, 38.002, -94.998, 38.002, -94.998, 38.0, -95.0, 38.0 };
        /// <summary>
        /// Pairs are longitude then latitude, the order fnBody takes and fnXY gives back. This is a
        /// closed 0.0005-degree square lying 0.00075 degrees inside adbOuter's south-west corner.
        /// It runs east and then north, so it is counter-clockwise, as a hole is expected to be.
        /// </summary>
        static readonly double[] adbHole = { -94.99925, 38.00075, -94.99875, 38.00075, -94.99875, 38.00125, -94.99925, 38.00125, -94.99925, 38.00075 };
        /// <summary>
        /// The same hole moved 0.0006 degrees east, spanning -94.99865 to -94.99815, so it does not
        /// overlap adbHole. Its centre is 0.0016 degrees east and 0.001 degrees north of adbOuter's
        /// south-west corner.
        /// </summary>
        static readonly double[] adbHole2 = fnShift(adbHole, 0.0006, 0);
        /// <summary>
        /// A clockwise 0.001-degree square starting 0.003 degrees east of adbOuter's west edge,
        /// which leaves a 0.001-degree gap east of record 1.
        /// </summary>
        static readonly double[] adbEast = { -94.997, 38.0, -94.997, 38.001, -94.996, 38.001, -94.996, 38.0, -94.997, 38.0 };
        MainForm oForm;
        GMapControl oMap;
        /// <summary>
        /// sOldDir lets tear-down restore the working directory before sDir is deleted, so the
        /// deleted directory is no longer the current one.
        /// </summary>
        string sDir, sOldDir;

        [SetUp]
        public void fnSetUp()
        {
            sOldDir = Environment.CurrentDirectory;
            // A GUID name keeps repeated or parallel runs from sharing or deleting each other's
            // files.
            sDir = Path.Combine(Path.GetTempPath(), "sfc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            // fnConvertToShapeFile writes its temp files to the working directory.
            Environment.CurrentDirectory = sDir;
            // Show raises the form's Load event, and DoEvents then handles the messages that
            // showing queued, before any test reads the controls.
            oForm = new MainForm();
            oForm.Show();
            Application.DoEvents();
            // The map control is looked up by its field name, and the mouse helpers drive it.
            oMap = fnField<GMapControl>("GMapControl");
        }
        [TearDown]
        public void fnTearDown()
        {
            oForm.fDBaseForm.Dispose();
            oForm.Dispose();
            // The directory must stop being current before Directory.Delete removes it and
            // everything in it.
            Environment.CurrentDirectory = sOldDir;
            Directory.Delete(sDir, true);
        }
        /// <summary>
        /// GetValue boxes a struct field, so for stRECORDS the caller gets a copy taken at the
        /// moment of the call. That is why the tests call fnRecords again after each action instead
        /// of keeping one value. A wrong T throws InvalidCastException.
        /// </summary>
        T fnField<T>(string sName)
        {
            return (T)typeof(MainForm).GetField(sName, PRIVATE).GetValue(oForm);
        }
        /// <summary>
        /// An exception thrown inside the method arrives wrapped in TargetInvocationException. An
        /// overloaded name makes GetMethod throw AmbiguousMatchException.
        /// </summary>
        object fnCall(string sName, params object[] aoArgs)
        {
            return typeof(MainForm).GetMethod(sName, PRIVATE).Invoke(oForm, aoArgs);
        }
        /// <summary>
        /// The protected On&lt;event&gt; handler is called directly, with one click and a wheel
        /// delta of 0, so no window message is needed. GetMethod also finds handlers that
        /// GMapControl inherits, such as OnMouseDoubleClick, which then only raises the Control
        /// event.
        /// </summary>
        void fnMouse(string sEvent, MouseButtons eButton, int x, int y)
        {
            typeof(GMapControl).GetMethod("On" + sEvent, PRIVATE).Invoke(oMap, new object[] { new MouseEventArgs(eButton, 1, x, y, 0) });
        }
        /// <summary>
        /// The move comes first, so the stub updates the polygons' mouse-over state and raises
        /// enter and leave events before the down, up and click, in the order a real click gives.
        /// </summary>
        void fnClickMap(int x, int y)
        {
            fnMouse("MouseMove", MouseButtons.None, x, y);
            fnMouse("MouseDown", MouseButtons.Left, x, y);
            fnMouse("MouseUp", MouseButtons.Left, x, y);
            fnMouse("MouseClick", MouseButtons.Left, x, y);
        }
        /// <summary>
        /// Start Polygon, a vertex per point, then Stop Polygon.
        /// </summary>
        void fnDraw(params Point[] astPoints)
        {
            Button oStart = fnField<Button>("StartSprayPolygonButton");
            // The same button both starts and stops a polygon. The 100-entry test expects its
            // caption to stay Start Polygon when drawing cannot begin.
            oStart.PerformClick();
            foreach (Point stPoint in astPoints)
            {
                // Each vertex is a move, down and up at one spot. No MouseClick is sent, so the
                // stub raises no polygon click while drawing.
                fnMouse("MouseMove", MouseButtons.None, stPoint.X, stPoint.Y);
                fnMouse("MouseDown", MouseButtons.Left, stPoint.X, stPoint.Y);
                fnMouse("MouseUp", MouseButtons.Left, stPoint.X, stPoint.Y);
            }
            oStart.PerformClick();
        }
        /// <summary>
        /// A square of half side s32Half around the map centre: Start, the pointer enters the
        /// rings under the centre, a click per corner, then a double-click stops.
        /// </summary>
        void fnDrawCentredSquare(int s32Half)
        {
            fnField<Button>("StartSprayPolygonButton").PerformClick();
            // Moving to the centre first marks every ring under the centre as moused over. The
            // hole and island tests rely on this to nest the new ring inside them.
            fnMouse("MouseMove", MouseButtons.None, fnCentre(0, 0).X, fnCentre(0, 0).Y);
            foreach (Point stPoint in new[] { fnCentre(-s32Half, -s32Half), fnCentre(s32Half, -s32Half), fnCentre(s32Half, s32Half), fnCentre(-s32Half, s32Half) })
            {
                fnMouse("MouseMove", MouseButtons.None, stPoint.X, stPoint.Y);
                // A corner gets only a move and a down. The double-click on the last corner ends
                // the polygon in place of a second press of the Start button.
                fnMouse("MouseDown", MouseButtons.Left, stPoint.X, stPoint.Y);
            }
            fnMouse("MouseDoubleClick", MouseButtons.Left, fnCentre(-s32Half, s32Half).X, fnCentre(-s32Half, s32Half).Y);
        }
        /// <summary>
        /// Save As Shapefile once the dialog has named out.shp; returns that path.
        /// </summary>
        string fnSaveAsShapefile()
        {
            // The save dialog is never shown. Its FileName is set, and the private conversion
            // method is called directly. The .shx and .dbf are then found beside out.shp with
            // ChangeExtension.
            string sOut = Path.Combine(sDir, "out.shp");
            fnField<SaveFileDialog>("SaveFileDialog").FileName = sOut;
            fnCall("fnConvertToShapeFile");
            return sOut;
        }
        void fnNewMapAtZoom16()
        {
            // New Map leaves zoom 3, as the New Map test checks. At zoom 16 the stub's world is
            // 256 × 65536 pixels wide, about 46,600 pixels per degree of longitude. A 200-pixel
            // square then spans about 0.0043 degrees, roughly 375 m at latitude 38.
            fnField<ToolStripMenuItem>("newMapToolStripMenuItem").PerformClick();
            oMap.Zoom = 16;
        }
        Point fnCentre(int dx, int dy)
        {
            // Screen y grows downward, so a negative dy is north of the centre and a positive dx
            // is east.
            return new Point(oMap.Width / 2 + dx, oMap.Height / 2 + dy);
        }
        string fnWriteSample(string sName)
        {
            // Record 1 is one POLYGON body whose parts start at points 0 and 5: the outer ring,
            // then the hole. Record 2 is a POLYGON_Z body with adbEast, so loading both types is
            // covered. The .dbf declares fields of widths 8 and 6 and two records.
            string sPath = Path.Combine(sDir, sName + ".shp");
            ShapeFileBuilder.fnWriteShp(sPath, 0,
                ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0, 5 }, adbOuter.Concat(adbHole).ToArray()),
                ShapeFileBuilder.fnBody(eShapeType.POLYGON_Z, new[] { 0 }, adbEast));
            ShapeFileBuilder.fnWriteDbf(Path.ChangeExtension(sPath, "dbf"), new[] { "NAME", "CROP" }, new[] { 8, 6 }, 2,
                new[] { "NORTH", "CORN" }, new[] { "SOUTH", "BEANS" });
            return sPath;
        }
        /// <summary>
        /// What Open Shapefile does once the dialog has named the file.
        /// </summary>
        void fnOpen(string sPath)
        {
            // Both the dialog's FileName and the path argument are set before the open runs. The
            // batch test passes false here instead and then expects no attribute columns.
            fnField<OpenFileDialog>("ShapefileOpenFileDialog").FileName = sPath;
            fnCall("fnOpenShapeFile", sPath, true);
        }
        stRECORDS fnRecords()
        {
            // This is a fresh copy on each call, because stRECORDS is a struct.
            return fnField<stRECORDS>("gstRecords");
        }
        stPOLYGON[] fnPolygons()
        {
            return fnField<stPOLYGON[]>("gastPolygon");
        }
        GMapOverlay fnMainOverlay()
        {
            return fnField<GMapOverlay>("goMainOverlay");
        }
        DataGridView fnAttributes()
        {
            return fnField<DataGridView>("DBaseDataGridView");
        }
        string[,] fnCells(DataGridView oGrid)
        {
            // Each cell is cast to string, so a non-string value would throw. Empty cells, like
            // those of the blank last column, stay null.
            string[,] aasCells = new string[oGrid.RowCount, oGrid.ColumnCount];
            for (int s32R = 0; s32R < oGrid.RowCount; s32R++)
                for (int s32C = 0; s32C < oGrid.ColumnCount; s32C++)
                    aasCells[s32R, s32C] = (string)oGrid.Rows[s32R].Cells[s32C].Value;
            return aasCells;
        }
        static double[] fnXY(List<PointLatLng> astPoints)
        {
            // Flattens points back to longitude, latitude pairs, so rings compare directly with
            // the input arrays.
            return astPoints.SelectMany(p => new[] { p.Lng, p.Lat }).ToArray();
        }
        static double[] fnShift(double[] adbXY, double dbX, double dbY)
        {
            // Even indexes are longitudes and get dbX. Odd ones are latitudes and get dbY.
            return adbXY.Select((d, i) => d + (i % 2 == 0 ? dbX : dbY)).ToArray();
        }
        static double fnSignedSum(List<PointLatLng> astPoints)
        {
            // A signed sum over consecutive points that is positive for a clockwise ring with x
            // east and y north. The ring must repeat its first point for the closing edge to
            // count. For adbOuter only the two east-west edges add anything: 0.002 × 76.004 −
            // 0.002 × 76 = 0.000008.
            double db = 0;
            for (int s32I = 0; s32I < astPoints.Count - 1; s32I++)
                db += (astPoints[s32I + 1].Lng - astPoints[s32I].Lng) * (astPoints[s32I + 1].Lat + astPoints[s32I].Lat);
            return db;
        }

        [Test]
        public void Start_ShowsMainFormWithItsThreeOverlays()
        {
            Assert.IsTrue(oForm.Visible);
            // The third overlay is counted but not identified. Only the order of the markers
            // overlay and the main overlay is fixed.
            Assert.AreEqual(3, oMap.Overlays.Count);
            Assert.AreSame(fnField<GMapOverlay>("goMarkersOverlay"), oMap.Overlays[0]);
            Assert.AreSame(fnMainOverlay(), oMap.Overlays[1]);
        }

        [Test]
        public void OpenShapefile_LoadsRingsNestingAndAttributes()
        {
            fnOpen(fnWriteSample("sample"));
            stRECORDS stRecords = fnRecords();
            stPOLYGON[] astPolygons = fnPolygons();
            // Three entries for two records: record 1's outer ring and hole each take an entry,
            // and record 2 takes the third.
            Assert.AreEqual(3, stRecords.s32NumberOfEntries);
            // Take(3) is used because the arrays are larger than the entry count. The 100-record
            // test and the empty slot after a failed drawing both depend on that.
            CollectionAssert.AreEqual(new[] { 1, 1, 2 }, stRecords.as32RecordNumber.Take(3));
            CollectionAssert.AreEqual(new[] { eDIRECTION.CLOCKWISE, eDIRECTION.COUNTER_CLOCKWISE, eDIRECTION.CLOCKWISE }, astPolygons.Take(3).Select(p => p.eDirection));
            // Five slots: the record number, then one count per nesting level. Record 1's outer
            // ring is at level 0.
            CollectionAssert.AreEqual(new[] { 1, 0, 0, 0, 0 }, astPolygons[0].as32Position);
            // The hole is record 1's first ring at level 1. Its points are kept counter-clockwise,
            // as read from the file.
            CollectionAssert.AreEqual(new[] { 1, 1, 0, 0, 0 }, astPolygons[1].as32Position);
            CollectionAssert.AreEqual(new[] { 2, 0, 0, 0, 0 }, astPolygons[2].as32Position);
            CollectionAssert.AreEqual(adbHole, fnXY(astPolygons[1].astPoints));
            CollectionAssert.AreEqual(adbEast, fnXY(astPolygons[2].astPoints));
            // The bounding outline and one map polygon per ring.
            Assert.AreEqual(4, fnMainOverlay().Polygons.Count);
            DataGridView oGrid = fnAttributes();
            // After the two .dbf fields comes a blank, untitled column. The attribute-column test
            // shows that selecting a cell in it adds a field.
            CollectionAssert.AreEqual(new[] { "NAME", "CROP", "" }, oGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            // Both fields read back as NORTH/CORN and SOUTH/BEANS even though they were declared 8
            // and 6 wide. The blank column holds null.
            CollectionAssert.AreEqual(new[,] { { "NORTH", "CORN", null }, { "SOUTH", "BEANS", null } }, fnCells(oGrid));
        }

        [Test]
        public void NewMap_ResetsTheMapAndAttributes()
        {
            fnOpen(fnWriteSample("sample"));
            // After a file with records is loaded, New Map is expected to clear the entries,
            // recentre at (38, -95) with zoom 3, re-enable drawing and empty the grid.
            fnField<ToolStripMenuItem>("newMapToolStripMenuItem").PerformClick();
            Assert.AreEqual(0, fnRecords().s32NumberOfEntries);
            Assert.AreEqual(new PointLatLng(38, -95), oMap.Position);
            Assert.AreEqual(3, oMap.Zoom);
            Assert.IsTrue(fnField<Button>("StartSprayPolygonButton").Enabled);
            Assert.AreEqual(0, fnAttributes().ColumnCount);
            Assert.AreEqual(0, fnAttributes().RowCount);
        }

        [Test]
        public void DrawPolygon_StoresClosedRingsInTheDirectionTheirDepthRequires()
        {
            fnNewMapAtZoom16();
            // Down, right, up on screen is counter-clockwise on the map, so the ring is reversed.
            fnDraw(fnCentre(-100, -80), fnCentre(-100, 80), fnCentre(100, 80), fnCentre(100, -80));
            stPOLYGON stOuter = fnPolygons()[0];
            Assert.AreEqual(1, fnRecords().s32NumberOfEntries);
            // Four vertices give five stored points, because the ring is closed by repeating its
            // first point.
            Assert.AreEqual(5, stOuter.astPoints.Count);
            Assert.AreEqual(stOuter.astPoints[0], stOuter.astPoints[4]);
            Assert.AreEqual(eDIRECTION.CLOCKWISE, stOuter.eDirection);
            // The positive signed sum confirms the reversal: the clockwise order is really stored,
            // not just flagged.
            Assert.Greater(fnSignedSum(stOuter.astPoints), 0);
            // With no holes, total and sprayable acres both show the record's area, compared as
            // the double's ToString text.
            Assert.AreEqual(fnRecords().adbArea[0].ToString(), fnField<TextBox>("TotalAcresTextBox").Text);
            Assert.AreEqual(fnRecords().adbArea[0].ToString(), fnField<TextBox>("SprayableAcresTextBox").Text);
            Assert.Greater(fnRecords().adbArea[0], 0);
            // Each new record gets one attribute row.
            Assert.AreEqual(1, fnAttributes().RowCount);

            // A hole, begun with the pointer over the outer ring.
            fnDrawCentredSquare(30);
            stPOLYGON stHole = fnPolygons()[1];
            Assert.AreEqual(2, fnRecords().s32NumberOfEntries);
            // The hole joins record 1 instead of starting record 2, so the attribute grid keeps
            // one row.
            Assert.AreEqual(1, fnRecords().as32RecordNumber[1]);
            Assert.AreEqual(eDIRECTION.COUNTER_CLOCKWISE, stHole.eDirection);
            Assert.Less(fnSignedSum(stHole.astPoints), 0);
            // The first hole of record 1 at level 1, matching a hole loaded from a file.
            CollectionAssert.AreEqual(new[] { 1, 1, 0, 0, 0 }, stHole.as32Position);
            Assert.AreEqual(1, fnAttributes().RowCount);

            // Two clicks make no polygon.
            fnDraw(fnCentre(150, 150), fnCentre(200, 150));
            Assert.AreEqual(2, fnRecords().s32NumberOfEntries);
            // Two clicks leave the entry count at 2. Slot 2 is still there with an empty point
            // list.
            Assert.AreEqual(0, fnPolygons()[2].astPoints.Count);
        }

        [Test]
        public void DrawPolygon_IslandInTheLastDrawnHoleTakesTheHolesRecord()
        {
            fnNewMapAtZoom16();
            // Right, down, left on screen is east, south, west on the map, so this record is drawn
            // clockwise already.
            fnDraw(fnCentre(-100, -80), fnCentre(100, -80), fnCentre(100, 80), fnCentre(-100, 80));
            // Record 2 lies 50 pixels east of record 1 and shares its top edge, so the centred
            // squares drawn next fall only inside record 1.
            fnDraw(fnCentre(150, -80), fnCentre(250, -80), fnCentre(250, 0), fnCentre(150, 0));
            // A hole in record 1, then an island in that hole.
            fnDrawCentredSquare(30);
            fnDrawCentredSquare(10);
            // The island keeps record 1 instead of becoming record 3, so record 2 stays the only
            // other record.
            CollectionAssert.AreEqual(new[] { 1, 2, 1, 1 }, fnRecords().as32RecordNumber.Take(4));
            // The island is record 1's first ring at level 2, one level below the hole it was
            // started in.
            CollectionAssert.AreEqual(new[] { 1, 1, 1, 0, 0 }, fnPolygons()[3].as32Position);
        }

        [Test]
        public void DrawPolygon_DoesNotStartOnceAllEntrySlotsAreFilled()
        {
            string sPath = Path.Combine(sDir, "hundred.shp");
            // Each square is shifted 0.002 degrees further east than the last, and each is 0.001
            // degrees wide, so none overlap.
            ShapeFileBuilder.fnWriteShp(sPath, 0, Enumerable.Range(0, 100).Select(i => ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 }, fnShift(adbEast, 0.002 * i, 0))).ToArray());
            fnOpen(sPath);
            Assert.AreEqual(100, fnRecords().s32NumberOfEntries);
            fnField<Button>("StartSprayPolygonButton").PerformClick();
            // The caption would change if drawing had started, so an unchanged caption shows that
            // the full table refused a new polygon.
            Assert.AreEqual("Start Polygon", fnField<Button>("StartSprayPolygonButton").Text);
        }

        [Test]
        public void SelectPolygon_FillsPointsAcresAndAttributeRow()
        {
            fnOpen(fnWriteSample("sample"));
            // The map centre is the south-west corner: inside record 1's outer ring, off its hole.
            Point stInside = fnCentre(10, -10);
            // At zoom 16, 10 pixels is about 0.0002 degrees east and 0.00017 degrees north. That
            // is inside the outer ring and short of the hole, which starts 0.00075 degrees in.
            fnClickMap(stInside.X, stInside.Y);
            DataGridView oPoints = fnField<DataGridView>("GPSPointsDataGridView");
            // Column 0 of the points grid holds latitudes: adbOuter's odd entries, compared as
            // ToString text.
            for (int s32I = 0; s32I < 5; s32I++)
                Assert.AreEqual(adbOuter[2 * s32I + 1].ToString(), oPoints.Rows[s32I].Cells[0].Value);
            double[] adbArea = fnRecords().adbArea;
            Assert.AreEqual(adbArea[0].ToString(), fnField<TextBox>("TotalAcresTextBox").Text);
            // For an outer ring, sprayable acres are its own area less the area of its hole, entry
            // 1.
            Assert.AreEqual((0 + adbArea[0] - adbArea[1]).ToString(), fnField<TextBox>("SprayableAcresTextBox").Text);
            Assert.IsTrue(fnAttributes().Rows[0].Selected);

            // Moving the attribute grid's current cell to row 1 is expected to highlight record 2
            // on the map.
            fnAttributes().CurrentCell = fnAttributes().Rows[1].Cells[0];
            // Main overlay polygon 0 is the bounding outline, 1 and 2 are record 1's rings, and 3
            // is record 2. Only record 2's outline is widened to 3.
            Assert.AreEqual(1, fnMainOverlay().Polygons[1].Stroke.Width);
            Assert.AreEqual(3, fnMainOverlay().Polygons[3].Stroke.Width);
        }

        [Test]
        public void ShowPoints_AddsOneMarkerPerPointAndClearPointsRemovesThem()
        {
            fnOpen(fnWriteSample("sample"));
            fnClickMap(fnCentre(10, -10).X, fnCentre(10, -10).Y);
            GMapOverlay oMarkers = fnField<GMapOverlay>("goMarkersOverlay");
            CheckBox oShow = fnField<CheckBox>("GPSPointsCheckBox");
            // One marker per stored point, five in all. The closing point is repeated, so the
            // first and last markers coincide.
            oShow.Checked = true;
            CollectionAssert.AreEqual(adbOuter, oMarkers.Markers.SelectMany(m => new[] { m.Position.Lng, m.Position.Lat }));
            // Unchecking removes every marker, and the Clear Points button does too while the box
            // stays checked.
            oShow.Checked = false;
            Assert.AreEqual(0, oMarkers.Markers.Count);
            oShow.Checked = true;
            fnField<Button>("GPSPointsClearPointsButton").PerformClick();
            Assert.AreEqual(0, oMarkers.Markers.Count);
        }

        [Test]
        public void DragVertex_MovesMarkerAndPointAndRecomputesArea()
        {
            fnNewMapAtZoom16();
            Point stFirst = fnCentre(-100, -80), stMoved = fnCentre(-100, -120);
            // The first vertex is named, because the drag below starts from it.
            fnDraw(stFirst, fnCentre(100, -80), fnCentre(100, 80), fnCentre(-100, 80));
            // Area of the 200 × 160-pixel rectangle before the drag.
            double dbArea = fnRecords().adbArea[0];
            fnClickMap(fnCentre(0, 0).X, fnCentre(0, 0).Y);
            fnField<CheckBox>("GPSPointsCheckBox").Checked = true;
            // The first vertex is also the closing one: dragging it moves both.
            fnMouse("MouseMove", MouseButtons.None, stFirst.X, stFirst.Y);
            fnMouse("MouseDown", MouseButtons.Left, stFirst.X, stFirst.Y);
            // The left button is held during the move. The stub pans only on a right-button drag,
            // so the map stays put and only the vertex moves.
            fnMouse("MouseMove", MouseButtons.Left, stMoved.X, stMoved.Y);
            PointLatLng stPoint = oMap.FromLocalToLatLng(stMoved.X, stMoved.Y);
            GMapOverlay oMarkers = fnField<GMapOverlay>("goMarkersOverlay");
            Assert.AreEqual(stPoint, oMarkers.Markers[0].Position);
            Assert.AreEqual(stPoint, oMarkers.Markers[4].Position);
            Assert.AreEqual(stPoint, fnPolygons()[0].astPoints[0]);
            Assert.AreEqual(stPoint, fnPolygons()[0].astPoints[4]);
            // Moving one corner 40 pixels north turns the 200 × 160 rectangle into a trapezoid
            // with sides 200 and 160 and width 200, with area (200 + 160) / 2 × 200 = 36,000. That
            // is 1.125 times 32,000, above the 1.1 bound.
            Assert.Greater(fnRecords().adbArea[0], dbArea * 1.1);
            fnMouse("MouseUp", MouseButtons.Left, stMoved.X, stMoved.Y);
            // Once the button is released, the drawn map polygon for the ring also holds the moved
            // point.
            Assert.AreEqual(stPoint, fnMainOverlay().Polygons[1].Points[0]);
        }

        [Test]
        public void DeletePolygon_RemovesNestedRingsAndRenumbersLaterRecords()
        {
            fnOpen(fnWriteSample("sample"));
            fnClickMap(fnCentre(10, -10).X, fnCentre(10, -10).Y);
            // Deleting the selected outer ring is expected to take its hole with it, since both
            // belong to record 1.
            fnField<Button>("DeletePolygonButton").PerformClick();
            stRECORDS stRecords = fnRecords();
            // Only record 2's ring remains, renumbered to 1 at slot 0.
            Assert.AreEqual(1, stRecords.s32NumberOfEntries);
            Assert.AreEqual(1, stRecords.as32RecordNumber[0]);
            CollectionAssert.AreEqual(new[] { 1, 0, 0, 0, 0 }, fnPolygons()[0].as32Position);
            CollectionAssert.AreEqual(adbEast, fnXY(fnPolygons()[0].astPoints));
            // The outline plus one ring.
            Assert.AreEqual(2, fnMainOverlay().Polygons.Count);
            Assert.AreEqual(1, fnAttributes().RowCount);
            // Record 1's attribute row goes with it, leaving SOUTH.
            Assert.AreEqual("SOUTH", fnAttributes().Rows[0].Cells[0].Value);
        }

        [Test]
        public void DeletePolygon_RemovesOnlyTheClickedOfTwoSiblingHoles()
        {
            string sPath = Path.Combine(sDir, "holes.shp");
            ShapeFileBuilder.fnWriteShp(sPath, 0, ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0, 5, 10 }, adbOuter.Concat(adbHole).Concat(adbHole2).ToArray()));
            fnOpen(sPath);
            // The second hole is record 1's second ring at level 1.
            CollectionAssert.AreEqual(new[] { 1, 2, 0, 0, 0 }, fnPolygons()[2].as32Position);
            double[] adbArea = fnRecords().adbArea.ToArray();
            fnClickMap(fnCentre(10, -10).X, fnCentre(10, -10).Y);
            // With both holes present, sprayable acres subtract the areas of entries 1 and 2 from
            // entry 0.
            Assert.AreEqual((0 + adbArea[0] - adbArea[1] - adbArea[2]).ToString(), fnField<TextBox>("SprayableAcresTextBox").Text);
            // At zoom 16 the second hole's centre, 0.0016 degrees east and 0.001 north of the map
            // centre, is about 75 pixels right and 59 up.
            fnClickMap(fnCentre(75, -59).X, fnCentre(75, -59).Y);
            // The click at (75, -59) selected the second hole, so only that ring goes. Record 1's
            // outer ring and first hole stay.
            fnField<Button>("DeletePolygonButton").PerformClick();
            Assert.AreEqual(2, fnRecords().s32NumberOfEntries);
            CollectionAssert.AreEqual(adbHole, fnXY(fnPolygons()[1].astPoints));
            fnClickMap(fnCentre(10, -10).X, fnCentre(10, -10).Y);
            // Reselecting the outer ring now subtracts only the remaining hole.
            Assert.AreEqual((0 + adbArea[0] - adbArea[1]).ToString(), fnField<TextBox>("SprayableAcresTextBox").Text);
        }

        [Test]
        public void SaveAsShapefile_WritesATrioThatOpensToTheSameMap()
        {
            fnOpen(fnWriteSample("sample"));
            string sOut = fnSaveAsShapefile();
            // A .shx is a 100-byte header plus 8 bytes per record. It holds 2 records here, not 3
            // rings.
            Assert.AreEqual(100 + 2 * 8, new FileInfo(Path.ChangeExtension(sOut, "shx")).Length);
            fnOpen(sOut);
            // The file is reopened from the saved trio and must give the same records, rings,
            // nesting and attributes.
            CollectionAssert.AreEqual(new[] { 1, 1, 2 }, fnRecords().as32RecordNumber.Take(3));
            CollectionAssert.AreEqual(new[] { adbOuter, adbHole, adbEast }, fnPolygons().Take(3).Select(p => fnXY(p.astPoints)));
            CollectionAssert.AreEqual(new[] { 1, 1, 0, 0, 0 }, fnPolygons()[1].as32Position);
            CollectionAssert.AreEqual(new[,] { { "NORTH", "CORN", null }, { "SOUTH", "BEANS", null } }, fnCells(fnAttributes()));
            // File box, then each record's box, enclose exactly the points written.
            byte[] au8Shp = File.ReadAllBytes(sOut);
            // The file's bounding box is four doubles, Xmin, Ymin, Xmax and Ymax, starting at byte
            // 36. Its east edge comes from record 2.
            CollectionAssert.AreEqual(new[] { -95, 38, -94.996, 38.002 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToDouble(au8Shp, 36 + 8 * i)));
            CollectionAssert.AreEqual(new[] { -95, 38, -94.998, 38.002 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToDouble(au8Shp, 112 + 8 * i)));
            // Record 1's body is 44 bytes, two part starts and ten points: 212. Record 2 follows.
            CollectionAssert.AreEqual(new[] { -94.997, 38, -94.996, 38.001 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToDouble(au8Shp, 100 + 8 + 212 + 12 + 8 * i)));
            // dBASE III records: the size counts the deletion flag, and each record starts with it.
            byte[] au8Dbf = File.ReadAllBytes(Path.ChangeExtension(sOut, "dbf"));
            // The saved field widths are both 5, the length of the longest values, NORTH/SOUTH and
            // CORN/BEANS, not the widths of 8 and 6 that were read.
            Assert.AreEqual(1 + 5 + 5, BitConverter.ToInt16(au8Dbf, 10));
            // A 32-byte header, two 32-byte field descriptors and the 0x0D terminator put the
            // first record at byte 97. Each record is a space deletion flag followed by values
            // padded on the right.
            Assert.AreEqual(" NORTHCORN  SOUTHBEANS", System.Text.Encoding.ASCII.GetString(au8Dbf, 97, 22));
        }

        [Test]
        public void SaveAsShapefile_KeepsAllSixRingsOfARecord()
        {
            string sPath = Path.Combine(sDir, "six.shp");
            // The outer ring plus five holes placed on a 3 × 2 grid of offsets, dropping the
            // sixth. The holes sit 0.00015 to 0.00065 and 0.00135 to 0.00185 degrees in from the
            // corner, so they stay inside the 0.002-degree ring without touching each other.
            double[][] aadbRings = new[] { adbOuter }.Concat(new[] { -0.0006, 0, 0.0006 }.SelectMany(dbX => new[] { -0.0006, 0.0006 }.Select(dbY => fnShift(adbHole, dbX, dbY))).Take(5)).ToArray();
            // Part starts 0, 5 and so on up to 25, one for each five-point ring.
            ShapeFileBuilder.fnWriteShp(sPath, 0, ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0, 5, 10, 15, 20, 25 }, aadbRings.SelectMany(a => a).ToArray()));
            fnOpen(sPath);
            string sOut = fnSaveAsShapefile();
            fnOpen(sOut);
            Assert.AreEqual(6, fnRecords().s32NumberOfEntries);
            CollectionAssert.AreEqual(aadbRings, fnPolygons().Take(6).Select(p => fnXY(p.astPoints)));
        }

        [Test]
        public void OpenAndSaveAsShapefile_KeepAnAttributeTableOf300Rows()
        {
            string sPath = fnWriteSample("sample");
            // The values run from FIELD 1 up to FIELD 300, each followed by 30 dots, so the
            // longest is 39 characters and fits the 40-wide field.
            string[][] aasRows = Enumerable.Range(1, 300).Select(i => new[] { "FIELD " + i + new string('.', 30) }).ToArray();
            ShapeFileBuilder.fnWriteDbf(Path.ChangeExtension(sPath, "dbf"), new[] { "NAME" }, new[] { 40 }, 300, aasRows);
            fnOpen(sPath);
            Assert.AreEqual(300, fnAttributes().RowCount);
            // 300 records of 1 + 40 bytes do not fit in 10000 bytes.
            string sOut = fnSaveAsShapefile();
            fnOpen(sOut);
            // All 300 rows must come back in order after the save and the reopen.
            CollectionAssert.AreEqual(aasRows.Select(a => a[0]), fnAttributes().Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
        }

        /// <summary>
        /// Expands the run-length data of a .dat file, X outer and Y inner, after checking its
        /// trailing byte count.
        /// </summary>
        static byte[] fnDecodeDat(byte[] au8File)
        {
            // The last four bytes give the length of the run data, which must fill the whole file
            // between the 16-byte header and this count.
            int s32Data = BitConverter.ToInt32(au8File, au8File.Length - 4);
            Assert.AreEqual(au8File.Length - 16 - 4, s32Data);
            List<byte> au8Cells = new List<byte>(4860 * 4860);
            // Each run is a count byte followed by a value byte. For example, bytes 3, 1 expand to
            // three NO_SPRAY cells, since the enum counts SPRAY 0, NO_SPRAY 1, OUT_OF_BOUNDS 2. A
            // zero count adds no cells.
            for (int s32I = 16; s32I < 16 + s32Data; s32I += 2)
                au8Cells.AddRange(Enumerable.Repeat(au8File[s32I + 1], au8File[s32I]));
            // The runs must expand to exactly a 4860 × 4860 grid. A cell at x metres east and y
            // metres north is then at index x × 4860 + y.
            Assert.AreEqual(4860 * 4860, au8Cells.Count);
            return au8Cells.ToArray();
        }

        [Test]
        public void SaveDataFile_WritesHeaderRunsAndByteCount()
        {
            fnOpen(fnWriteSample("sample"));
            string sDat = Path.Combine(sDir, "map.dat");
            fnCall("fnSaveDataFile", sDat);
            byte[] au8File = File.ReadAllBytes(sDat);
            // The header is two Int16 zeros, then gs16MaxY, then gs16MaxX, then two UInt32 values
            // that must equal the fixed constants below.
            Assert.AreEqual(0, BitConverter.ToInt16(au8File, 0));
            Assert.AreEqual(0, BitConverter.ToInt16(au8File, 2));
            Assert.AreEqual(fnField<Int16>("gs16MaxY"), BitConverter.ToInt16(au8File, 4));
            Assert.AreEqual(fnField<Int16>("gs16MaxX"), BitConverter.ToInt16(au8File, 6));
            // The east edge of record 2 is 0.004 degrees east of the origin. At about 87,800 m per
            // degree of longitude at latitude 38, that is roughly 351 cells.
            Assert.That(BitConverter.ToInt16(au8File, 6), Is.InRange(340, 360));
            Assert.AreEqual(1150000000u, BitConverter.ToUInt32(au8File, 8));
            Assert.AreEqual(2480000000u, BitConverter.ToUInt32(au8File, 12));
            byte[] au8Cells = fnDecodeDat(au8File);
            // Cells are one meter: record 1 spans about 176 m east and 222 m north, its hole
            // 66-110 m east and 83-139 m north; record 2 starts about 263 m east.
            Assert.AreEqual((byte)eSPRAY_STATE.SPRAY, au8Cells[30 * 4860 + 30]);
            // 88 m east and 111 m north lies inside the hole. Holes are written as OUT_OF_BOUNDS,
            // not NO_SPRAY.
            Assert.AreEqual((byte)eSPRAY_STATE.OUT_OF_BOUNDS, au8Cells[88 * 4860 + 111]);
            // 220 m east lies in the gap between record 1, which ends about 176 m east, and record
            // 2.
            Assert.AreEqual((byte)eSPRAY_STATE.OUT_OF_BOUNDS, au8Cells[220 * 4860 + 50]);
            // 300 m east lies inside record 2.
            Assert.AreEqual((byte)eSPRAY_STATE.SPRAY, au8Cells[300 * 4860 + 50]);
        }

        [Test]
        public void SaveDataFile_FieldsTooFarApartForTheGridShowAnErrorAndWriteNothing()
        {
            string sPath = Path.Combine(sDir, "far.shp");
            // Record 2 lies 0.1 degrees, about 8.8 km, east of record 1.
            ShapeFileBuilder.fnWriteShp(sPath, 0, ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 }, adbOuter),
                ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 }, fnShift(adbOuter, 0.1, 0)));
            fnOpen(sPath);
            List<string> asCaptions = new List<string>();
            // MessageBox.Show runs its own loop; the timer closes the box from inside it.
            Timer oTimer = new Timer { Interval = 200 };
            // Each tick collects the caption of every form other than MainForm and fDBaseForm and
            // closes it. The test expects exactly one such form, captioned Error.
            oTimer.Tick += (o, e) =>
            {
                foreach (Form oBox in Application.OpenForms.Cast<Form>().Where(f => f != oForm && f != oForm.fDBaseForm).ToList())
                {
                    asCaptions.Add(oBox.Text);
                    oBox.Close();
                }
            };
            // The timer must already be running when the call below blocks in its message box.
            oTimer.Start();
            string sDat = Path.Combine(sDir, "far.dat");
            fnCall("fnSaveDataFile", sDat);
            // Disposing stops the timer, so it cannot close forms in later tests.
            oTimer.Dispose();
            // 4860 one-metre cells span 4.86 km, less than the 8.8 km the two records cover. The
            // test expects the error box instead of a .dat file.
            CollectionAssert.AreEqual(new[] { "Error" }, asCaptions);
            Assert.IsFalse(File.Exists(sDat));
        }

        [Test]
        public void BatchConversion_WritesADatBesideEachShapefile()
        {
            string[] asFiles = { fnWriteSample("first"), fnWriteSample("second") };
            // What the menu handler does with BatchOpenFileDialog.FileNames.
            foreach (string sFile in asFiles)
            {
                // false is passed here, so this file's attributes are not loaded into the grid.
                fnCall("fnOpenShapeFile", sFile, false);
                fnCall("fnSaveDataFile", Path.ChangeExtension(sFile, "dat"));
            }
            foreach (string sFile in asFiles)
                Assert.AreEqual((byte)eSPRAY_STATE.SPRAY, fnDecodeDat(File.ReadAllBytes(Path.ChangeExtension(sFile, "dat")))[30 * 4860 + 30]);
            // Opening with false left the grid without columns, even after two files with .dbf
            // fields.
            Assert.AreEqual(0, fnAttributes().ColumnCount);
        }

        [Test]
        public void MapCombo_ChangesProviderAndSatelliteNeedsZoom11()
        {
            fnField<ToolStripMenuItem>("newMapToolStripMenuItem").PerformClick();
            ComboBox oMaps = fnField<ComboBox>("MapsComboBox");
            // Index 2 selects Bing.
            oMaps.SelectedIndex = 2;
            Assert.AreSame(BingMapProvider.Instance, oMap.MapProvider);
            oMaps.SelectedIndex = 0;
            Assert.AreEqual("Google Maps", oMaps.Text);
            Assert.AreSame(GoogleMapProvider.Instance, oMap.MapProvider);
            // At zoom 3, entry 0 gives the plain Google map. At zoom 11 the same entry is expected
            // to give the satellite provider.
            oMap.Zoom = 11;
            // The index is set to 0 again even though it is already 0.
            oMaps.SelectedIndex = 0;
            Assert.AreSame(GoogleSatelliteMapProvider.Instance, oMap.MapProvider);
        }

        [Test]
        public void PlusAndMinus_ChangeZoomByOne()
        {
            oMap.Zoom = 10;
            fnField<Button>("PlusButton").PerformClick();
            // Plus and minus each change Zoom by exactly one level. The stub's setter keeps the
            // value between MinZoom and MaxZoom.
            Assert.AreEqual(11, oMap.Zoom);
            fnField<Button>("MinusButton").PerformClick();
            fnField<Button>("MinusButton").PerformClick();
            Assert.AreEqual(9, oMap.Zoom);
        }

        void fnNameColumn(string sName)
        {
            ((TextBox)typeof(DBaseForm).GetField("GrowerInformationTextBox", PRIVATE).GetValue(oForm.fDBaseForm)).Text = sName;
            // Types a name into DBaseForm's text box and runs its OK handler with a null sender,
            // as pressing OK would.
            typeof(DBaseForm).GetMethod("GrowerInformationOKButton_Click", PRIVATE).Invoke(oForm.fDBaseForm, new object[] { null, EventArgs.Empty });
        }

        [Test]
        public void AttributeColumns_BlankColumnAddsAFieldAndHeaderClickRenames()
        {
            fnOpen(fnWriteSample("sample"));
            DataGridView oGrid = fnAttributes();
            // Column 2 is the blank column after the .dbf fields. Making one of its cells current
            // is expected to open fDBaseForm and disable the map until a name is given.
            oGrid.CurrentCell = oGrid.Rows[0].Cells[2];
            Assert.IsTrue(oForm.fDBaseForm.Visible);
            // The map stays disabled while the name dialog is up.
            Assert.IsFalse(oMap.Enabled);
            fnNameColumn("AREA");
            Assert.IsFalse(oForm.fDBaseForm.Visible);
            Assert.IsTrue(oMap.Enabled);
            // The named field is inserted before the blank column, which stays last.
            CollectionAssert.AreEqual(new[] { "NAME", "CROP", "AREA", "" }, oGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));

            // Row index -1 marks a column header. Clicking column 0's header loads its current
            // title into fDBaseForm for renaming.
            fnCall("DBaseDataGridView_ColumnHeaderMouseClick", oGrid, new DataGridViewCellMouseEventArgs(0, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            // sColumnName carries the header's current title into the dialog.
            Assert.AreEqual("NAME", oForm.fDBaseForm.sColumnName);
            fnNameColumn("OWNER");
            CollectionAssert.AreEqual(new[] { "OWNER", "CROP", "AREA", "" }, oGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));

            // Closing the form only hides it, unless the application is exiting.
            foreach (CloseReason eReason in new[] { CloseReason.UserClosing, CloseReason.ApplicationExitCall })
            {
                FormClosingEventArgs oClosing = new FormClosingEventArgs(eReason, false);
                typeof(DBaseForm).GetMethod("DBaseForm_FormClosing", PRIVATE).Invoke(oForm.fDBaseForm, new object[] { oForm.fDBaseForm, oClosing });
                Assert.AreEqual(eReason == CloseReason.UserClosing, oClosing.Cancel);
            }
        }

        [Test]
        public void OpenRule_RecordRunningPastTheEndEndsTheLoad()
        {
            string sPath = Path.Combine(sDir, "cut.shp");
            // With 16 as the second argument instead of 0, record 2 is expected to run past the
            // end of the file. Loading stops there and keeps record 1 whole.
            ShapeFileBuilder.fnWriteShp(sPath, 16,
                ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 }, adbOuter),
                ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 }, adbEast));
            fnOpen(sPath);
            Assert.AreEqual(1, fnRecords().s32NumberOfEntries);
            CollectionAssert.AreEqual(adbOuter, fnXY(fnPolygons()[0].astPoints));
        }

        [Test]
        public void OpenRule_BadPartIndexesAndNonPolygonRecordsAreSkipped()
        {
            string sPath = Path.Combine(sDir, "mixed.shp");
            // A POINT body: the type, then x and y as doubles, 20 bytes in all.
            byte[] au8Point = BitConverter.GetBytes((int)eShapeType.POINT).Concat(BitConverter.GetBytes(-95.0)).Concat(BitConverter.GetBytes(38.0)).ToArray();
            // Record 1's part starts are out of order, 5 then 0, and record 2 is a point. The test
            // expects both to be skipped.
            ShapeFileBuilder.fnWriteShp(sPath, 0,
                ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 5, 0 }, adbOuter.Concat(adbHole).ToArray()),
                au8Point,
                ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 }, adbEast));
            fnOpen(sPath);
            Assert.AreEqual(1, fnRecords().s32NumberOfEntries);
            // The surviving entry keeps its file record number, 3, rather than being renumbered to
            // 1.
            Assert.AreEqual(3, fnRecords().as32RecordNumber[0]);
            CollectionAssert.AreEqual(adbEast, fnXY(fnPolygons()[0].astPoints));
        }

        [Test]
        public void OpenRule_DbfRecordsRunningPastTheEndFillNoRows()
        {
            string sPath = fnWriteSample("sample");
            // The .dbf header claims 5 records but holds only 2.
            ShapeFileBuilder.fnWriteDbf(Path.ChangeExtension(sPath, "dbf"), new[] { "NAME", "CROP" }, new[] { 8, 6 }, 5,
                new[] { "NORTH", "CORN" }, new[] { "SOUTH", "BEANS" });
            fnOpen(sPath);
            Assert.AreEqual(3, fnRecords().s32NumberOfEntries);
            // The three shape entries still load, but no attribute rows are filled.
            Assert.AreEqual(0, fnAttributes().RowCount);
        }

        [Test]
        public void OpenRule_StandardDbfKeepsTheLastCharacterOfRightAlignedNumbers()
        {
            string sPath = fnWriteSample("sample");
            string sDbf = Path.ChangeExtension(sPath, "dbf");
            ShapeFileBuilder.fnWriteDbf(sDbf, new[] { "NAME", "ACRES" }, new[] { 12, 8 }, 2,
                new[] { "North", "    9.88" }, new[] { "South", "    2.47" });
            // ACRES as N 8.2, the way GIS software writes it.
            byte[] au8Dbf = File.ReadAllBytes(sDbf);
            // The second field descriptor starts at 32 + 32 = 64. Byte 11 of a descriptor is the
            // field type.
            au8Dbf[64 + 11] = (byte)'N';
            // Byte 17 of a descriptor is the decimal count, here 2.
            au8Dbf[64 + 17] = 2;
            File.WriteAllBytes(sDbf, au8Dbf);
            fnOpen(sPath);
            // The numbers padded on the left come back without their leading spaces and with their
            // last digit intact.
            CollectionAssert.AreEqual(new[,] { { "North", "9.88", null }, { "South", "2.47", null } }, fnCells(fnAttributes()));
        }

        [Test]
        public void AreaRule_A100MetreSquareIsAbout247Acres()
        {
            // Degrees per metre at latitude 38 on the WGS84 ellipsoid.
            double dbLat = 38 * Math.PI / 180, dbE2 = 0.00669438;
            // sin² of the latitude, used by both ellipsoid radii below.
            double dbSin2 = Math.Sin(dbLat) * Math.Sin(dbLat);
            // The meridional radius a(1 − e²)/(1 − e² sin²φ)^1.5 times π/180 gives metres per
            // degree of latitude. 100 m divided by that is the square's height in degrees.
            double dbNorth = 100 / (6378137 * (1 - dbE2) / Math.Pow(1 - dbE2 * dbSin2, 1.5) * Math.PI / 180);
            // The prime-vertical radius a/√(1 − e² sin²φ), times cos φ and π/180, gives metres per
            // degree of longitude at this latitude.
            double dbEast = 100 / (6378137 / Math.Sqrt(1 - dbE2 * dbSin2) * Math.Cos(dbLat) * Math.PI / 180);
            string sPath = Path.Combine(sDir, "square.shp");
            ShapeFileBuilder.fnWriteShp(sPath, 0, ShapeFileBuilder.fnBody(eShapeType.POLYGON, new[] { 0 },
                -95, 38, -95, 38 + dbNorth, -95 + dbEast, 38 + dbNorth, -95 + dbEast, 38, -95, 38));
            fnOpen(sPath);
            // 10,000 m² divided by 4046.86 m² per acre is about 2.471 acres. The 0.1 tolerance
            // allows about 4 percent.
            Assert.That(fnRecords().adbArea[0], Is.EqualTo(2.471).Within(0.1));
        }
    }
}
