/*
 * Drives RectTrackerControl and ProfileLineControl with mouse events raised on their host panel
 * and checks the rectangles and lines they report. It also writes a short file through Export2Txt
 * and reads it back. The trackers listen to the host rather than being clicked themselves, so
 * Host.Drag raises down, move and up on the panel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Helpers;
using Xunit;

namespace VPC_Premset.Tests
{
    // The helpers RectTrackerControl, ProfileLineControl and Export2Txt.
    public class HelperControlTests
    {
        // The control the trackers hang on (a live image panel in the program); the test moves the mouse on it.
        class Host : Panel
        {
            public Host() { ClientSize = new Size(200, 200); }
            /// <summary>
            /// A single move between down and up, so the control sees one jump from the grab point
            /// to the drop point.
            /// </summary>
            public void Drag(Point from, Point to)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            }
        }

        [Fact]
        public void RectTrackerControl_ReportsTheDraggedRectangle()
        {
            using (Host host = new Host())
            using (RectTrackerControl tracker = new RectTrackerControl(host, new Rectangle(20, 20, 60, 40), Color.Red))
            {
                RectTrackerEventArgs last = null;
                tracker.RectChanged += (s, e) => last = e;

                // (80, 60) is the corner 20 + 60, 20 + 40. Moving it by (20, 30) grows the size to
                // 80 x 70 while the top-left stays at (20, 20).
                host.Drag(new Point(80, 60), new Point(100, 90));       // bottom right corner
                Assert.Equal(new Rectangle(20, 20, 60, 40), last.oldRect);
                Assert.Equal(new Rectangle(20, 20, 80, 70), last.newRect);

                host.Drag(new Point(50, 50), new Point(60, 55));        // inside: moves the rectangle
                // A grab inside shifts by (10, 5), so (20, 20) becomes (30, 25); the size from the
                // resize above is kept, and Location follows the top-left.
                Assert.Equal(new Rectangle(30, 25, 80, 70), tracker.Rect);
                Assert.Equal(new Point(30, 25), tracker.Location);
            }
        }

        [Fact]
        public void ProfileLineControl_ReportsTheDraggedLine()
        {
            using (Host host = new Host())
            using (ProfileLineControl line = new ProfileLineControl(host, new Point(10, 10), new Point(50, 30), Color.Red))
            {
                ProfileLineEventArgs last = null;
                line.LineChanged += (s, e) => last = e;

                // (51, 29) is one pixel off end point (50, 30), so an end is caught within a small
                // distance.
                host.Drag(new Point(51, 29), new Point(120, 80));        // grabs the end point
                Assert.Equal(new Point(50, 30), last.oldPoint2);
                Assert.Equal(new Point(10, 10), last.newPoint1);
                Assert.Equal(new Point(120, 80), last.newPoint2);
                // Rect is the box spanned by the two points: from (10, 10) to (120, 80), which is
                // 110 x 70.
                Assert.Equal(new Rectangle(10, 10, 110, 70), line.Rect);

                // (90, 90) is near neither end, so last still holds the points of the previous
                // drag.
                host.Drag(new Point(90, 90), new Point(150, 150));       // not on an end: the line stays
                Assert.Equal(new Point(10, 10), last.newPoint1);
                Assert.Equal(new Point(120, 80), last.newPoint2);
            }
        }

        [Fact]
        public void Export2Txt_WritesAFileThatReadsBack_AlsoForABareFileName()
        {
            // The bare name resolves against the current directory. The second path sits in a new,
            // not yet existing folder, so the asserts pass only if the write creates that folder.
            string bare = "Export2Txt_" + Guid.NewGuid().ToString("N") + ".txt";
            string inFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "profile.txt");
            try
            {
                foreach (string file in new[] { bare, inFolder })
                {
                    Assert.True(Export2Txt.WriteHeader(file, "Profil Länge"));
                    Assert.True(Export2Txt.Write(file, "5;"));
                    Assert.True(Export2Txt.WriteLine(file, "55"));
                    // Write adds no line break and WriteLine ends the line, so "5;" and "55" join
                    // into one line. The file is read as ISO-8859-1, so ä counts as one byte.
                    Assert.Equal(new[] { "Profil Länge", "5;55" }, File.ReadAllLines(file, Encoding.GetEncoding("ISO-8859-1")));
                }
            }
            finally
            {
                File.Delete(bare);
                Directory.Delete(Path.GetDirectoryName(inFolder), true);
            }
        }
    }
}
