/*
 * Shows per-channel image histograms in up to four side-by-side panels, fed by a statistics
 * engine. Assigning StatsEngine subscribes to its StatisticEvent. Each event runs
 * RefreshChannelCount, which syncs channelCount with the current statistic and calls
 * ArrangeChannels. ArrangeChannels sets the column widths and then calls RefreshStats, which
 * copies each visible channel's histogram into its panel. channelCount, activeChannel and
 * showAllChannels are the shared state that decide which columns are visible and which channels
 * are drawn. The statistic getters read the active channel from a fresh GetImageStatistic call
 * each time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.IMedia.Source;
using de.belderio.IMedia.Statistic;
using de.belderio.HORST.UserControls;
using static de.belderio.HORST.UserControls.Histogram;

namespace de.belderio.HORST.Statistic
{
    public partial class StatsHistogram : UserControl
    {

        // Protected Fields :-)

        protected StatisticEngine2 statsEngine = null;
        /// <summary>
        /// Starts at 0: ArrangeChannels then leaves the column widths alone, and RefreshStats loops
        /// over no channels until a statistic reports its channel count.
        /// </summary>
        protected int channelCount = 0;
        /// <summary>
        /// -1 means no channel is selected; the single-channel getters then return 0 or an empty
        /// value.
        /// </summary>
        protected int activeChannel = -1;
        /// <summary>
        /// When false, only the column at activeChannel gets width, and RefreshStats draws only
        /// that channel.
        /// </summary>
        protected bool showAllChannels = false;
        protected de.belderio.HORST.UserControls.Histogram.DrawStyles drawStyle;
        protected de.belderio.HORST.UserControls.Histogram.ViewStyle viewStyle;

        /// <summary>
        /// Diese Liste ist für die zur Zeit verwendete Form durchaus ausreichend.
        /// </summary>
        private HistogramWithTrackBars[] hwtb = new HistogramWithTrackBars[4];

        protected EnumPixelFormat colorCodec = EnumPixelFormat.ARGB;
        public EnumPixelFormat ColorCodec
        {
            get { return colorCodec; }
            set { colorCodec = value; }
        }
        #region DesignerProperties
        /// <summary>Stats View Style (rel/ abs)</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public de.belderio.HORST.UserControls.Histogram.ViewStyle _ViewStyle
        {
            get { return viewStyle; }
            // Pushes the style to all four panels before re-arranging, because RefreshStats reads
            // each panel's own _ViewStyle to choose relative or absolute scaling.
            set { viewStyle = value; foreach (HistogramWithTrackBars hwtb in this.hwtb) { hwtb._ViewStyle = viewStyle; } ArrangeChannels(); }
        }
        /// <summary>Histogram Draw Style (DrawBars, DrawLine, DrawInverted)</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public de.belderio.HORST.UserControls.Histogram.DrawStyles _DrawStyle
        {
            get { return drawStyle; }
            // Applied to every panel, including those currently hidden at zero width.
            set { drawStyle = value; foreach (HistogramWithTrackBars hwtb in this.hwtb) { hwtb._DrawStyle = drawStyle; } ArrangeChannels(); }
        }
        /// <summary>Specifies, which channel(s) should be shown with Filter- or Liveview-Background</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public StatisticMode _StatsMode
        {
            // Reads and writes the engine directly with no null check, so StatsEngine must be
            // assigned before this property is used.
            get { return statsEngine.Mode; }
            set { statsEngine.Mode = value; ArrangeChannels(); }
        }
        /// <summary>If true, all channels will be shown. Otherwise only StatsCannel is shown</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public bool _ShowAllChannels
        {
            get { return showAllChannels; }
            set { showAllChannels = value; ArrangeChannels(); }
        }
        /// <summary>Needed to access the the MediaSource to gain statistics</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public StatisticEngine2 StatsEngine
        {
            get { return statsEngine; }
            set
            {
                // The handler is attached to the engine passed in; assigning null only clears the
                // reference.
                statsEngine = value;
                if (statsEngine != null)
                {
                    statsEngine.StatisticEvent += new StatisticEventHandler(statsEngine_StatisticEvent);
                }
            }
        }
        /// <summary>If Active =false, no calculation will be performed anymore</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public bool Active
        {
            // Without an engine, Active reads as false and writes are ignored.
            get { return statsEngine != null ? statsEngine.Active : false; }
            set { if (statsEngine != null) { statsEngine.Active = value; } }
        }
        /// <summary>Index of the previewed channels</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public int ActiveChannel
        {
            get { return activeChannel; }
            // The value is not range-checked: with showAllChannels false, an index outside
            // 0..channelCount-1 leaves every column at zero width. Listeners are notified after
            // ArrangeChannels is called.
            set { activeChannel = value; ArrangeChannels();
            if (activeChannelChanged != null) activeChannelChanged.Invoke(this, new StatsChannelEventArgs(activeChannel));
            }
        }
        /// <summary>The number of channels the StatsEngine provides.</summary>
        [System.ComponentModel.ToolboxItem(true)]
        public int ChannelCount
        {
            // Reading has side effects: RefreshChannelCount may change channelCount and always
            // re-runs ArrangeChannels while an engine is set.
            get { RefreshChannelCount(); return channelCount; }
            set { channelCount = value; ArrangeChannels(); }
        }
        #endregion

        /// <summary>
        /// Sets the column widths so that either all channels or only the active channel are shown.
        /// </summary>
        protected void ArrangeChannels()
        {
            // Called from the statistics event off the UI thread, the method re-posts itself
            // asynchronously to the panel's thread and returns, so the layout happens later.
            if (tableLayoutPanel1.InvokeRequired)
            {
                this.tableLayoutPanel1.BeginInvoke(new ArrangeChannelsEventDelegate(ArrangeChannels));
                return;
            }

            // With zero channels the previous widths stay, but RefreshStats still runs.
            if (channelCount > 0)
            {
                tableLayoutPanel1.SuspendLayout();

                // All four columns are zeroed first, so columns at or beyond channelCount
                // collapse.
                for (int i = 0; i < 4; i++)
                    tableLayoutPanel1.ColumnStyles[i].Width = 0f;

                // Example: with 3 channels, span is 33.33 and columns 0 to 2 share the width while
                // column 3 stays at 0. In single mode, the active column gets 100 and the rest get
                // 0.
                float span = 100f / channelCount;

                for (int i = 0; i < channelCount; i++)
                {
                    if (showAllChannels)
                        tableLayoutPanel1.ColumnStyles[i].Width = span;
                    else
                        tableLayoutPanel1.ColumnStyles[i].Width = (activeChannel == i ? 100f : 0f);
                }
                // Pairs with the SuspendLayout above, so all the width changes apply in one layout
                // pass.
                tableLayoutPanel1.ResumeLayout();
            }
            RefreshStats();
        }
        /// <summary>
        /// Sets histogram color to the specified color array. The order
        /// corresponds to the channel order.
        /// </summary>
        /// <param name="colors">Colors of the single channels</param>
        public void SetHistogramColor(Color[] colors)
        {
            // Copies only min(colors.Length, 4) colors. Extra colors are ignored, and panels
            // without a color keep their current one.
            for (int i = 0; i < Math.Min(colors.Length, hwtb.Length); i++)
            {
                hwtb[i]._BarsColor = colors[i];
            }
            RefreshStats();
        }

        /// <summary>
        /// Single forwarding target for mouse-down events from the control and all four panels.
        /// </summary>
        protected MouseEventHandler meh;

        public StatsHistogram()
        {
            // Must run first, so the panel fields exist before they are collected into hwtb.
            InitializeComponent();
            this.MouseDown += new MouseEventHandler(StatsHistogram_MouseDown);
            this.hwtb[0] = histogramWithTrackBars1;
            this.hwtb[1] = histogramWithTrackBars2;
            this.hwtb[2] = histogramWithTrackBars3;
            this.hwtb[3] = histogramWithTrackBars4;
            for (int i = 0; i < 4; i++)
            {
                // Routes each panel's mouse-down through the same forwarder, passing the original
                // sender on.
                hwtb[i].AddMouseDownEventhandler(StatsHistogram_MouseDown);
            }
        }
        public void AddMouseDownEventHandler(MouseEventHandler meh)
        {
            // Replaces any earlier handler rather than adding to it; null stops the forwarding.
            this.meh = meh;
        }
        protected void StatsHistogram_MouseDown(object sender, MouseEventArgs e)
        {
           if (meh != null)
                meh.Invoke(sender,e);
        }
        public int Dimension
        {
            get
            {
                // Returns the active channel's histogram bin count. It returns 0 when there is no
                // engine, no statistic, or the active index is outside 0..channelCount-1.
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null && activeChannel >= 0 && activeChannel < channelCount)
                        return stats.Channel[activeChannel].Histogram.Length;
                    else
                        return 0;
                }
                return 0;
            }
        }

        public double Mean
        {
            get
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null && activeChannel >= 0 && activeChannel < channelCount)
                        return  stats.Channel[activeChannel].Mean;
                    else
                        return 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// Reports the channel's StdDeviation.
        /// </summary>
        public double RMS
        {
            get
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null && activeChannel >= 0 && activeChannel < channelCount)
                        return stats.Channel[activeChannel].StdDeviation;
                    else
                        return 0;
                }
                return 0;
            }
        }
        public int Max
        {
            get
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null && activeChannel >= 0 && activeChannel < channelCount)
                        return stats.Channel[activeChannel].Max;
                    else
                        return 0;
                }
                return 0;
            }
        }
        public int Min
        {
            get
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null && activeChannel >= 0 && activeChannel < channelCount)
                        return stats.Channel[activeChannel].Min;
                    else
                        return 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns the whole channel array, independent of activeChannel. It returns null when
        /// there is no engine or no statistic.
        /// </summary>
        public IStatistic[] Channnels
        {
            get
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null)
                        return stats.Channel;
                    else
                        return null;
                }
                return null;
            }
        }
        public Rectangle Window
        {
            get
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    // Only activeChannel >= 0 is checked here, because the rectangle is the
                    // statistic's area of interest and not a per-channel value.
                    if (stats != null && activeChannel >= 0)
                        return new Rectangle(stats.AoiX, stats.AoiY, stats.AoiCX, stats.AoiCY);
                    else
                        return Rectangle.Empty;
                }
                return Rectangle.Empty;
            }
        }
        protected void statsEngine_StatisticEvent(object sender, StatisticEventArgs args)
        {
            // Every statistics event goes through here; this is how new data reaches the panels.
            RefreshChannelCount();
        }
        public void RefreshChannelCount()
        {
            if (statsEngine != null)
            {
                if (statsEngine.GetImageStatistic() != null)
                {

                    // Only a changed count goes through the ChannelCount setter, which arranges
                    // once. The unconditional ArrangeChannels below then runs a second time.
                    if (statsEngine.GetImageStatistic().Channel.Length != channelCount)
                    {
                        ChannelCount = statsEngine.GetImageStatistic().Channel.Length;

                        // Assigns the field directly, so no ActiveChannelChanged event is raised.
                        // Example: active 2 and a new count of 1 gives 0, while -1 stays -1.
                        if (activeChannel >= channelCount)
                            activeChannel = 0;
                    }
                }
                // Runs even when no statistic is available yet.
                ArrangeChannels();
            }
        }
        public void RefreshStats()
        {
            // Any exception inside, for example a channel array shorter than channelCount, is
            // swallowed. The panels processed so far keep their new values.
            try
            {
                if (statsEngine != null)
                {
                    IImageStatistic stats = statsEngine.GetImageStatistic();
                    if (stats != null)
                    {
                        // Channel c always maps to panel hwtb[c].
                        for (int c = 0; c < channelCount; c++)
                        {
                            if (showAllChannels || activeChannel == c)
                            {
                                float[] tmpLocalHistogram = new float[stats.Channel[c].Histogram.Length];
                                uint summe = 0;
                                // MaxOccurence is the divisor in relative mode. Example: a bin
                                // count of 50 with a maximum of 200 gives 0.25, so the tallest bin
                                // becomes 1.0.
                                summe = stats.Channel[c].MaxOccurence;

                                if (hwtb[c]._ViewStyle == ViewStyle.Relative)
                                {
                                    // If summe is 0, the panel is not updated and keeps its
                                    // previous values.
                                    if (summe > 0)
                                    {
                                        for (int i = 0; i < stats.Channel[c].Histogram.Length; i++)
                                        {
                                            tmpLocalHistogram[i] = (float)stats.Channel[c].Histogram[i] / (float)summe;
                                        }
                                        hwtb[c].SetValues(tmpLocalHistogram);
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < stats.Channel[c].Histogram.Length; i++)
                                    {
                                        tmpLocalHistogram[i] = (float)stats.Channel[c].Histogram[i];
                                    }
                                    // Absolute mode passes raw counts and gives the panel the
                                    // maximum count as its scale.
                                    hwtb[c].MaxOccurrence = (float)summe;
                                    hwtb[c].SetValues(tmpLocalHistogram);
                                }

                            }
                            

                        }
                    }

                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Double-clicking the first panel sets its bottom and top values to the active channel's
        /// Min and Max. It always targets histogramWithTrackBars1, whichever channel is active.
        /// </summary>
        protected void histogramWithTrackBars1_DoubleClick(object sender, EventArgs e)
        {
            if (statsEngine != null)
            {
                IImageStatistic stats = statsEngine.GetImageStatistic();
                if (stats != null && activeChannel >= 0 && activeChannel < channelCount)
                {
                    histogramWithTrackBars1._ValueBottom = stats.Channel[activeChannel].Min;
                    histogramWithTrackBars1._ValueTop = stats.Channel[activeChannel].Max;
                }
            }
        }

        /// <summary>
        /// Signature used to marshal ArrangeChannels through BeginInvoke.
        /// </summary>
        protected delegate void ArrangeChannelsEventDelegate();

        private StatsCannelChanged_EventHandler activeChannelChanged;

        /// <summary>
        /// Raised only by the ActiveChannel setter.
        /// </summary>
        public event StatsCannelChanged_EventHandler ActiveChannelChanged
        {
            add { activeChannelChanged += value; }
            remove { activeChannelChanged -= value; }
        }

        public delegate void StatsCannelChanged_EventHandler(object sender, StatsChannelEventArgs args);

        /// <summary>
        /// Carries the new active channel index to ActiveChannelChanged listeners.
        /// </summary>
        public class StatsChannelEventArgs
        {
            public int activeChannel;

            public StatsChannelEventArgs(int activeChannel)
            {
                this.activeChannel = activeChannel;
            }
        }
    }
}
