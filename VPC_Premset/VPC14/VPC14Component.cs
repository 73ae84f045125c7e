using System;
using System.ComponentModel;
using System.Drawing;
using de.belderio.VPC14.Image;

namespace de.belderio.VPC14
{
    /// <summary>
    /// The single-camera component of UserControlImage and the parameter, LED, HDR and diagnostics controls.
    /// Camera, parameters (SetCamera, CamParams, CameraIndex, Release) are those of VPC14Component_DualCamera;
    /// only the image control it drives is a UserControlImage.
    /// </summary>
    [ToolboxItem(true)]
    public class VPC14Component : VPC14Component_DualCamera
    {
        string appName = "";
        Boolean allUsers = false;
        UserControlImage imageControl = null;

        public new event ValueChangedEventHandler FramePerSecondChanged;

        public new UserControlImage ImageControl
        {
            get
            {
                return imageControl;
            }
            set
            {
                imageControl = value;
            }
        }

        /// <summary>
        /// Initializes the camera parameters and loads the overlay parameters of the image control.
        /// </summary>
        public new void Start(String appName, Boolean allUsers)
        {
            this.appName = appName;
            this.allUsers = allUsers;

            // Runs before the mirror flags are read from CamParams further down, so those reads
            // come after the base start.
            base.Start(appName, allUsers);

            if (imageControl != null)
            {
                imageControl.LoadOverlayParams(appName, allUsers);
                // Removing before adding keeps exactly one subscription when Start is called
                // again; otherwise each call would forward every change once more.
                imageControl.ValueChanged -= new ValueChangedEventHandler(FramePerSecond_ValueChanged);
                imageControl.ValueChanged += new ValueChangedEventHandler(FramePerSecond_ValueChanged);

                // Assigning through this class's setters pushes each flag to both the image
                // control and the base.
                MirrorHorizontal = CamParams.MirrorHorizontal;
                MirrorVertical = CamParams.MirrorVertical;
            }
        }

        /// <summary>
        /// Starts the live image of the image control with the current ROA of the camera parameters.
        /// </summary>
        public new void StartLiveImage()
        {
            if (imageControl != null)
            {
                // The ROA goes in by ref and is written back, so CamParams holds whatever the
                // image control ended up using.
                Rectangle roa = CamParams.CurrentRoa;
                imageControl.Start(IsColorCamera, ref roa);
                CamParams.CurrentRoa = roa;
            }
        }

        public new void Stop()
        {
            if (imageControl != null)
            {
                // Saved before stopping, under the same appName and allUsers that Start loaded
                // them with.
                imageControl.SaveOverlayParams(appName, allUsers);
                imageControl.Stop();
                imageControl.ValueChanged -= new ValueChangedEventHandler(FramePerSecond_ValueChanged);
            }
        }

        private void FramePerSecond_ValueChanged(Object sender, ValueChangedEventArgs args)
        {
            if (FramePerSecondChanged != null)
            {
                FramePerSecondChanged(sender, args);
            }
        }

        public new Boolean MirrorHorizontal
        {
            get
            {
                // The image control is the source; without one this reports false even if the base
                // flag was set.
                return (imageControl != null && imageControl.MirrorHorizontal);
            }
            set
            {
                if (imageControl != null)
                {
                    imageControl.MirrorHorizontal = value;
                }
                // Set on the base even when there is no image control.
                base.MirrorHorizontal = value;
            }
        }

        public new Boolean MirrorVertical
        {
            get
            {
                return (imageControl != null && imageControl.MirrorVertical);
            }
            set
            {
                if (imageControl != null)
                {
                    imageControl.MirrorVertical = value;
                }
                base.MirrorVertical = value;
            }
        }
    }
}
