/*
 * Binds a single LED toggle and a test toggle to the camera parameter object's LedMode array, as a
 * one-group counterpart of UserControlLedAB. Only index 0 is driven from the buttons, and each
 * write sets indexes 1 and 2 to 1. Attaching through KalypsoComponent sets the buttons from
 * LedMode and subscribes to change notifications and to CheckedChanged; detaching removes those
 * subscriptions. Notifications are moved to the UI thread to refresh the buttons, and the changing
 * flag keeps updates in one direction from triggering the other.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace de.belderio.VPC14.Controls
{
    public partial class UserControlLedB : UserControl
    {
        /// <summary>
        /// Set by the KalypsoComponent setter and null while no component is attached.
        /// </summary>
        VPC14Component vpcComponent = null;
        /// <summary>
        /// Parameter object taken from the component; every handler returns early while it is null.
        /// </summary>
        VPC14CamParams camParams = null;
        /// <summary>
        /// Has the same signature as camParams_ValueChanged, so an off-thread notification can be
        /// re-posted to that method through BeginInvoke.
        /// </summary>
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);
        // flag to suppress events while performing these updates
        private bool changing = false;
        public UserControlLedB()
        {
            InitializeComponent();
        }

        [ToolboxItem(true)]
        public VPC14Component KalypsoComponent
        {
            get
            {
                return vpcComponent;
            }
            set
            {
                if (value != null)
                {
                    vpcComponent = value;
                    this.camParams = this.vpcComponent.CamParams;
                    // Subscribes before the initial read, so later changes are reported.
                    this.camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    short[] curState;
                    curState = this.camParams.LedMode;
                    // When index 0 is 0, the LED button is checked and captioned "Off"; any other
                    // value, including the test value 2, leaves it unchecked.
                    if (curState[0] == 0)
                    {
                        this.checkBoxGroupB.Checked = true;
                        this.checkBoxGroupB.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxGroupB.Checked = false;
                        this.checkBoxGroupB.Text = "On";
                    }
                    // Test mode is recognised from index 0 alone being 2, which matches what
                    // LedTestChanged writes.
                    if (curState[0] == 2)
                    {
                        this.checkBoxLedTest.Checked = true;
                        this.checkBoxLedTest.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxLedTest.Checked = false;
                        this.checkBoxLedTest.Text = "On";
                    }

                    this.checkBoxGroupB.CheckedChanged += new EventHandler(LedGroupChanged);
                    this.checkBoxGroupB.Enabled = true;
                    this.checkBoxLedTest.CheckedChanged += new EventHandler(LedTestChanged);
                    this.checkBoxLedTest.Enabled = true;
                }
                else
                {
                    if (this.camParams != null)
                    {
                        // Removing a newly created delegate works because delegates compare equal
                        // by target and method.
                        this.camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    this.vpcComponent = null;
                    this.camParams = null;
                    this.checkBoxGroupB.CheckedChanged -= new EventHandler(LedGroupChanged);
                    this.checkBoxLedTest.CheckedChanged -= new EventHandler(LedTestChanged);
                }
            }
        }

        #region parameter callbacks
        private void camParams_ValueChanged(object sender, ValueChangedEventArgs args)
        {
            // If either button needs a different thread, the call is re-posted asynchronously to
            // that thread and the current call ends.
            if (this.checkBoxGroupB.InvokeRequired)
            {
                this.checkBoxGroupB.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), sender, args);
                return;
            }
            if (this.checkBoxLedTest.InvokeRequired)
            {
                this.checkBoxLedTest.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), sender, args);
                return;
            }
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                // Notifications raised while this control is itself changing LedMode or the
                // buttons are ignored.
                if (this.changing == true)
                {
                    return;
                }
                if (args.paramName == "ledmode")
                {
                    short[] curState = this.camParams.LedMode;
                    // Raised before Checked is changed, so the CheckedChanged handlers this
                    // triggers return at once instead of writing LedMode back.
                    this.changing = true;
                    if (curState[0] == 0)
                    {
                        this.checkBoxGroupB.Checked = true;
                        this.checkBoxGroupB.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxGroupB.Checked = false;
                        this.checkBoxGroupB.Text = "On";
                    }
                    // The LED button stays enabled here even while test mode is shown.
                    if (curState[0] == 2)
                    {
                        this.checkBoxLedTest.Checked = true;
                        this.checkBoxLedTest.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxLedTest.Checked = false;
                        this.checkBoxLedTest.Text = "On";
                    }
                    this.changing = false;
                    VideoLibrary.Common.Logger.Write("UserControlLed", "LedMode Value: " + curState[0] + ", " + curState[1] + ", " + curState[2] + ", " + curState[3]);
                }
                else if (args.paramName == "ledpulsefreq0")
                {
                    // Pulse frequency and width parameters are only read and logged.
                    byte curLedPulseFreq0;
                    curLedPulseFreq0 = this.camParams.LedPulseFreq0;
                    VideoLibrary.Common.Logger.Write("UserControlLed", "LedPulseFreq0 Value: " + curLedPulseFreq0);
                }
                else if (args.paramName == "ledpulsefreq1")
                {
                    byte curLedPulseFreq1;
                    curLedPulseFreq1 = this.camParams.LedPulseFreq1;
                    VideoLibrary.Common.Logger.Write("UserControlLed", "LedPulseFreq1 Value: " + curLedPulseFreq1);
                }
                else if (args.paramName == "ledpulsewidth0")
                {
                    byte curLedPulseWidth0;
                    curLedPulseWidth0 = this.camParams.LedPulseWidth0;
                    VideoLibrary.Common.Logger.Write("UserControlLed", "LedPulseWidth0 Value: " + curLedPulseWidth0);
                }
                else if (args.paramName == "ledpulsewidth1")
                {
                    byte curLedPulseWidth1;
                    curLedPulseWidth1 = this.camParams.LedPulseWidth1;
                    VideoLibrary.Common.Logger.Write("UserControlLed", "LedPulseWidth1 Value: " + curLedPulseWidth1);
                }
            }
            catch (Exception)
            {
                // updating GUI failed - ignore -
                this.changing = false;
            }
        }

        private void LedGroupChanged(object sender, EventArgs e)
        {
            if (this.changing)
            {
                return;
            }
            try
            {
                if (this.camParams == null)
                {
                    return;
                }

                // Set before the write, so a ValueChanged notification raised on this thread
                // during it is ignored.
                this.changing = true;
                short[] newState = new short[4];
                // Indexes 1 and 2 are always 1 and index 3 stays 0. Index 0 is 0 when the button
                // is checked and 1 when it is not, so a checked button writes [0,1,1,0].
                newState[1] = newState[2] = 1;
                newState[0] = (Convert.ToInt16(!this.checkBoxGroupB.Checked));

                this.camParams.LedMode = newState;
                VideoLibrary.Common.Logger.Write("UserControlLed", "LedMode Value: " + newState[0] + ", " + newState[1] + ", " + newState[2] + ", " + newState[3]);
                // The caption is updated only after the write succeeds; if it throws, the caption
                // is skipped and the finally block clears the flag.
                if (this.checkBoxGroupB.Checked)
                {
                    this.checkBoxGroupB.Text = "Off";
                }
                else
                {
                    this.checkBoxGroupB.Text = "On";
                }
            }
            catch (Exception)
            {
                // setting new led mode failed - ignore -
            }
            finally
            {
                this.changing = false;
            }
        }
        #endregion

        /// <summary>
        /// Holds the LedMode saved on entering test mode, which is written back on leaving it. It
        /// starts as four zeros, and that is what is restored if nothing was saved first.
        /// </summary>
        private short[] oldLedMode = new short[4];
        private void LedTestChanged(object sender, EventArgs e)
        {
            if (this.changing)
            {
                return;
            }
            try
            {
                if (this.checkBoxLedTest.Checked)
                {
                    if (this.camParams == null)
                    {
                        return;
                    }
                    this.changing = true;

                    // Saved before being overwritten, so clearing the test button can restore the
                    // previous mode.
                    this.oldLedMode = this.camParams.LedMode;
                    short[] newState = new short[4];
                    // Produces the test pattern [2,1,1,0], in which only index 0 carries the test
                    // value.
                    newState[1] = newState[2] = 1;
                    newState[0] = 2;

                    this.camParams.LedMode = newState;

                    this.checkBoxLedTest.Text = "Off";
                }
                else
                {
                    if (this.camParams == null)
                    {
                        return;
                    }
                    this.changing = true;

                    // Without camParams the method has already returned above, so nothing is
                    // restored.
                    this.camParams.LedMode = this.oldLedMode;

                    this.checkBoxLedTest.Text = "On";
                }
            }
            catch (Exception)
            {
                // setting new lighting mode failed - ignore -
            }
            finally
            {
                // Cleared on every path, including the early returns and swallowed exceptions.
                this.changing = false;
            }
        }
    }
}
