/*
 * Manages overlays drawn over a live video panel. The constructor creates a LiveOverlayDrawer for
 * the panel and subscribes to the device's scroll and display mode events. Each Add method builds
 * an overlay through its Initialize counterpart, which also subscribes the engine's change and
 * cursor handlers, then stores it with AddOverlayToCollection and returns the slot. CloseOverlay
 * detaches those handlers, releases the overlay and empties its slot; Close does this for every
 * slot and then releases the drawer. The two device handlers push a new display mode or scroll
 * offset to every stored overlay.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using de.belderio.IMedia.Renderer;
using de.belderio.HORST;


namespace de.belderio.Media.Overlay.LiveOverlay
{
    public class LiveOverlayEngine : BaseOverlayEngine
    {
        /// <summary>
        /// Overlay device, used here only to build the drawer.
        /// </summary>
        private IOverlay iOverlay;
        /// <summary>
        /// Display mode given to each new overlay. It starts as the device's mode and is updated by
        /// DisplayModeEvent.
        /// </summary>
        private VideoDisplayMode liveDisplayMode;
        /// <summary>
        /// May be null. When set, its PreviewControl replaces the live panel as the control of
        /// every overlay after a display mode change.
        /// </summary>
        private IPreviewPanel previewPanelInterface;

        public LiveOverlayEngine(Control livePanel, IOverlay overlayDevice, IScrollable scrollDevice, IVideoDisplayMode displayDevice, IPreviewPanel previewControlInterface, int minMouseDeviation)
        {
            previewPanelInterface = previewControlInterface;
            imagePanel = livePanel;
            this.minMouseDeviation = minMouseDeviation;
            iOverlay = overlayDevice;
            // The drawer has to exist before any overlay is created, because every Initialize
            // method passes it to the new overlay.
            overlayDrawer = new LiveOverlayDrawer(iOverlay, livePanel);
            liveDisplayMode = displayDevice.DisplayMode;
            // The engine stays subscribed to both device events; Close does not remove these
            // handlers.
            scrollDevice.VideoScrollEvent += new VideoScrollEventHandler(device_VideoScrollEvent);
            displayDevice.DisplayModeEvent += new DisplayModeEventHandler(device_DisplayModeEvent);
        }

        #region overridden base class methods

        /// <summary>
        /// Circles added without a fill flag are forced unfilled. Filled is set before the overlay
        /// enters the collection, so it is never stored with a stale fill state.
        /// </summary>
        public override int AddCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseLiveOverlay circleOverlay = InitializeCircleOverlay(circlePoint, circleRadius, enabled, visible, color, penWidth, penStyle) as BaseLiveOverlay;
            circleOverlay.Filled = false;
            return AddOverlayToCollection(circleOverlay);
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses whether the circle is filled.
        /// </summary>
        public override int AddCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, bool filled, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseLiveOverlay circleOverlay = InitializeCircleOverlay(circlePoint, circleRadius, enabled, visible, color, penWidth, penStyle) as BaseLiveOverlay;
            circleOverlay.Filled = filled;
            return AddOverlayToCollection(circleOverlay);
        }

        public override int AddLineOverlay(Point point1, Point point2, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseLiveOverlay lineOverlay = InitializeLineOverlay(point1, point2, enabled, visible, color, penWidth, penStyle) as BaseLiveOverlay;
            return AddOverlayToCollection(lineOverlay);
        }

        public override int AddReticleOverlay(ReticlePoint reticlePoint, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseLiveOverlay reticleOverlay = InitializeReticleOverlay(reticlePoint, enabled, visible, color, penWidth, penStyle) as BaseLiveOverlay;
            return AddOverlayToCollection(reticleOverlay);
        }

        public override int AddRectOverlay(Rectangle rect, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            // As with circles, this overload forces an unfilled rectangle, and the overload below
            // takes the fill flag from the caller.
            BaseLiveOverlay rectOverlay = InitializeRectangleOverlay(rect, enabled, visible, color, penWidth, penStyle) as BaseLiveOverlay;
            rectOverlay.Filled = false;
            return AddOverlayToCollection(rectOverlay);
        }

        public override int AddRectOverlay(Rectangle rect, bool enabled, bool visible, bool filled, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseLiveOverlay rectOverlay = InitializeRectangleOverlay(rect, enabled, visible, color, penWidth, penStyle) as BaseLiveOverlay;
            rectOverlay.Filled = filled;
            return AddOverlayToCollection(rectOverlay);
        }

        public override int AddImageOverlay(Rectangle imageRect, Image image, bool enabled, bool visible)
        {
            BaseLiveOverlay imageOverlay = InitializeImageOverlay(imageRect, image, enabled, visible) as BaseLiveOverlay;
            return AddOverlayToCollection(imageOverlay);
        }

        public override int AddTextOverlay(PointF textPoint, string text, Font font, Color color, bool enabled, bool visible)
        {
            BaseLiveOverlay textOverlay = InitializeTextOverlay (textPoint, text, font, color, enabled, visible) as BaseLiveOverlay;
            return AddOverlayToCollection (textOverlay);
        }

        protected override BaseOverlay InitializeCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            // The new circle's CircleChangedEvent and CursorChangedEvent are routed to engine
            // handlers. CloseOverlay later detaches both using fresh delegates for the same
            // methods.
            CircleLiveOverlay mouseTracker = new CircleLiveOverlay(overlayDrawer as LiveOverlayDrawer, imagePanel, circlePoint, 
                circleRadius, liveDisplayMode, enabled, visible, color, penWidth, penStyle, minMouseDeviation);
            mouseTracker.CircleChangedEvent += new ScaledCircleMouseTracker.CircleChangedEventHandler(circleOverlay_CircleChangedEvent);
            mouseTracker.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);
            return mouseTracker;
        }

        protected override BaseOverlay InitializeLineOverlay(Point point1, Point point2, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            LineLiveOverlay lineOverlay = new LineLiveOverlay(overlayDrawer as LiveOverlayDrawer, imagePanel, point1, point2,
                liveDisplayMode, enabled, visible, color, penWidth, penStyle, minMouseDeviation);
            // The line's change and cursor events go to engine handlers; CloseOverlay's LINE case
            // detaches them.
            lineOverlay.LineChangedEvent += new ScaledLineMouseTracker.LineChangedEventHandler(lineOverlay_LineChangedEvent);
            lineOverlay.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);
            return lineOverlay;
        }
        
        protected override BaseOverlay InitializeReticleOverlay(ReticlePoint reticlePoint, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            ReticleLiveOverlay reticleOverlay = new ReticleLiveOverlay(overlayDrawer as LiveOverlayDrawer, imagePanel, reticlePoint, 
                liveDisplayMode, enabled, visible, color, penWidth, penStyle, minMouseDeviation);
            // The reticle reports moves through PointChangedEvent, which CloseOverlay's RETICLE
            // case detaches.
            reticleOverlay.PointChangedEvent += new ScaledPointMouseTracker.PointChangedEventHandler(reticleOverlay_PointChangedEvent);
            reticleOverlay.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);
            return reticleOverlay;
        }

        protected override BaseOverlay InitializeRectangleOverlay(Rectangle rect, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            RectLiveOverlay rectOverlay = new RectLiveOverlay(overlayDrawer as LiveOverlayDrawer, imagePanel, rect, 
                liveDisplayMode, enabled, visible, color, penWidth, penStyle, minMouseDeviation);
            // The rectangle's change and cursor events go to engine handlers; CloseOverlay's
            // RECTANGLE case detaches them.
            rectOverlay.RectChangedEvent += new ScaledRectMouseTracker.RectChangedEventHandler(rectOverlay_RectChangedEvent);
            rectOverlay.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);
            return rectOverlay;
        }

        protected override BaseOverlay InitializeImageOverlay(Rectangle imageRect, Image image, bool enabled, bool visible)
        {
            // The enabled argument is not passed on, and no change or cursor handler is attached,
            // so CloseOverlay only releases image overlays.
            ImageLiveOverlay imageOverlay = new ImageLiveOverlay(overlayDrawer as LiveOverlayDrawer, imagePanel, imageRect, image, liveDisplayMode, visible);
            return imageOverlay;
        }          

        protected override BaseOverlay InitializeTextOverlay(PointF textPoint, string text, Font font, Color color, bool enabled, bool visible)
        {
            // Like image overlays, text overlays receive only the visible flag and have no engine
            // handlers attached.
            TextLiveOverlay textOverlay = new TextLiveOverlay(overlayDrawer as LiveOverlayDrawer, imagePanel, textPoint, text, font,
                color, liveDisplayMode, visible);
            return textOverlay;
        }
 
        public override void Close()
        {
            // Closes every slot first, so each overlay is released from the drawer before the
            // drawer itself is released.
            for(int i = 0; i < overlayCollection.Length; i++)
            {
                CloseOverlay(i);
            }
            (overlayDrawer as LiveOverlayDrawer).ReleaseOverlay();
        }

        public override void CloseOverlay(int collectionIndex)
        {
            // Only the upper bound is checked here. A negative index fails at the array access
            // below with the same exception type.
            if (collectionIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            // Empty slots are skipped, so closing the same index twice is harmless.
            if (overlayCollection[collectionIndex] == null)
            {
                return;
            }
            // Removing a newly created delegate works because delegates compare equal when they
            // target the same object and method.
            overlayCollection[collectionIndex].CursorChangedEvent -= new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);
            // The typed cast in each case lets the type-specific change handler be detached before
            // Release. An overlay whose type matches no case is only removed from the collection.
            switch (overlayCollection[collectionIndex].OverlayType)
            {
                case OverlayType.CIRCLE:
                    (overlayCollection[collectionIndex] as CircleLiveOverlay).CircleChangedEvent -= new ScaledCircleMouseTracker.CircleChangedEventHandler(circleOverlay_CircleChangedEvent);
                    (overlayCollection[collectionIndex] as CircleLiveOverlay).Release();
                    break;
                case OverlayType.LINE:
                    (overlayCollection[collectionIndex] as LineLiveOverlay).LineChangedEvent -= new ScaledLineMouseTracker.LineChangedEventHandler(lineOverlay_LineChangedEvent);
                    (overlayCollection[collectionIndex] as LineLiveOverlay).Release();
                    break;
                case OverlayType.RETICLE:
                    (overlayCollection[collectionIndex] as ReticleLiveOverlay).PointChangedEvent -= new ScaledPointMouseTracker.PointChangedEventHandler(reticleOverlay_PointChangedEvent);
                    (overlayCollection[collectionIndex] as ReticleLiveOverlay).Release();
                    break;
                case OverlayType.RECTANGLE:
                    (overlayCollection[collectionIndex] as RectLiveOverlay).RectChangedEvent -= new ScaledRectMouseTracker.RectChangedEventHandler(rectOverlay_RectChangedEvent);
                    (overlayCollection[collectionIndex] as RectLiveOverlay).Release();
                    break;
                case OverlayType.IMAGE:
                    (overlayCollection[collectionIndex] as ImageLiveOverlay).Release();
                    break;
                case OverlayType.TEXT:
                    (overlayCollection[collectionIndex] as TextLiveOverlay).Release();
                    break;
            }
            // Clearing the slot means later closes for this index return early.
            overlayCollection[collectionIndex] = null;
        }



        #endregion

        #region event handler for overlays from base class

        /// <summary>
        /// Adds the caller's handler only when the slot holds a circle. A null slot or an overlay
        /// of another type is ignored without error. The other add and remove methods below follow
        /// the same rule for their own overlay type.
        /// </summary>
        public override void AddCircleOverlayChangedEventHandler(int overlayIndex, ScaledCircleMouseTracker.CircleChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is CircleLiveOverlay)
            {
                (overlayCollection[overlayIndex] as CircleLiveOverlay).CircleChangedEvent += eh;
            }
        }
        
        public override void RemoveCircleOverlayChangedEventHandler(int overlayIndex, ScaledCircleMouseTracker.CircleChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is CircleLiveOverlay)
            {
                (overlayCollection[overlayIndex] as CircleLiveOverlay).CircleChangedEvent -= eh;
            }
        }
        
        public override void AddLineOverlayChangedEventHandler(int overlayIndex, ScaledLineMouseTracker.LineChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is LineLiveOverlay)
            {
                (overlayCollection[overlayIndex] as LineLiveOverlay).LineChangedEvent += eh;
            }
        }
        
        public override void RemoveLineOverlayChangedEventHandler(int overlayIndex, ScaledLineMouseTracker.LineChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is LineLiveOverlay)
            {
                (overlayCollection[overlayIndex] as LineLiveOverlay).LineChangedEvent -= eh;
            }
        }
        
        public override void AddReticleOverlayChangedEventHandler(int overlayIndex, ScaledPointMouseTracker.PointChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is ReticleLiveOverlay)
            {
                (overlayCollection[overlayIndex] as ReticleLiveOverlay).PointChangedEvent += eh;
            }
        }
        
        public override void RemoveReticleOverlayChangedEventHandler(int overlayIndex, ScaledPointMouseTracker.PointChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is ReticleLiveOverlay)
            {
                (overlayCollection[overlayIndex] as ReticleLiveOverlay).PointChangedEvent -= eh;
            }
        }
        
        public override void AddRectOverlayChangedEventHandler(int overlayIndex, ScaledRectMouseTracker.RectChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is RectLiveOverlay)
            {
                (overlayCollection[overlayIndex] as RectLiveOverlay).RectChangedEvent += eh;
            }
        }
        
        public override void RemoveRectOverlayChangedEventHandler(int overlayIndex, ScaledRectMouseTracker.RectChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[overlayIndex] is RectLiveOverlay)
            {
                (overlayCollection[overlayIndex] as RectLiveOverlay).RectChangedEvent -= eh;
            }
        }
        #endregion

        #region event handler for device interactions

        private void device_DisplayModeEvent(object sender, VideoDisplayModeEventArgs args)
        {
            // The new mode is stored first so that overlays created later also get it, and then
            // every existing overlay is updated.
            liveDisplayMode = args.dspMode;
            Control relatedControl;
            // With a preview panel, overlays are moved onto its control; otherwise they are
            // reassigned to the live panel.
            if (previewPanelInterface != null)
            {
                relatedControl = previewPanelInterface.PreviewControl;
            }
            else
            {
                relatedControl = imagePanel;
            }
            for (int i = 0; i < overlayCollection.Length; i++)
            {
                if (overlayCollection[i] != null)
                {
                    // Every non-null overlay gets the new control. Only the six types tested below
                    // also get the new mode, each through a cast to its own class.
                    overlayCollection[i].Control = relatedControl;
                    if (overlayCollection[i] is ReticleLiveOverlay)
                    {
                        (overlayCollection[i] as ReticleLiveOverlay).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is RectLiveOverlay)
                    {
                        (overlayCollection[i] as RectLiveOverlay).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is CircleLiveOverlay)
                    {
                        (overlayCollection[i] as CircleLiveOverlay).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is LineLiveOverlay)
                    {
                        (overlayCollection[i] as LineLiveOverlay).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is ImageLiveOverlay)
                    {
                        (overlayCollection[i] as ImageLiveOverlay).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is TextLiveOverlay)
                    {
                        (overlayCollection[i] as TextLiveOverlay).DisplayMode = args.dspMode;
                    }
                }
            }
        }

        private void device_VideoScrollEvent(object sender, VideoScrollEventArgs args)
        {
            // The scroll position becomes the image origin by negation: a scroll position of (120,
            // 40) gives an origin of (-120, -40).
            for (int i = 0; i < overlayCollection.Length; i++)
            {
                if (overlayCollection[i] != null)
                {
                    // The checks cast to each concrete class in turn; an overlay of any other type
                    // keeps its current origin.
                    if (overlayCollection[i] is ReticleLiveOverlay)
                    {
                        (overlayCollection[i] as ReticleLiveOverlay).ImageOrigin = new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is RectLiveOverlay)
                    {
                        (overlayCollection[i] as RectLiveOverlay).ImageOrigin = new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is CircleLiveOverlay)
                    {
                        (overlayCollection[i] as CircleLiveOverlay).ImageOrigin = new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is LineLiveOverlay)
                    {
                        (overlayCollection[i] as LineLiveOverlay).ImageOrigin = new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is ImageLiveOverlay)
                    {
                        (overlayCollection[i] as ImageLiveOverlay).ImageOrigin = new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is TextLiveOverlay)
                    {
                        (overlayCollection[i] as TextLiveOverlay).ImageOrigin = new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                }
            }
        }
        #endregion
    }
}
