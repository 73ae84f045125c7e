/*
 * Event signature and arguments for a change to a tracked rectangle. They carry the tracker
 * control together with its rectangle before and after the change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace de.belderio.VideoLibrary.Helpers {
    public delegate void RectTrackerEventHandler(object sender, RectTrackerEventArgs args);

    public class RectTrackerEventArgs : EventArgs {
        public RectTrackerControl tracker;
        public Rectangle oldRect;
        public Rectangle newRect;

        public RectTrackerEventArgs(RectTrackerControl tracker, Rectangle oldRect, Rectangle newRect) {
            this.tracker = tracker;
            this.oldRect = oldRect;
            this.newRect = newRect;
        }
    }
}
