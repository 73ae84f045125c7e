/*
 * Carries a rectangle's new bounds to RectChangedEvent handlers in a public field.
 */
namespace de.belderio.Media.Overlay
{
    using System;
    using System.Drawing;

    public class RectChangedEventArgs : EventArgs
    {
        public Rectangle rect;

        public RectChangedEventArgs(Rectangle rect)
        {
            this.rect = rect;
        }
    }
}
