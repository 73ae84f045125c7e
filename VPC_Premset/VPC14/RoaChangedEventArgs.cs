using System;
using System.Drawing;

namespace de.belderio.VPC14
{
    /// <summary>
    /// The region of interest (or tracker rectangle) and whether it is shown.
    /// </summary>
    public class RoaChangedEventArgs : EventArgs
    {
        public Rectangle roa;
        public bool showRoa;

        /// <summary>
        /// Rectangle is a struct, so roa holds its own copy, separate from the caller's variable.
        /// </summary>
        public RoaChangedEventArgs(Rectangle roa, bool showRoa)
        {
            this.roa = roa;
            this.showRoa = showRoa;
        }
    }
}
