namespace ShapeFileConverter
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ShapefileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.GMapControl = new GMap.NET.WindowsForms.GMapControl();
            this.MapsComboBox = new System.Windows.Forms.ComboBox();
            this.GPSPointsGroupBox = new System.Windows.Forms.GroupBox();
            this.TotalAcresTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SprayableAcresTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.DeletePolygonButton = new System.Windows.Forms.Button();
            this.StartSprayPolygonButton = new System.Windows.Forms.Button();
            this.GPSPointsClearPointsButton = new System.Windows.Forms.Button();
            this.GPSPointsCheckBox = new System.Windows.Forms.CheckBox();
            this.GPSPointsDataGridView = new System.Windows.Forms.DataGridView();
            this.LatitudeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LongitudeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openShapefileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAsShapefileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAsPinpoint2MapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BatchPinpoint2MapConversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.DBaseDataGridView = new System.Windows.Forms.DataGridView();
            this.PlusButton = new System.Windows.Forms.Button();
            this.MinusButton = new System.Windows.Forms.Button();
            this.BatchOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.GPSPointsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GPSPointsDataGridView)).BeginInit();
            this.MainMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DBaseDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ShapefileOpenFileDialog
            // 
            this.ShapefileOpenFileDialog.Filter = "shapefiles (*.shp)|*.shp";
            // 
            // GMapControl
            // 
            this.GMapControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GMapControl.Bearing = 0F;
            this.GMapControl.CanDragMap = true;
            this.GMapControl.EmptyTileColor = System.Drawing.Color.Navy;
            this.GMapControl.GrayScaleMode = false;
            this.GMapControl.HelperLineOption = GMap.NET.WindowsForms.HelperLineOptions.DontShow;
            this.GMapControl.LevelsKeepInMemmory = 5;
            this.GMapControl.Location = new System.Drawing.Point(12, 27);
            this.GMapControl.MarkersEnabled = true;
            this.GMapControl.MaxZoom = 18;
            this.GMapControl.MinZoom = 0;
            this.GMapControl.MouseWheelZoomEnabled = true;
            this.GMapControl.MouseWheelZoomType = GMap.NET.MouseWheelZoomType.MousePositionAndCenter;
            this.GMapControl.Name = "GMapControl";
            this.GMapControl.NegativeMode = false;
            this.GMapControl.PolygonsEnabled = true;
            this.GMapControl.RetryLoadTile = 0;
            this.GMapControl.RoutesEnabled = true;
            this.GMapControl.ScaleMode = GMap.NET.WindowsForms.ScaleModes.Integer;
            this.GMapControl.SelectedAreaFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(65)))), ((int)(((byte)(105)))), ((int)(((byte)(225)))));
            this.GMapControl.ShowTileGridLines = false;
            this.GMapControl.Size = new System.Drawing.Size(789, 559);
            this.GMapControl.TabIndex = 4;
            this.GMapControl.Zoom = 15D;
            this.GMapControl.OnPolygonClick += new GMap.NET.WindowsForms.PolygonClick(this.GMapControl_OnPolygonClick);
            this.GMapControl.OnMarkerEnter += new GMap.NET.WindowsForms.MarkerEnter(this.GMapControl_OnMarkerEnter);
            this.GMapControl.OnPolygonEnter += new GMap.NET.WindowsForms.PolygonEnter(this.GMapControl_OnPolygonEnter);
            this.GMapControl.OnPolygonLeave += new GMap.NET.WindowsForms.PolygonLeave(this.GMapControl_OnPolygonLeave);
            this.GMapControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GMapControl_MouseDoubleClick);
            this.GMapControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GMapControl_MouseDown);
            this.GMapControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GMapControl_MouseMove);
            this.GMapControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GMapControl_MouseUp);
            // 
            // MapsComboBox
            // 
            this.MapsComboBox.FormattingEnabled = true;
            this.MapsComboBox.Items.AddRange(new object[] {
            "Google Satellite",
            "Google Maps",
            "Bing Maps",
            "Wiki Maps",
            "Open Cycle Maps",
            "Open Street Maps"});
            this.MapsComboBox.Location = new System.Drawing.Point(147, 19);
            this.MapsComboBox.Name = "MapsComboBox";
            this.MapsComboBox.Size = new System.Drawing.Size(113, 21);
            this.MapsComboBox.TabIndex = 6;
            this.MapsComboBox.Text = "Google Satellite";
            this.MapsComboBox.SelectedIndexChanged += new System.EventHandler(this.MapsComboBox_SelectedIndexChanged);
            // 
            // GPSPointsGroupBox
            // 
            this.GPSPointsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GPSPointsGroupBox.Controls.Add(this.TotalAcresTextBox);
            this.GPSPointsGroupBox.Controls.Add(this.label2);
            this.GPSPointsGroupBox.Controls.Add(this.SprayableAcresTextBox);
            this.GPSPointsGroupBox.Controls.Add(this.label1);
            this.GPSPointsGroupBox.Controls.Add(this.DeletePolygonButton);
            this.GPSPointsGroupBox.Controls.Add(this.StartSprayPolygonButton);
            this.GPSPointsGroupBox.Controls.Add(this.MapsComboBox);
            this.GPSPointsGroupBox.Controls.Add(this.GPSPointsClearPointsButton);
            this.GPSPointsGroupBox.Controls.Add(this.GPSPointsCheckBox);
            this.GPSPointsGroupBox.Controls.Add(this.GPSPointsDataGridView);
            this.GPSPointsGroupBox.Location = new System.Drawing.Point(807, 27);
            this.GPSPointsGroupBox.Name = "GPSPointsGroupBox";
            this.GPSPointsGroupBox.Size = new System.Drawing.Size(285, 643);
            this.GPSPointsGroupBox.TabIndex = 6;
            this.GPSPointsGroupBox.TabStop = false;
            this.GPSPointsGroupBox.Text = "GPS Points";
            // 
            // TotalAcresTextBox
            // 
            this.TotalAcresTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TotalAcresTextBox.Location = new System.Drawing.Point(97, 592);
            this.TotalAcresTextBox.Name = "TotalAcresTextBox";
            this.TotalAcresTextBox.ReadOnly = true;
            this.TotalAcresTextBox.Size = new System.Drawing.Size(100, 20);
            this.TotalAcresTextBox.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 595);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Total Acres:";
            // 
            // SprayableAcresTextBox
            // 
            this.SprayableAcresTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SprayableAcresTextBox.Location = new System.Drawing.Point(97, 568);
            this.SprayableAcresTextBox.Name = "SprayableAcresTextBox";
            this.SprayableAcresTextBox.ReadOnly = true;
            this.SprayableAcresTextBox.Size = new System.Drawing.Size(100, 20);
            this.SprayableAcresTextBox.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 571);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Sprayable Acres:";
            // 
            // DeletePolygonButton
            // 
            this.DeletePolygonButton.Enabled = false;
            this.DeletePolygonButton.Location = new System.Drawing.Point(6, 46);
            this.DeletePolygonButton.Name = "DeletePolygonButton";
            this.DeletePolygonButton.Size = new System.Drawing.Size(125, 23);
            this.DeletePolygonButton.TabIndex = 8;
            this.DeletePolygonButton.Text = "Delete Polygon";
            this.DeletePolygonButton.UseVisualStyleBackColor = true;
            this.DeletePolygonButton.Click += new System.EventHandler(this.DeletePolygonButton_Click);
            // 
            // StartSprayPolygonButton
            // 
            this.StartSprayPolygonButton.Enabled = false;
            this.StartSprayPolygonButton.Location = new System.Drawing.Point(6, 17);
            this.StartSprayPolygonButton.Name = "StartSprayPolygonButton";
            this.StartSprayPolygonButton.Size = new System.Drawing.Size(125, 23);
            this.StartSprayPolygonButton.TabIndex = 7;
            this.StartSprayPolygonButton.Text = "Start Polygon";
            this.StartSprayPolygonButton.UseVisualStyleBackColor = true;
            this.StartSprayPolygonButton.Click += new System.EventHandler(this.StartPointButton_Click);
            // 
            // GPSPointsClearPointsButton
            // 
            this.GPSPointsClearPointsButton.Location = new System.Drawing.Point(97, 75);
            this.GPSPointsClearPointsButton.Name = "GPSPointsClearPointsButton";
            this.GPSPointsClearPointsButton.Size = new System.Drawing.Size(75, 23);
            this.GPSPointsClearPointsButton.TabIndex = 2;
            this.GPSPointsClearPointsButton.Text = "Clear Points";
            this.GPSPointsClearPointsButton.UseVisualStyleBackColor = true;
            this.GPSPointsClearPointsButton.Click += new System.EventHandler(this.GPSPointsClearPointsButton_Click);
            // 
            // GPSPointsCheckBox
            // 
            this.GPSPointsCheckBox.AutoSize = true;
            this.GPSPointsCheckBox.Location = new System.Drawing.Point(6, 81);
            this.GPSPointsCheckBox.Name = "GPSPointsCheckBox";
            this.GPSPointsCheckBox.Size = new System.Drawing.Size(85, 17);
            this.GPSPointsCheckBox.TabIndex = 1;
            this.GPSPointsCheckBox.Text = "Show Points";
            this.GPSPointsCheckBox.UseVisualStyleBackColor = true;
            this.GPSPointsCheckBox.CheckedChanged += new System.EventHandler(this.GPSPointsCheckBox_CheckedChanged);
            // 
            // GPSPointsDataGridView
            // 
            this.GPSPointsDataGridView.AllowUserToAddRows = false;
            this.GPSPointsDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GPSPointsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GPSPointsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LatitudeColumn,
            this.LongitudeColumn});
            this.GPSPointsDataGridView.Location = new System.Drawing.Point(6, 104);
            this.GPSPointsDataGridView.Name = "GPSPointsDataGridView";
            this.GPSPointsDataGridView.Size = new System.Drawing.Size(274, 460);
            this.GPSPointsDataGridView.TabIndex = 0;
            this.GPSPointsDataGridView.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.GPSPointsDataGridView_CellLeave);
            this.GPSPointsDataGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.GPSPointsDataGridView_RowEnter);
            // 
            // LatitudeColumn
            // 
            this.LatitudeColumn.FillWeight = 110F;
            this.LatitudeColumn.HeaderText = "Latitude";
            this.LatitudeColumn.Name = "LatitudeColumn";
            this.LatitudeColumn.ReadOnly = true;
            this.LatitudeColumn.Width = 110;
            // 
            // LongitudeColumn
            // 
            this.LongitudeColumn.FillWeight = 110F;
            this.LongitudeColumn.HeaderText = "Longitude";
            this.LongitudeColumn.Name = "LongitudeColumn";
            this.LongitudeColumn.ReadOnly = true;
            this.LongitudeColumn.Width = 110;
            // 
            // MainMenuStrip
            // 
            this.MainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.MainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.MainMenuStrip.Name = "MainMenuStrip";
            this.MainMenuStrip.Size = new System.Drawing.Size(1098, 24);
            this.MainMenuStrip.TabIndex = 7;
            this.MainMenuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openShapefileToolStripMenuItem,
            this.newMapToolStripMenuItem,
            this.SaveAsShapefileToolStripMenuItem,
            this.SaveAsPinpoint2MapToolStripMenuItem,
            this.BatchPinpoint2MapConversionToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openShapefileToolStripMenuItem
            // 
            this.openShapefileToolStripMenuItem.Name = "openShapefileToolStripMenuItem";
            this.openShapefileToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.openShapefileToolStripMenuItem.Text = "Open Shapefile";
            this.openShapefileToolStripMenuItem.Click += new System.EventHandler(this.OpenShapefileToolStripMenuItem_Click);
            // 
            // newMapToolStripMenuItem
            // 
            this.newMapToolStripMenuItem.Name = "newMapToolStripMenuItem";
            this.newMapToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.newMapToolStripMenuItem.Text = "&New Map";
            this.newMapToolStripMenuItem.Click += new System.EventHandler(this.NewMapToolStripMenuItem_Click);
            // 
            // SaveAsShapefileToolStripMenuItem
            // 
            this.SaveAsShapefileToolStripMenuItem.Name = "SaveAsShapefileToolStripMenuItem";
            this.SaveAsShapefileToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.SaveAsShapefileToolStripMenuItem.Text = "&Save As Shapefile...";
            this.SaveAsShapefileToolStripMenuItem.Click += new System.EventHandler(this.SaveAsShapefileToolStripMenuItem_Click);
            // 
            // SaveAsPinpoint2MapToolStripMenuItem
            // 
            this.SaveAsPinpoint2MapToolStripMenuItem.Name = "SaveAsPinpoint2MapToolStripMenuItem";
            this.SaveAsPinpoint2MapToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.SaveAsPinpoint2MapToolStripMenuItem.Text = "Save As Pinpoint II Map...";
            this.SaveAsPinpoint2MapToolStripMenuItem.Click += new System.EventHandler(this.SaveAsPinpoint2MapToolStripMenuItem_Click);
            // 
            // BatchPinpoint2MapConversionToolStripMenuItem
            // 
            this.BatchPinpoint2MapConversionToolStripMenuItem.Name = "BatchPinpoint2MapConversionToolStripMenuItem";
            this.BatchPinpoint2MapConversionToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.BatchPinpoint2MapConversionToolStripMenuItem.Text = "Batch Pinpoint II Map Conversion...";
            this.BatchPinpoint2MapConversionToolStripMenuItem.Click += new System.EventHandler(this.BatchPinpoint2MapConversionToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.manualToolStripMenuItem,
            this.versionToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // manualToolStripMenuItem
            // 
            this.manualToolStripMenuItem.Name = "manualToolStripMenuItem";
            this.manualToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.manualToolStripMenuItem.Text = "&Manual";
            this.manualToolStripMenuItem.Click += new System.EventHandler(this.manualToolStripMenuItem_Click);
            // 
            // versionToolStripMenuItem
            // 
            this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
            this.versionToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.versionToolStripMenuItem.Text = "&Version";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.versionToolStripMenuItem_Click);
            // 
            // SaveFileDialog
            // 
            this.SaveFileDialog.Filter = "shapefiles (*.shp)|*.shp";
            // 
            // DBaseDataGridView
            // 
            this.DBaseDataGridView.AllowUserToAddRows = false;
            this.DBaseDataGridView.AllowUserToDeleteRows = false;
            this.DBaseDataGridView.AllowUserToResizeRows = false;
            this.DBaseDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DBaseDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.DBaseDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DBaseDataGridView.Location = new System.Drawing.Point(12, 592);
            this.DBaseDataGridView.MultiSelect = false;
            this.DBaseDataGridView.Name = "DBaseDataGridView";
            this.DBaseDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DBaseDataGridView.Size = new System.Drawing.Size(789, 78);
            this.DBaseDataGridView.TabIndex = 8;
            this.DBaseDataGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DBaseDataGridView_CellEnter);
            this.DBaseDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DBaseDataGridView_ColumnHeaderMouseClick);
            this.DBaseDataGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DBaseDataGridView_RowEnter);
            // 
            // PlusButton
            // 
            this.PlusButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PlusButton.Location = new System.Drawing.Point(758, 562);
            this.PlusButton.Name = "PlusButton";
            this.PlusButton.Size = new System.Drawing.Size(21, 23);
            this.PlusButton.TabIndex = 9;
            this.PlusButton.Text = "+";
            this.PlusButton.UseVisualStyleBackColor = true;
            this.PlusButton.Click += new System.EventHandler(this.PlusButton_Click);
            // 
            // MinusButton
            // 
            this.MinusButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.MinusButton.Location = new System.Drawing.Point(780, 562);
            this.MinusButton.Name = "MinusButton";
            this.MinusButton.Size = new System.Drawing.Size(21, 23);
            this.MinusButton.TabIndex = 10;
            this.MinusButton.Text = "-";
            this.MinusButton.UseVisualStyleBackColor = true;
            this.MinusButton.Click += new System.EventHandler(this.MinusButton_Click);
            // 
            // BatchOpenFileDialog
            // 
            this.BatchOpenFileDialog.Filter = "(*.shp)|*.shp";
            this.BatchOpenFileDialog.Multiselect = true;
            this.BatchOpenFileDialog.ReadOnlyChecked = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1098, 682);
            this.Controls.Add(this.MinusButton);
            this.Controls.Add(this.PlusButton);
            this.Controls.Add(this.DBaseDataGridView);
            this.Controls.Add(this.GPSPointsGroupBox);
            this.Controls.Add(this.GMapControl);
            this.Controls.Add(this.MainMenuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "CapMaps™ Software";
            this.GPSPointsGroupBox.ResumeLayout(false);
            this.GPSPointsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GPSPointsDataGridView)).EndInit();
            this.MainMenuStrip.ResumeLayout(false);
            this.MainMenuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DBaseDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.OpenFileDialog ShapefileOpenFileDialog;
        private GMap.NET.WindowsForms.GMapControl GMapControl;
        private System.Windows.Forms.GroupBox GPSPointsGroupBox;


        private System.Windows.Forms.DataGridView GPSPointsDataGridView;
        private System.Windows.Forms.CheckBox GPSPointsCheckBox;
        private System.Windows.Forms.Button GPSPointsClearPointsButton;

        private System.Windows.Forms.ComboBox MapsComboBox;
        private System.Windows.Forms.MenuStrip MainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openShapefileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveAsShapefileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveAsPinpoint2MapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Button StartSprayPolygonButton;
        private System.Windows.Forms.SaveFileDialog MainSaveFileDialog;
        private System.Windows.Forms.SaveFileDialog SaveFileDialog;
        private System.Windows.Forms.DataGridView DBaseDataGridView;
        private System.Windows.Forms.Button DeletePolygonButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox SprayableAcresTextBox;
        private System.Windows.Forms.TextBox TotalAcresTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button PlusButton;
        private System.Windows.Forms.Button MinusButton;
        private System.Windows.Forms.ToolStripMenuItem BatchPinpoint2MapConversionToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog BatchOpenFileDialog;
        private System.Windows.Forms.DataGridViewTextBoxColumn LongitudeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn LatitudeColumn;
        private System.Windows.Forms.ToolStripMenuItem manualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;
    }
}
