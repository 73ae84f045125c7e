using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using de.belderio.HORST.Statistic;
using de.belderio.HORST.UserControls;
using de.belderio.IMedia.Source;
using de.belderio.Resources;
using Xunit;
using HS = de.belderio.IMedia.Statistic;
using VL = de.belderio.VideoLibrary.Helpers;

namespace VPC_Premset.Tests
{
    // Histograms and profiles of known frames through StatisticEngine2 (HORST.Statistic) and StatisticEngine (VideoLibrary.Helpers).
    public class StatisticsTests
    {
        // 4x4 Y8 frame, pixel i = 10 * i + 5 (5 ... 155); its diagonal is 5, 55, 105, 155.
        static byte[] Y8Frame()
        {
            byte[] f = new byte[16];
            for (int i = 0; i < 16; i++) f[i] = (byte)(10 * i + 5);
            return f;
        }

        // 2x2 RGB24 frame (bytes B, G, R): R 10/40/70/100, G 20/50/80/110, B 30/60/90/120.
        static byte[] RgbFrame()
        {
            return new byte[] { 30, 20, 10, 60, 50, 40, 90, 80, 70, 120, 110, 100 };
        }

        static T Feed<T>(byte[] frame, Func<IntPtr, T> cb)
        {
            GCHandle h = GCHandle.Alloc(frame, GCHandleType.Pinned);
            try { return cb(h.AddrOfPinnedObject()); }
            finally { h.Free(); }
        }

        static void Check(long count, int min, int max, double mean, long c, int mi, int ma, double me)
        {
            Assert.Equal(count, c);
            Assert.Equal(min, mi);
            Assert.Equal(max, ma);
            Assert.Equal(mean, me, 6);
        }

        static HS.IStatistic[] Engine2(HS.StatisticMode mode, byte[] frame, int w, int h, EnumPixelFormat pf)
        {
            StatisticEngine2 engine = new StatisticEngine2(null);
            engine.Active = true;
            engine.Mode = mode;
            Assert.Equal(0, Feed(frame, p => engine.RawDataCB(w, h, (int)pf, p, frame.Length)));
            Assert.Equal(pf, engine.GetImageStatistic().Codec);
            return engine.GetImageStatistic().Channel;
        }

        static VL.IStatistic[] Engine(VL.StatisticMode mode, byte[] frame, int w, int h, VL.ColorFormat cf)
        {
            VL.StatisticEngine engine = new VL.StatisticEngine(null);
            engine.Active = true;
            engine.Mode = mode;
            Assert.Equal(0, Feed(frame, p => engine.RawDataCB(w, h, (int)cf, p, frame.Length)));
            Assert.Equal(cf, engine.GetImageStatistic().Codec);
            return engine.GetImageStatistic().Channel;
        }

        [Fact]
        public void StatisticEngine2_HistogramAndProfile_Y8AndRgb24()
        {
            HS.IStatistic[] s = Engine2(HS.StatisticMode.Statistics, Y8Frame(), 4, 4, EnumPixelFormat.PF_8_MONO);
            Assert.Single(s);
            Assert.Equal(256, s[0].Histogram.Length);
            Check(16, 5, 155, 80, s[0].Count, s[0].Min, s[0].Max, s[0].Mean);

            s = Engine2(HS.StatisticMode.Profile, Y8Frame(), 4, 4, EnumPixelFormat.PF_8_MONO);
            Assert.Equal(new uint[] { 5, 55, 105, 155 }, s[0].Histogram);
            Check(4, 5, 155, 80, s[0].Count, s[0].Min, s[0].Max, s[0].Mean);

            s = Engine2(HS.StatisticMode.Histogram, RgbFrame(), 2, 2, EnumPixelFormat.PF_24_RGB);
            Assert.Equal(3, s.Length);
            Check(4, 10, 100, 55, s[0].Count, s[0].Min, s[0].Max, s[0].Mean);
            Check(4, 20, 110, 65, s[1].Count, s[1].Min, s[1].Max, s[1].Mean);
            Check(4, 30, 120, 75, s[2].Count, s[2].Min, s[2].Max, s[2].Mean);

            s = Engine2(HS.StatisticMode.Profile, RgbFrame(), 2, 2, EnumPixelFormat.PF_24_RGB);
            Assert.Equal(new uint[] { 10, 100 }, s[0].Histogram);
            Assert.Equal(new uint[] { 30, 120 }, s[2].Histogram);
            Check(2, 20, 110, 65, s[1].Count, s[1].Min, s[1].Max, s[1].Mean);
        }

        [Fact]
        public void StatisticEngine_HistogramAndProfile_Y8AndRgb24()
        {
            VL.IStatistic[] s = Engine(VL.StatisticMode.Histogram, Y8Frame(), 4, 4, VL.ColorFormat.Y8);
            Check(16, 5, 155, 80, s[0].Count, s[0].Min, s[0].Max, s[0].Mean);

            s = Engine(VL.StatisticMode.Profile, Y8Frame(), 4, 4, VL.ColorFormat.Y8);
            Assert.Equal(new uint[] { 5, 55, 105, 155 }, s[0].Histogram);
            Check(4, 5, 155, 80, s[0].Count, s[0].Min, s[0].Max, s[0].Mean);

            s = Engine(VL.StatisticMode.Histogram, RgbFrame(), 2, 2, VL.ColorFormat.RGB24);
            Check(4, 10, 100, 55, s[0].Count, s[0].Min, s[0].Max, s[0].Mean);
            Check(4, 30, 120, 75, s[2].Count, s[2].Min, s[2].Max, s[2].Mean);

            s = Engine(VL.StatisticMode.Profile, RgbFrame(), 2, 2, VL.ColorFormat.RGB24);
            Assert.Equal(new uint[] { 10, 100 }, s[0].Histogram);
            Check(2, 20, 110, 65, s[1].Count, s[1].Min, s[1].Max, s[1].Mean);
        }

        [Fact]
        public void Engines_RefuseFramesShorterThanTheirFormat()
        {
            byte[] frame = new byte[15];
            StatisticEngine2 engine2 = new StatisticEngine2(null);
            engine2.Active = true;
            Assert.Equal(-1, Feed(frame, p => engine2.RawDataCB(4, 4, (int)EnumPixelFormat.PF_8_MONO, p, frame.Length)));
            Assert.Null(engine2.GetImageStatistic());

            VL.StatisticEngine engine = new VL.StatisticEngine(null);
            engine.Active = true;
            Assert.Equal(-1, Feed(frame, p => engine.RawDataCB(2, 2, (int)VL.ColorFormat.RGB24, p, 11)));
            Assert.Null(engine.GetImageStatistic());
        }

        [Fact]
        public void StatsHistogram_FedByStatisticEngine2_ShowsTheChannels()
        {
            StatisticEngine2 engine = new StatisticEngine2(null);
            using (StatsHistogram view = new StatsHistogram())
            {
                view.StatsEngine = engine;
                view.Active = true;
                view._ShowAllChannels = true;
                byte[] frame = RgbFrame();
                Feed(frame, p => engine.RawDataCB(2, 2, (int)EnumPixelFormat.PF_24_RGB, p, frame.Length));

                Assert.Equal(3, view.ChannelCount);
                TableLayoutPanel table = (TableLayoutPanel)view.Controls[0];
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(100f / 3, table.ColumnStyles[i].Width, 3);
                    Assert.Equal(255, ((HistogramWithTrackBars)table.GetControlFromPosition(i, 0))._ValueTop);
                }
                Assert.Equal(0f, table.ColumnStyles[3].Width);

                view.ActiveChannel = 2;
                Assert.Equal(30, view.Min);
                Assert.Equal(120, view.Max);
                Assert.Equal(75, view.Mean, 6);
            }
        }

        class Bar : SingleTrackBar
        {
            public void Drag(int from, int to)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from, 13, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to, 13, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to, 13, 0));
            }
        }

        [Fact]
        public void SingleTrackBar_ThumbDraggedByTheMouseSetsTheValue()
        {
            using (Bar bar = new Bar())
            {
                bar.Size = new System.Drawing.Size(116, 26);    // track 8 ... 108 for 0 ... 100
                int changes = 0;
                bar._ValueChanged += (s, e) => changes++;
                bar.Drag(110, 58);
                Assert.Equal(50, bar._Value);
                Assert.Equal(1, changes);
                bar.Drag(30, 90);                                 // not on the thumb
                Assert.Equal(50, bar._Value);
            }
        }

        [Fact]
        public void StatsOptions_NamesTheChannelsAndShowsTheValuesOfTheFrame()
        {
            StatisticEngine2 engine = new StatisticEngine2(null);
            using (StatsHistogram view = new StatsHistogram())
            using (StatsOptions options = new StatsOptions())
            {
                view.StatsEngine = engine;
                options.StatsHistogram = view;
                Assert.NotEqual(IntPtr.Zero, options.Handle);
                options.Active = true;
                byte[] frame = RgbFrame();
                Feed(frame, p => engine.RawDataCB(2, 2, (int)EnumPixelFormat.PF_24_RGB, p, frame.Length));
                Application.DoEvents();

                TabControl tabs = (TabControl)options.Controls.Find("tabControl1", true)[0];
                Assert.Equal(new[] { StringTable.red, StringTable.green, StringTable.blue },
                    tabs.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
                Assert.Equal("10", options.Controls.Find("labelCurrentMin", true)[0].Text);
                Assert.Equal("100", options.Controls.Find("labelCurrentMax", true)[0].Text);
                options.Active = false;

                // a 10-bit MSB mono frame is not taken for a 16-bit depth (Bayer) frame, whose channels differ
                Assert.NotEqual(EnumPixelFormat.BAYER16, EnumPixelFormat.Y10_MSB);
            }
        }
    }
}
