/*
 * Holds the shared bookkeeping for an engine that places overlays on a Windows Forms control;
 * derived engines supply the Add, Initialize, Close and handler-registration members.
 * AddOverlayToCollection appends an overlay to an array kept parallel to a per-overlay cursor
 * array and makes it the current entry. ActualIndex selects which entry Enabled and Visible read
 * and write. overlay_CursorChangedEvent records the cursor a tracker asks for and sets the panel
 * cursor from all recorded ones, so ImagePanel must be set before such an event arrives.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace de.belderio.Media.Overlay
{
    /// <summary>
    /// Abstract class
    /// Only for predefinition
    /// General implementation of an overlay graphics engine
    /// </summary>
    public abstract class BaseOverlayEngine
    {
        /// <summary>
        /// An overlay's position here is also its slot in cursorCollection and the index returned
        /// by AddOverlayToCollection.
        /// </summary>
        protected BaseOverlay[] overlayCollection = new BaseOverlay[0];
        /// <summary>
        /// Kept the same length as overlayCollection; a slot stays null until its overlay reports a
        /// cursor, and null is treated like Cursors.Default.
        /// </summary>
        protected Cursor[] cursorCollection = new Cursor[0];
        /// <summary>
        /// Stays -1 until the first overlay is added; Enabled and Visible index with it directly,
        /// so they throw while it is -1.
        /// </summary>
        protected int actualCollectionIndex = -1;

        protected int minMouseDeviation = 10;

        /// <summary>
        /// Receives the cursor chosen in overlay_CursorChangedEvent.
        /// </summary>
        protected Control imagePanel;

        protected BaseOverlayDrawer overlayDrawer;

        #region Code, das indirekt von TrackerRotateableAxisScene oder nicht benötigt wird

        abstract public int AddCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, Color color,
                                             OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract public int AddCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, bool filled,
                                             Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract public int AddLineOverlay(Point point1, Point point2, bool enabled, bool visible, Color color,
                                           OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract public int AddReticleOverlay(ReticlePoint reticlePoint, bool enabled, bool visible, Color color,
                                              OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract public int AddRectOverlay(Rectangle rect, bool enabled, bool visible, Color color,
                                           OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract public int AddRectOverlay(Rectangle rect, bool enabled, bool visible, bool filled, Color color,
                                           OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract public int AddImageOverlay(Rectangle imageRect, Image image, bool enabled, bool visible);

        abstract public int AddTextOverlay(PointF textPoint, string text, Font font, Color color, bool enabled,
                                           bool visible);

        abstract protected BaseOverlay InitializeCircleOverlay(Point circlePoint, int circleRadius, bool enabled,
                                                               bool visible, Color color, OverlayPenWidth penWidth,
                                                               OverlayPenStyle penStyle);

        abstract protected BaseOverlay InitializeLineOverlay(Point point1, Point point2, bool enabled, bool visible,
                                                             Color color, OverlayPenWidth penWidth,
                                                             OverlayPenStyle penStyle);

        abstract protected BaseOverlay InitializeReticleOverlay(ReticlePoint reticlePoint, bool enabled, bool visible,
                                                                Color color, OverlayPenWidth penWidth,
                                                                OverlayPenStyle penStyle);

        abstract protected BaseOverlay InitializeRectangleOverlay(Rectangle rect, bool enabled, bool visible, Color color,
                                                                  OverlayPenWidth penWidth, OverlayPenStyle penStyle);

        abstract protected BaseOverlay InitializeImageOverlay(Rectangle imageRect, Image image, bool enabled,
                                                              bool visible);

        abstract protected BaseOverlay InitializeTextOverlay(PointF textPoint, string text, Font font, Color color,
                                                             bool enabled, bool visible);


        #endregion

        #region Code, das benötigt wird

        /// <summary>
        /// Windows control where the overlays shall be drawn on
        /// </summary>
        public Control ImagePanel
        {
            get { return imagePanel; }
            set { imagePanel = value; }
        }

        /// <summary>
        /// Plain get and set over minMouseDeviation, default 10, with no range check.
        /// </summary>
        public int MinMouseDeviation
        {
            get { return minMouseDeviation; }
            set { minMouseDeviation = value; }
        }

        /// <summary>
        /// Array.Resize allocates and copies a new array on each call. Example: on an empty engine
        /// the first call grows both arrays to length 1, stores the overlay at 0, makes 0 current
        /// and returns 0; the next call returns 1.
        /// </summary>
        protected int AddOverlayToCollection(BaseOverlay newOverlay)
        {
            // add to collection
            Array.Resize(ref cursorCollection, overlayCollection.Length + 1);
            // The cursor array was already resized using the old overlay count plus one, so both
            // arrays now share a length and the new cursor slot is null.
            Array.Resize(ref overlayCollection, overlayCollection.Length + 1);
            overlayCollection[overlayCollection.Length - 1] = newOverlay;
            // A newly added overlay always becomes the target of Enabled and Visible.
            actualCollectionIndex = overlayCollection.Length - 1;
            return overlayCollection.Length - 1;
        }

        /// <summary>
        /// sender must be a ScaledMouseTracker, whose overlayIndex picks the cursor slot; any other
        /// sender makes the as-cast null and the field access throw. Indexes past the cursor array
        /// are ignored.
        /// </summary>
        protected void overlay_CursorChangedEvent(object sender, CursorEventArgs args)
        {
            int callerOverlayIndex = (sender as ScaledMouseTracker).overlayIndex;

            if (callerOverlayIndex >= cursorCollection.Length)
                return;

            cursorCollection[callerOverlayIndex] = args.cursor;


            // The panel shows the non-default cursor of the highest-indexed overlay that has one,
            // otherwise Cursors.Default. Example: slots [null, Hand, SizeAll] give SizeAll; once
            // slot 2 reports Default, Hand is shown.
            Cursor cursor = Cursors.Default;
            for (int i = 0; i < cursorCollection.Length; i++)
            {
                if (cursorCollection[i] != null && cursorCollection[i] != Cursors.Default)
                    cursor = cursorCollection[i];
            }
            imagePanel.Cursor = cursor;
        }

        protected void reticleOverlay_PointChangedEvent(object sender, PointChangedEventArgs args)
        {
        }

        protected void circleOverlay_CircleChangedEvent(object sender, CircleChangedEventArgs args)
        {
        }

        protected void rectOverlay_RectChangedEvent(object sender, RectChangedEventArgs args)
        {
        }

        protected void lineOverlay_LineChangedEvent(object sender, LineChangedEventArgs args)
        {
        }

        abstract public void Close();
        abstract public void CloseOverlay(int collectionIndex);

        abstract public void AddCircleOverlayChangedEventHandler(int overlayIndex,
                                                                 ScaledCircleMouseTracker.CircleChangedEventHandler eh);

        abstract public void RemoveCircleOverlayChangedEventHandler(int overlayIndex,
                                                                    ScaledCircleMouseTracker.CircleChangedEventHandler
                                                                        eh);

        abstract public void AddLineOverlayChangedEventHandler(int overlayIndex,
                                                               ScaledLineMouseTracker.LineChangedEventHandler eh);

        abstract public void RemoveLineOverlayChangedEventHandler(int overlayIndex,
                                                                  ScaledLineMouseTracker.LineChangedEventHandler eh);

        abstract public void AddReticleOverlayChangedEventHandler(int overlayIndex,
                                                                  ScaledPointMouseTracker.PointChangedEventHandler eh);

        abstract public void RemoveReticleOverlayChangedEventHandler(int overlayIndex,
                                                                     ScaledPointMouseTracker.PointChangedEventHandler
                                                                         eh);

        abstract public void AddRectOverlayChangedEventHandler(int overlayIndex,
                                                               ScaledRectMouseTracker.RectChangedEventHandler eh);

        abstract public void RemoveRectOverlayChangedEventHandler(int overlayIndex,
                                                                  ScaledRectMouseTracker.RectChangedEventHandler eh);

        #endregion

        #region Properties

        public int ActualIndex
        {
            get { return actualCollectionIndex; }
            // Only the upper bound is checked; the stored value is what Enabled and Visible index
            // with.
            set
            {
                if (value >= overlayCollection.Length)
                    throw (new IndexOutOfRangeException());
                actualCollectionIndex = value;
            }
        }

        /// <summary>
        /// The getter reads the current slot without a null check, so a null slot throws
        /// NullReferenceException, while the setter silently skips a null slot.
        /// </summary>
        public bool Enabled
        {
            get { return overlayCollection[actualCollectionIndex].Enabled; }
            set
            {
                if (overlayCollection[actualCollectionIndex] != null)
                    overlayCollection[actualCollectionIndex].Enabled = value;
            }
        }

        /// <summary>
        /// Same rules as Enabled.
        /// </summary>
        public bool Visible
        {
            get { return overlayCollection[actualCollectionIndex].Visible; }
            set
            {
                if (overlayCollection[actualCollectionIndex] != null)
                    overlayCollection[actualCollectionIndex].Visible = value;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy. Element changes affect the engine, but the next
        /// AddOverlayToCollection replaces the array, and a reference taken earlier won't show the
        /// new overlay.
        /// </summary>
        public BaseOverlay[] OverlayCollection
        {
            get { return overlayCollection; }
        }

        #endregion
    }
}
