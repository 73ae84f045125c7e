namespace de.belderio.VPC14.Image
{
    /// <summary>
    /// Full screen window of UserControlImage_DualCamera (see FullScreenForm).
    /// </summary>
    public class FullScreenForm_DualCamera : FullScreenForm
    {
        /// <summary>
        /// Same form, bound to the dual-camera control's paint handler and window-mode callback.
        /// </summary>
        public FullScreenForm_DualCamera(UserControlImage_DualCamera imageControl)
            : base(imageControl.FullScreenImage_Paint, imageControl.SetWindowMode)
        {
        }
    }
}
