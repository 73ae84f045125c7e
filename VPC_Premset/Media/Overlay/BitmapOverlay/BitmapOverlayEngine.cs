/*
 * Manages shape, image and text overlays drawn over a bitmap shown in a WinForms control, with all
 * drawing going through one shared BitmapOverlayDrawer. The Add methods build a typed overlay
 * through the matching Initialize method, which hands it the drawer, the panel, the current
 * display mode and the mouse tolerance, and wires the engine's change and cursor handlers before
 * the overlay is stored by the base class. Callers later address overlays by an int index into
 * overlayCollection to attach or detach their own change handlers, or to close them. When built
 * with scroll and display-mode devices, the engine pushes scroll offsets and mode changes to the
 * stored overlays and to the drawer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
	public class BitmapOverlayEngine : BaseOverlayEngine
    {
        /// <summary>
        /// Kept in step with the drawer through the ImageSize setter.
        /// </summary>
        private Size imageSize;
        /// <summary>
        /// Display mode handed to every overlay created from now on. It is fixed at VDM_SCALEFIT by
        /// the first constructor and follows device_DisplayModeEvent when the second constructor is
        /// used.
        /// </summary>
        private VideoDisplayMode bitmapDisplayMode;
        /// <summary>
        /// Mouse tolerance passed to the shape overlays. Both constructors overwrite the
        /// initializer value of 4.
        /// </summary>
        private int minMouseDeviation = 4;

        /// <summary>
        /// Builds an engine with no scroll or display-mode source, so the display mode stays
        /// VDM_SCALEFIT and no scroll offset is ever applied.
        /// </summary>
        public BitmapOverlayEngine(Control picturePanel, Size imageSize, int minMouseDeviation)
            : base()
        {
            this.imageSize = imageSize;
            this.imagePanel = picturePanel;
            this.minMouseDeviation = minMouseDeviation;
            this.bitmapDisplayMode = VideoDisplayMode.VDM_SCALEFIT;
            // The drawer must exist before any Add call, because every Initialize method casts
            // overlayDrawer to BitmapOverlayDrawer and passes it on.
            this.overlayDrawer = new BitmapOverlayDrawer(picturePanel, imageSize, bitmapDisplayMode);
        }

        /// <summary>
        /// Builds an engine that follows the given devices: it starts in the device's current
        /// display mode and subscribes to its scroll and mode events, so later changes reach the
        /// overlays and the drawer.
        /// </summary>
        public BitmapOverlayEngine(Control picturePanel, IScrollable scrollDevice, IVideoDisplayMode displayDevice, Size imageSize, int minMouseDeviation)
            : base()
        {
            this.imageSize = imageSize;
            this.imagePanel = picturePanel;
            this.minMouseDeviation = minMouseDeviation;
            // Read before the drawer is created, so the drawer starts in the device's mode and not
            // in the default one.
            this.bitmapDisplayMode = displayDevice.DisplayMode;
            scrollDevice.VideoScrollEvent += new VideoScrollEventHandler(device_VideoScrollEvent);
            displayDevice.DisplayModeEvent += new DisplayModeEventHandler(device_DisplayModeEvent);
            this.overlayDrawer = new BitmapOverlayDrawer(picturePanel, imageSize, bitmapDisplayMode);
        }

		/// <summary>
		/// Setting the size forwards it to the drawer as well. Overlays that already exist are not
		/// updated here.
		/// </summary>
		public Size ImageSize
		{
			get { return this.imageSize; }
			set 
			{ 
				this.imageSize = value;
				((BitmapOverlayDrawer)this.overlayDrawer).ImageSize = this.imageSize;
			}
		}

        /// <summary>
        /// Adds an outline circle. Filled is forced to false after initialization because
        /// InitializeCircleOverlay takes no fill flag.
        /// </summary>
        public override int AddCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseBitmapOverlay circleOverlay = InitializeCircleOverlay(circlePoint, circleRadius, enabled,
                visible, color, penWidth, penStyle) as BaseBitmapOverlay;
            circleOverlay.Filled = false;
            return AddOverlayToCollection(circleOverlay);
        }

        /// <summary>
        /// Same as the other overload, but the caller chooses whether the circle is filled.
        /// </summary>
        public override int AddCircleOverlay(Point circlePoint, int circleRadius, bool enabled, bool visible, bool filled, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseBitmapOverlay circleOverlay = InitializeCircleOverlay(circlePoint, circleRadius, enabled,
                visible, color, penWidth, penStyle) as BaseBitmapOverlay;
            circleOverlay.Filled = filled;
            return AddOverlayToCollection(circleOverlay);
        }

        public override int AddLineOverlay(Point point1, Point point2, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseBitmapOverlay lineOverlay = InitializeLineOverlay(point1, point2, enabled, visible, color, penWidth, penStyle) as BaseBitmapOverlay;
            return AddOverlayToCollection(lineOverlay);
        }

        public override int AddReticleOverlay(ReticlePoint reticlePoint, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseBitmapOverlay reticleOverlay = InitializeReticleOverlay(reticlePoint, enabled, visible, color, penWidth, penStyle) as BaseBitmapOverlay;
            return AddOverlayToCollection(reticleOverlay);
        }

        /// <summary>
        /// Adds an outline rectangle, with Filled forced to false after initialization in the same
        /// way as for circles.
        /// </summary>
        public override int AddRectOverlay(Rectangle rect, bool enabled, bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseBitmapOverlay rectOverlay = InitializeRectangleOverlay(rect, enabled, visible, color, penWidth, penStyle) as BaseBitmapOverlay;
            rectOverlay.Filled = false;
            return AddOverlayToCollection(rectOverlay);
        }

        public override int AddRectOverlay(Rectangle rect, bool enabled, bool visible, bool filled, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            BaseBitmapOverlay rectOverlay = InitializeRectangleOverlay(rect, enabled, visible, color, penWidth, penStyle) as BaseBitmapOverlay;
            rectOverlay.Filled = filled;
            return AddOverlayToCollection(rectOverlay);
        }

        /// <summary>
        /// Image overlays get no change or cursor handlers and are not given the enabled flag (see
        /// InitializeImageOverlay).
        /// </summary>
        public override int AddImageOverlay(Rectangle imageRect, Image image, bool enabled, bool visible)
        {
            BaseBitmapOverlay imgOverlay = InitializeImageOverlay(imageRect, image, enabled, visible) as BaseBitmapOverlay;
            return AddOverlayToCollection(imgOverlay);
        }

        public override int AddTextOverlay(PointF textPoint, string text, Font font, Color color, bool enabled, bool visible)
        {
            BaseBitmapOverlay txtOverlay = InitializeTextOverlay(textPoint, text, font, color, enabled, visible) as BaseBitmapOverlay;
            return AddOverlayToCollection(txtOverlay);
        }

        /// <summary>
        /// Wires CircleChangedEvent and CursorChangedEvent to the engine's handlers. CloseOverlay
        /// removes both again, so the two places must stay matched whenever a subscription is
        /// added.
        /// </summary>
        protected override BaseOverlay InitializeCircleOverlay(Point circlePoint, int circleRadius, bool enabled,
            bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            CircleBitmapOverlay c = new CircleBitmapOverlay((BitmapOverlayDrawer)this.overlayDrawer, imagePanel,
                circlePoint, circleRadius, this.bitmapDisplayMode, enabled, visible,
                color, penWidth, penStyle, minMouseDeviation);

            // Subscribed here, when the overlay is created, so the engine hears every change made
            // through the mouse tracker for the whole life of the overlay.
            c.CircleChangedEvent += new ScaledCircleMouseTracker.CircleChangedEventHandler(circleOverlay_CircleChangedEvent);
            c.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);

            return c;
        }

        /// <summary>
        /// Builds a line overlay between the two points and wires its line-change and cursor events
        /// the same way as for circles.
        /// </summary>
        protected override BaseOverlay InitializeLineOverlay(Point point1, Point point2, bool enabled,
            bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            LineBitmapOverlay l = new LineBitmapOverlay((BitmapOverlayDrawer)this.overlayDrawer, imagePanel,
                point1, point2, this.bitmapDisplayMode, enabled, visible,
                color, penWidth, penStyle, minMouseDeviation);

            l.LineChangedEvent += new ScaledLineMouseTracker.LineChangedEventHandler(lineOverlay_LineChangedEvent);
            l.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);

            return l;
        }

        /// <summary>
        /// Builds a reticle overlay and wires its point-change and cursor events. CloseOverlay
        /// detaches the same handlers through the Reticle case.
        /// </summary>
        protected override BaseOverlay InitializeReticleOverlay(ReticlePoint reticlePoint, bool enabled,
            bool visible, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            ReticleBitmapOverlay r = new ReticleBitmapOverlay((BitmapOverlayDrawer)this.overlayDrawer,
                imagePanel, reticlePoint, this.bitmapDisplayMode, enabled, visible,
                color, penWidth, penStyle, minMouseDeviation);

            r.PointChangedEvent += new ScaledPointMouseTracker.PointChangedEventHandler(reticleOverlay_PointChangedEvent);
            r.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);

            return r;
        }

        /// <summary>
        /// Builds a rectangle overlay and wires its rect-change and cursor events. CloseOverlay
        /// detaches them through the Rect case.
        /// </summary>
        protected override BaseOverlay InitializeRectangleOverlay(Rectangle rect, bool enabled, bool visible,
            Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle)
        {
            RectBitmapOverlay rectangle = new RectBitmapOverlay((BitmapOverlayDrawer)this.overlayDrawer,
                imagePanel, rect, this.bitmapDisplayMode, enabled, visible,
                color, penWidth, penStyle, minMouseDeviation);

            rectangle.RectChangedEvent += new ScaledRectMouseTracker.RectChangedEventHandler(rectOverlay_RectChangedEvent);
            rectangle.CursorChangedEvent += new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);

            return rectangle;
        }

        /// <summary>
        /// Creates the overlay with only the visible flag; the enabled argument is accepted but not
        /// passed on, and no events are wired.
        /// </summary>
        protected override BaseOverlay InitializeImageOverlay(Rectangle imageRect, Image image, bool enabled, bool visible)
        {
            ImageBitmapOverlay imgOverlay = new ImageBitmapOverlay((BitmapOverlayDrawer)this.overlayDrawer,
                imagePanel, imageRect, image, this.bitmapDisplayMode, visible);
            return imgOverlay;
        }

        /// <summary>
        /// Like image overlays, text overlays receive no enabled flag and no event wiring.
        /// </summary>
        protected override BaseOverlay InitializeTextOverlay(PointF textPoint, string text, Font font, Color color, bool enabled, bool visible)
        {
            TextBitmapOverlay textOverlay = new TextBitmapOverlay((BitmapOverlayDrawer)this.overlayDrawer, imagePanel,
                textPoint, text, font, color, this.bitmapDisplayMode, visible);
            return textOverlay;
        }

        /// <summary>
        /// Closes every slot first and only then releases the drawer, so no overlay is left holding
        /// the drawer after it has been released. Empty slots are skipped inside CloseOverlay.
        /// </summary>
        public override void Close()
        {
            for (int i = 0; i < overlayCollection.Length; i++)
            {
                CloseOverlay(i);
            }
            ((BitmapOverlayDrawer)overlayDrawer).ReleaseOverlay();
        }

        /// <summary>
        /// Detaches the engine's handlers, calls the overlay's Release and clears the slot. An
        /// index past the end throws; a slot that is already empty returns quietly, so closing the
        /// same index twice does no harm.
        /// </summary>
        public override void CloseOverlay(int collectionIndex)
        {
            if (collectionIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }
            if (overlayCollection[collectionIndex] == null)
            {
                return;
            }

            // Removing with a new delegate instance works because delegates of the same target and
            // method compare equal. For image and text overlays, which were never subscribed, the
            // removal has no effect.
            overlayCollection[collectionIndex].CursorChangedEvent -= new BaseOverlay.CursorChangedEventHandler(overlay_CursorChangedEvent);
            // The cast in each case relies on OverlayType matching the concrete class created by
            // the Initialize methods. A type with no case here is still cleared from its slot
            // without Release being called.
            switch (overlayCollection[collectionIndex].OverlayType)
            {
                case OverlayType.Circle:
                    ((CircleBitmapOverlay)overlayCollection[collectionIndex]).CircleChangedEvent -= new ScaledCircleMouseTracker.CircleChangedEventHandler(circleOverlay_CircleChangedEvent);
                    ((CircleBitmapOverlay)overlayCollection[collectionIndex]).Release();
                    break;

                case OverlayType.Line:
                    ((LineBitmapOverlay)overlayCollection[collectionIndex]).LineChangedEvent -= new ScaledLineMouseTracker.LineChangedEventHandler(lineOverlay_LineChangedEvent);
                    ((LineBitmapOverlay)overlayCollection[collectionIndex]).Release();
                    break;

                case OverlayType.Reticle:
                    ((ReticleBitmapOverlay)overlayCollection[collectionIndex]).PointChangedEvent -= new ScaledPointMouseTracker.PointChangedEventHandler(reticleOverlay_PointChangedEvent);
                    ((ReticleBitmapOverlay)overlayCollection[collectionIndex]).Release();
                    break;

                case OverlayType.Rect:
                    ((RectBitmapOverlay)overlayCollection[collectionIndex]).RectChangedEvent -= new ScaledRectMouseTracker.RectChangedEventHandler(rectOverlay_RectChangedEvent);
                    ((RectBitmapOverlay)overlayCollection[collectionIndex]).Release();
                    break;

                case OverlayType.Image:
                    ((ImageBitmapOverlay)overlayCollection[collectionIndex]).Release();
                    break;

                case OverlayType.Text:
                    ((TextBitmapOverlay)overlayCollection[collectionIndex]).Release();
                    break;
            }

            // Clearing the slot makes later calls on this index return early, and makes the event
            // handlers in this class skip it.
            this.overlayCollection[collectionIndex] = null;
        }

        /// <summary>
        /// Forwards the paint event to the drawer. The engine does not subscribe this method
        /// itself, so the owner has to attach it to the panel's Paint event for overlays to appear.
        /// </summary>
        public void control_Paint(object sender, PaintEventArgs e)
        {
            ((BitmapOverlayDrawer)overlayDrawer).control_Paint(sender, e);
        }

        /// <summary>
        /// Lets a caller listen to one circle's changes. If the slot is empty or holds another
        /// overlay type, nothing happens and no error is raised; only an index past the end throws.
        /// </summary>
        public override void AddCircleOverlayChangedEventHandler(int overlayIndex, ScaledCircleMouseTracker.CircleChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is CircleBitmapOverlay)
            {
                ((CircleBitmapOverlay)overlayCollection[overlayIndex]).CircleChangedEvent += eh;
            }
        }

        /// <summary>
        /// Mirror of AddCircleOverlayChangedEventHandler. The caller must pass a delegate equal to
        /// the one it added, or the removal has no effect.
        /// </summary>
        public override void RemoveCircleOverlayChangedEventHandler(int overlayIndex, ScaledCircleMouseTracker.CircleChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is CircleBitmapOverlay)
            {
                ((CircleBitmapOverlay)overlayCollection[overlayIndex]).CircleChangedEvent -= eh;
            }
        }

        /// <summary>
        /// Same pattern as the circle version, for line overlays: a mismatched or empty slot is
        /// ignored.
        /// </summary>
        public override void AddLineOverlayChangedEventHandler(int overlayIndex, ScaledLineMouseTracker.LineChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is LineBitmapOverlay)
            {
                ((LineBitmapOverlay)overlayCollection[overlayIndex]).LineChangedEvent += eh;
            }
        }

        public override void RemoveLineOverlayChangedEventHandler(int overlayIndex, ScaledLineMouseTracker.LineChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is LineBitmapOverlay)
            {
                ((LineBitmapOverlay)overlayCollection[overlayIndex]).LineChangedEvent -= eh;
            }
        }

        /// <summary>
        /// Same pattern for reticle overlays, which report through PointChangedEvent.
        /// </summary>
        public override void AddReticleOverlayChangedEventHandler(int overlayIndex, ScaledPointMouseTracker.PointChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is ReticleBitmapOverlay)
            {
                ((ReticleBitmapOverlay)overlayCollection[overlayIndex]).PointChangedEvent += eh;
            }
        }

        public override void RemoveReticleOverlayChangedEventHandler(int overlayIndex, ScaledPointMouseTracker.PointChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is ReticleBitmapOverlay)
            {
                ((ReticleBitmapOverlay)overlayCollection[overlayIndex]).PointChangedEvent -= eh;
            }
        }

        /// <summary>
        /// Same pattern for rectangle overlays, through RectChangedEvent.
        /// </summary>
        public override void AddRectOverlayChangedEventHandler(int overlayIndex, ScaledRectMouseTracker.RectChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is RectBitmapOverlay)
            {
                ((RectBitmapOverlay)overlayCollection[overlayIndex]).RectChangedEvent += eh;
            }
        }

        public override void RemoveRectOverlayChangedEventHandler(int overlayIndex, ScaledRectMouseTracker.RectChangedEventHandler eh)
        {
            if (overlayIndex >= overlayCollection.Length)
            {
                throw new IndexOutOfRangeException();
            }

            if (overlayCollection[overlayIndex] is RectBitmapOverlay)
            {
                ((RectBitmapOverlay)overlayCollection[overlayIndex]).RectChangedEvent -= eh;
            }
        }

        #region device event handlers
        /// <summary>
        /// Pushes the new display mode to every stored reticle, rect, circle and line overlay, then
        /// updates the engine field so overlays added later start in the new mode, and finally
        /// updates the drawer. Image and text overlays are not visited here.
        /// </summary>
        private void device_DisplayModeEvent(object sender, VideoDisplayModeEventArgs args)
        {
            for (int i = 0; i < overlayCollection.Length; i++)
            {
                if (overlayCollection[i] != null)
                {
                    if (overlayCollection[i] is ReticleBitmapOverlay)
                    {
                        ((ReticleBitmapOverlay)overlayCollection[i]).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is RectBitmapOverlay)
                    {
                        ((RectBitmapOverlay)overlayCollection[i]).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is CircleBitmapOverlay)
                    {
                        ((CircleBitmapOverlay)overlayCollection[i]).DisplayMode = args.dspMode;
                    }
                    else if (overlayCollection[i] is LineBitmapOverlay)
                    {
                        ((LineBitmapOverlay)overlayCollection[i]).DisplayMode = args.dspMode;
                    }
                }
            }

            // Done after the loop; overlays created from now on by the Initialize methods pick up
            // this value.
            this.bitmapDisplayMode = args.dspMode;
            ((BitmapOverlayDrawer)overlayDrawer).DisplayMode = args.dspMode;
        }

        /// <summary>
        /// Turns the scroll position into an image origin with both signs flipped and gives it to
        /// each shape overlay and to the drawer. For example, scrolling to (30, 10) sets the origin
        /// to (-30, -10): the image's top-left now lies 30 pixels left of and 10 pixels above the
        /// panel's top-left. As with display modes, image and text overlays are not visited.
        /// </summary>
        private void device_VideoScrollEvent(object sender, VideoScrollEventArgs args)
        {
            for (int i = 0; i < overlayCollection.Length; i++)
            {
                if (overlayCollection[i] != null)
                {
                    // The if/else chain gives each stored overlay at most one update, and it uses
                    // the first type test that matches.
                    if (overlayCollection[i] is ReticleBitmapOverlay)
                    {
                        ((ReticleBitmapOverlay)overlayCollection[i]).ImageOrigin =
                            new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is RectBitmapOverlay)
                    {
                        ((RectBitmapOverlay)overlayCollection[i]).ImageOrigin =
                            new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is CircleBitmapOverlay)
                    {
                        ((CircleBitmapOverlay)overlayCollection[i]).ImageOrigin =
                            new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                    else if (overlayCollection[i] is LineBitmapOverlay)
                    {
                        ((LineBitmapOverlay)overlayCollection[i]).ImageOrigin =
                            new Point(-args.scrollPosX, -args.scrollPosY);
                    }
                }
            }

            ((BitmapOverlayDrawer)overlayDrawer).ImageOrigin =
                new Point(-args.scrollPosX, -args.scrollPosY);
        }
        #endregion
	}
}
