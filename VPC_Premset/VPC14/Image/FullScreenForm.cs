using System;
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.VPC14.Image
{
    /// <summary>
    /// Full screen window of an image control: the control shows its frames in pictureBox; a double-click, Esc
    /// or closing the window returns the control to window mode, and the form is hidden, not disposed.
    /// </summary>
    public class FullScreenForm : Form
    {
        public PictureBox pictureBox;
        private MethodInvoker setWindowMode;

        public FullScreenForm(UserControlImage imageControl)
            : this(imageControl.FullScreenImage_Paint, imageControl.SetWindowMode)
        {
        }

        /// <summary>
        /// Takes the paint handler and the window-mode callback directly, so a subclass can bind
        /// the form to another control type. The handler is hooked to pictureBox, and the callback
        /// is what a double-click, Esc or a user close calls.
        /// </summary>
        protected FullScreenForm(PaintEventHandler paint, MethodInvoker setWindowMode)
        {
            this.setWindowMode = setWindowMode;
            pictureBox = new PictureBox();
            pictureBox.BackColor = Color.Black;
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox.Paint += paint;
            pictureBox.DoubleClick += delegate { this.setWindowMode(); };
            Controls.Add(pictureBox);
            BackColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            ShowInTaskbar = false;
            // KeyPreview lets the form see Esc before the focused picture box does.
            KeyPreview = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                setWindowMode();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Only a user close of the visible form is cancelled and turned into window mode, so
            // the form survives to be shown again. Closing it from code, or while it is hidden,
            // still goes through.
            if (Visible && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                setWindowMode();
            }
        }
    }
}
