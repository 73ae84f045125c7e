/*
 * Windows Forms panel that edits a camera's high dynamic range settings: an on/off check box,
 * three knee voltage sliders and two knee time ratio sliders, with read-only boxes showing the
 * derived volts and milliseconds. Assigning a component to KalypsoComponent does the wiring. It
 * subscribes to the parameter object's change events, sets each slider's range from the
 * component's minimum and maximum parameter values, and hooks the slider and check box handlers.
 * User edits flow from those handlers into camParams, and camParams_ValueChanged carries camera
 * changes back into the controls on the UI thread. Two shared flags keep the directions apart:
 * changing drops camera events while a user edit is being written, and updatingFromCamera makes
 * the slider handlers ignore slider moves made while showing camera values. A HdrCharacteristic
 * instance converts register values into the volts and times shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using HorstInterfaces;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VPC14.Controls
{
    /// <summary>
    /// Appears in the designer toolbox; it stays inert, with the check box disabled, until a
    /// component is assigned through KalypsoComponent.
    /// </summary>
    [ToolboxItem(true)] // default value
    public class UserControlHighDyn : System.Windows.Forms.UserControl
    {
        #region private members
        // controlled component
        private VPC14Component vpcComponent;
        // current camera parameters object
        private VPC14CamParams camParams = null;
        // to avoid reentrance
        private bool changing = false;
        // set while the UI is updated from camera parameter events
        private bool updatingFromCamera = false;
        // HDR characteristic
        private HdrCharacteristic hdrCharacteristic = null;

        // used to marshal camera parameter events to the UI thread
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);
        #endregion

        #region Window designer controls
        private System.Windows.Forms.Panel panel1 ;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBoxHighDyn;
        private System.Windows.Forms.CheckBox checkBoxHighDyn;
        private System.Windows.Forms.GroupBox groupBoxT2T3Ratios;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TrackBar trackBarT3;
        /// <summary>
        /// The numeric value boxes are hidden (Visible is false in InitializeComponent) but still
        /// receive each slider's value, so they track the sliders even though they are not shown.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxT3Val;
        private System.Windows.Forms.TextBox textBoxT2Val;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TrackBar trackBarT2;
        private System.Windows.Forms.GroupBox groupBoxVoltages;
        private System.Windows.Forms.TextBox textBoxV3Value;
        private System.Windows.Forms.TextBox textBoxV2Value;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.TrackBar trackBarV3;
        private System.Windows.Forms.TextBox textBoxV3Volt;
        private System.Windows.Forms.TextBox textBoxV1Value;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TrackBar trackBarV2;
        private System.Windows.Forms.TextBox textBoxV2Volt;
        private System.Windows.Forms.TextBox textBoxV1Volt;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.TrackBar trackBarV1;
        private System.Windows.Forms.TextBox textBoxT1Time;
        private System.Windows.Forms.TextBox textBoxT3Time;
        private System.Windows.Forms.TextBox textBoxT2Time;
        /// <summary>
        /// Shows a background image loaded from the control's resources; it is shown or hidden
        /// together with the voltage and ratio groups when HDR mode changes.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxHdr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Only builds the designer layout and attaches no camera. The only handler attached here
        /// is the designer's check box handler, which returns early while camParams is null.
        /// </summary>
        public UserControlHighDyn()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #region Functions
        /// <summary>
        /// gets/sets the controlled component
        /// </summary>
        [ToolboxItem(true)]
        public VPC14Component KalypsoComponent
        {
            get
            {
                return this.vpcComponent;
            }
            // A non-null value attaches the control to that component and null detaches it. The
            // non-null branch adds subscriptions without removing earlier ones, so assign null
            // before switching to another component.
            set
            {
                if (value != null)
                {
                    this.vpcComponent = value;
                    // Cached so the handlers can reach the parameter object directly; every
                    // handler returns early while it is null.
                    this.camParams = this.vpcComponent.CamParams;

                    // register for parameter value change events
                    this.camParams.ValueChanged += new ValueChangedEventHandler(this.camParams_ValueChanged);
                    // Frame rate changes go to the same handler, which only acts on the parameter
                    // names it tests for.
                    this.vpcComponent.FramePerSecondChanged += new ValueChangedEventHandler(this.camParams_ValueChanged);

                    // Init HDR characteristic
                    this.hdrCharacteristic = new HdrCharacteristic();
                    this.hdrCharacteristic.VpcComponent = value;
                    // Seeds the characteristic's integration time from the current shutter
                    // register, which the time conversions read; nothing in this control assigns
                    // it again.
                    this.hdrCharacteristic.HdrTimes.IntegrationTime_RegValue = this.camParams.ShutterRegValue;

                    // register events
                    this.checkBoxHighDyn.CheckedChanged += new EventHandler(HighDynModeChanged);

                    // Knee Time Ratios
                    trackBarT2.Minimum = (int)camParams.MinCamParamValues.hdrKneeRatioTimes[0];
                    // Minimum and Maximum are set before Value because TrackBar.Value throws when
                    // given a value outside the current range.
                    trackBarT2.Maximum = (int)camParams.MaxCamParamValues.hdrKneeRatioTimes[0];
					// Start values are assigned before ValueChanged is hooked, so they do not
					// trigger a write to the camera; they stand until a camera event for that
					// parameter replaces them.
					trackBarT2.Value = 4;
                    trackBarT2.ValueChanged += new EventHandler(KneeRatioTimeValueChanged);

                    trackBarT3.Minimum = (int)camParams.MinCamParamValues.hdrKneeRatioTimes[1];
                    trackBarT3.Maximum = (int)camParams.MaxCamParamValues.hdrKneeRatioTimes[1];
					trackBarT3.Value = 6;
                    trackBarT3.ValueChanged += new EventHandler(KneeRatioTimeValueChanged);

                    // Knee Voltages
                    trackBarV1.Minimum = (int)camParams.MinCamParamValues.hdrKneeVoltages[0];
                    trackBarV1.Maximum = (int)camParams.MaxCamParamValues.hdrKneeVoltages[0];
					trackBarV1.Value = 29;
                    trackBarV1.ValueChanged += new EventHandler(KneeVoltageValueChanged);

                    trackBarV2.Minimum = (int)camParams.MinCamParamValues.hdrKneeVoltages[1];
                    trackBarV2.Maximum = (int)camParams.MaxCamParamValues.hdrKneeVoltages[1];
					trackBarV2.Value = 24;
                    trackBarV2.ValueChanged += new EventHandler(KneeVoltageValueChanged);

                    trackBarV3.Minimum = (int)camParams.MinCamParamValues.hdrKneeVoltages[2];
                    trackBarV3.Maximum = (int)camParams.MaxCamParamValues.hdrKneeVoltages[2];
					trackBarV3.Value = 21;
                    trackBarV3.ValueChanged += new EventHandler(KneeVoltageValueChanged);

                    // enable ui
                    checkBoxHighDyn.Enabled = true;
                    // The sliders are enabled here even if HDR mode is off; the next "highdyn"
                    // event or check box change sets their enabled state and the group visibility.
                    trackBarV1.Enabled = true;
                    trackBarV2.Enabled = true;
                    trackBarV3.Enabled = true;
                    trackBarT2.Enabled = true;
                    trackBarT3.Enabled = true;
                }
                else
                {
                    // Guards a detach that comes before any attach. Removing with a fresh delegate
                    // works because delegates with the same target and method compare equal.
                    if (this.camParams != null)
                    {
                        this.camParams.ValueChanged -= new ValueChangedEventHandler(this.camParams_ValueChanged);
                    }

                    if (this.vpcComponent != null)
                    {
                        this.vpcComponent.FramePerSecondChanged -= new ValueChangedEventHandler(this.camParams_ValueChanged);
                    }

                    // With camParams cleared, every handler returns early from now on, including
                    // calls already queued through BeginInvoke.
                    this.vpcComponent = null;
                    this.camParams = null;

                    // unregister events
                    this.checkBoxHighDyn.CheckedChanged -= new EventHandler(HighDynModeChanged);

                    // Knee Time Ratios
                    trackBarT2.ValueChanged -= new EventHandler(KneeRatioTimeValueChanged);
                    trackBarT3.ValueChanged -= new EventHandler(KneeRatioTimeValueChanged);

                    // Knee Voltages
                    trackBarV1.ValueChanged -= new EventHandler(KneeVoltageValueChanged);
                    trackBarV2.ValueChanged -= new EventHandler(KneeVoltageValueChanged);
                    trackBarV3.ValueChanged -= new EventHandler(KneeVoltageValueChanged);
                }
            }
        }
        #endregion

        #region event handler

        /// <summary>
        /// called when the controlled component changes a camera parameter 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void camParams_ValueChanged(object sender, ValueChangedEventArgs args) 
		{
            // Runs for every parameter or frame rate change the component raises, possibly on a
            // worker thread. The incoming flag is saved so the finally block restores it instead
            // of clearing it, and a nested call cannot end an outer call's suppression early.
            bool wasUpdating = updatingFromCamera;
            // update the changed control
			if (checkBoxHighDyn.InvokeRequired) 
            {
                // Off the UI thread, the same call is queued on the control's thread with the same
                // arguments and this call returns. BeginInvoke does not wait, so the raising
                // thread is not blocked.
                checkBoxHighDyn.BeginInvoke(new ValueChangedDelegate(this.camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            // Each remaining control gets the same test; any one that reports InvokeRequired
            // re-posts the whole call.
            if (this.trackBarT2.InvokeRequired)
            {
                this.trackBarT2.BeginInvoke(new ValueChangedDelegate(this.camParams_ValueChanged), new object[] { sender, args });
                return;
            }

            if (this.trackBarT3.InvokeRequired)
            {
                this.trackBarT3.BeginInvoke(new ValueChangedDelegate(this.camParams_ValueChanged), new object[] { sender, args });
                return;
            }


            if (this.trackBarV1.InvokeRequired)
            {
                this.trackBarV1.BeginInvoke(new ValueChangedDelegate(this.camParams_ValueChanged), new object[] { sender, args });
                return;
            }

            if (this.trackBarV2.InvokeRequired)
            {
                this.trackBarV2.BeginInvoke(new ValueChangedDelegate(this.camParams_ValueChanged), new object[] { sender, args });
                return;
            }

            if (this.trackBarV3.InvokeRequired)
            {
                this.trackBarV3.BeginInvoke(new ValueChangedDelegate(this.camParams_ValueChanged), new object[] { sender, args });
                return;
            }
    
            try
            {
                // Queued calls can arrive after a detach, and with no parameter object there is
                // nothing to read.
                if (this.camParams == null) return;
             
                // Set while a user edit is being written, so the echo of that write from the
                // component is dropped rather than fed back into the controls.
                if (changing) return; // don't update
                // From here on the slider ValueChanged handlers return at once, so setting slider
                // values below displays camera values without sending them back.
                updatingFromCamera = true;

				if (args.paramName == "highdyn")
				{
                    // Assigning Checked raises CheckedChanged when the state differs, which runs
                    // HighDynModeChanged. That handler writes the same value back to camParams
                    // with changing set, so any event the write raises synchronously stops at the
                    // check above.
                    this.checkBoxHighDyn.Checked = this.camParams.HighDynMode;
                    Logger.Write("UserControlHghDyn", "HighDynMode Value: " + checkBoxHighDyn.Checked.ToString(), -1);
                    // Applies the same visibility and enabling rules as HighDynModeChanged to
                    // changes that come from the camera.
                    if (checkBoxHighDyn.Checked)
                    {
                        groupBoxVoltages.Visible = true;
                        groupBoxT2T3Ratios.Visible = true;
                        pictureBoxHdr.Visible = true;
                        trackBarT2.Enabled = true;
                        trackBarT3.Enabled = true;
                        trackBarV1.Enabled = true;
                        trackBarV2.Enabled = true;
                        trackBarV3.Enabled = true;
                    }
                    else
                    {
                        groupBoxVoltages.Visible = false;
                        groupBoxT2T3Ratios.Visible = false;
                        pictureBoxHdr.Visible = false;
                        trackBarT2.Enabled = false;
                        trackBarT3.Enabled = false;
                        trackBarV1.Enabled = false;
                        trackBarV2.Enabled = false;
                        trackBarV3.Enabled = false;
                    }
				}
                else if (args.paramName == "hdrautoadjust" ||
                     args.paramName == "hdrkneetimes")
                {
                }
                else if (args.paramName == "hdrkneevoltages")
                {
                    // At least three entries are needed. A shorter array makes the indexing throw
                    // into the catch below, which leaves the controls partly updated.
                    short[] hdrValues = camParams.HdrKneeVoltages;

                    // voltages
                    hdrCharacteristic.HdrVoltages.KneeVoltages = hdrValues;

                    // The characteristic has already received the unclamped values, so the volt
                    // texts follow the camera while each slider is clamped into its range. An
                    // out-of-range value is logged at level 1 and pinned to the nearer end; an
                    // in-range value is logged at -1.
                    if (hdrValues[0] > this.trackBarV1.Maximum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee1 Voltage Value: " + hdrValues[0].ToString(), 1);
                        trackBarV1.Value = trackBarV1.Maximum;
                    }
                    else if (hdrValues[0] < this.trackBarV1.Minimum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee1 Voltage Value: " + hdrValues[0].ToString(), 1);
                        trackBarV1.Value = trackBarV1.Minimum;
                    }
                    else 
                    {
                        Logger.Write("UserControlHghDyn", "HDR Knee1 Voltage Value: " + hdrValues[0].ToString(), -1);
                        trackBarV1.Value = hdrValues[0];
                    }

                    // Voltage
                    textBoxV1Volt.Text = (3.3 - hdrCharacteristic.HdrVoltages.Voltage1).ToString("0.00") + " V";

                    // hdrValue
                    textBoxV1Value.Text = trackBarV1.Value.ToString();

                    if (hdrValues[1] > this.trackBarV2.Maximum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee2 Voltage Value: " + hdrValues[1].ToString(), 1);
                        trackBarV2.Value = trackBarV2.Maximum;
                    }
                    else if (hdrValues[1] < this.trackBarV2.Minimum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee2 Voltage Value: " + hdrValues[1].ToString(), 1);
                        trackBarV2.Value = trackBarV2.Minimum;
                    }
                    else 
                    {
                        Logger.Write("UserControlHghDyn", "HDR Knee2 Voltage Value: " + hdrValues[1].ToString(), -1);
                        trackBarV2.Value = hdrValues[1];
                    }
                    textBoxV2Value.Text = trackBarV2.Value.ToString();
                    // The box shows 3.3 minus the characteristic's voltage with two decimals; for
                    // a Voltage2 of 1.25 it reads "2.05 V".
                    textBoxV2Volt.Text = (3.3 - hdrCharacteristic.HdrVoltages.Voltage2).ToString("0.00") + " V";
                    
                    if (hdrValues[2] > this.trackBarV3.Maximum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Voltage 3 Value: " + hdrValues[2].ToString(), 1);
                        trackBarV3.Value = trackBarV3.Maximum;
                    }
                    else if (hdrValues[2] < this.trackBarV3.Minimum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Voltage 3 Value: " + hdrValues[2].ToString(), 1);
                        trackBarV3.Value = trackBarV3.Minimum;
                    }
                    else 
                    {
                        Logger.Write("UserControlHghDyn", "HDR Voltage 3 Value: " + hdrValues[2].ToString(), -1);
                        trackBarV3.Value = hdrValues[2];
                    }
                    textBoxV3Value.Text = trackBarV3.Value.ToString();
                    textBoxV3Volt.Text = (3.3 - hdrCharacteristic.HdrVoltages.Voltage3).ToString("0.00") + " V";
                }
                else if (args.paramName == "hdrkneeratiotimes")
                {
                    // Same clamping pattern as the voltages, applied to the two ratio sliders; the
                    // value boxes show the clamped slider positions.
                    short[] hdrValues = camParams.HdrKneeRatioTimes;

                    // Ratios Times T2T3
                    if (hdrValues[0] > this.trackBarT2.Maximum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee Ratio T2 Value: " + hdrValues[0].ToString(), 1);
                        trackBarT2.Value = trackBarT2.Maximum;
                    }
                    else if (hdrValues[0] < this.trackBarT2.Minimum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee Ratio T2 Value: " + hdrValues[0].ToString(), 1);
                        trackBarT2.Value = trackBarT2.Minimum;
                    }
                    else 
                    {
                        Logger.Write("UserControlHghDyn", "HDR Knee Ratio T2 Value: " + hdrValues[0].ToString(), -1);
                        trackBarT2.Value = hdrValues[0];
                    }
                    textBoxT2Val.Text = trackBarT2.Value.ToString();

                    if (hdrValues[1] > this.trackBarT3.Maximum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee Ratio T3 Value: " + hdrValues[1].ToString(), 1);
                        trackBarT3.Value = trackBarT3.Maximum;
                    }
                    else if (hdrValues[1] < this.trackBarT3.Minimum) 
                    {
                        Logger.Write("UserControlHghDyn", "Wrong HDR Knee Ratio T3 Value: " + hdrValues[1].ToString(), 1);
                        trackBarT3.Value = trackBarT3.Minimum;
                    }
                    else 
                    {
                        Logger.Write("UserControlParams", "HDR Knee Ratio T3 Value: " + hdrValues[1].ToString(), -1);
                        trackBarT3.Value = hdrValues[1];
                    }
                    textBoxT3Val.Text = trackBarT3.Value.ToString();

                    // Unlike the sliders, the characteristic receives the raw ratios, so the times
                    // below reflect the camera's values even when a slider was clamped.
                    hdrCharacteristic.HdrTimes.KneeTimeRatioT2 = hdrValues[0];
                    hdrCharacteristic.HdrTimes.KneeTimeRatioT3 = hdrValues[1];

                    // Each conversion result is multiplied by 1000 and shown with three decimals;
                    // a result of 0.0125 reads "12.500 ms".
                    this.textBoxT1Time.Text = (hdrCharacteristic.HdrTimes.GetTime1FromRatio() * 1000).ToString("0.000") + " ms";
                    this.textBoxT2Time.Text = (hdrCharacteristic.HdrTimes.GetTime2FromRatio() * 1000).ToString("0.000") + " ms";
                    this.textBoxT3Time.Text = (hdrCharacteristic.HdrTimes.GetTime3FromRatio() * 1000).ToString("0.000") + " ms";
                }
			}
			catch (Exception) 
            {
                // e.message is not evaluated to prevent error on shutdown:  error MSG: Cannot access a disposed object named "UserControlHighDyn".
			}
            finally
            {
                // Restores the saved flag even after an early return or a swallowed exception, so
                // slider edits are not blocked for good.
                updatingFromCamera = wasUpdating;
            }
        }

        /// <summary>
        /// called by the user to change camera HDR mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HighDynModeChanged(object sender, EventArgs e) 
        {
            // Runs when the user toggles the check box and also when camera events set Checked. It
            // writes the mode to the component, then shows or hides the voltage group, ratio group
            // and picture and enables or disables the five sliders to match.
            try 
            {
                // The designer wires this handler before any component is assigned, so toggles
                // made before that end here.
                if ( this.camParams == null) return;

                // avoid changes on incomming events while setting a new value ...
                changing = true;
                // changing is raised before this write so that a ValueChanged event raised during
                // it is ignored by camParams_ValueChanged instead of resetting the check box.
                this.camParams.HighDynMode = this.checkBoxHighDyn.Checked;
                             
                if (checkBoxHighDyn.Checked) 
                {
                    groupBoxVoltages.Visible = true;
                    groupBoxT2T3Ratios.Visible = true;
                    pictureBoxHdr.Visible = true;
                    trackBarT2.Enabled = true;
                    trackBarT3.Enabled = true;
                    trackBarV1.Enabled = true;
                    trackBarV2.Enabled = true;
                    trackBarV3.Enabled = true;
                }
                else 
                {
                    groupBoxVoltages.Visible = false;
                    groupBoxT2T3Ratios.Visible = false;
                    pictureBoxHdr.Visible = false;
                    trackBarT2.Enabled = false;
                    trackBarT3.Enabled = false;
                    trackBarV1.Enabled = false;
                    trackBarV2.Enabled = false;
                    trackBarV3.Enabled = false;
                }

            }
            catch (Exception ) 
            {
            }
            finally 
            {
                // Cleared in finally so an exception from the write cannot leave camera updates
                // suppressed.
                changing = false; // stop not updating ...
            }
        }
        /// <summary>
        /// called by the user to change the camera HDR Knee voltages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KneeVoltageValueChanged(object sender, EventArgs e)
        {
            // Whenever any voltage slider moves, sends all three knee voltages together after
            // letting the characteristic bring them into its allowed range.
            try
            {
                if (this.camParams == null) return;
                // Slider moves made while displaying camera values must not be written back.
                if (updatingFromCamera) return;


                // avoid changes on incomming events while setting a new value ...
                changing = true;

                // voltages
                short[] hdrValues = new short[4];
                hdrValues[0] = Convert.ToInt16(trackBarV1.Value);
                hdrValues[1] = Convert.ToInt16(trackBarV2.Value);
                hdrValues[2] = Convert.ToInt16(trackBarV3.Value);
                // The fourth entry is always 4, so the characteristic and the component receive
                // four values even though only three sliders exist.
                hdrValues[3] = 4;

                //
                // When the hdrValues are out of limits the AdjustKneeVoltages 
                // automatically adjusts Voltage to a value withnin range :-)
                // 
                hdrCharacteristic.HdrVoltages.KneeVoltages = hdrValues;

                // read adjusted hdr voltages
                hdrValues = hdrCharacteristic.HdrVoltages.KneeVoltages;

                // update Voltages in EditControl
                textBoxV1Volt.Text = (3.3 - hdrCharacteristic.HdrVoltages.Voltage1).ToString("0.00") + " V";
                // The boxes show the adjusted values, which may differ from the slider positions
                // until the sliders are moved below.
                textBoxV1Value.Text = hdrValues[0].ToString();
                textBoxV2Volt.Text = (3.3 - hdrCharacteristic.HdrVoltages.Voltage2).ToString("0.00") + " V";
                textBoxV2Value.Text = hdrValues[1].ToString();
                textBoxV3Volt.Text = (3.3 - hdrCharacteristic.HdrVoltages.Voltage3).ToString("0.00") + " V";
                textBoxV3Value.Text = hdrValues[2].ToString();

                // set the target values properly in case an update is needed
                bool Need2UpdateUi = false;
                 
                // Moving a slider here raises ValueChanged synchronously and re-enters this method
                // with the adjusted positions. For example, if the slider reads 30 and the
                // characteristic returns 28, the slider is set to 28. The nested call then finds
                // all values in agreement and writes them, and this outer call skips its write
                // because Need2UpdateUi is true.
                if (hdrValues[0] != Convert.ToInt16(trackBarV1.Value))
                {
                    trackBarV1.Value = hdrValues[0];
                    Need2UpdateUi = true;
                }

                if (hdrValues[1] != Convert.ToInt16(trackBarV2.Value))
                {
                    trackBarV2.Value = hdrValues[1];
                    Need2UpdateUi = true;
                }

                if (hdrValues[2] != Convert.ToInt16(trackBarV3.Value))
                {
                    trackBarV3.Value = hdrValues[2];
                    Need2UpdateUi = true;
                }

                // Only a pass with no slider correction writes to the component, so the camera
                // receives adjusted values rather than raw slider positions.
                if (!Need2UpdateUi) // last test save operation safeness and performance though the user is in control :-)
                {
                    // set adjusted hdr voltages
                    camParams.HdrKneeVoltages = hdrValues;


                    // The logged list ends with the fixed fourth value.
                    Logger.Write("UserControlHghDyn", "HDR Knee Voltage Values: " +
                                 trackBarV1.Value.ToString() + ", " +
                                 trackBarV2.Value.ToString() + ", " +
                                 trackBarV3.Value.ToString() + ", 4",
                                 -1);
                }

            }
            catch (Exception ) 
            {
            }
            finally 
            {
                changing = false; // stop not informing ...
            }
        }


        /// <summary>
        /// called by the user to change the camera HDR Knee ratio times
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KneeRatioTimeValueChanged(object sender, EventArgs e)
        {
            // Whenever either ratio slider moves, sends both knee time ratios; unlike the
            // voltages, they go to the component unadjusted.
            try
            {
                if (this.camParams == null) return;
                if (updatingFromCamera) return;

                // avoid changes on incomming events while setting a new value ...
                changing = true;

                // Ratio Times
                short[] hdrRatios = new short[2];
                hdrRatios[0] = Convert.ToInt16(trackBarT2.Value);
                hdrRatios[1] = Convert.ToInt16(trackBarT3.Value);
                // Written before the boxes and times are refreshed; if this write throws, the
                // catch leaves the displayed times at their previous values.
                camParams.HdrKneeRatioTimes = hdrRatios;

                Logger.Write("UserControlHghDyn", "HDR Knee Ratio Times Values: " + trackBarT2.Value.ToString() + 
                             ", " + trackBarT3.Value.ToString(), -1);

                this.textBoxT2Val.Text = trackBarT2.Value.ToString();
                this.textBoxT3Val.Text = trackBarT3.Value.ToString();

                // update HDR characteristic with the new ratios
                hdrCharacteristic.HdrTimes.KneeTimeRatioT2 = hdrRatios[0];
                hdrCharacteristic.HdrTimes.KneeTimeRatioT3 = hdrRatios[1];

                // Uses the same millisecond formatting as camParams_ValueChanged, computed from
                // the ratios just sent.
                this.textBoxT1Time.Text = (hdrCharacteristic.HdrTimes.GetTime1FromRatio() * 1000).ToString("0.000") + " ms";
                this.textBoxT2Time.Text = (hdrCharacteristic.HdrTimes.GetTime2FromRatio() * 1000).ToString("0.000") + " ms";
                this.textBoxT3Time.Text = (hdrCharacteristic.HdrTimes.GetTime3FromRatio() * 1000).ToString("0.000") + " ms";
            }
            catch (Exception ) 
            {
            }
            finally 
            {
                changing = false; // stop not informing ...
            }
        }
        #endregion

        #region Window designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true for an explicit Dispose call, and only then are the designer
            // components released. The subscriptions to the component's events are removed only by
            // assigning null to KalypsoComponent, not here.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-generated layout. It builds the nested group boxes and panels, leaves the check
        /// box disabled and the numeric value boxes hidden, loads the picture's image from
        /// resources and wires the check box handler. Layout is suspended while children are added
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlHighDyn));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBoxHdr = new System.Windows.Forms.PictureBox();
            this.groupBoxVoltages = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxV3Value = new System.Windows.Forms.TextBox();
            this.textBoxV2Value = new System.Windows.Forms.TextBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.trackBarV3 = new System.Windows.Forms.TrackBar();
            this.textBoxV3Volt = new System.Windows.Forms.TextBox();
            this.textBoxV1Value = new System.Windows.Forms.TextBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.trackBarV2 = new System.Windows.Forms.TrackBar();
            this.textBoxV2Volt = new System.Windows.Forms.TextBox();
            this.textBoxV1Volt = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.trackBarV1 = new System.Windows.Forms.TrackBar();
            this.groupBoxT2T3Ratios = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxT1Time = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxT3Time = new System.Windows.Forms.TextBox();
            this.textBoxT2Time = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.trackBarT3 = new System.Windows.Forms.TrackBar();
            this.textBoxT3Val = new System.Windows.Forms.TextBox();
            this.textBoxT2Val = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.trackBarT2 = new System.Windows.Forms.TrackBar();
            this.groupBoxHighDyn = new System.Windows.Forms.GroupBox();
            this.checkBoxHighDyn = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHdr)).BeginInit();
            this.groupBoxVoltages.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarV3)).BeginInit();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarV2)).BeginInit();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarV1)).BeginInit();
            this.groupBoxT2T3Ratios.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarT3)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarT2)).BeginInit();
            this.groupBoxHighDyn.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(244, 473);
            this.panel1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBoxHdr);
            this.groupBox1.Controls.Add(this.groupBoxVoltages);
            this.groupBox1.Controls.Add(this.groupBoxT2T3Ratios);
            this.groupBox1.Controls.Add(this.groupBoxHighDyn);
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(237, 466);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "High Dynamic Range";
            // 
            // pictureBoxHdr
            // 
            this.pictureBoxHdr.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxHdr.BackgroundImage")));
            this.pictureBoxHdr.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxHdr.Location = new System.Drawing.Point(3, 289);
            this.pictureBoxHdr.Name = "pictureBoxHdr";
            this.pictureBoxHdr.Size = new System.Drawing.Size(231, 176);
            this.pictureBoxHdr.TabIndex = 14;
            this.pictureBoxHdr.TabStop = false;
            // 
            // groupBoxVoltages
            // 
            this.groupBoxVoltages.Controls.Add(this.label3);
            this.groupBoxVoltages.Controls.Add(this.label2);
            this.groupBoxVoltages.Controls.Add(this.label1);
            this.groupBoxVoltages.Controls.Add(this.panel8);
            this.groupBoxVoltages.Controls.Add(this.textBoxV3Volt);
            this.groupBoxVoltages.Controls.Add(this.panel6);
            this.groupBoxVoltages.Controls.Add(this.textBoxV2Volt);
            this.groupBoxVoltages.Controls.Add(this.textBoxV1Volt);
            this.groupBoxVoltages.Controls.Add(this.panel7);
            this.groupBoxVoltages.Location = new System.Drawing.Point(6, 71);
            this.groupBoxVoltages.Name = "groupBoxVoltages";
            this.groupBoxVoltages.Size = new System.Drawing.Size(223, 103);
            this.groupBoxVoltages.TabIndex = 13;
            this.groupBoxVoltages.TabStop = false;
            this.groupBoxVoltages.Text = "Voltages";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "V3";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "V2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "V1";
            // 
            // textBoxV3Value
            // 
            this.textBoxV3Value.BackColor = System.Drawing.Color.White;
            this.textBoxV3Value.Enabled = false;
            this.textBoxV3Value.Location = new System.Drawing.Point(97, 3);
            this.textBoxV3Value.Name = "textBoxV3Value";
            this.textBoxV3Value.Size = new System.Drawing.Size(27, 20);
            this.textBoxV3Value.TabIndex = 15;
            this.textBoxV3Value.Visible = false;
            // 
            // textBoxV2Value
            // 
            this.textBoxV2Value.BackColor = System.Drawing.Color.White;
            this.textBoxV2Value.Enabled = false;
            this.textBoxV2Value.Location = new System.Drawing.Point(97, 3);
            this.textBoxV2Value.Name = "textBoxV2Value";
            this.textBoxV2Value.Size = new System.Drawing.Size(27, 20);
            this.textBoxV2Value.TabIndex = 12;
            this.textBoxV2Value.Visible = false;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.trackBarV3);
            this.panel8.Controls.Add(this.textBoxV3Value);
            this.panel8.Location = new System.Drawing.Point(40, 71);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(120, 29);
            this.panel8.TabIndex = 13;
            // 
            // trackBarV3
            // 
            this.trackBarV3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarV3.Location = new System.Drawing.Point(0, 0);
            this.trackBarV3.Name = "trackBarV3";
            this.trackBarV3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarV3.Size = new System.Drawing.Size(120, 29);
            this.trackBarV3.TabIndex = 4;
            this.trackBarV3.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // textBoxV3Volt
            // 
            this.textBoxV3Volt.BackColor = System.Drawing.Color.White;
            this.textBoxV3Volt.Enabled = false;
            this.textBoxV3Volt.Location = new System.Drawing.Point(160, 74);
            this.textBoxV3Volt.Name = "textBoxV3Volt";
            this.textBoxV3Volt.Size = new System.Drawing.Size(58, 20);
            this.textBoxV3Volt.TabIndex = 14;
            this.textBoxV3Volt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxV1Value
            // 
            this.textBoxV1Value.BackColor = System.Drawing.Color.White;
            this.textBoxV1Value.Enabled = false;
            this.textBoxV1Value.Location = new System.Drawing.Point(97, 2);
            this.textBoxV1Value.Name = "textBoxV1Value";
            this.textBoxV1Value.Size = new System.Drawing.Size(27, 20);
            this.textBoxV1Value.TabIndex = 11;
            this.textBoxV1Value.Visible = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.trackBarV2);
            this.panel6.Controls.Add(this.textBoxV2Value);
            this.panel6.Location = new System.Drawing.Point(40, 43);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(120, 29);
            this.panel6.TabIndex = 5;
            // 
            // trackBarV2
            // 
            this.trackBarV2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarV2.Location = new System.Drawing.Point(0, 0);
            this.trackBarV2.Name = "trackBarV2";
            this.trackBarV2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarV2.Size = new System.Drawing.Size(120, 29);
            this.trackBarV2.TabIndex = 4;
            this.trackBarV2.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // textBoxV2Volt
            // 
            this.textBoxV2Volt.BackColor = System.Drawing.Color.White;
            this.textBoxV2Volt.Enabled = false;
            this.textBoxV2Volt.Location = new System.Drawing.Point(160, 46);
            this.textBoxV2Volt.Name = "textBoxV2Volt";
            this.textBoxV2Volt.Size = new System.Drawing.Size(58, 20);
            this.textBoxV2Volt.TabIndex = 6;
            this.textBoxV2Volt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxV1Volt
            // 
            this.textBoxV1Volt.BackColor = System.Drawing.Color.White;
            this.textBoxV1Volt.Enabled = false;
            this.textBoxV1Volt.Location = new System.Drawing.Point(160, 17);
            this.textBoxV1Volt.Name = "textBoxV1Volt";
            this.textBoxV1Volt.Size = new System.Drawing.Size(58, 20);
            this.textBoxV1Volt.TabIndex = 5;
            this.textBoxV1Volt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.trackBarV1);
            this.panel7.Controls.Add(this.textBoxV1Value);
            this.panel7.Location = new System.Drawing.Point(40, 15);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(120, 29);
            this.panel7.TabIndex = 4;
            // 
            // trackBarV1
            // 
            this.trackBarV1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarV1.Location = new System.Drawing.Point(0, 0);
            this.trackBarV1.Name = "trackBarV1";
            this.trackBarV1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarV1.Size = new System.Drawing.Size(120, 29);
            this.trackBarV1.TabIndex = 4;
            this.trackBarV1.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // groupBoxT2T3Ratios
            // 
            this.groupBoxT2T3Ratios.Controls.Add(this.label4);
            this.groupBoxT2T3Ratios.Controls.Add(this.textBoxT1Time);
            this.groupBoxT2T3Ratios.Controls.Add(this.label5);
            this.groupBoxT2T3Ratios.Controls.Add(this.label6);
            this.groupBoxT2T3Ratios.Controls.Add(this.textBoxT3Time);
            this.groupBoxT2T3Ratios.Controls.Add(this.textBoxT2Time);
            this.groupBoxT2T3Ratios.Controls.Add(this.panel2);
            this.groupBoxT2T3Ratios.Controls.Add(this.textBoxT3Val);
            this.groupBoxT2T3Ratios.Controls.Add(this.panel3);
            this.groupBoxT2T3Ratios.Location = new System.Drawing.Point(6, 180);
            this.groupBoxT2T3Ratios.Name = "groupBoxT2T3Ratios";
            this.groupBoxT2T3Ratios.Size = new System.Drawing.Size(223, 103);
            this.groupBoxT2T3Ratios.TabIndex = 9;
            this.groupBoxT2T3Ratios.TabStop = false;
            this.groupBoxT2T3Ratios.Text = "T2 T3 Ratio";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 79);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "time 3";
            // 
            // textBoxT1Time
            // 
            this.textBoxT1Time.BackColor = System.Drawing.Color.White;
            this.textBoxT1Time.Enabled = false;
            this.textBoxT1Time.Location = new System.Drawing.Point(160, 17);
            this.textBoxT1Time.Name = "textBoxT1Time";
            this.textBoxT1Time.Size = new System.Drawing.Size(58, 20);
            this.textBoxT1Time.TabIndex = 18;
            this.textBoxT1Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "time 2";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "time 1";
            // 
            // textBoxT3Time
            // 
            this.textBoxT3Time.BackColor = System.Drawing.Color.White;
            this.textBoxT3Time.Enabled = false;
            this.textBoxT3Time.Location = new System.Drawing.Point(160, 74);
            this.textBoxT3Time.Name = "textBoxT3Time";
            this.textBoxT3Time.Size = new System.Drawing.Size(58, 20);
            this.textBoxT3Time.TabIndex = 17;
            this.textBoxT3Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxT2Time
            // 
            this.textBoxT2Time.BackColor = System.Drawing.Color.White;
            this.textBoxT2Time.Enabled = false;
            this.textBoxT2Time.Location = new System.Drawing.Point(160, 46);
            this.textBoxT2Time.Name = "textBoxT2Time";
            this.textBoxT2Time.Size = new System.Drawing.Size(58, 20);
            this.textBoxT2Time.TabIndex = 16;
            this.textBoxT2Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.trackBarT3);
            this.panel2.Location = new System.Drawing.Point(40, 71);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(120, 29);
            this.panel2.TabIndex = 5;
            // 
            // trackBarT3
            // 
            this.trackBarT3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarT3.Location = new System.Drawing.Point(0, 0);
            this.trackBarT3.Name = "trackBarT3";
            this.trackBarT3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarT3.Size = new System.Drawing.Size(120, 29);
            this.trackBarT3.TabIndex = 4;
            this.trackBarT3.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // textBoxT3Val
            // 
            this.textBoxT3Val.BackColor = System.Drawing.Color.White;
            this.textBoxT3Val.Enabled = false;
            this.textBoxT3Val.Location = new System.Drawing.Point(138, 74);
            this.textBoxT3Val.Name = "textBoxT3Val";
            this.textBoxT3Val.Size = new System.Drawing.Size(27, 20);
            this.textBoxT3Val.TabIndex = 6;
            this.textBoxT3Val.Visible = false;
            // 
            // textBoxT2Val
            // 
            this.textBoxT2Val.BackColor = System.Drawing.Color.White;
            this.textBoxT2Val.Enabled = false;
            this.textBoxT2Val.Location = new System.Drawing.Point(97, 3);
            this.textBoxT2Val.Name = "textBoxT2Val";
            this.textBoxT2Val.Size = new System.Drawing.Size(27, 20);
            this.textBoxT2Val.TabIndex = 5;
            this.textBoxT2Val.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.trackBarT2);
            this.panel3.Controls.Add(this.textBoxT2Val);
            this.panel3.Location = new System.Drawing.Point(40, 43);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(120, 29);
            this.panel3.TabIndex = 4;
            // 
            // trackBarT2
            // 
            this.trackBarT2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarT2.Location = new System.Drawing.Point(0, 0);
            this.trackBarT2.Name = "trackBarT2";
            this.trackBarT2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarT2.Size = new System.Drawing.Size(120, 29);
            this.trackBarT2.TabIndex = 4;
            this.trackBarT2.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // groupBoxHighDyn
            // 
            this.groupBoxHighDyn.Controls.Add(this.checkBoxHighDyn);
            this.groupBoxHighDyn.Location = new System.Drawing.Point(6, 17);
            this.groupBoxHighDyn.Name = "groupBoxHighDyn";
            this.groupBoxHighDyn.Size = new System.Drawing.Size(223, 48);
            this.groupBoxHighDyn.TabIndex = 3;
            this.groupBoxHighDyn.TabStop = false;
            this.groupBoxHighDyn.Text = "HDR Mode";
            // 
            // checkBoxHighDyn
            // 
            this.checkBoxHighDyn.AutoSize = true;
            this.checkBoxHighDyn.Enabled = false;
            this.checkBoxHighDyn.Location = new System.Drawing.Point(10, 19);
            this.checkBoxHighDyn.Name = "checkBoxHighDyn";
            this.checkBoxHighDyn.Size = new System.Drawing.Size(65, 17);
            this.checkBoxHighDyn.TabIndex = 0;
            this.checkBoxHighDyn.Text = "On / Off";
            this.checkBoxHighDyn.UseVisualStyleBackColor = true;
            this.checkBoxHighDyn.CheckedChanged += new System.EventHandler(this.HighDynModeChanged);
            // 
            // UserControlHighDyn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlHighDyn";
            this.Size = new System.Drawing.Size(244, 473);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHdr)).EndInit();
            this.groupBoxVoltages.ResumeLayout(false);
            this.groupBoxVoltages.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarV3)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarV2)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarV1)).EndInit();
            this.groupBoxT2T3Ratios.ResumeLayout(false);
            this.groupBoxT2T3Ratios.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarT3)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarT2)).EndInit();
            this.groupBoxHighDyn.ResumeLayout(false);
            this.groupBoxHighDyn.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
