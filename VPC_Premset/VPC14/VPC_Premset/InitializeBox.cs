/*
 * A top-most window centred on screen with no control box, showing a fixed title above one status
 * line that callers change through SetStatus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Splash box shown while the main form starts; SetStatus shows what is being done.
    /// </summary>
    public class InitializeBox : Form
    {
        private Label labelTitle;
        private Label labelStatus;

        public InitializeBox()
        {
            this.labelTitle = new Label();
            this.labelStatus = new Label();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(400, 70);
            this.labelTitle.Text = "View Port Camera Premset";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelStatus
            // 
            this.labelStatus.Dock = DockStyle.Fill;
            this.labelStatus.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Text = "Initializing ...";
            this.labelStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // InitializeBox
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 120);
            // The fill label is added before the top-docked title because WinForms docks the
            // last-added control first. The title therefore takes its 70 pixels at the top, and
            // the status fills the remaining 50.
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            // With no control box there is no close button in the title bar.
            this.ControlBox = false;
            this.Name = "InitializeBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Initialize";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Ignores null and unchanged text. Refresh repaints the label at once instead of waiting
        /// for a paint message, so the new status appears even while the calling thread is busy.
        /// </summary>
        public void SetStatus(string text)
        {
            if (text != null && labelStatus.Text != text)
            {
                labelStatus.Text = text;
                labelStatus.Refresh();
            }
        }
    }
}
