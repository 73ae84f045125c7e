/*
 * Event signature and arguments for a moved profile line. They carry the line control plus both
 * end points, before and after the change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace de.belderio.VideoLibrary.Helpers {
    public delegate void ProfileLineEventHandler(object sender, ProfileLineEventArgs args);

    public class ProfileLineEventArgs : EventArgs {
        public ProfileLineControl profileLine;
        public Point oldPoint1;
        public Point oldPoint2;
        public Point newPoint1;
        public Point newPoint2;

        /// <summary>
        /// Stores the points as given; no order between point 1 and point 2 is enforced.
        /// </summary>
        public ProfileLineEventArgs(ProfileLineControl profileLine, Point oldPoint1, Point oldPoint2, Point newPoint1, Point newPoint2) {
            this.profileLine = profileLine;
            this.oldPoint1 = oldPoint1;
            this.oldPoint2 = oldPoint2;
            this.newPoint1 = newPoint1;
            this.newPoint2 = newPoint2;
        }
    }
}
