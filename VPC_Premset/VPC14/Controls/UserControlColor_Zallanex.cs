/*
 * Measures a white balance from the live camera image and writes per-channel gains to the camera
 * parameters. One of the two component setters gives the control a VPC14CamParams object and
 * switches RGB correction on. Clicking the whiteset button then turns correction off and copies
 * the image control's current bitmap. It averages blue, green and red over the bitmap's central
 * ninth and writes gains that raise each channel to the brightest average, switching correction
 * back on with them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VPC14;

namespace de.belderio.VPC14.Controls
{
    [ToolboxItem(true)]
    public class UserControlColor_Zallanex : System.Windows.Forms.UserControl
    {
        delegate void ValueChangedDelegate(Object sender, ValueChangedEventArgs args);

        VPC14Component vpcComponent = null;
        VPC14Component_DualCamera vpcComponent_DualCamera = null;
        /// <summary>
        /// Shared by both component setters, it holds the parameters of whichever component was set
        /// last; the whiteset handler returns at once while it is null.
        /// </summary>
        VPC14CamParams camParams = null;
        Boolean changing;
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private GroupBox groupBoxRgbCorrection;
        private Button buttonWhiteset;

        #region VpcComponent

        [ToolboxItem(true)]
        public VPC14Component VpcComponent
        {
            // Assigning a component subscribes to its parameter changes and enables RGB
            // correction; assigning null detaches from the current parameters and clears both
            // fields.
            set
            {
                if (value != null)
                {
                    vpcComponent = value;

                    camParams = vpcComponent.CamParams;

                    camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);

                    camParams.RgbCorrectionStatus = true;
                }
                else
                {
                    if (camParams != null)
                    {
                        // A freshly created handler removes the earlier subscription because
                        // delegates compare equal when their target and method match.
                        camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }

                    vpcComponent = null;
                    camParams = null;
                }
            }
        }

        [ToolboxItem(true)]
        public VPC14Component_DualCamera VpcComponent_DualCamera
        {
            set
            {
                if (value != null)
                {
                    vpcComponent_DualCamera = value;

                    camParams = vpcComponent_DualCamera.CamParams;

                    camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);

                    camParams.RgbCorrectionStatus = true;
                }
                else
                {
                    if (camParams != null)
                    {
                        camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }

                    vpcComponent_DualCamera = null;
                    camParams = null;
                }
            }
        }

        #endregion

        public UserControlColor_Zallanex()
        {
            InitializeComponent();
        }

        private void camParams_ValueChanged(Object sender, ValueChangedEventArgs args)
        {
        }

        #region RGB

        /// <summary>
        /// The gains are measured on an uncorrected frame, so correction is disabled first and
        /// enabled again together with the new values at the end.
        /// </summary>
        private void buttonWhiteset_Click(object sender, EventArgs e)
        {
            if (camParams == null)
            {
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            
            float[] fullGain = {1.0f, 1.0f, 1.0f}; //To calculate white straight no gain needed
            
            camParams.RgbCorrectionStatus = false;
            System.Threading.Thread.Sleep(200);

            // The single-camera component takes precedence when both are set; the bitmap is cloned
            // so locking and disposing below touch only the copy.
            Bitmap bitmap = (Bitmap) (vpcComponent != null ? vpcComponent.ImageControl.Bitmap : vpcComponent_DualCamera.ImageControl.Bitmap).Clone();
            if (bitmap == null)
            {
                return;
            }
            // get image pixels
            System.Drawing.Imaging.BitmapData bitmapData =
            bitmap.LockBits(new Rectangle(0, 0, bitmap.Width,
            bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite,
            System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // update image data
            IntPtr ptr = bitmapData.Scan0;

            unsafe
            {
                UInt64 blue = 0;
                UInt64 green = 0;
                UInt64 red = 0;

                float blueAverage = 0;
                float greenAverage = 0;
                float redAverage = 0;
                
                float whitesetBlueGain;
                float whitesetGreenGain;
                float whitesetRedGain;

                byte* pixelData = (byte*)ptr;
                UInt64 counter = 0;

                // Rows from one third to two thirds of the height: for a height of 480 that is
                // rows 160 to 319.
                for (int y = bitmap.Height / 3; y < bitmap.Height * 2 / 3; y++)
                {
                    // x is a byte offset stepping one 24-bit pixel at a time; the test below keeps
                    // offsets between Width and 2*Width, the middle third of each row's Width*3
                    // bytes, e.g. pixels 214 to 426 for a width of 640.
                    for (int x = 0; x < bitmap.Width * 3; x = x + 3)
                    {
                        if (x > bitmap.Width && x < bitmap.Width * 2)
                        {
                            // Format24bppRgb stores each pixel as blue, green, red, and each row
                            // starts at y times Stride because rows can be padded.
                            blue += pixelData[y * bitmapData.Stride + x];
                            green += pixelData[y * bitmapData.Stride + x + 1];
                            red += pixelData[y * bitmapData.Stride + x + 2];
                            counter++;
                        }
                    }
                }

                bitmap.UnlockBits(bitmapData);

                bitmap.Dispose();

                blueAverage = (float)blue / (float)counter;
                greenAverage = (float)green / (float)counter;
                redAverage = (float)red / (float)counter;

                //Calculate white point gain
                float max = Math.Max(Math.Max(blueAverage, greenAverage), redAverage);
                // Each gain is the brightest average divided by that channel's average, so the
                // brightest channel gets 1: averages of blue 100, green 120 and red 150 give 1.5,
                // 1.25 and 1.0, and the all-ones fullGain leaves them unchanged.
                whitesetBlueGain = (float)max / (float)blueAverage * fullGain[0];
                whitesetGreenGain = (float)max / (float)greenAverage * fullGain[1];
                whitesetRedGain = (float)max / (float)redAverage * fullGain[2];            
                
                //Write white point gain to camPara and overlayValues(Gain, Offset)
                camParams.RgbCorrectionStatus = true;                
                camParams.RgbCorrectionValues = new float[] {whitesetBlueGain, whitesetGreenGain, whitesetRedGain};
            }

            this.Cursor = Cursors.Default;
        }
        #endregion

        #region Windows Controls

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region code by designer

        /// <summary>
        /// Designer-built layout: a panel holds a group box that holds the whiteset button, sizes
        /// and texts come from the control's resources, and the button's Click is wired to the
        /// whiteset handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlColor_Zallanex));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxRgbCorrection = new System.Windows.Forms.GroupBox();
            this.buttonWhiteset = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBoxRgbCorrection.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxRgbCorrection);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBoxRgbCorrection
            // 
            this.groupBoxRgbCorrection.Controls.Add(this.buttonWhiteset);
            resources.ApplyResources(this.groupBoxRgbCorrection, "groupBoxRgbCorrection");
            this.groupBoxRgbCorrection.Name = "groupBoxRgbCorrection";
            this.groupBoxRgbCorrection.TabStop = false;
            // 
            // buttonWhiteset
            // 
            resources.ApplyResources(this.buttonWhiteset, "buttonWhiteset");
            this.buttonWhiteset.Name = "buttonWhiteset";
            this.buttonWhiteset.UseVisualStyleBackColor = true;
            this.buttonWhiteset.Click += new System.EventHandler(this.buttonWhiteset_Click);
            // 
            // UserControlColor_Zallanex
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlColor_Melrovex";
            this.panel1.ResumeLayout(false);
            this.groupBoxRgbCorrection.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
