/*
 * A Windows Forms control that shows live statistics from a StatsHistogram and edits its options.
 * It shows one tab per image channel, the current, largest and smallest min, max, mean and RMS,
 * and the measured window or line. Assigning StatsHistogram subscribes to its engine's
 * StatisticEvent, and each event queues ArrangeControls onto the UI thread, which relabels the
 * channels, rebuilds the tabs and resets the extremes. Setting Active to true starts a
 * self-restarting timer whose ticks call GetStats and then UpdateValues. StatsHistogram must be
 * set before Active or StatisticMode can do more than store their value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using de.belderio.Resources;
using de.belderio.IMedia.Source;
using de.belderio.IMedia.Statistic;


namespace de.belderio.HORST.Statistic
{
	/// <summary>
	/// Summary description for StatsOptions.
	/// </summary>
	public class StatsOptions : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Histogram whose statistics are shown and whose channel, mode, colors and draw style this
		/// control sets; it stays null until the StatsHistogram property is assigned.
		/// </summary>
		protected StatsHistogram statsHistogram1;

		/// <summary>
		/// Colors for each channel by index, sent to the histogram by SetChannel. ArrangeControls
		/// overwrites only the entries its pixel format uses, so the other entries keep earlier
		/// values.
		/// </summary>
		protected Color[] channelColors = new Color[]{	Color.Red, Color.LimeGreen,
			Color.Blue, Color.SeaGreen
		};

		/// <summary>
		/// Channel names used as tab captions, with the same indices as channelColors. ChannelNames
		/// returns this array itself, so callers see later changes that ArrangeControls makes.
		/// </summary>
		protected string[] channelNames = new string[]{	StringTable.red,
			StringTable.green, StringTable.green, StringTable.blue};

		/// <summary>
		/// The four designer tab pages, kept so ArrangeControls can clear the tab control and add
		/// back only as many pages as the histogram has channels.
		/// </summary>
		protected System.Windows.Forms.TabPage[] channelTabPages = new TabPage[4];

		/// <summary>
		/// Extremes collected since the last reset. Null means no sample yet; UpdateValues seeds
		/// them with the first sample and shows "?" while they are null.
		/// </summary>
		protected int? minLargest = null;
		protected int? minSmallest = null;
		protected int? maxLargest = null;
		protected int? maxSmallest = null;
		protected double? meanLargest = null;
		protected double? meanSmallest = null;
		protected double? RMSLargest = null;
		protected double? RMSSmallest = null;

		/// <summary>
		/// Values from the latest refresh; the mean and RMS values are the window averages when
		/// bMeanAveraging is set.
		/// </summary>
		protected double meanCurrent;
		protected double RMSCurrent;
		protected int minCurrent;
		protected int maxCurrent;

		/// <summary>
		/// Timer interval in milliseconds, applied after each tick; textBoxDelay_TextChanged keeps
		/// it at least 1.
		/// </summary>
		protected int delay = 500;
		/// <summary>
		/// Length of the mean and rms averaging buffers; textBoxCycles_TextChanged keeps it at
		/// least 1.
		/// </summary>
		protected int averageCycles = 10;
		protected bool bMeanAveraging = true;

		protected bool active;
		/// <summary>
		/// Sliding-window buffers for AverageStatsValue; -1 marks an empty slot, because only
		/// entries of zero or more are averaged.
		/// </summary>
		protected double[] mean;
		protected double[] rms;

		protected System.Resources.ResourceManager resourceManager;

		/// <summary>
		/// Setting true refills the averaging buffers and starts polling; setting false stops the
		/// histogram and the timer. Without a histogram, only the flag is stored.
		/// </summary>
		public bool Active {
			set {
				active = value;
				if (statsHistogram1 != null) {
					if (active) {
						// Fresh buffers, so samples from an earlier run are not mixed into the new
						// averages.
						mean = new double[averageCycles];							// statistics averaging
						for (int i=0;i<averageCycles;i++) mean[i] = -1;
						rms = new double[averageCycles];
						for (int i=0;i<averageCycles;i++) rms[i] = -1;

						statsHistogram1.Active = true;
						// The check keeps a running timer from being restarted.
						if (!timer1.Enabled) timer1.Start();
					}
					else {
						statsHistogram1.Active = false;
						timer1.Stop();
					}
				}
			}
			get {
				return active;
			}
		}

		/// <summary>
		/// Each non-null assignment attaches StatsEngine_StatisticEvent to the histogram engine's
		/// StatisticEvent, so a format change reaches ArrangeControls.
		/// </summary>
		public StatsHistogram StatsHistogram {
			set {
				statsHistogram1 = value;

				if (value != null) {
					statsHistogram1.StatsEngine.StatisticEvent +=
                        new StatisticEventHandler(StatsEngine_StatisticEvent);
				}
			}

			get {
				return statsHistogram1;
			}
		}
	
		public string[] ChannelNames {
			get {
				return channelNames;
			}
		}

		/// <summary>
		/// Signature of ArrangeControls, so BeginInvoke can call it with the pixel format as its
		/// only argument.
		/// </summary>
		protected delegate void ArrangeDelegate(EnumPixelFormat codec);

		/// <summary>
		/// Picks channel names and colors for the pixel format and shows one tab per histogram
		/// channel. It then pushes channel 0, resets both sets of extremes and turns off the
		/// all-channels display. Formats not listed leave both arrays as they were.
		/// </summary>
		private void ArrangeControls(EnumPixelFormat codec) {
			switch (codec) {	
				case EnumPixelFormat.RGB8:
				case EnumPixelFormat.RGB8_RAW:
				case EnumPixelFormat.GRAY8:
				case EnumPixelFormat.GRAY8_RAW:
				case EnumPixelFormat.RGB8_PACKED:
				case EnumPixelFormat.GRAY16:
					// Single-channel formats change only index 0, to gray.
					channelColors[0] = Color.White;
					channelNames[0] = StringTable.gray;

					break;
				case EnumPixelFormat.BAYER8:
				case EnumPixelFormat.BAYER16:
				case EnumPixelFormat.BAYER16_RAW:
					// In profile mode Bayer data is one raw channel. Otherwise it has four mosaic
					// positions, with the two greens told apart as 1 and 2.
					if (radioButtonProfile.Checked) {
						channelColors[0] = Color.White;
						channelNames[0] = StringTable.raw;
					}
					else { 
						channelColors[0] = Color.Red;
						channelColors[1] = Color.LimeGreen;
						channelColors[2] = Color.LimeGreen;
						channelColors[3] = Color.Blue;
						channelNames[0] = StringTable.red;
						channelNames[1] = StringTable.green + "1";
						channelNames[2] = StringTable.green + "2";
						channelNames[3] = StringTable.blue;
					}

					break;
				case EnumPixelFormat.BAYER8_EXTERN:
					if (radioButtonProfile.Checked) {
						channelColors[0] = Color.White;
						channelNames[0] = "raw";
					}
					else { 
						channelColors[0] = Color.Red;
						channelColors[1] = Color.LimeGreen;
						channelColors[2] = Color.LimeGreen;
						channelColors[3] = Color.Blue;
						channelNames[0] = StringTable.red;
						channelNames[1] = StringTable.green + "1";
						channelNames[2] = StringTable.green + "2";
						channelNames[3] = StringTable.blue;
					}

					break;
				// YUV-style formats use three channels: Y in white, U in yellow, V in cyan.
				case EnumPixelFormat.UYVY:
					channelColors[0] = Color.White;
					channelColors[1] = Color.Yellow;
					channelColors[2] = Color.Cyan;
					channelNames[0] = "Y";
					channelNames[1] = "U";
					channelNames[2] = "V";

					break;
				case EnumPixelFormat.YUV422_PACKED:
					channelColors[0] = Color.White;
					channelColors[1] = Color.Yellow;
					channelColors[2] = Color.Cyan;
					channelNames[0] = "Y";
					channelNames[1] = "U";
					channelNames[2] = "V";

					break;
				case EnumPixelFormat.YVYU:
					channelColors[0] = Color.White;
					channelColors[1] = Color.Yellow;
					channelColors[2] = Color.Cyan;
					channelNames[0] = "Y";
					channelNames[1] = "U";
					channelNames[2] = "V";

					break;
				case EnumPixelFormat.YUYV:
					channelColors[0] = Color.White;
					channelColors[1] = Color.Yellow;
					channelColors[2] = Color.Cyan;
					channelNames[0] = "Y";
					channelNames[1] = "U";
					channelNames[2] = "V";

					break;
				case EnumPixelFormat.AYUV:
					channelColors[0] = Color.White;
					channelColors[1] = Color.Yellow;
					channelColors[2] = Color.Cyan;
					channelNames[0] = "Y";
					channelNames[1] = "U";
					channelNames[2] = "V";

					break;
				// BGR24 has the reverse order of RGB24, so index 0 is blue and index 2 is red.
				case EnumPixelFormat.BGR24:
					channelColors[0] = Color.Blue;
					channelColors[1] = Color.LimeGreen;
					channelColors[2] = Color.Red;
					channelNames[0] = StringTable.blue;
					channelNames[1] = StringTable.green;
					channelNames[2] = StringTable.red;

					break;
				case EnumPixelFormat.RGB24:
					channelColors[0] = Color.Red;
					channelColors[1] = Color.LimeGreen;
					channelColors[2] = Color.Blue;
					channelNames[0] = StringTable.red;
					channelNames[1] = StringTable.green;
					channelNames[2] = StringTable.blue;

					break;
				case EnumPixelFormat.RGB8_JENOPTIK:
					channelColors[0] = Color.Red;
					channelColors[1] = Color.LimeGreen;
					channelColors[2] = Color.Blue;
					channelNames[0] = StringTable.red;
					channelNames[1] = StringTable.green;
					channelNames[2] = StringTable.blue;

					break;
				case EnumPixelFormat.RGB32:
					channelColors[0] = Color.Red;
					channelColors[1] = Color.LimeGreen;
					channelColors[2] = Color.Blue;
					channelNames[0] = StringTable.red;
					channelNames[1] = StringTable.green;
					channelNames[2] = StringTable.blue;

					break;
				case EnumPixelFormat.RGB16_RAW:
					if (radioButtonProfile.Checked) {
						channelColors[0] = Color.White;
						channelNames[0] = StringTable.raw;
					}
					else { 
						// RGB16_RAW outside profile mode has four white channels, labelled by
						// position.
						channelColors[0] = Color.White; channelColors[1] = Color.White;
						channelColors[2] = Color.White; channelColors[3] = Color.White;
						channelNames[0] = "ch11";
						channelNames[1] = "ch12";
						channelNames[2] = "ch21";
						channelNames[3] = "ch22";
					}

					break;
				default:
					break;
			}
			
			// For example, with ChannelCount 3 the pages for indices 0 to 2 come back in order and
			// the fourth page stays off the control.
			tabControl1.TabPages.Clear();
			
			for (int i=0; i<4; i++) {
				if (i<statsHistogram1.ChannelCount) {
					tabControl1.TabPages.Add(channelTabPages[i]);
					channelTabPages[i].Text = channelNames[i];
				}
			}
			tabControl1.SelectedIndex = 0;
			
			// SetChannel is called directly so the new colors reach the histogram even if the
			// selected index does not change.
			SetChannel(0);
			// Both resets also call UpdateValues, so the extremes restart from the histogram's
			// current values for the new format.
			buttonLargestReset_Click(this, null);
			buttonSmallestReset_Click(this, null);

			// The checkbox's CheckedChanged handler forwards the cleared flag to the histogram.
			checkBoxShowAllChannels.Checked = false;
			checkBoxShowAllChannels.Refresh();
		}

		/// <summary>
		/// The statistic event may be raised on another thread. BeginInvoke queues ArrangeControls
		/// on the thread that owns this control's handle and returns without waiting.
		/// </summary>
		protected void StatsEngine_StatisticEvent(object sender, StatisticEventArgs args) {
			object[] parms = new object[]{args.codec};
			BeginInvoke(new ArrangeDelegate(ArrangeControls), parms);
		}

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBoxStatistics;
        private System.Windows.Forms.Label labelCurrentMin;
        private System.Windows.Forms.Label labelCurrent;
        private System.Windows.Forms.Label labelCurrentRMS;
        private System.Windows.Forms.Label labelCurrentMean;
        private System.Windows.Forms.Label labelCurrentMax;
        private System.Windows.Forms.Label labelRMS;
        private System.Windows.Forms.Label labelMean;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.Label labelLargestRMS;
		private System.Windows.Forms.Label labelLargestMean;
        private System.Windows.Forms.Label labelLargestMax;
        private System.Windows.Forms.Label labelLargestMin;
        private System.Windows.Forms.Label labelLargest;
        private System.Windows.Forms.Label labelSmallestRMS;
        private System.Windows.Forms.Label labelSmallestMean;
        private System.Windows.Forms.Label labelSmallestMax;
        private System.Windows.Forms.Label labelSmallestMin;
        private System.Windows.Forms.Label labelSmallest;
		private System.Windows.Forms.Button buttonLargestReset;
        private System.Windows.Forms.Button buttonSmallestReset;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxDelay;
        private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labelWindowX;
        private System.Windows.Forms.Label labelWindowY;
        private System.Windows.Forms.Label labelWindowW;
        private System.Windows.Forms.Label labelWindowH;
        private System.Windows.Forms.Label labelWindowTitleX;
        private System.Windows.Forms.Label labelWindowTitleY;
        private System.Windows.Forms.Label labelWindowTitleW;
        private System.Windows.Forms.Label labelWindowTitleH;
		private System.Windows.Forms.Label labelDelay;
		private System.Windows.Forms.Label labelWindowTitle;
		private System.Windows.Forms.CheckBox checkBoxShowAllChannels;
		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.RadioButton radioButtonHistogram;
		private System.Windows.Forms.RadioButton radioButtonProfile;
		private System.Windows.Forms.GroupBox groupBoxStyle;
		private System.Windows.Forms.RadioButton radioButtonBars;
		private System.Windows.Forms.RadioButton radioButtonLines;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxOptions;

		/// <summary>
		/// The tab pages are mapped after InitializeComponent has created them. Writing
		/// textBoxCycles raises its TextChanged handler, which parses the value and allocates the
		/// averaging buffers.
		/// </summary>
		public StatsOptions() {
			InitializeComponent();
			LocalizeComponent();

			channelTabPages[0] = tabPage1;
			channelTabPages[1] = tabPage2;
			channelTabPages[2] = tabPage3;
			channelTabPages[3] = tabPage4;

			tabControl1.SelectedIndex = 0;

			textBoxDelay.Text = delay.ToString();
			
			textBoxCycles.Text = averageCycles.ToString();
			checkBoxMeanAverage.Checked = bMeanAveraging;
		}

		/// <summary>
		/// Replaces the designer captions with StringTable strings; SetWindowLabels later
		/// overwrites the window caption and titles when the mode changes.
		/// </summary>
		protected void LocalizeComponent() {
			groupBoxStatistics.Text = StringTable.Statistics;
			labelCurrent.Text = StringTable.Current;
			labelSmallest.Text = StringTable.Smallest;
			labelLargest.Text = StringTable.Largest;
			labelMin.Text = StringTable.min_;
			labelMax.Text = StringTable.max_;
			labelMean.Text = StringTable.mean_;
			labelWindowTitle.Text = StringTable.window;
			buttonLargestReset.Text = StringTable.Reset;
			buttonSmallestReset.Text = StringTable.Reset;

			groupBoxOptions.Text = StringTable.Options;
			checkBoxShowAllChannels.Text = StringTable.AllChannels;
			radioButtonHistogram.Text = StringTable.Histogram;
			radioButtonProfile.Text = StringTable.Profile;
			radioButtonBars.Text = StringTable.Bars;
			radioButtonLines.Text = StringTable.Lines;
			labelDelay.Text = StringTable.Delay + "[ms]";
			checkBoxMeanAverage.Text = StringTable.Average;
			labelCycles.Text = StringTable.Cycles;
		
			labelWindowTitleW.Text = StringTable.Width_Abr;
			labelWindowTitleH.Text = StringTable.Height_Abr;
		}

		/// <summary>
		/// Checks the matching radio button and calls its handler directly, so the histogram mode,
		/// the statsModeChanged event and the window labels are updated even when the button was
		/// already checked.
		/// </summary>
		public StatisticMode StatisticMode {
			set {
				if (statsHistogram1 == null) return;

				switch (value) {
					case StatisticMode.Statistics: {
						radioButtonHistogram.Checked = true;
						radioButtonHistogram_CheckedChanged(this, new EventArgs());
						
						break;
					}
					case StatisticMode.Profile: {
						radioButtonProfile.Checked = true;
						radioButtonProfile_CheckedChanged(this, new EventArgs());
						
						break;
					}
				}
			}
			// Reports Statistics while no histogram is attached.
			get {
				if (statsHistogram1 != null)
					return statsHistogram1._StatsMode;
				else
					return StatisticMode.Statistics;
			}
		}

		public void EnableStatisticMode(bool enable) {
			groupBoxMode.Enabled = enable;
		}

        /// <summary>
        /// Changing the checkbox raises checkBoxMeanAverage_CheckedChanged, which refills the
        /// buffers when averaging is turned on.
        /// </summary>
        public bool MeanAveraging {
            get { return bMeanAveraging; }
            set { 
                bMeanAveraging = value;
                checkBoxMeanAverage.Checked = value;
            }
        }

        /// <summary>
        /// Writing the text box raises textBoxCycles_TextChanged, which parses the text again,
        /// raises values below 1 to 1 and reallocates both buffers.
        /// </summary>
        public int AverageCycles {
            get { return averageCycles; }
            set {
                averageCycles = value;
                textBoxCycles.Text = averageCycles.ToString();
            }
        }
	
		/// <summary>
		/// Parse handler for a binding: stores the bound value as an int in delay and hands it back
		/// as text; a non-numeric value throws from Convert.ToInt32.
		/// </summary>
		protected void delayBinding_Parse(object sender, ConvertEventArgs e) {
			delay = Convert.ToInt32(e.Value);
			e.Value = delay.ToString();
		}

		/// <summary>
		/// A channel index outside 0 to ChannelCount-1 leaves the active channel unchanged, but the
		/// colors and the all-channels flag are still pushed.
		/// </summary>
		private void SetChannel(int p) {
			if (statsHistogram1 != null) {
				if (p < statsHistogram1.ChannelCount && p >= 0)
					statsHistogram1.ActiveChannel = p;
			
				statsHistogram1.SetHistogramColor(channelColors);
				statsHistogram1._ShowAllChannels = checkBoxShowAllChannels.Checked;
			}
		}

		protected void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e) {
			SetChannel(tabControl1.SelectedIndex);
		}

		/// <summary>
		/// Exceptions from the refresh or the label update are caught here. Otherwise they would
		/// escape timer1_Tick before timer1.Start and end the polling loop.
		/// </summary>
		private void GetStats() {
			if (statsHistogram1 != null) {
				try {
					statsHistogram1.RefreshStats();

					UpdateValues();
				}
				catch (Exception) {	}
			}
		}

		/// <summary>
		/// Shifts the buffer one slot left, dropping the oldest entry, stores newValue last, and
		/// averages the entries that are zero or more plus the new value. For example, buffer
		/// [-1,-1,5] with new value 7 becomes [-1,5,7], and (5+7)/2 = 6. With averaging off, the
		/// new value is returned and the buffer is left as it was.
		/// </summary>
		protected double AverageStatsValue(double newValue, ref double[] avgArray) {
			if (!bMeanAveraging) 
				return newValue;

			double sum = 0;
			int count = 0;
		
			for (int i=1; i < avgArray.Length; i++) {
				avgArray[i-1] = avgArray[i];
				if (avgArray[i-1] >= 0) {
					sum += avgArray[i-1];
					count++;
				}
			}
			avgArray[avgArray.Length-1] = newValue;
			sum += avgArray[avgArray.Length-1];
			count++;

			return sum/(double)count;
		}

		/// <summary>
		/// Reads the histogram's current values, folds them into the extremes and writes every
		/// label. The largest and smallest mean and RMS track the averaged values, not the raw
		/// ones.
		/// </summary>
		private void UpdateValues() {
			string format = "0.0";

			meanCurrent = AverageStatsValue(statsHistogram1.Mean, ref mean);
			RMSCurrent = AverageStatsValue(statsHistogram1.RMS, ref rms);
			minCurrent = statsHistogram1.Min;
			maxCurrent = statsHistogram1.Max;

			int dimension = statsHistogram1.Dimension;

			// The explicit null test seeds each extreme, because a lifted comparison such as
			// minCurrent > null is always false.
			if (minLargest == null || minCurrent > minLargest)
				minLargest = minCurrent;
				
			if (maxLargest == null || maxCurrent > maxLargest)
				maxLargest = maxCurrent;
			
			if (meanLargest == null || meanCurrent > meanLargest)
				meanLargest = meanCurrent;
							
			if (RMSLargest == null || RMSCurrent > RMSLargest)	
				RMSLargest = RMSCurrent;							

			if (minSmallest == null || minCurrent < minSmallest)
				minSmallest = minCurrent;
				
			if (maxSmallest == null || maxCurrent < maxSmallest)
				maxSmallest = maxCurrent;
			
			if (meanSmallest == null || meanCurrent < meanSmallest)
				meanSmallest = meanCurrent;
							
			if (RMSSmallest == null || RMSCurrent < RMSSmallest)	
				RMSSmallest = RMSCurrent;							
			
			labelCurrentMean.Text = meanCurrent.ToString(format);
			labelCurrentRMS.Text = RMSCurrent.ToString(format);
			labelCurrentMin.Text = minCurrent.ToString();
			labelCurrentMax.Text = maxCurrent.ToString();

			// Marks values above 90 percent of the histogram dimension; the mean is rounded to an
			// int with Convert.ToInt32 before the test.
			SetColors(labelCurrentMax, maxCurrent, dimension);
			SetColors(labelCurrentMin, minCurrent, dimension);
			SetColors(labelCurrentMean, Convert.ToInt32(meanCurrent), dimension);

			if (minLargest != null) labelLargestMin.Text = minLargest.ToString();
			else labelLargestMin.Text = "?";

			if (maxLargest != null) labelLargestMax.Text = maxLargest.ToString();
			else labelLargestMax.Text = "?";

			if (meanLargest != null) labelLargestMean.Text = ((double)meanLargest).ToString(format);
			else labelLargestMean.Text = "?";

			if (RMSLargest != null)	labelLargestRMS.Text = ((double)RMSLargest).ToString(format);
			else labelLargestRMS.Text = "?";

			if (minSmallest != null) labelSmallestMin.Text = minSmallest.ToString();
			else labelSmallestMin.Text = "?";

			if (maxSmallest != null) labelSmallestMax.Text = maxSmallest.ToString();
			else labelSmallestMax.Text = "?";

			if (meanSmallest != null) labelSmallestMean.Text = ((double)meanSmallest).ToString(format);
			else labelSmallestMean.Text = "?";

			if (RMSSmallest != null) labelSmallestRMS.Text = ((double)RMSSmallest).ToString(format);
			else labelSmallestRMS.Text = "?";

			labelWindowX.Text = statsHistogram1.Window.X.ToString();
			labelWindowY.Text = statsHistogram1.Window.Y.ToString();
			// In profile mode the window is a line, and the last two labels show its end point:
			// X=10, Width=50 gives X2=60.
			if (radioButtonProfile.Checked) {
				labelWindowW.Text = (statsHistogram1.Window.X + statsHistogram1.Window.Width).ToString();
				labelWindowH.Text = (statsHistogram1.Window.Y + statsHistogram1.Window.Height).ToString();
			}
			else {
				labelWindowW.Text = statsHistogram1.Window.Width.ToString();
				labelWindowH.Text = statsHistogram1.Window.Height.ToString();
			}
		}

		/// <summary>
		/// Uses integer math: dimension 255 gives 255*90/100 = 229, so values from 230 up get red
		/// text on a pale red background.
		/// </summary>
		protected void SetColors(Label label, int val, int dimension) {
			if (val > dimension*90/100) {
				label.ForeColor = Color.Red;
				label.BackColor = Color.FromArgb (255, 192, 192);
			}
			else {
				label.ForeColor = Color.Black;
				label.BackColor = Color.White;
			}
		}

		/// <summary>
		/// Clears the smallest values; UpdateValues then fills them again at once from the current
		/// sample.
		/// </summary>
		protected void buttonSmallestReset_Click(object sender, System.EventArgs e) {
			minSmallest = null;
			maxSmallest = null;
			meanSmallest = null;
			RMSSmallest = null;
			
			UpdateValues();
		}

		/// <summary>
		/// Clears the largest values; UpdateValues then fills them again at once from the current
		/// sample.
		/// </summary>
		protected void buttonLargestReset_Click(object sender, System.EventArgs e) {
			minLargest = null;
			maxLargest = null;
			meanLargest = null;
			RMSLargest = null;
			
			UpdateValues();
		}

		/// <summary>
		/// Values below 1 become 1, and text that does not parse as an int sets delay to 100. The
		/// normalized value is written back into the box.
		/// </summary>
		protected void textBoxDelay_TextChanged(object sender, System.EventArgs e) {
			try {
				delay = Convert.ToInt32(textBoxDelay.Text);
				if (delay < 1)	delay = 1;
			}
			catch (Exception) {
				delay = 100;
			}

			textBoxDelay.Text = delay.ToString();
		}


		/// <summary>
		/// The timer is stopped while stats are read so ticks cannot pile up. The next tick then
		/// comes delay milliseconds after GetStats ends, using the latest delay value.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e) {
			timer1.Stop();

			GetStats();

			timer1.Interval = delay;
			timer1.Start();
		}

		protected void checkBoxShowAllChannels_CheckedChanged(object sender, System.EventArgs e) {
			statsHistogram1._ShowAllChannels = checkBoxShowAllChannels.Checked;
		}

		/// <summary>
		/// Signature for statsModeChanged, which is raised when a mode radio button becomes
		/// checked.
		/// </summary>
		public delegate void StatsModeEventHandler(object sender, StatsModeEventArgs args);
		public event StatsModeEventHandler statsModeChanged;

		/// <summary>
		/// Carries the mode that was just set on the histogram.
		/// </summary>
		public class StatsModeEventArgs : System.EventArgs {
			public readonly StatisticMode mode;

			public StatsModeEventArgs(StatisticMode mode) {
				this.mode = mode;
			}
		}

		/// <summary>
		/// Acts only when this button becomes checked, since CheckedChanged also fires on the
		/// button losing its check. It clears all-channels, sets the mode, notifies listeners and
		/// retitles the window labels.
		/// </summary>
		private void radioButtonHistogram_CheckedChanged(object sender, System.EventArgs e) {
			if (radioButtonHistogram.Checked) {
				checkBoxShowAllChannels.Checked = false;
				statsHistogram1._StatsMode = StatisticMode.Statistics;
				if (statsModeChanged != null)
					statsModeChanged(this, new StatsOptions.StatsModeEventArgs(statsHistogram1._StatsMode));

				SetWindowLabels(StatisticMode.Statistics);
			}
		}

		/// <summary>
		/// Profile mode counterpart of the histogram handler, ending with the X1/Y1/X2/Y2 titles
		/// that match the end-point values UpdateValues shows.
		/// </summary>
		private void radioButtonProfile_CheckedChanged(object sender, System.EventArgs e) {
			if (radioButtonProfile.Checked) {
				checkBoxShowAllChannels.Checked = false;
				statsHistogram1._StatsMode = StatisticMode.Profile;
				if (statsModeChanged != null)
					statsModeChanged(this, new StatsOptions.StatsModeEventArgs(statsHistogram1._StatsMode));

				SetWindowLabels(StatisticMode.Profile);
			}
		}

		/// <summary>
		/// Statistics mode titles the values as X, Y, width and height; profile mode titles them as
		/// start and end points.
		/// </summary>
		protected void SetWindowLabels(StatisticMode statisticMode) {
			if (statisticMode == StatisticMode.Statistics) {
				labelWindowTitle.Text = "window";
				labelWindowTitleX.Text = "X";
				labelWindowTitleY.Text = "Y";
				labelWindowTitleW.Text = "W";
				labelWindowTitleH.Text = "H";
			}
			if (statisticMode == StatisticMode.Profile) {
				labelWindowTitle.Text = "line";
				labelWindowTitleX.Text = "X1";
				labelWindowTitleY.Text = "Y1";
				labelWindowTitleW.Text = "X2";
				labelWindowTitleH.Text = "Y2";
			}
		}

		/// <summary>
		/// Acts only on the button becoming checked and sets the histogram to draw bars.
		/// </summary>
		private void radioButtonBars_CheckedChanged(object sender, System.EventArgs e) {
			if (radioButtonBars.Checked) {
				statsHistogram1._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawBars;
			}
		}

		/// <summary>
		/// Acts only on the button becoming checked and sets the histogram to draw lines.
		/// </summary>
		private void radioButtonLines_CheckedChanged(object sender, System.EventArgs e) {
			if (radioButtonLines.Checked) {
				statsHistogram1._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawLines;
			}
		}

		/// <summary>
		/// Turning averaging on refills both buffers with -1, so samples from before it was turned
		/// off are dropped; turning it off leaves them.
		/// </summary>
		protected void checkBoxMeanAverage_CheckedChanged(object sender, System.EventArgs e) {
			bMeanAveraging = checkBoxMeanAverage.Checked;
			if (bMeanAveraging) {
				mean = new double[averageCycles];	
				for (int i=0;i<averageCycles;i++) 
					mean[i] = -1;
				rms = new double[averageCycles];
				for (int i=0;i<averageCycles;i++)
					rms[i] = -1;
			}
		}

		/// <summary>
		/// Text that is not a valid int leaves averageCycles and the buffers unchanged. Each valid
		/// change, even to the same number, discards the collected samples.
		/// </summary>
		protected void textBoxCycles_TextChanged(object sender, System.EventArgs e) {
			try {
				averageCycles = Convert.ToInt32(textBoxCycles.Text);
				if (averageCycles < 1) averageCycles = 1;
				mean = new double[averageCycles];	
				for (int i=0;i<averageCycles;i++) 
					mean[i] = -1;
				rms = new double[averageCycles];
				for (int i=0;i<averageCycles;i++)
					rms[i] = -1;
			}
			catch (Exception) {	}
		}

		#region Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer-created components, including timer1, when called from
			// Dispose().
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private System.Windows.Forms.GroupBox groupBoxMeanAverage;
		private System.Windows.Forms.CheckBox checkBoxMeanAverage;
		private System.Windows.Forms.TextBox textBoxCycles;
		private System.Windows.Forms.Label labelCycles;

		/// <summary>
		/// The designer layout starts timer1 at 500 ms, matching the default delay, and has Bars
		/// and Histogram checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatsOptions));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.groupBoxMeanAverage = new System.Windows.Forms.GroupBox();
			this.labelCycles = new System.Windows.Forms.Label();
			this.textBoxCycles = new System.Windows.Forms.TextBox();
			this.checkBoxMeanAverage = new System.Windows.Forms.CheckBox();
			this.groupBoxStyle = new System.Windows.Forms.GroupBox();
			this.radioButtonBars = new System.Windows.Forms.RadioButton();
			this.radioButtonLines = new System.Windows.Forms.RadioButton();
			this.labelDelay = new System.Windows.Forms.Label();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.radioButtonHistogram = new System.Windows.Forms.RadioButton();
			this.radioButtonProfile = new System.Windows.Forms.RadioButton();
			this.checkBoxShowAllChannels = new System.Windows.Forms.CheckBox();
			this.textBoxDelay = new System.Windows.Forms.TextBox();
			this.groupBoxStatistics = new System.Windows.Forms.GroupBox();
			this.labelWindowTitle = new System.Windows.Forms.Label();
			this.labelWindowX = new System.Windows.Forms.Label();
			this.labelWindowY = new System.Windows.Forms.Label();
			this.labelWindowW = new System.Windows.Forms.Label();
			this.labelWindowH = new System.Windows.Forms.Label();
			this.labelWindowTitleX = new System.Windows.Forms.Label();
			this.labelWindowTitleY = new System.Windows.Forms.Label();
			this.labelWindowTitleW = new System.Windows.Forms.Label();
			this.labelWindowTitleH = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelCurrent = new System.Windows.Forms.Label();
			this.labelCurrentMin = new System.Windows.Forms.Label();
			this.buttonLargestReset = new System.Windows.Forms.Button();
			this.labelCurrentMax = new System.Windows.Forms.Label();
			this.buttonSmallestReset = new System.Windows.Forms.Button();
			this.labelCurrentMean = new System.Windows.Forms.Label();
			this.labelLargestRMS = new System.Windows.Forms.Label();
			this.labelCurrentRMS = new System.Windows.Forms.Label();
			this.labelLargestMean = new System.Windows.Forms.Label();
			this.labelMin = new System.Windows.Forms.Label();
			this.labelLargestMax = new System.Windows.Forms.Label();
			this.labelMax = new System.Windows.Forms.Label();
			this.labelLargestMin = new System.Windows.Forms.Label();
			this.labelMean = new System.Windows.Forms.Label();
			this.labelLargest = new System.Windows.Forms.Label();
			this.labelRMS = new System.Windows.Forms.Label();
			this.labelSmallestRMS = new System.Windows.Forms.Label();
			this.labelSmallest = new System.Windows.Forms.Label();
			this.labelSmallestMean = new System.Windows.Forms.Label();
			this.labelSmallestMin = new System.Windows.Forms.Label();
			this.labelSmallestMax = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.tabControl1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBoxOptions.SuspendLayout();
			this.groupBoxMeanAverage.SuspendLayout();
			this.groupBoxStyle.SuspendLayout();
			this.groupBoxMode.SuspendLayout();
			this.groupBoxStatistics.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tabPage3
			// 
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// tabPage4
			// 
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.groupBoxOptions);
			this.panel1.Controls.Add(this.groupBoxStatistics);
			this.panel1.Controls.Add(this.tabControl1);
			this.panel1.Name = "panel1";
			// 
			// groupBoxOptions
			// 
			resources.ApplyResources(this.groupBoxOptions, "groupBoxOptions");
			this.groupBoxOptions.Controls.Add(this.groupBoxMeanAverage);
			this.groupBoxOptions.Controls.Add(this.groupBoxStyle);
			this.groupBoxOptions.Controls.Add(this.labelDelay);
			this.groupBoxOptions.Controls.Add(this.groupBoxMode);
			this.groupBoxOptions.Controls.Add(this.checkBoxShowAllChannels);
			this.groupBoxOptions.Controls.Add(this.textBoxDelay);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.TabStop = false;
			// 
			// groupBoxMeanAverage
			// 
			resources.ApplyResources(this.groupBoxMeanAverage, "groupBoxMeanAverage");
			this.groupBoxMeanAverage.Controls.Add(this.labelCycles);
			this.groupBoxMeanAverage.Controls.Add(this.textBoxCycles);
			this.groupBoxMeanAverage.Controls.Add(this.checkBoxMeanAverage);
			this.groupBoxMeanAverage.Name = "groupBoxMeanAverage";
			this.groupBoxMeanAverage.TabStop = false;
			// 
			// labelCycles
			// 
			resources.ApplyResources(this.labelCycles, "labelCycles");
			this.labelCycles.BackColor = System.Drawing.Color.LightGray;
			this.labelCycles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelCycles.ForeColor = System.Drawing.Color.Black;
			this.labelCycles.Name = "labelCycles";
			// 
			// textBoxCycles
			// 
			resources.ApplyResources(this.textBoxCycles, "textBoxCycles");
			this.textBoxCycles.BackColor = System.Drawing.Color.White;
			this.textBoxCycles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxCycles.ForeColor = System.Drawing.Color.Black;
			this.textBoxCycles.Name = "textBoxCycles";
			this.textBoxCycles.TextChanged += new System.EventHandler(this.textBoxCycles_TextChanged);
			// 
			// checkBoxMeanAverage
			// 
			resources.ApplyResources(this.checkBoxMeanAverage, "checkBoxMeanAverage");
			this.checkBoxMeanAverage.Name = "checkBoxMeanAverage";
			this.checkBoxMeanAverage.UseVisualStyleBackColor = true;
			this.checkBoxMeanAverage.CheckedChanged += new System.EventHandler(this.checkBoxMeanAverage_CheckedChanged);
			// 
			// groupBoxStyle
			// 
			resources.ApplyResources(this.groupBoxStyle, "groupBoxStyle");
			this.groupBoxStyle.Controls.Add(this.radioButtonBars);
			this.groupBoxStyle.Controls.Add(this.radioButtonLines);
			this.groupBoxStyle.Name = "groupBoxStyle";
			this.groupBoxStyle.TabStop = false;
			// 
			// radioButtonBars
			// 
			resources.ApplyResources(this.radioButtonBars, "radioButtonBars");
			this.radioButtonBars.Checked = true;
			this.radioButtonBars.Name = "radioButtonBars";
			this.radioButtonBars.TabStop = true;
			this.radioButtonBars.UseVisualStyleBackColor = true;
			this.radioButtonBars.CheckedChanged += new System.EventHandler(this.radioButtonBars_CheckedChanged);
			// 
			// radioButtonLines
			// 
			resources.ApplyResources(this.radioButtonLines, "radioButtonLines");
			this.radioButtonLines.Name = "radioButtonLines";
			this.radioButtonLines.UseVisualStyleBackColor = true;
			this.radioButtonLines.CheckedChanged += new System.EventHandler(this.radioButtonLines_CheckedChanged);
			// 
			// labelDelay
			// 
			resources.ApplyResources(this.labelDelay, "labelDelay");
			this.labelDelay.BackColor = System.Drawing.Color.LightGray;
			this.labelDelay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelDelay.ForeColor = System.Drawing.Color.Black;
			this.labelDelay.Name = "labelDelay";
			// 
			// groupBoxMode
			// 
			resources.ApplyResources(this.groupBoxMode, "groupBoxMode");
			this.groupBoxMode.Controls.Add(this.radioButtonHistogram);
			this.groupBoxMode.Controls.Add(this.radioButtonProfile);
			this.groupBoxMode.Name = "groupBoxMode";
			this.groupBoxMode.TabStop = false;
			// 
			// radioButtonHistogram
			// 
			resources.ApplyResources(this.radioButtonHistogram, "radioButtonHistogram");
			this.radioButtonHistogram.Checked = true;
			this.radioButtonHistogram.Name = "radioButtonHistogram";
			this.radioButtonHistogram.TabStop = true;
			this.radioButtonHistogram.UseVisualStyleBackColor = true;
			this.radioButtonHistogram.CheckedChanged += new System.EventHandler(this.radioButtonHistogram_CheckedChanged);
			// 
			// radioButtonProfile
			// 
			resources.ApplyResources(this.radioButtonProfile, "radioButtonProfile");
			this.radioButtonProfile.Name = "radioButtonProfile";
			this.radioButtonProfile.UseVisualStyleBackColor = true;
			this.radioButtonProfile.CheckedChanged += new System.EventHandler(this.radioButtonProfile_CheckedChanged);
			// 
			// checkBoxShowAllChannels
			// 
			resources.ApplyResources(this.checkBoxShowAllChannels, "checkBoxShowAllChannels");
			this.checkBoxShowAllChannels.Name = "checkBoxShowAllChannels";
			this.checkBoxShowAllChannels.UseVisualStyleBackColor = true;
			this.checkBoxShowAllChannels.CheckedChanged += new System.EventHandler(this.checkBoxShowAllChannels_CheckedChanged);
			// 
			// textBoxDelay
			// 
			resources.ApplyResources(this.textBoxDelay, "textBoxDelay");
			this.textBoxDelay.BackColor = System.Drawing.Color.White;
			this.textBoxDelay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxDelay.ForeColor = System.Drawing.Color.Black;
			this.textBoxDelay.Name = "textBoxDelay";
			this.textBoxDelay.TextChanged += new System.EventHandler(this.textBoxDelay_TextChanged);
			// 
			// groupBoxStatistics
			// 
			resources.ApplyResources(this.groupBoxStatistics, "groupBoxStatistics");
			this.groupBoxStatistics.Controls.Add(this.labelWindowTitle);
			this.groupBoxStatistics.Controls.Add(this.labelWindowX);
			this.groupBoxStatistics.Controls.Add(this.labelWindowY);
			this.groupBoxStatistics.Controls.Add(this.labelWindowW);
			this.groupBoxStatistics.Controls.Add(this.labelWindowH);
			this.groupBoxStatistics.Controls.Add(this.labelWindowTitleX);
			this.groupBoxStatistics.Controls.Add(this.labelWindowTitleY);
			this.groupBoxStatistics.Controls.Add(this.labelWindowTitleW);
			this.groupBoxStatistics.Controls.Add(this.labelWindowTitleH);
			this.groupBoxStatistics.Controls.Add(this.splitter1);
			this.groupBoxStatistics.Controls.Add(this.panel2);
			this.groupBoxStatistics.Name = "groupBoxStatistics";
			this.groupBoxStatistics.TabStop = false;
			// 
			// labelWindowTitle
			// 
			resources.ApplyResources(this.labelWindowTitle, "labelWindowTitle");
			this.labelWindowTitle.BackColor = System.Drawing.Color.LightGray;
			this.labelWindowTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowTitle.ForeColor = System.Drawing.Color.Black;
			this.labelWindowTitle.Name = "labelWindowTitle";
			// 
			// labelWindowX
			// 
			resources.ApplyResources(this.labelWindowX, "labelWindowX");
			this.labelWindowX.BackColor = System.Drawing.Color.White;
			this.labelWindowX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowX.ForeColor = System.Drawing.Color.Black;
			this.labelWindowX.Name = "labelWindowX";
			// 
			// labelWindowY
			// 
			resources.ApplyResources(this.labelWindowY, "labelWindowY");
			this.labelWindowY.BackColor = System.Drawing.Color.White;
			this.labelWindowY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowY.ForeColor = System.Drawing.Color.Black;
			this.labelWindowY.Name = "labelWindowY";
			// 
			// labelWindowW
			// 
			resources.ApplyResources(this.labelWindowW, "labelWindowW");
			this.labelWindowW.BackColor = System.Drawing.Color.White;
			this.labelWindowW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowW.ForeColor = System.Drawing.Color.Black;
			this.labelWindowW.Name = "labelWindowW";
			// 
			// labelWindowH
			// 
			resources.ApplyResources(this.labelWindowH, "labelWindowH");
			this.labelWindowH.BackColor = System.Drawing.Color.White;
			this.labelWindowH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowH.ForeColor = System.Drawing.Color.Black;
			this.labelWindowH.Name = "labelWindowH";
			// 
			// labelWindowTitleX
			// 
			resources.ApplyResources(this.labelWindowTitleX, "labelWindowTitleX");
			this.labelWindowTitleX.BackColor = System.Drawing.Color.LightGray;
			this.labelWindowTitleX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowTitleX.ForeColor = System.Drawing.Color.Black;
			this.labelWindowTitleX.Name = "labelWindowTitleX";
			// 
			// labelWindowTitleY
			// 
			resources.ApplyResources(this.labelWindowTitleY, "labelWindowTitleY");
			this.labelWindowTitleY.BackColor = System.Drawing.Color.LightGray;
			this.labelWindowTitleY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowTitleY.ForeColor = System.Drawing.Color.Black;
			this.labelWindowTitleY.Name = "labelWindowTitleY";
			// 
			// labelWindowTitleW
			// 
			resources.ApplyResources(this.labelWindowTitleW, "labelWindowTitleW");
			this.labelWindowTitleW.BackColor = System.Drawing.Color.LightGray;
			this.labelWindowTitleW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowTitleW.ForeColor = System.Drawing.Color.Black;
			this.labelWindowTitleW.Name = "labelWindowTitleW";
			// 
			// labelWindowTitleH
			// 
			resources.ApplyResources(this.labelWindowTitleH, "labelWindowTitleH");
			this.labelWindowTitleH.BackColor = System.Drawing.Color.LightGray;
			this.labelWindowTitleH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelWindowTitleH.ForeColor = System.Drawing.Color.Black;
			this.labelWindowTitleH.Name = "labelWindowTitleH";
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.Color.Transparent;
			this.panel2.Controls.Add(this.labelCurrent);
			this.panel2.Controls.Add(this.labelCurrentMin);
			this.panel2.Controls.Add(this.buttonLargestReset);
			this.panel2.Controls.Add(this.labelCurrentMax);
			this.panel2.Controls.Add(this.buttonSmallestReset);
			this.panel2.Controls.Add(this.labelCurrentMean);
			this.panel2.Controls.Add(this.labelLargestRMS);
			this.panel2.Controls.Add(this.labelCurrentRMS);
			this.panel2.Controls.Add(this.labelLargestMean);
			this.panel2.Controls.Add(this.labelMin);
			this.panel2.Controls.Add(this.labelLargestMax);
			this.panel2.Controls.Add(this.labelMax);
			this.panel2.Controls.Add(this.labelLargestMin);
			this.panel2.Controls.Add(this.labelMean);
			this.panel2.Controls.Add(this.labelLargest);
			this.panel2.Controls.Add(this.labelRMS);
			this.panel2.Controls.Add(this.labelSmallestRMS);
			this.panel2.Controls.Add(this.labelSmallest);
			this.panel2.Controls.Add(this.labelSmallestMean);
			this.panel2.Controls.Add(this.labelSmallestMin);
			this.panel2.Controls.Add(this.labelSmallestMax);
			this.panel2.Name = "panel2";
			// 
			// labelCurrent
			// 
			resources.ApplyResources(this.labelCurrent, "labelCurrent");
			this.labelCurrent.BackColor = System.Drawing.Color.LightGray;
			this.labelCurrent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelCurrent.ForeColor = System.Drawing.Color.Black;
			this.labelCurrent.Name = "labelCurrent";
			// 
			// labelCurrentMin
			// 
			resources.ApplyResources(this.labelCurrentMin, "labelCurrentMin");
			this.labelCurrentMin.BackColor = System.Drawing.Color.White;
			this.labelCurrentMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelCurrentMin.ForeColor = System.Drawing.Color.Black;
			this.labelCurrentMin.Name = "labelCurrentMin";
			// 
			// buttonLargestReset
			// 
			resources.ApplyResources(this.buttonLargestReset, "buttonLargestReset");
			this.buttonLargestReset.Name = "buttonLargestReset";
			this.buttonLargestReset.UseVisualStyleBackColor = true;
			this.buttonLargestReset.Click += new System.EventHandler(this.buttonLargestReset_Click);
			// 
			// labelCurrentMax
			// 
			resources.ApplyResources(this.labelCurrentMax, "labelCurrentMax");
			this.labelCurrentMax.BackColor = System.Drawing.Color.White;
			this.labelCurrentMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelCurrentMax.ForeColor = System.Drawing.Color.Black;
			this.labelCurrentMax.Name = "labelCurrentMax";
			// 
			// buttonSmallestReset
			// 
			resources.ApplyResources(this.buttonSmallestReset, "buttonSmallestReset");
			this.buttonSmallestReset.Name = "buttonSmallestReset";
			this.buttonSmallestReset.UseVisualStyleBackColor = true;
			this.buttonSmallestReset.Click += new System.EventHandler(this.buttonSmallestReset_Click);
			// 
			// labelCurrentMean
			// 
			resources.ApplyResources(this.labelCurrentMean, "labelCurrentMean");
			this.labelCurrentMean.BackColor = System.Drawing.Color.White;
			this.labelCurrentMean.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelCurrentMean.ForeColor = System.Drawing.Color.Black;
			this.labelCurrentMean.Name = "labelCurrentMean";
			// 
			// labelLargestRMS
			// 
			resources.ApplyResources(this.labelLargestRMS, "labelLargestRMS");
			this.labelLargestRMS.BackColor = System.Drawing.Color.White;
			this.labelLargestRMS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLargestRMS.ForeColor = System.Drawing.Color.Black;
			this.labelLargestRMS.Name = "labelLargestRMS";
			// 
			// labelCurrentRMS
			// 
			resources.ApplyResources(this.labelCurrentRMS, "labelCurrentRMS");
			this.labelCurrentRMS.BackColor = System.Drawing.Color.White;
			this.labelCurrentRMS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelCurrentRMS.ForeColor = System.Drawing.Color.Black;
			this.labelCurrentRMS.Name = "labelCurrentRMS";
			// 
			// labelLargestMean
			// 
			resources.ApplyResources(this.labelLargestMean, "labelLargestMean");
			this.labelLargestMean.BackColor = System.Drawing.Color.White;
			this.labelLargestMean.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLargestMean.ForeColor = System.Drawing.Color.Black;
			this.labelLargestMean.Name = "labelLargestMean";
			// 
			// labelMin
			// 
			resources.ApplyResources(this.labelMin, "labelMin");
			this.labelMin.BackColor = System.Drawing.Color.LightGray;
			this.labelMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelMin.ForeColor = System.Drawing.Color.Black;
			this.labelMin.Name = "labelMin";
			// 
			// labelLargestMax
			// 
			resources.ApplyResources(this.labelLargestMax, "labelLargestMax");
			this.labelLargestMax.BackColor = System.Drawing.Color.White;
			this.labelLargestMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLargestMax.ForeColor = System.Drawing.Color.Black;
			this.labelLargestMax.Name = "labelLargestMax";
			// 
			// labelMax
			// 
			resources.ApplyResources(this.labelMax, "labelMax");
			this.labelMax.BackColor = System.Drawing.Color.LightGray;
			this.labelMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelMax.ForeColor = System.Drawing.Color.Black;
			this.labelMax.Name = "labelMax";
			// 
			// labelLargestMin
			// 
			resources.ApplyResources(this.labelLargestMin, "labelLargestMin");
			this.labelLargestMin.BackColor = System.Drawing.Color.White;
			this.labelLargestMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLargestMin.ForeColor = System.Drawing.Color.Black;
			this.labelLargestMin.Name = "labelLargestMin";
			// 
			// labelMean
			// 
			resources.ApplyResources(this.labelMean, "labelMean");
			this.labelMean.BackColor = System.Drawing.Color.LightGray;
			this.labelMean.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelMean.ForeColor = System.Drawing.Color.Black;
			this.labelMean.Name = "labelMean";
			// 
			// labelLargest
			// 
			resources.ApplyResources(this.labelLargest, "labelLargest");
			this.labelLargest.BackColor = System.Drawing.Color.LightGray;
			this.labelLargest.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLargest.ForeColor = System.Drawing.Color.Black;
			this.labelLargest.Name = "labelLargest";
			// 
			// labelRMS
			// 
			resources.ApplyResources(this.labelRMS, "labelRMS");
			this.labelRMS.BackColor = System.Drawing.Color.LightGray;
			this.labelRMS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelRMS.ForeColor = System.Drawing.Color.Black;
			this.labelRMS.Name = "labelRMS";
			// 
			// labelSmallestRMS
			// 
			resources.ApplyResources(this.labelSmallestRMS, "labelSmallestRMS");
			this.labelSmallestRMS.BackColor = System.Drawing.Color.White;
			this.labelSmallestRMS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSmallestRMS.ForeColor = System.Drawing.Color.Black;
			this.labelSmallestRMS.Name = "labelSmallestRMS";
			// 
			// labelSmallest
			// 
			resources.ApplyResources(this.labelSmallest, "labelSmallest");
			this.labelSmallest.BackColor = System.Drawing.Color.LightGray;
			this.labelSmallest.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSmallest.ForeColor = System.Drawing.Color.Black;
			this.labelSmallest.Name = "labelSmallest";
			// 
			// labelSmallestMean
			// 
			resources.ApplyResources(this.labelSmallestMean, "labelSmallestMean");
			this.labelSmallestMean.BackColor = System.Drawing.Color.White;
			this.labelSmallestMean.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSmallestMean.ForeColor = System.Drawing.Color.Black;
			this.labelSmallestMean.Name = "labelSmallestMean";
			// 
			// labelSmallestMin
			// 
			resources.ApplyResources(this.labelSmallestMin, "labelSmallestMin");
			this.labelSmallestMin.BackColor = System.Drawing.Color.White;
			this.labelSmallestMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSmallestMin.ForeColor = System.Drawing.Color.Black;
			this.labelSmallestMin.Name = "labelSmallestMin";
			// 
			// labelSmallestMax
			// 
			resources.ApplyResources(this.labelSmallestMax, "labelSmallestMax");
			this.labelSmallestMax.BackColor = System.Drawing.Color.White;
			this.labelSmallestMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSmallestMax.ForeColor = System.Drawing.Color.Black;
			this.labelSmallestMax.Name = "labelSmallestMax";
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// StatsOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Name = "StatsOptions";
			this.tabControl1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBoxOptions.PerformLayout();
			this.groupBoxMeanAverage.ResumeLayout(false);
			this.groupBoxMeanAverage.PerformLayout();
			this.groupBoxStyle.ResumeLayout(false);
			this.groupBoxStyle.PerformLayout();
			this.groupBoxMode.ResumeLayout(false);
			this.groupBoxMode.PerformLayout();
			this.groupBoxStatistics.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		
		#endregion
	}
}
