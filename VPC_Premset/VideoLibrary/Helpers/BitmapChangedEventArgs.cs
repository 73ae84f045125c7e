/*
 * Event signature and argument type that pass a System.Drawing.Bitmap to handlers when a bitmap
 * changes.
 */
using System;

namespace de.belderio.VideoLibrary.Helpers {
    public delegate void BitmapChangedEventHandler(object sender, BitmapChangedEventArgs args);

    public class BitmapChangedEventArgs : EventArgs {

        public System.Drawing.Bitmap bitmap;

        public BitmapChangedEventArgs(System.Drawing.Bitmap bitmap) {
            this.bitmap = bitmap;
        }
    }
}
