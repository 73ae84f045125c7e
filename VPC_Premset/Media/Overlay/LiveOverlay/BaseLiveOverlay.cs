using System.Drawing;
using System.Windows.Forms;

using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
	/// <summary>
	/// Abstract base for overlays drawn live by a LiveOverlayDrawer. Each instance registers itself
	/// with the drawer when constructed and is then addressed there by its index.
	/// </summary>
	public abstract class BaseLiveOverlay : BaseOverlay
	{
		/// <summary>
		/// Constructor of BaseLiveOverlay class
		/// </summary>
		/// <param name="overlayDrawer">The overlay drawer instance for drawing the overlay.</param>
		/// <param name="overlayType">The type of the overlay in terms of OverlayType.</param>
		/// <param name="displayMode">The display mode of the corresponding image in terms of VideoDisplayMode..</param>
		/// <param name="enabled">Represents the enable-state of the overlay.</param>
		/// <param name="visible">Represents the visible-state of the overlay.</param>
		/// <param name="color">The color of the overlay</param>
		/// <param name="width">The pen width of the overlay.</param>
		/// <param name="style">The pen style of the overlay.</param>
		/// <param name="minMouseDeviation">the minimal range of the tolerance of the mouse in pixels</param>
		public BaseLiveOverlay(LiveOverlayDrawer overlayDrawer, OverlayType overlayType, 
			VideoDisplayMode displayMode, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
		{
			// Only this constructor sets the mouse tolerance. The other constructor leaves it at
			// 0.
			this.minMouseDeviation = minMouseDeviation;
			this.enabled = enabled;
			this.visible = visible;
			this.overlayDrawer = overlayDrawer;
			this.overlayType = overlayType;
            this.displayMode = displayMode;
			// The index returned by the drawer identifies this overlay in later SetVisible and
			// SetFilled calls, so it must be taken from this one registration.
			this.overlayIndex = overlayDrawer.AddOverlay(overlayType, color, width, style, visible);
		}

		/// <summary>
		/// Constructor for base overlay without line properties (color, width, style)
		/// </summary>
		/// <param name="overlayDrawer">The overlay drawer instance for drawing the overlay.</param>
		/// <param name="overlayType">The type of the overlay in terms of OverlayType.</param>
		/// <param name="displayMode">The display mode of the corresponding image in terms of VideoDisplayMode..</param>
		/// <param name="enabled">Represents the enable-state of the overlay.</param>
		/// <param name="visible">Represents the visible-state of the overlay.</param>
		public BaseLiveOverlay(LiveOverlayDrawer overlayDrawer, OverlayType overlayType, 
			VideoDisplayMode displayMode, bool enabled, bool visible)
		{
			this.enabled = enabled;
			this.visible = visible;
			this.overlayDrawer = overlayDrawer;
			this.overlayType = overlayType;
            this.displayMode = displayMode;
			// Registers without colour, width or style, so the drawer's own line settings apply.
			this.overlayIndex = overlayDrawer.AddOverlay(overlayType, visible);
		}

        protected VideoDisplayMode displayMode;
        protected Point imageOrigin;

		/// <summary>
		/// Gets or sets the visibility-state of the overlay.
		/// </summary>
		public override bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
				// The drawer is updated before the redraw so that DrawOverlays sees the new state.
				// Every assignment redraws all overlays, even when the value is unchanged.
				this.overlayDrawer.SetVisible(this.overlayIndex, value);
				(this.overlayDrawer as LiveOverlayDrawer).DrawOverlays();
			}
		}

		/// <summary>
		/// Gets or sets the filled-state of the overlay.
		/// </summary>
		public override bool Filled
		{
			get
			{
				return this.filled;
			}
			set
			{
				this.filled = value;
				// Same order as Visible: store, pass to the drawer, then redraw.
				this.overlayDrawer.SetFilled(this.overlayIndex, value);
				(this.overlayDrawer as LiveOverlayDrawer).DrawOverlays();
			}
		}

		/// <summary>
		/// Gets or sets the display mode of the corresponding image
		/// </summary>
		public abstract VideoDisplayMode DisplayMode { get; set; }
		public abstract Point ImageOrigin { get; set; }
	}
}
