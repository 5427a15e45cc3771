using System;
using System.Windows.Forms;

namespace ShapeFileConverter
{
    public partial class DBaseForm : Form
    {
        /// <summary>
        /// Delegate to call back to the main form to update it based on what might have changed
        /// </summary>
        public delegate void deUpdateForm(String sComponent, String sActionText);
        /// <summary>
        /// Must be assigned before OK is pressed.
        /// </summary>
        public deUpdateForm fnUpdateForm;
        public String sColumnName;

        public DBaseForm()
        {
            InitializeComponent();
        }

        private void DBaseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user is cancelled and the form only hidden, so the same instance and
            // its column name are kept for reuse. Closes for other reasons, such as application
            // exit or shutdown, go ahead.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            ((Form)sender).Hide();
        }

        private void DBaseForm_VisibleChanged(object sender, EventArgs e)
        {
            // Runs each time the form is shown or hidden, so it opens with the last name confirmed
            // with OK or the clicked column's name, and keeps what is typed while it stays open.
            GrowerInformationTextBox.Text = sColumnName;
        }

        private void GrowerInformationOKButton_Click(object sender, EventArgs e)
        {
            this.sColumnName = GrowerInformationTextBox.Text;
            this.Hide();
            
            // Now call back to the main form and keep track of which one has been clicked on, and what the current value is 
            this.fnUpdateForm.Invoke("Grower Information", this.sColumnName);
        }
    }
}
