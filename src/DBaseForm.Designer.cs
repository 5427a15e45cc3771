namespace ShapeFileConverter
{
    partial class DBaseForm
    {
        private System.Windows.Forms.Label GrowerInformationLabel;
        private System.Windows.Forms.TextBox GrowerInformationTextBox;
        private System.Windows.Forms.Button GrowerInformationOKButton;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.GrowerInformationLabel = new System.Windows.Forms.Label();
            this.GrowerInformationTextBox = new System.Windows.Forms.TextBox();
            this.GrowerInformationOKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // GrowerInformationLabel
            // 
            this.GrowerInformationLabel.Location = new System.Drawing.Point(31, 18);
            this.GrowerInformationLabel.Name = "GrowerInformationLabel";
            this.GrowerInformationLabel.Size = new System.Drawing.Size(250, 26);
            this.GrowerInformationLabel.TabIndex = 0;
            this.GrowerInformationLabel.Text = "Please provide a name for the selected column.";
            this.GrowerInformationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GrowerInformationTextBox
            // 
            this.GrowerInformationTextBox.Location = new System.Drawing.Point(52, 51);
            this.GrowerInformationTextBox.MaxLength = 10;
            this.GrowerInformationTextBox.Name = "GrowerInformationTextBox";
            this.GrowerInformationTextBox.Size = new System.Drawing.Size(208, 20);
            this.GrowerInformationTextBox.TabIndex = 1;
            // 
            // GrowerInformationOKButton
            // 
            this.GrowerInformationOKButton.Location = new System.Drawing.Point(119, 90);
            this.GrowerInformationOKButton.Name = "GrowerInformationOKButton";
            this.GrowerInformationOKButton.Size = new System.Drawing.Size(75, 23);
            this.GrowerInformationOKButton.TabIndex = 2;
            this.GrowerInformationOKButton.Text = "OK";
            this.GrowerInformationOKButton.UseVisualStyleBackColor = true;
            this.GrowerInformationOKButton.Click += new System.EventHandler(this.GrowerInformationOKButton_Click);
            // 
            // DBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 131);
            this.Controls.Add(this.GrowerInformationOKButton);
            this.Controls.Add(this.GrowerInformationTextBox);
            this.Controls.Add(this.GrowerInformationLabel);
            this.Name = "DBaseForm";
            this.Text = "Grower Information";
            this.VisibleChanged += new System.EventHandler(this.DBaseForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DBaseForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
