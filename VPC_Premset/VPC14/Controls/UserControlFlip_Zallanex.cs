/*
 * A WinForms control with two check boxes that keep a camera parameter set's horizontal and
 * vertical mirror flags in step in both directions. Assigning either component property takes that
 * component's CamParams, subscribes to its ValueChanged event and sets RgbCorrectionStatus to
 * true, while assigning null unsubscribes. Parameter events are moved onto the UI thread and
 * update the matching check box. Check box clicks write the flag to the parameters and then to the
 * assigned component. A shared changing flag stops the control's own writes from echoing back into
 * the check boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VPC14.Controls
{
    [ToolboxItem(true)]
    public class UserControlFlip_Zallanex : UserControl
    {
        /// <summary>
        /// Matches the handler's signature so BeginInvoke can queue the handler again on the UI
        /// thread.
        /// </summary>
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);

        private VPC14Component vpcComponent;
        private VPC14Component_DualCamera vpcComponent_DualCamera;

        /// <summary>
        /// Both component setters write this field, so it holds the parameters of whichever
        /// component was assigned most recently.
        /// </summary>
        private VPC14CamParams camParams;

        /// <summary>
        /// True only while a check box handler writes to camParams, so ValueChanged events raised
        /// during that write are ignored.
        /// </summary>
        private bool changing;

        private IContainer components;
        private Panel panel1;
        private GroupBox groupBoxFlip;
        private CheckBox checkBoxVerticalFlip;
        private CheckBox checkBoxHorizontalFlip;

        public UserControlFlip_Zallanex()
        {
            InitializeComponent();
        }

        [ToolboxItem(true)]
        public VPC14Component VpcComponent
        {
            // Write-only. On null it unsubscribes from whatever camParams currently holds, which
            // may have come from the dual camera component.
            set
            {
                if (value != null)
                {
                    vpcComponent = value;

                    camParams = vpcComponent.CamParams;
                    camParams.ValueChanged += camParams_ValueChanged;

                    camParams.RgbCorrectionStatus = true;
                }
                else
                {
                    if (camParams != null)
                    {
                        camParams.ValueChanged -= camParams_ValueChanged;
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
                    camParams.ValueChanged += camParams_ValueChanged;

                    camParams.RgbCorrectionStatus = true;
                }
                else
                {
                    if (camParams != null)
                    {
                        camParams.ValueChanged -= camParams_ValueChanged;
                    }

                    vpcComponent_DualCamera = null;
                    camParams = null;
                }
            }
        }

        private void camParams_ValueChanged(object sender, ValueChangedEventArgs args)
        {
            // BeginInvoke posts the call and returns at once; the handler runs again on the UI
            // thread, where InvokeRequired is false.
            if (checkBoxHorizontalFlip.InvokeRequired)
            {
                checkBoxHorizontalFlip.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), sender, args);
                return;
            }

            if (checkBoxVerticalFlip.InvokeRequired)
            {
                checkBoxVerticalFlip.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), sender, args);
                return;
            }

            try
            {
                // A queued call can run after the component was cleared, leaving camParams null.
                if (camParams == null)
                {
                    return;
                }
                if (changing)
                {
                    return;
                }

                // Only the two mirror names are handled; any other parameter name is ignored, and
                // exceptions are swallowed.
                switch (args.paramName)
                {

                    case "mirrorhorizontal":
                        // When the value differs, setting Checked raises CheckedChanged, which
                        // writes the same value back to camParams and the component.
                        checkBoxHorizontalFlip.Checked = camParams.MirrorHorizontal;
                        Logger.Write("UserControlParams", "MirrorHorizontal Value: " + checkBoxHorizontalFlip.Checked.ToString(), -1);
                        break;

                    case "mirrorvertical":
                        checkBoxVerticalFlip.Checked = camParams.MirrorVertical;
                        Logger.Write("UserControlParams", "MirrorVertical Value: " + checkBoxVerticalFlip.Checked.ToString(), -1);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void checkBoxHorizontalFlip_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                {
                    return;
                }

                // Set before the write so that a synchronous ValueChanged echo is skipped; the
                // finally block clears it even if a setter throws.
                changing = true;

                camParams.MirrorHorizontal = checkBoxHorizontalFlip.Checked;

                // When both components are set, only the single camera component receives the
                // value.
                if (vpcComponent != null)
                {
                    vpcComponent.MirrorHorizontal = camParams.MirrorHorizontal;
                }
                else if (vpcComponent_DualCamera != null)
                {
                    vpcComponent_DualCamera.MirrorHorizontal = camParams.MirrorHorizontal;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }

        private void checkBoxVerticalFlip_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                {
                    return;
                }

                changing = true;

                camParams.MirrorVertical = checkBoxVerticalFlip.Checked;

                // Same order as the horizontal handler: camParams first, then the single camera
                // component, otherwise the dual camera component.
                if (vpcComponent != null)
                {
                    vpcComponent.MirrorVertical = camParams.MirrorVertical;
                }
                else if (vpcComponent_DualCamera != null)
                {
                    vpcComponent_DualCamera.MirrorVertical = camParams.MirrorVertical;
                }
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
        /// Releases designer components only; the ValueChanged subscription stays until a component
        /// property is set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires both CheckedChanged handlers here, so they are active as soon as the control is
        /// constructed.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            groupBoxFlip = new GroupBox();
            checkBoxVerticalFlip = new CheckBox();
            checkBoxHorizontalFlip = new CheckBox();
            panel1.SuspendLayout();
            groupBoxFlip.SuspendLayout();
            SuspendLayout();

            // panel1
            panel1.Controls.Add(groupBoxFlip);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(353, 50);
            panel1.TabIndex = 0;

            // groupBoxFlip
            groupBoxFlip.Controls.Add(checkBoxVerticalFlip);
            groupBoxFlip.Controls.Add(checkBoxHorizontalFlip);
            groupBoxFlip.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            groupBoxFlip.Location = new Point(4, 0);
            groupBoxFlip.Name = "groupBoxFlip";
            groupBoxFlip.Size = new Size(346, 50);
            groupBoxFlip.TabIndex = 0;
            groupBoxFlip.TabStop = false;
            groupBoxFlip.Text = "Flip";

            // checkBoxVerticalFlip
            checkBoxVerticalFlip.AutoSize = true;
            checkBoxVerticalFlip.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            checkBoxVerticalFlip.Location = new Point(212, 20);
            checkBoxVerticalFlip.Name = "checkBoxVerticalFlip";
            checkBoxVerticalFlip.Size = new Size(81, 24);
            checkBoxVerticalFlip.TabIndex = 1;
            checkBoxVerticalFlip.Text = "Vertical";
            checkBoxVerticalFlip.UseVisualStyleBackColor = true;
            checkBoxVerticalFlip.CheckedChanged += checkBoxVerticalFlip_CheckedChanged;

            // checkBoxHorizontalFlip
            checkBoxHorizontalFlip.AutoSize = true;
            checkBoxHorizontalFlip.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            checkBoxHorizontalFlip.Location = new Point(54, 20);
            checkBoxHorizontalFlip.Name = "checkBoxHorizontalFlip";
            checkBoxHorizontalFlip.Size = new Size(100, 24);
            checkBoxHorizontalFlip.TabIndex = 0;
            checkBoxHorizontalFlip.Text = "Horizontal";
            checkBoxHorizontalFlip.UseVisualStyleBackColor = true;
            checkBoxHorizontalFlip.CheckedChanged += checkBoxHorizontalFlip_CheckedChanged;

            // UserControlFlip_Zallanex
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(panel1);
            Name = "UserControlFlip_Zallanex";
            Size = new Size(353, 50);
            panel1.ResumeLayout(false);
            groupBoxFlip.ResumeLayout(false);
            groupBoxFlip.PerformLayout();
            ResumeLayout(false);
        }
    }
}
