/*
 * Carries one reticle's position, visibility and index to change handlers; the constructor stores
 * its three arguments as given.
 */
using System;
using System.Drawing;

namespace de.belderio.VPC14
{
    /// <summary>
    /// Position and visibility of reticle number reticleNumber (0 or 1).
    /// </summary>
    public class ReticleChangedEventArgs : EventArgs
    {
        public Point point;
        public bool showReticle;
        public int reticleNumber;

        public ReticleChangedEventArgs(Point point, bool showReticle, int reticleNumber)
        {
            this.point = point;
            this.showReticle = showReticle;
            this.reticleNumber = reticleNumber;
        }
    }
}
