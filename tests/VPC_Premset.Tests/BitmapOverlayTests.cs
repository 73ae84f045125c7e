using System.Drawing;
using System.Windows.Forms;
using de.belderio.HORST;
using de.belderio.Media.Overlay;
using de.belderio.Media.Overlay.BitmapOverlay;
using Xunit;

namespace VPC_Premset.Tests
{
	public class BitmapOverlayTests
	{
		[Fact]
		public void EngineDrawsRectangleAndReticleOntoTheImageAndClosesThem()
		{
			using (Panel panel = new Panel())
			using (Bitmap bitmap = new Bitmap(200, 100))
			{
				panel.ClientSize = new Size(200, 100);
				BitmapOverlayEngine engine = new BitmapOverlayEngine(panel, new Size(200, 100), 4);
				int rect = engine.AddRectOverlay(new Rectangle(20, 10, 60, 40), true, true, Color.Red, OverlayPenWidth.Width2, OverlayPenStyle.SOLID);
				engine.AddReticleOverlay(new ReticlePoint(new Point(150, 50), 0), true, true, Color.Lime, OverlayPenWidth.VeryThin, OverlayPenStyle.Solid);

				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.Black);
					engine.control_Paint(panel, new PaintEventArgs(graphics, new Rectangle(0, 0, 200, 100)));
				}

				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 30).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 10).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 30).ToArgb());
				Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(150, 5).ToArgb());
				Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(190, 50).ToArgb());

				// a circle whose radius is set afterwards is drawn with it
				int circle = engine.AddCircleOverlay(new Point(100, 50), 10, true, true, Color.Blue, OverlayPenWidth.Width2, OverlayPenStyle.Solid);
				((CircleBitmapOverlay)engine.OverlayCollection[circle]).Radius = 30;
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.Black);
					engine.control_Paint(panel, new PaintEventArgs(graphics, new Rectangle(0, 0, 200, 100)));
				}
				Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(100, 20).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(100, 40).ToArgb());

				engine.CloseOverlay(rect);
				engine.Close();
			}
		}
	}
}
