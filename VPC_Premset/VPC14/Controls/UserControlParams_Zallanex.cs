/*
 * Binds a panel of camera controls to the parameter object of either a single-camera or a
 * dual-camera component, and keeps the two in step in both directions. Assigning either component
 * property loads the min, max and current register values into the gain and shutter sliders and
 * hooks the slider events. It also subscribes the parameter object's ValueChanged and the
 * component's FramePerSecondChanged, which both feed camParams_ValueChanged; assigning null
 * unhooks them. Camera-side notifications are marshalled to the UI thread and dispatched by
 * parameter name, each refreshing one control. User edits on the checkboxes and sliders write
 * straight into the parameter object, with the changing flag set so notifications handled
 * meanwhile don't rewrite the controls.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using de.belderio.VideoLibrary.Common;
using de.belderio.VPC14;

namespace de.belderio.VPC14.Controls
{
    [ToolboxItem(true)]
    public partial class UserControlParams_Zallanex : UserControl
    {
        /// <summary>
        /// The fps branch of camParams_ValueChanged reads the frame rate from this field when it is
        /// non-null, otherwise from the dual-camera field below.
        /// </summary>
        private VPC14.VPC14Component vpcComponent = null;
        private VPC14.VPC14Component_DualCamera vpcComponent_DualCamera = null;

        /// <summary>
        /// Parameter object taken from whichever component was assigned last. Every handler returns
        /// at once while it is null, so the controls do nothing before a component is assigned or
        /// after it is cleared.
        /// </summary>
        private VPC14CamParams camParams = null;
        /// <summary>
        /// True while a user-driven handler is writing to camParams, and camParams_ValueChanged
        /// returns early while it is set. Each writer resets it in finally, so a thrown exception
        /// cannot leave notifications blocked.
        /// </summary>
        private bool changing = false;

        public UserControlParams_Zallanex()
        {
            InitializeComponent();
        }

        [ToolboxItem(true)]
        public VPC14.VPC14Component VpcComponent
        {
            get
            {
                return vpcComponent;
            }
            set
            {
                if (value != null)
                {
                    // Subscribes to the parameter object and to the component's frame-rate event,
                    // then initialises both sliders from the register ranges and enables the
                    // controls.
                    vpcComponent = (VPC14.VPC14Component)value;
                    camParams = vpcComponent.CamParams;

                    camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    vpcComponent.FramePerSecondChanged += new ValueChangedEventHandler(camParams_ValueChanged);

                    // Minimum and Maximum are set before Value because TrackBar rejects a Value
                    // outside its current range with ArgumentOutOfRangeException.
                    trackBarGain.Minimum = Convert.ToInt32(camParams.MinCamParamValues.gain_regValue);
                    trackBarGain.Maximum = Convert.ToInt32(camParams.MaxCamParamValues.gain_regValue);
                    trackBarGain.Value = Convert.ToInt32(camParams.CurrentCamParamValues.gain_regValue);
                    // The handler is attached only after the initial Value is set, so loading the
                    // current register value does not write it straight back into camParams.
                    trackBarGain.ValueChanged += new EventHandler(GainValueChanged);

                    trackBarShutter.Minimum = Convert.ToInt32(camParams.MinCamParamValues.shutter_regValue);
                    trackBarShutter.Maximum = Convert.ToInt32(camParams.MaxCamParamValues.shutter_regValue);
                    trackBarShutter.Value = Convert.ToInt32(camParams.CurrentCamParamValues.shutter_regValue);
                    trackBarShutter.ValueChanged += new EventHandler(ShutterValueChanged);

                    checkBoxAGC.Enabled = true;
                    checkBoxAET.Enabled = true;
                    trackBarGain.Enabled = true;
                    trackBarShutter.Enabled = true;
                    checkBoxHighDyn.Enabled = true;
                }
                else
                {
                    // Unsubscribing with a new delegate works because delegates to the same method
                    // on the same instance compare equal. The null checks cover clearing a control
                    // that never had a component.
                    if (camParams != null)
                    {
                        camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    if (vpcComponent != null)
                    {
                        vpcComponent.FramePerSecondChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    vpcComponent = null;
                    camParams = null;

                    // Only the event hookups are undone here; the Enabled state of the controls is
                    // left as it was.
                    trackBarGain.ValueChanged -= new EventHandler(GainValueChanged);
                    trackBarShutter.ValueChanged -= new EventHandler(ShutterValueChanged);
                }
            }
        }

        [ToolboxItem(true)]
        public VPC14.VPC14Component_DualCamera VpcComponent_DualCamera
        {
            get
            {
                return vpcComponent_DualCamera;
            }
            set
            {
                if (value != null)
                {
                    // Mirrors the single-camera setter but uses the dual-camera component's
                    // parameter object and frame-rate event. camParams is shared between both
                    // setters, so whichever ran last decides which parameters the controls drive.
                    vpcComponent_DualCamera = (VPC14.VPC14Component_DualCamera)value;
                    camParams = vpcComponent_DualCamera.CamParams;

                    camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    vpcComponent_DualCamera.FramePerSecondChanged += new ValueChangedEventHandler(camParams_ValueChanged);

                    trackBarGain.Minimum = Convert.ToInt32(camParams.MinCamParamValues.gain_regValue);
                    trackBarGain.Maximum = Convert.ToInt32(camParams.MaxCamParamValues.gain_regValue);
                    trackBarGain.Value = Convert.ToInt32(camParams.CurrentCamParamValues.gain_regValue);
                    trackBarGain.ValueChanged += new EventHandler(GainValueChanged);

                    trackBarShutter.Minimum = Convert.ToInt32(camParams.MinCamParamValues.shutter_regValue);
                    trackBarShutter.Maximum = Convert.ToInt32(camParams.MaxCamParamValues.shutter_regValue);
                    trackBarShutter.Value = Convert.ToInt32(camParams.CurrentCamParamValues.shutter_regValue);
                    trackBarShutter.ValueChanged += new EventHandler(ShutterValueChanged);

                    checkBoxAGC.Enabled = true;
                    checkBoxAET.Enabled = true;
                    trackBarGain.Enabled = true;
                    trackBarShutter.Enabled = true;
                    checkBoxHighDyn.Enabled = true;
                }
                else
                {
                    if (camParams != null)
                    {
                        camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    if (vpcComponent_DualCamera != null)
                    {
                        vpcComponent_DualCamera.FramePerSecondChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    vpcComponent_DualCamera = null;
                    camParams = null;

                    trackBarGain.ValueChanged -= new EventHandler(GainValueChanged);
                    trackBarShutter.ValueChanged -= new EventHandler(ShutterValueChanged);
                }
            }
        }

        /// <summary>
        /// Signature matching camParams_ValueChanged, so the handler can re-post itself through
        /// BeginInvoke.
        /// </summary>
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);

        /// <summary>
        /// Handles every camera-side notification, both parameter changes and frame-rate changes,
        /// and updates only the control that matches args.paramName.
        /// </summary>
        private void camParams_ValueChanged(object sender, ValueChangedEventArgs args)
        {
            // If any control needs marshalling, the call is re-posted asynchronously to that
            // control's thread with the same arguments and this invocation returns. The re-posted
            // call passes these checks and falls through to the update.
            if (checkBoxAGC.InvokeRequired)
            {
                checkBoxAGC.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (checkBoxAET.InvokeRequired)
            {
                checkBoxAET.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (trackBarGain.InvokeRequired)
            {
                trackBarGain.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (textBoxGain.InvokeRequired)
            {
                textBoxGain.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (trackBarShutter.InvokeRequired)
            {
                trackBarShutter.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (textBoxShutter.InvokeRequired)
            {
                textBoxShutter.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (checkBoxHighDyn.InvokeRequired)
            {
                checkBoxHighDyn.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (textBoxFps.InvokeRequired)
            {
                textBoxFps.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (textBoxSerialNumber.InvokeRequired)
            {
                textBoxSerialNumber.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (textBoxFwVersion.InvokeRequired)
            {
                textBoxFwVersion.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (textBoxFwRelease.InvokeRequired)
            {
                textBoxFwRelease.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            try
            {
                // Notifications are dropped when no component is assigned or while a user edit is
                // in progress.
                if (camParams == null)
                { return; }
                if (changing == true)
                { return; }

                if (args.paramName == "agc")
                {
                    // Setting Checked raises CheckedChanged when the state actually changes.
                    // AGCChanged then runs, writes the value back and enables or disables the gain
                    // slider.
                    checkBoxAGC.Checked = camParams.AGC;
                    if (checkBoxAGC.Checked == true)
                    {
                        // With automatic gain on, no manual gain value is shown.
                        textBoxGain.Text = "";
                    }
                    else
                    {
                        textBoxGain.Text = camParams.Gain.ToString("0.0000");
                    }
                    Logger.Write("UserControlParams", "Agc Value: " + checkBoxAGC.Checked.ToString(), -1);
                }
                else if (args.paramName == "aet")
                {
                    checkBoxAET.Checked = camParams.AET;
                    if (checkBoxAET.Checked == true)
                    {
                        textBoxShutter.Text = "";
                    }
                    else
                    {

                        textBoxShutter.Text = ((camParams.ShutterMicroSec) / 1000.0).ToString("0.00") + " ms";
                    }
                    Logger.Write("UserControlParams", "Aet Value: " + checkBoxAET.Checked.ToString(), -1);
                }
                else if (args.paramName == "gain")
                {
                    // The register value is clamped into the slider range before assigning. For
                    // example, with a range of 10 to 200, a register value of 250 logs a warning
                    // at level 1 and moves the slider to 200. A changed slider Value raises
                    // ValueChanged, so GainValueChanged then writes the clamped value back into
                    // camParams.
                    byte newVal = camParams.GainRegValue;
                    if (newVal > trackBarGain.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + (newVal).ToString(), 1);
                        trackBarGain.Value = trackBarGain.Maximum;
                    }
                    else if (newVal < trackBarGain.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + (newVal).ToString(), 1);
                        trackBarGain.Value = trackBarGain.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Gain Value: " + (newVal).ToString(), -1);
                        trackBarGain.Value = newVal;
                    }
                    // Gain is shown with four decimals, so 1.5 becomes "1.5000".
                    textBoxGain.Text = camParams.Gain.ToString("0.0000");
                }
                else if (args.paramName == "shutter")
                {
                    // Same clamping as for gain, using the shutter slider's range and a short
                    // register value. A changed slider Value in turn runs ShutterValueChanged.
                    short newVal = camParams.ShutterRegValue;
                    if (newVal > trackBarShutter.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + (newVal).ToString(), 1);
                        trackBarShutter.Value = trackBarShutter.Maximum;
                    }
                    else if (newVal < trackBarShutter.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + (newVal).ToString(), 1);
                        trackBarShutter.Value = trackBarShutter.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Shutter Value: " + (newVal).ToString(), -1);
                        trackBarShutter.Value = newVal;
                    }
                    // Microseconds are divided by 1000.0 to show milliseconds with two decimals,
                    // so 2500 becomes "2.50 ms".
                    textBoxShutter.Text = ((camParams.ShutterMicroSec) / 1000.0).ToString("0.00") + " ms";
                }
                else if (args.paramName == "highdyn")
                {
                    checkBoxHighDyn.Checked = camParams.HighDynMode;
                    Logger.Write("UserControlParams", "High Dynamic Mode Value: " + checkBoxHighDyn.Checked.ToString(), -1);
                }
                else if (args.paramName == "fps")
                {
                    // The frame rate comes from the assigned component's image control,
                    // single-camera first. With neither component assigned, the box keeps its old
                    // text, which is still logged. Format "0.0" shows 29.97 as "30.0".
                    if (vpcComponent != null)
                    {
                        textBoxFps.Text = vpcComponent.ImageControl.FramesPerSecond.ToString("0.0");
                    }
                    else if (vpcComponent_DualCamera != null)
                    {
                        textBoxFps.Text = vpcComponent_DualCamera.ImageControl.FramesPerSecond.ToString("0.0");
                    }
                    Logger.Write("UserControlParams", "Frame Per Second Value: " + textBoxFps.Text, -1);
                }
                else if (args.paramName == "serialnumber")
                {
                    // Identification fields are copied as text. A parameter name that matches no
                    // branch leaves every control unchanged, and any exception in the branches is
                    // swallowed.
                    textBoxSerialNumber.Text = camParams.SerialNumber;
                    Logger.Write("UserControlParams", "Serial Number: " + textBoxSerialNumber.Text, -1);
                }
                else if (args.paramName == "firmwareversion")
                {
                    textBoxFwVersion.Text = camParams.FirmwareVersion;
                    Logger.Write("UserControlParams", "Firmware Version: " + textBoxFwVersion.Text, -1);
                }
                else if (args.paramName == "firmwarerelease")
                {
                    textBoxFwRelease.Text = camParams.FirmwareRelease;
                    Logger.Write("UserControlParams", "Firmware Release: " + textBoxFwRelease.Text, -1);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Pushes the AGC checkbox state into camParams and disables the gain slider while
        /// automatic gain is on. When it is off, it reloads the slider and text from the current
        /// register value, with the same clamping as camParams_ValueChanged.
        /// </summary>
        private void AGCChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                { return; }

                changing = true;

                // The write happens inside the changing window, so any resulting notification
                // handled on this thread is ignored.
                camParams.AGC = checkBoxAGC.Checked;

                trackBarGain.Enabled = (!checkBoxAGC.Checked);
                if (checkBoxAGC.Checked == true)
                {
                    textBoxGain.Text = "";
                }
                else
                {
                    byte newVal = camParams.GainRegValue;
                    if (newVal > trackBarGain.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + (newVal).ToString(), 1);
                        trackBarGain.Value = trackBarGain.Maximum;
                    }
                    else if (newVal < trackBarGain.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + (newVal).ToString(), 1);
                        trackBarGain.Value = trackBarGain.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Gain Value: " + (newVal).ToString(), -1);
                        // A changed Value raises ValueChanged, and GainValueChanged writes the
                        // slider position back into the gain register.
                        trackBarGain.Value = newVal;
                    }
                    textBoxGain.Text = camParams.Gain.ToString("0.0000");
                }
                // Returning inside try still runs the finally block, so changing is always
                // cleared.
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }

        /// <summary>
        /// Counterpart of AGCChanged for automatic exposure. It writes the AET state, disables the
        /// shutter slider while AET is on, and otherwise reloads the slider and millisecond text
        /// with clamping.
        /// </summary>
        private void AETChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                { return; }

                changing = true;

                camParams.AET = checkBoxAET.Checked;

                // The slider is usable only for manual exposure.
                trackBarShutter.Enabled = (!checkBoxAET.Checked);
                if (checkBoxAET.Checked == true)
                {
                    textBoxShutter.Text = "";
                }
                else
                {
                    short newVal = camParams.ShutterRegValue;
                    if (newVal > trackBarShutter.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + (newVal).ToString(), 1);
                        trackBarShutter.Value = trackBarShutter.Maximum;
                    }
                    else if (newVal < trackBarShutter.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + (newVal).ToString(), 1);
                        trackBarShutter.Value = trackBarShutter.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Shutter Value: " + (newVal).ToString(), -1);
                        trackBarShutter.Value = newVal;
                    }
                    textBoxShutter.Text = ((camParams.ShutterMicroSec) / 1000.0).ToString("0.00") + " ms";
                }
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }

        /// <summary>
        /// Writes the slider position into the gain register, then refreshes the text from the
        /// converted gain that camParams reports.
        /// </summary>
        private void GainValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                { return; }

                changing = true;

                // Convert.ToByte throws OverflowException for values outside 0 to 255. The
                // exception is swallowed and the finally block still clears changing.
                camParams.GainRegValue = Convert.ToByte(trackBarGain.Value);
                Logger.Write("UserControlParams", "Gain Value: " + (trackBarGain.Value).ToString(), -1);
                textBoxGain.Text = camParams.Gain.ToString("0.0000");
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }


        /// <summary>
        /// Writes the slider position into the shutter register, then shows the resulting exposure
        /// in milliseconds.
        /// </summary>
        private void ShutterValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                { return; }

                changing = true;

                // Convert.ToInt16 throws for values outside -32768 to 32767. As with gain, the
                // exception is swallowed and changing is reset in finally.
                camParams.ShutterRegValue = Convert.ToInt16(trackBarShutter.Value);
                Logger.Write("UserControlParams", "Shutter Value: " + trackBarShutter.Value.ToString(), -1);
                textBoxShutter.Text = ((camParams.ShutterMicroSec) / 1000.0).ToString("0.00") + " ms";
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }

        /// <summary>
        /// Copies the high dynamic mode checkbox into camParams inside the changing window; no
        /// other control depends on it.
        /// </summary>
        private void checkBoxHighDyn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                { return; }

                changing = true;

                camParams.HighDynMode = checkBoxHighDyn.Checked;
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }


    }
}
