/*
 * Paints a round LED as a filled, rimmed circle with optional centred text. Property setters, the
 * blink timer and mouse enter and leave store state and call Invalidate, and OnPaint reads it all
 * at paint time. The lit state comes from _Luminious, or, while _Animation is Blinking, from
 * blinkPhase, which the timer flips every 500 ms.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace de.belderio.HORST.Controls.General
{
	/// <summary>
	/// Round LED, lit or not, blinking when animated, with centred text.
	/// </summary>
	public class StaticLED : Control
	{
		/// <summary>
		/// None shows the _Luminious state; Blinking ignores it and follows the timer's phase.
		/// </summary>
		public enum Animations
		{
			None,
			Blinking
		}

		private Color backColor = Color.Transparent;
		private Color backColorText = Color.Black;
		private Color foreColor = Color.Red;
		private Color foreColorText = Color.Black;
		private bool luminious = false;
		private bool mouseHighlight = false;
		private bool mouseOver = false;
		private byte opacity = 255;
		private string text = "";
		private Animations animation = Animations.None;
		/// <summary>
		/// True is the lit phase; every _Animation assignment resets it, so blinking starts lit.
		/// </summary>
		private bool blinkPhase = true;
		/// <summary>
		/// Owned and disposed by this control; enabled only while _Animation is Blinking.
		/// </summary>
		private Timer blinkTimer = new Timer();

		//--------------------------------------------------------------
		public StaticLED()
		{
			// SupportsTransparentBackColor must be on before the transparent BackColor below,
			// which WinForms otherwise rejects. ResizeRedraw repaints on resize because the
			// diameter follows the client size, and the other flags give double-buffered painting
			// done entirely in OnPaint.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
					 ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			blinkTimer.Interval = 500;
			blinkTimer.Tick += new EventHandler(blinkTimer_Tick);
		}

		//--------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				blinkTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Colour around the LED.</summary>
		public Color _BackColor
		{
			get { return backColor; }
			// Also sets Control.BackColor, which fills the area outside the circle; OnPaint does
			// not read the field.
			set { backColor = value; BackColor = value; Invalidate(); }
		}

		/// <summary>Colour of the LED's rim, the frame of its text.</summary>
		public Color _BackColorText
		{
			get { return backColorText; }
			set { backColorText = value; Invalidate(); }
		}

		/// <summary>Colour of the lit LED.</summary>
		public Color _ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; Invalidate(); }
		}

		/// <summary>Colour of the text.</summary>
		public Color _ForeColorText
		{
			get { return foreColorText; }
			set { foreColorText = value; Invalidate(); }
		}

		/// <summary>Whether the LED is lit.</summary>
		public bool _Luminious
		{
			get { return luminious; }
			set
			{
				if (luminious != value)
				{
					luminious = value;
					Invalidate();
				}
			}
		}

		/// <summary>Brightens the LED while the mouse is over it.</summary>
		public bool _MouseHighlight
		{
			get { return mouseHighlight; }
			set { mouseHighlight = value; Invalidate(); }
		}

		/// <summary>Opacity of the LED (0 = invisible, 255 = opaque).</summary>
		public byte _Opacity
		{
			get { return opacity; }
			set { opacity = value; Invalidate(); }
		}

		/// <summary>Text centred on the LED.</summary>
		public string _Text
		{
			get { return text; }
			// Null becomes an empty string, so OnPaint can read text.Length without a null check.
			set { text = (value == null) ? "" : value; Invalidate(); }
		}

		/// <summary>Blinking: the LED goes on and off by itself.</summary>
		public Animations _Animation
		{
			get { return animation; }
			set
			{
				animation = value;
				blinkPhase = true;
				// Switching to None stops the timer, and the LED falls back to _Luminious.
				blinkTimer.Enabled = (animation == Animations.Blinking);
				Invalidate();
			}
		}

		private bool IsLit
		{
			get
			{
				if (animation == Animations.Blinking)
				{
					return blinkPhase;
				}
				return luminious;
			}
		}

		//--------------------------------------------------------------
		private void blinkTimer_Tick(object sender, EventArgs e)
		{
			blinkPhase = !blinkPhase;
			Invalidate();
		}

		//--------------------------------------------------------------
		protected override void OnMouseEnter(EventArgs e)
		{
			// Tracked even with _MouseHighlight off, so turning the highlight on later applies at
			// the next paint.
			mouseOver = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		//--------------------------------------------------------------
		protected override void OnMouseLeave(EventArgs e)
		{
			mouseOver = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		//--------------------------------------------------------------
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// Subtracting 1 keeps the ellipse's right and bottom edge inside the client area; a 40
			// x 30 client gives diameter 29 and a circle at (5, 0).
			int diameter = Math.Min(ClientSize.Width, ClientSize.Height) - 1;
			// Too small to draw: nothing is painted, text included.
			if (diameter <= 2)
			{
				return;
			}
			Rectangle circle = new Rectangle((ClientSize.Width - diameter) / 2, (ClientSize.Height - diameter) / 2, diameter, diameter);

			// Unlit is foreColor darkened by half; the highlight below brightens either state.
			Color face = IsLit ? foreColor : ControlPaint.Dark(foreColor, 0.5f);
			if (mouseHighlight && mouseOver)
			{
				face = ControlPaint.Light(face);
			}

			// The alpha from _Opacity replaces the chosen colour's own alpha, for fill and rim
			// alike.
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(opacity, face)))
			{
				g.FillEllipse(brush, circle);
			}
			// Rim width scales with size and never drops below 1 pixel: diameter 29 gives 1, 64
			// gives 4.
			using (Pen pen = new Pen(Color.FromArgb(opacity, backColorText), Math.Max(1, diameter / 16)))
			{
				g.DrawEllipse(pen, circle);
			}

			if (text.Length > 0)
			{
				using (StringFormat format = new StringFormat())
				using (SolidBrush textBrush = new SolidBrush(foreColorText))
				{
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					// Centred both ways in the circle's bounding rectangle with a full-alpha
					// brush, so _Opacity does not fade the text.
					g.DrawString(text, Font, textBrush, circle, format);
				}
			}
		}
	}
}
