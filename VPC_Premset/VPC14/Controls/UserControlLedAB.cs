/*
 * Binds a panel of toggle buttons to the camera parameter object's LedMode array and keeps the two
 * in step. Attaching a component through KalypsoComponent reads LedMode once to set the buttons,
 * then subscribes to parameter change notifications and to the buttons' CheckedChanged events;
 * detaching removes those subscriptions. Button clicks build a new four-element LedMode and write
 * it back. Incoming notifications are moved to the UI thread, where LedMode is read again to
 * refresh the buttons. The shared changing flag stops each direction from echoing into the other.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace de.belderio.VPC14.Controls
{
    public partial class UserControlLedAB : UserControl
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
        /// Has the same signature as camParams_ValueChanged, so a notification that arrives on
        /// another thread can be re-posted to that same method through BeginInvoke.
        /// </summary>
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);
        // flag to suppress events while performing these updates
        private bool changing = false;
        public UserControlLedAB()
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
                    // Subscribes before the initial read below, so changes made after attaching
                    // are reported.
                    this.camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    short[] curState;
                    curState = this.camParams.LedMode;
                    // Group A is the pair of indexes 1 and 2, and its button is checked (captioned
                    // "Off") only when both are 0. For example, LedMode [1,0,0,0] checks A and
                    // leaves B unchecked.
                    if ((curState[1] == 0) && curState[2] == 0)
                    {
                        this.checkBoxGroupA.Checked = true;
                        this.checkBoxGroupA.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxGroupA.Checked = false;
                        this.checkBoxGroupA.Text = "On";
                    }
                    // Group B is index 0 alone, and its button is checked when that value is 0.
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
                      // Test mode is recognised when indexes 0 to 2 all hold 2, which is the
                      // pattern LedTestChanged writes.
                      if ((curState[0] == 2) &&
                         (curState[1] == 2) && 
                         (curState[2] == 2))
                    {
                        this.checkBoxLedTest.Checked = true;
                        this.checkBoxLedTest.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxLedTest.Checked = false;
                        this.checkBoxLedTest.Text = "On";
                    }

                    // The handlers are attached only after the initial Checked values are set, so
                    // seeding the buttons does not write anything back to LedMode.
                    this.checkBoxGroupA.CheckedChanged += new EventHandler(LedGroupChanged);
                    this.checkBoxGroupB.CheckedChanged += new EventHandler(LedGroupChanged);
                    this.checkBoxGroupA.Enabled = true;
                    this.checkBoxGroupB.Enabled = true;

                    this.checkBoxLedTest.CheckedChanged += new EventHandler(LedTestChanged);
                    this.checkBoxLedTest.Enabled = true;
                }
                else
                {
                    // Removing a newly created delegate works because delegates compare equal by
                    // target and method.
                    if (this.camParams != null)
                    {
                        this.camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    this.vpcComponent = null;
                    this.camParams = null;
                    this.checkBoxGroupA.CheckedChanged -= new EventHandler(LedGroupChanged);
                    this.checkBoxGroupB.CheckedChanged -= new EventHandler(LedGroupChanged);
                    this.checkBoxLedTest.CheckedChanged -= new EventHandler(LedTestChanged);
                }
            }
        }

        #region parameter callbacks
        private void camParams_ValueChanged(object sender, ValueChangedEventArgs args)
        {
            // If any button needs a different thread, the whole call is re-posted asynchronously
            // to that control's thread and the current call ends; the re-posted call then passes
            // these checks.
            if  (this.checkBoxGroupA.InvokeRequired)
            {
                this.checkBoxGroupA.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), sender, args);
                return;
            }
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
                    // Raised before Checked is changed, so the CheckedChanged handlers that this
                    // triggers return at once instead of writing LedMode back.
                    this.changing = true;
                    if ((curState[1] == 0)  && curState[2] == 0)
                    {
                        this.checkBoxGroupA.Checked = true;
                        this.checkBoxGroupA.Text = "Off";
                    }
                    else
                    {
                        this.checkBoxGroupA.Checked = false;
                        this.checkBoxGroupA.Text = "On";
                    }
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
                    if ((curState[0] == 2) &&
                         (curState[1] == 2) && 
                         (curState[2] == 2))
                    {
                        this.checkBoxLedTest.Checked = true;
                        this.checkBoxLedTest.Text = "Off";
                        // While test mode is shown, both group buttons are disabled, so only the
                        // test button can change the mode.
                        this.checkBoxGroupA.Enabled = false;
                        this.checkBoxGroupB.Enabled = false;
                    }
                    else
                    {
                        this.checkBoxLedTest.Checked = false;
                        this.checkBoxLedTest.Text = "On";
                        this.checkBoxGroupA.Enabled = true;
                        this.checkBoxGroupB.Enabled = true;
                    }
                    this.changing = false;
                    VideoLibrary.Common.Logger.Write("UserControlLed", "LedMode Value: " + curState[0] + ", " + curState[1] + ", " + curState[2] + ", " + curState[3]);
                }
                else if (args.paramName == "ledpulsefreq0")
                {
                    // Pulse frequency and width parameters are only read and logged; no button
                    // reflects them.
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

                // Set before writing LedMode, so a ValueChanged notification raised on this thread
                // during the write is ignored by camParams_ValueChanged.
                this.changing = true;
                // Index 3 stays 0. A checked button yields 0 and an unchecked one 1: with A
                // checked and B unchecked, !true gives 0 for indexes 1 and 2 and !false gives 1
                // for index 0, which produces [1,0,0,0].
                short[] newState = new short[4];
                newState[1] = newState[2] = (Convert.ToInt16(!this.checkBoxGroupA.Checked));
                newState[0] = (Convert.ToInt16(!this.checkBoxGroupB.Checked));

                this.camParams.LedMode = newState;
                VideoLibrary.Common.Logger.Write("UserControlLed", "LedMode Value: " + newState[0] + ", " + newState[1] + ", " + newState[2] + ", " + newState[3]);
                // Captions are updated only after the write succeeds; if it throws, they are
                // skipped and the finally block clears the flag.
                if (this.checkBoxGroupA.Checked)
                {
                    this.checkBoxGroupA.Text = "Off";
                }
                else
                {
                    this.checkBoxGroupA.Text = "On";
                }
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
        /// starts as four zeros, and that is what gets written if the test button is cleared before
        /// this control has saved anything.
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
                    // The group buttons are disabled before the null check, so this also happens
                    // when no camParams is attached.
                    this.checkBoxGroupA.Enabled = false;
                    this.checkBoxGroupB.Enabled = false;

                    if (this.camParams == null)
                    {
                        return;
                    }
                    this.changing = true;

                    // Saved before being overwritten, so clearing the test button can restore the
                    // previous mode.
                    this.oldLedMode = this.camParams.LedMode;
                    short[] newState = new short[4];
                    // Index 3 stays 0, which gives [2,2,2,0].
                    newState[0] = newState[1] = newState[2] = 2;

                    this.camParams.LedMode = newState;

                    this.checkBoxLedTest.Text = "Off";
                }
                else
                {
                    // Without camParams nothing is restored, and the group buttons keep their
                    // current Enabled state.
                    if (this.camParams == null)
                    {
                        return;
                    }
                    this.changing = true;

                    this.camParams.LedMode = this.oldLedMode;

                    this.checkBoxLedTest.Text = "On";
                    this.checkBoxGroupA.Enabled = true;
                    this.checkBoxGroupB.Enabled = true;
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
