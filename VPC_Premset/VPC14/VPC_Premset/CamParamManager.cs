/*
 * Builds its layout in code, stacking the three parameter controls and a button row in one
 * auto-sized column. Assigning VpcComponent binds those controls and subscribes to the camera's
 * TrackerRectChanged, and showing the form turns the camera's rectangle on. Each new rectangle is
 * stored in trackerRoa and starts timerRoa. Once all mouse buttons are up, the timer converts the
 * rectangle to camera coordinates and passes it to ChangeRoa. A user close becomes Hide plus
 * HideEvent, so the instance and its bindings remain for the next Show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VPC14.Controls;
using de.belderio.HORST.Controls.General;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Camera parameters window of one camera: the VPC14 parameter controls bound to the camera's component,
    /// Save image, and (Parameter process) the default camera parameters of the variant manager.
    /// While shown, the camera's image shows the ROI rectangle; a changed rectangle becomes the camera's ROI.
    /// Closing hides it.
    /// </summary>
    public class CamParamManager : Form
    {
        public delegate void SaveImageEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised with the form as sender, only while a camera is bound.
        /// </summary>
        public event SaveImageEventHandler SaveImageEvent;
        /// <summary>
        /// Raised after a user close hides the form, only while a camera is bound.
        /// </summary>
        public event EventHandler HideEvent;

        /// <summary>
        /// May be null; the Default button is then never shown, which buttonDefaultParams_Click
        /// relies on.
        /// </summary>
        private VariantManager variantManager;
        private ProcessType processType;
        private VPC14Component_DualCamera vpcComponent = null;

        private FlowLayoutPanel flowLayoutPanel;
        private UserControlParams_SEPremset userControlParams;
        private UserControlColor_Zallanex userControlColor;
        private UserControlFlip_Zallanex userControlFlip;
        private Panel panelButtons;
        private Button buttonSaveImage;
        private Button buttonDefaultParams;
        private Button buttonClose;
        private Timer timerRoa;
        /// <summary>
        /// The last rectangle reported with showRoa set; an equal report does not restart the
        /// timer.
        /// </summary>
        private Rectangle trackerRoa;

        public CamParamManager(VariantManager variantManager, ProcessType processType)
        {
            this.variantManager = variantManager;
            this.processType = processType;

            this.flowLayoutPanel = new FlowLayoutPanel();
            this.userControlParams = new UserControlParams_SEPremset();
            this.userControlColor = new UserControlColor_Zallanex();
            this.userControlFlip = new UserControlFlip_Zallanex();
            this.panelButtons = new Panel();
            this.buttonSaveImage = new Button();
            this.buttonDefaultParams = new Button();
            this.buttonClose = new Button();
            this.timerRoa = new Timer();
            // Layout is suspended while controls are added and resumed at the end, so it is
            // computed once.
            this.flowLayoutPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSaveImage
            // 
            this.buttonSaveImage.Location = new Point(4, 6);
            this.buttonSaveImage.Name = "buttonSaveImage";
            this.buttonSaveImage.Size = new Size(110, 31);
            this.buttonSaveImage.Text = "Save Image";
            this.buttonSaveImage.Click += new EventHandler(this.buttonSaveImage_Click);
            // 
            // buttonDefaultParams
            // 
            this.buttonDefaultParams.Location = new Point(120, 6);
            this.buttonDefaultParams.Name = "buttonDefaultParams";
            this.buttonDefaultParams.Size = new Size(110, 31);
            this.buttonDefaultParams.Text = "Default";
            // Set once here; the click handler depends on it and never runs without a variant
            // manager.
            this.buttonDefaultParams.Visible = (processType == ProcessType.Parameter) && (variantManager != null);
            this.buttonDefaultParams.Click += new EventHandler(this.buttonDefaultParams_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new Point(236, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(110, 31);
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // timerRoa: a changed tracker rectangle goes to the camera once the mouse button is up
            // 
            this.timerRoa.Interval = 200;
            this.timerRoa.Tick += new EventHandler(this.timerRoa_Tick);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonSaveImage);
            this.panelButtons.Controls.Add(this.buttonDefaultParams);
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(353, 43);
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.Controls.Add(this.userControlParams);
            this.flowLayoutPanel.Controls.Add(this.userControlColor);
            this.flowLayoutPanel.Controls.Add(this.userControlFlip);
            this.flowLayoutPanel.Controls.Add(this.panelButtons);
            // Top-down without wrapping keeps a single column, and with AutoSize here and
            // GrowAndShrink on the form, the window takes the size of the stacked controls.
            this.flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.WrapContents = false;
            // 
            // CamParamManager
            // 
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.White;
            this.Controls.Add(this.flowLayoutPanel);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // A fixed border: the size comes only from auto-sizing.
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "CamParamManager";
            this.ShowInTaskbar = false;
            // Opens at the Location the caller sets rather than at a Windows default position.
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Camera Parameters";
            this.FormClosing += new FormClosingEventHandler(this.CamParamManager_FormClosing);
            this.VisibleChanged += new EventHandler(this.CamParamManager_VisibleChanged);
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The camera whose parameters are shown; null unbinds the controls.
        /// </summary>
        public VPC14Component_DualCamera VpcComponent
        {
            get { return vpcComponent; }
            set
            {
                // Reassigning the same component returns early, so its handler is never subscribed
                // twice.
                if (value == vpcComponent)
                {
                    return;
                }
                if (vpcComponent != null)
                {
                    // A new delegate instance still removes the earlier one, because delegates
                    // compare equal by target and method.
                    vpcComponent.TrackerRectChanged -= new RoaChangedEventHandler(vpcComponent_TrackerRectChanged);
                    // A rectangle still pending for the old camera is dropped rather than sent to
                    // the new one.
                    timerRoa.Stop();
                    userControlParams.VpcComponent_DualCamera = null;
                    userControlColor.VpcComponent_DualCamera = null;
                    userControlFlip.VpcComponent_DualCamera = null;
                }
                vpcComponent = value;
                if (vpcComponent != null)
                {
                    vpcComponent.TrackerRectChanged += new RoaChangedEventHandler(vpcComponent_TrackerRectChanged);
                    userControlParams.VpcComponent_DualCamera = vpcComponent;
                    userControlColor.VpcComponent_DualCamera = vpcComponent;
                    userControlFlip.VpcComponent_DualCamera = vpcComponent;
                    // CameraIndex counts from 0 and the title from 1, so index 0 gives Camera
                    // Parameters 1. Unbinding with null leaves the title as it was.
                    this.Text = "Camera Parameters " + (vpcComponent.CameraIndex + 1).ToString();
                }
            }
        }

        private void CamParamManager_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on each show; hiding does not switch the rectangle off here.
            if (Visible && vpcComponent != null)
            {
                vpcComponent.ShowRectangle = true;
                timerRoa.Stop();    // shown, not changed
            }
        }

        private void vpcComponent_TrackerRectChanged(object sender, RoaChangedEventArgs args)
        {
            // Only shown rectangles that differ from the stored one restart the timer.
            if (args.showRoa && args.roa != trackerRoa)
            {
                trackerRoa = args.roa;
                timerRoa.Start();
            }
        }

        private void timerRoa_Tick(object sender, EventArgs e)
        {
            // While any mouse button is down the timer keeps running, so during a drag only the
            // final rectangle is applied.
            if (Control.MouseButtons != MouseButtons.None)
            {
                return;
            }
            // Stopped before ChangeRoa, so a failing change is reported once, not on every tick.
            timerRoa.Stop();
            // the image reports the rectangle in the image shown plus (MinRoa - 1); the image shown starts at CurrentRoa
            Rectangle roa = trackerRoa;
            // With trackerRoa.X 100, MinRoa.X 1 and CurrentRoa.X 64, X becomes 100 + 64 - 1 + 1 =
            // 164, column 100 of the image shown counted from the camera origin.
            roa.Offset(vpcComponent.CamParams.CurrentRoa.X - vpcComponent.CamParams.MinRoa.X + 1,
                vpcComponent.CamParams.CurrentRoa.Y - vpcComponent.CamParams.MinRoa.Y + 1);
            try
            {
                vpcComponent.ChangeRoa(roa, true);
            }
            catch (Exception ex)
            {
                // The error goes to a message box and the form stays open; the rectangle is not
                // retried.
                KMessageBox.Show(ex.Message, "Camera Parameters", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
            }
        }

        private void buttonSaveImage_Click(object sender, EventArgs e)
        {
            if (SaveImageEvent != null && vpcComponent != null)
            {
                SaveImageEvent(this, EventArgs.Empty);
            }
        }

        private void buttonDefaultParams_Click(object sender, EventArgs e)
        {
            try
            {
                // Reached only when the button is visible, so variantManager is not null here.
                variantManager.LoadDefaultCameraParams();
            }
            catch (Exception ex)
            {
                KMessageBox.Show(ex.Message, "Camera Parameters", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing as a user close, so this button hides the form like the
            // title bar's close box.
            Close();
        }

        private void CamParamManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes for other reasons, such as application exit, go through and really close the
            // form.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            // Cancelling and hiding keeps the form, its bindings and its event subscription for
            // the next Show.
            e.Cancel = true;
            Hide();
            if (HideEvent != null && vpcComponent != null)
            {
                HideEvent(this, EventArgs.Empty);
            }
        }
    }
}
