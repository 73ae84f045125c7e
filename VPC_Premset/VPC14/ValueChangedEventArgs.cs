using System;

namespace de.belderio.VPC14
{
    /// <summary>
    /// Names the camera parameter that changed ("gain", "shutter", "fps", ...).
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The name is stored as given; null and unknown names are not rejected.
        /// </summary>
        public string paramName;

        public ValueChangedEventArgs(string paramName)
        {
            this.paramName = paramName;
        }
    }
}
