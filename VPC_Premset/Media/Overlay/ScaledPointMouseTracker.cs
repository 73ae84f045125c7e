/*
 * Lets the user drag a reticle point, made of a vertical and a horizontal line, using mouse events
 * that the base tracker has already scaled to image coordinates. On mouse down, hit tests decide
 * which lines are grabbed and a matching cursor is announced. While the button is held, moves
 * shift the grabbed coordinates, clamp them to the image and raise PointChangedEvent. Without a
 * held button, moves only update the cursor, and mouse up clears the grab. The hit tolerance
 * mouseDeviation follows the image-to-control width ratio and is recomputed in ControlSizeChanged.
 * Release undoes the constructor's event subscriptions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay
{
    /// <summary>
    /// tracks mouse interaction for points (points with horizontal and vertical line)
    /// </summary>
    public class ScaledPointMouseTracker : ScaledMouseTracker
    {
        #region members

        /// <summary>
        /// the reticle's drawing position, length etc
        /// </summary>
        private ReticlePoint reticlePoint;

        /// <summary>
        /// Records which lines the last mouse down grabbed. When both are true the whole point is
        /// dragged, and mouse up clears both.
        /// </summary>
        private bool changeVerticalLine = false;
        private bool changeHorizontalLine = false;
        /// <summary>
        /// minimal mouse pointer deviation for mouse interactions with the reticle
        /// </summary>
        private int minMouseDeviation = 4;
        /// <summary>
        /// calculated mouse pointer deviation for mouse interactions with the reticle
        /// </summary>
        private int mouseDeviation = 4;

        /// <summary>
        /// overlay index, used by OverlayDrawer to access the correct reticle
        /// </summary>
        public int overlayIndex = -1;

        #endregion

        #region events

        public delegate void CursorChangedEventHandler(object sender, CursorEventArgs args);
        public event CursorChangedEventHandler CursorChangedEvent;

        public delegate void PointChangedEventHandler(object sender, PointChangedEventArgs args);
        public event PointChangedEventHandler PointChangedEvent;

        #endregion
        #region construction & destruction

        public ScaledPointMouseTracker(Control control, Size imageSize, int overlayIndex, ReticlePoint point, VideoDisplayMode displayMode, int minMouseDeviation)
            : base(control, imageSize, overlayIndex, displayMode)
        {
            this.reticlePoint = point;
            this.overlayIndex = overlayIndex;
            this.minMouseDeviation = minMouseDeviation;
            // The integer division truncates the ratio. A 1920-wide image in an 800-wide control
            // gives 1920/800 = 2, times 4 = 8 pixels of tolerance in image coordinates. A 640-wide
            // image gives 0, which the check below raises to minMouseDeviation.
            this.mouseDeviation = (imageSize.Width / control.ClientSize.Width) * minMouseDeviation;

            // correct mouse deviation
            if (mouseDeviation < minMouseDeviation)
            {
                mouseDeviation = minMouseDeviation;
            }

            // Subscribes to the base tracker's scaled events; Release must be called to detach
            // them again.
            base.ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(Base_ScaledMouseMovedEvent);
            base.ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(Base_ScaledMouseDownEvent);
            base.ScaledMouseUpEvent += new ScaledMouseTracker.MouseUpEventHandler(Base_ScaledMouseUpEvent);
        }

        /// <summary>
        /// Releases from the currently active overlaydrawer
        /// </summary>
        public void Release()
        {
            // The handlers come off before the base is released, undoing the constructor's
            // subscriptions.
            base.ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(Base_ScaledMouseMovedEvent);
            base.ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(Base_ScaledMouseDownEvent);
            base.ScaledMouseUpEvent -= new ScaledMouseTracker.MouseUpEventHandler(Base_ScaledMouseUpEvent);

            base.Release();
        }

        #endregion

        #region private and protected methods    

        #region eventhandling

        /// <summary>
        /// mouse down on video screen clicked - determine if and which reticle is hit
        /// </summary>
        private void Base_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            // Both hit results are kept so that the move handler knows which coordinates to drag
            // until mouse up.
            changeVerticalLine = IsVerticalLineHit(args);
            changeHorizontalLine = IsHorizontalLineHit(args);

            Cursor cursor = null;

            // A hit on both lines means the crossing was grabbed and gives SizeAll. One line gives
            // a single-axis cursor, and a miss resets to Default.
            if (changeVerticalLine && changeHorizontalLine == true)
            {
                cursor = Cursors.SizeAll;
            }
            else if (changeVerticalLine)
            {
                cursor = Cursors.SizeWE;
            }
            else if (changeHorizontalLine)
            {
                cursor = Cursors.SizeNS;
            }
            else
            {
                cursor = Cursors.Default;
            }

            if (CursorChangedEvent != null)
                CursorChangedEvent(this, new CursorEventArgs(cursor));
        }

        /// <summary>
        /// mouse released on video screen - stop dragging and reset the cursor
        /// </summary>
        private void Base_ScaledMouseUpEvent(object sender, MouseEventArgs args)
        {
            // remove cursor!
            Cursor cursor = Cursors.Default;
            // Clearing both flags ends any drag, so later moves only update the cursor.
            changeVerticalLine = false;
            changeHorizontalLine = false;

            if (CursorChangedEvent != null)
                CursorChangedEvent(this, new CursorEventArgs(cursor));
        }

        /// <summary>
        /// mouse is moved over video screen - if reticle was hit, move it
        /// </summary>
        private void Base_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            // mouseDown comes from the base tracker. While it is set, the grabbed lines follow the
            // pointer; otherwise only the hover cursor changes.
            if (mouseDown)
            {
                bool changed = false;

                if (changeVerticalLine && changeHorizontalLine)
                {
                    // args are already in image coordinates, so they are written straight into the
                    // point.
                    reticlePoint.Point.X = args.X;
                    reticlePoint.Point.Y = args.Y;
                    changed = true;
                }
                else if (changeVerticalLine)
                {
                    reticlePoint.Point.X = args.X;
                    changed = true;
                }
                else if (changeHorizontalLine)
                {
                    reticlePoint.Point.Y = args.Y;
                    changed = true;
                }

                // keep the point inside the image
                if (reticlePoint.Point.X < 1)
                {
                    // Clamping runs on every move while the button is down, even when nothing is
                    // grabbed. With a 640-wide image, X = -5 becomes 1, X = 700 becomes 630 and X
                    // = 639 stays as it is.
                    reticlePoint.Point.X = 1;
                }
                if (reticlePoint.Point.X >= imageSize.Width)
                {
                    reticlePoint.Point.X = imageSize.Width - 10;
                }
                if (reticlePoint.Point.Y < 1)
                {
                    reticlePoint.Point.Y = 1;
                }
                if (reticlePoint.Point.Y >= imageSize.Height)
                {
                    reticlePoint.Point.Y = imageSize.Height - 10;
                }

                // Only a grabbed line raises PointChangedEvent; a clamp alone does not.
                if (changed == true)
                {
                    if (PointChangedEvent != null)
                        PointChangedEvent(this, new PointChangedEventArgs(reticlePoint.Point));
                }
            }
            else
            {
                bool VertHit = IsVerticalLineHit(args);
                bool HorzHit = IsHorizontalLineHit(args);

                Cursor cursor = null;

                // Uses the same cursor choice as mouse down but keeps no hit results, so hovering
                // never starts a drag.
                if ((VertHit == true) && (HorzHit == true))
                {
                    cursor = Cursors.SizeAll;
                }
                else if (VertHit)
                {
                    cursor = Cursors.SizeWE;
                }
                else if (HorzHit)
                {
                    cursor = Cursors.SizeNS;
                }
                else
                {
                    cursor = Cursors.Default;
                }

                if (CursorChangedEvent != null)
                    CursorChangedEvent(this, new CursorEventArgs(cursor));
            }
        }

        #endregion

        #region utility methods

        /// <summary>
        /// is point hit
        /// </summary>
        private bool IsPointHit(MouseEventArgs args)
        {
            // A square test around the point: X and Y must each lie strictly within mouseDeviation
            // of it.
            if ((args.X < (reticlePoint.Point.X + mouseDeviation)) && (args.X > (reticlePoint.Point.X - mouseDeviation)))
            {
                if ((args.Y > (reticlePoint.Point.Y - mouseDeviation)) && (args.Y < (reticlePoint.Point.Y + mouseDeviation)))
                {
                    // it's a hit!
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// is vertical line hit
        /// </summary>
        private bool IsVerticalLineHit(MouseEventArgs args)
        {
            // A nonzero Length limits the line to Point.Y ± Length. For example, with point
            // (100,50), Length 20 and mouseDeviation 4, a hit needs 96 < X < 104 and 30 < Y < 70,
            // bounds excluded. Length 0 treats the line as unbounded, so only X is tested.
            if (reticlePoint.Length != 0)
            {
                if ((args.X < (reticlePoint.Point.X + mouseDeviation)) && (args.X > (reticlePoint.Point.X - mouseDeviation)))
                {
                    if ((args.Y > (reticlePoint.Point.Y - reticlePoint.Length)) && (args.Y < (reticlePoint.Point.Y + reticlePoint.Length)))
                    {
                        // it's a hit!
                        return true;
                    }
                }
                return false;
            }
            else
            {
                if ((args.X < (reticlePoint.Point.X + mouseDeviation)) && (args.X > (reticlePoint.Point.X - mouseDeviation)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// is horizontal line hit
        /// </summary>
        private bool IsHorizontalLineHit(MouseEventArgs args)
        {
            // The vertical test with the axes swapped: Y must lie within mouseDeviation and, for a
            // nonzero Length, X within Point.X ± Length.
            if (reticlePoint.Length != 0)
            {
                if ((args.Y > (reticlePoint.Point.Y - mouseDeviation)) && (args.Y < (reticlePoint.Point.Y + mouseDeviation)))
                {
                    if ((args.X > (reticlePoint.Point.X - reticlePoint.Length)) && (args.X < (reticlePoint.Point.X + reticlePoint.Length)))
                    {
                        // it's a hit!
                        return true;
                    }
                }
                return false;
            }
            else
            {
                if ((args.Y > (reticlePoint.Point.Y - mouseDeviation)) && (args.Y < (reticlePoint.Point.Y + mouseDeviation)))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// if size of control changes, new min mouse deviation value needs to be adjusted!
        /// </summary>
        public void ControlSizeChanged()
        {
            // A zero-width control keeps the previous mouseDeviation rather than dividing by zero.
            // The result is then floored at minMouseDeviation, as in the constructor.
            if (control.ClientSize.Width > 0)
                mouseDeviation = (imageSize.Width / control.ClientSize.Width) * minMouseDeviation;

            // correct mouse deviation
            if (mouseDeviation < minMouseDeviation)
            {
                mouseDeviation = minMouseDeviation;
            }

            // Raises PointChangedEvent with the current point even though it did not move.
            if (PointChangedEvent != null)
                PointChangedEvent(this, new PointChangedEventArgs(reticlePoint.Point));
        }

        /// <summary>
        /// update listening objects e.g. Overlaydrawer
        /// </summary>
        public void Update()
        {
            // default handling
            if (PointChangedEvent != null)
                PointChangedEvent(this, new PointChangedEventArgs(reticlePoint.Point));
        }

        #endregion

        #region accessors           

        /// <summary>
        /// minimum mouse deviation value in pixel, used for mouse interaction with the reticles (dragging)
        /// </summary>
        public int MinMouseDeviation
        {
            get
            {
                return minMouseDeviation;
            }
            set
            {
                // Only the minimum changes here; mouseDeviation keeps its old value until
                // ControlSizeChanged recomputes it.
                minMouseDeviation = value;
            }
        }

        /// <summary>
        /// the reticle
        /// </summary>
        public ReticlePoint Point
        {
            get
            {
                return reticlePoint;
            }
            set
            {
                // Replacing the reticle calls Update, so listeners receive its position at once.
                reticlePoint = value;
                Update();
            }
        }

        #endregion
    }

    /// <summary>
    /// point changed event args
    /// </summary>
    public class PointChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Point is a value type, so the args carry a snapshot taken when the event was raised;
        /// later drags do not alter it.
        /// </summary>
        public Point point;
        public PointChangedEventArgs(Point point)
        {
            this.point = point;
        }
    }
}
