/*
 * Runs LiveOverlayEngine on a panel with a bitmap-backed renderer that plays the overlay,
 * scrolling and display-mode roles at once. It adds a rectangle and a reticle, then reads the
 * drawn pixels and the calls the renderer counted. Close must clear the overlay exactly once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.HORST;
using de.belderio.IMedia.Renderer;
using de.belderio.Media.Overlay;
using de.belderio.Media.Overlay.LiveOverlay;
using Xunit;

namespace VPC_Premset.Tests
{
    // LiveOverlayEngine draws its overlays through the renderer's IOverlay.
    public class LiveOverlayTests
    {
        // What a host hands the engine: a renderer with an overlay surface (here a bitmap), scrolling and display mode.
        class Renderer : IOverlay, IScrollable, IVideoDisplayMode
        {
            /// <summary>
            /// 200 x 100 matches NativeWidth, NativeHeight and the panel's client size, so overlay
            /// coordinates fall 1:1 onto Surface pixels.
            /// </summary>
            public Bitmap Surface = new Bitmap(200, 100);
            /// <summary>
            /// Counters that let the test see whether the engine called DrawOverlay and
            /// ClearOverlay, and how often.
            /// </summary>
            public int Drawn, Cleared;
            /// <summary>
            /// Each call hands out a new Graphics on Surface and ReleaseGraphics disposes it, so
            /// whatever the engine draws lands in Surface.
            /// </summary>
            public Graphics GetGraphics() { return Graphics.FromImage(Surface); }
            public void ReleaseGraphics(Graphics graphics) { graphics.Dispose(); }
            public void DrawOverlay(Graphics graphics) { Drawn++; }
            public void ClearOverlay() { Cleared++; }
            public int NativeWidth { get { return 200; } }
            public int NativeHeight { get { return 100; } }
            public int ScrollPosX { get; set; }
            public int ScrollPosY { get; set; }
#pragma warning disable CS0067
            /// <summary>
            /// The interfaces require these events, but nothing raises them here, hence the
            /// unused-event warning is switched off.
            /// </summary>
            public event VideoScrollEventHandler VideoScrollEvent;
            public VideoDisplayMode DisplayMode { get; set; }
            public event DisplayModeEventHandler DisplayModeEvent;
#pragma warning restore CS0067
        }

        [Fact]
        public void EngineDrawsRectangleAndReticleThroughTheRendererAndClearsOnClose()
        {
            Renderer renderer = new Renderer { DisplayMode = VideoDisplayMode.Normal };
            using (Panel panel = new Panel())
            {
                panel.ClientSize = new Size(200, 100);
                // The same object fills all three renderer roles.
                LiveOverlayEngine engine = new LiveOverlayEngine(panel, renderer, renderer, renderer, null, 4);
                engine.AddRectOverlay(new Rectangle(20, 10, 60, 40), true, true, Color.Red, OverlayPenWidth.Width2, OverlayPenStyle.SOLID);
                engine.AddReticleOverlay(new ReticlePoint(new Point(150, 50), 0), true, true, Color.Lime, OverlayPenWidth.VeryThin, OverlayPenStyle.Solid);

                Assert.True(renderer.Drawn > 0);
                Bitmap s = renderer.Surface;
                // (20, 30) lies on the left edge and (50, 10) on the top edge, while (50, 30),
                // inside the 60 x 40 box, must stay white, so the rectangle is an outline.
                Assert.Equal(Color.Red.ToArgb(), s.GetPixel(20, 30).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), s.GetPixel(50, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), s.GetPixel(50, 30).ToArgb());
                // Around the reticle at (150, 50), (150, 5) lies on its vertical line and (190,
                // 50) on its horizontal line.
                Assert.Equal(Color.Lime.ToArgb(), s.GetPixel(150, 5).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), s.GetPixel(190, 50).ToArgb());

                engine.Close();
                Assert.Equal(1, renderer.Cleared);
            }
        }
    }
}
