using System;

namespace de.belderio.VPC14
{
    /// <summary>
    /// Whether the live image receives frames.
    /// </summary>
    public class LiveStreamEventArgs : EventArgs
    {
        /// <summary>
        /// A public field rather than a property, so handlers read and may overwrite the flag
        /// directly.
        /// </summary>
        public bool isLive;

        public LiveStreamEventArgs(bool isLive)
        {
            this.isLive = isLive;
        }
    }
}
