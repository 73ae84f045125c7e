using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DirectShowLib;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Acquire.Controls
{
    /// <summary>
    /// EventArgs class
    /// </summary>
    public class SyncAcquireEventArgs : EventArgs
    {
        /// <summary>
        /// Count value from 0 to Number of Images till last image is taken
        /// </summary>
        public readonly int no;

        /// <summary>
        /// Stores the count exactly as given; no range check is made here, so whoever raises the
        /// event keeps it within the image count.
        /// </summary>
        public SyncAcquireEventArgs(int no)
        {
            this.no = no; 
        }
    }
}
