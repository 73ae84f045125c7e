// Stand-in for a VPC14 camera of the VPC14 camera SDK (VPCSpacev1_4_1_0): a monochrome 752 x 480 sensor that keeps
// what is set on it and computes its frames. A frame is a diagonal pattern moving from frame to frame, seen through
// the region of interest; its brightness follows gain (register 16 = 1x .. 64 = 4x) and integration time (rows of
// RowTime microseconds; 480 rows at gain 1x use the full range). With AET or AGC on, integration time or gain are
// chosen so that the mean grey level is 4 x TargetBrightness_AGC_AEC. An unplugged camera answers false.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace VPCSpacev1_4_1_0
{
	public class VPC : IDisposable
	{
		public delegate void delImageCallback_RGBBitmap(Bitmap image);
		public delegate void delImageCallback_MonoBitmap(Bitmap image);
		public delegate void delImageCallback_Raw2D(byte[,] image);

		const int SensorWidth = 752, SensorHeight = 480, FirstColumn = 1, FirstRow = 4;
		const double RowTime = 31.73;   // microseconds: (752 + 94) columns at 26.66 MHz

		static int cameraCount;

		internal string SerialNumber;
		internal string FieldID;
		readonly int camId;
		bool plugged = true;

		byte gain;
		short integrationRows;
		bool agc, aet, highDyn;
		short targetBrightness, hdrAutoAdjust, hdrKnees;
		short[] kneeRatioTimes, kneeTimes, kneeVoltages, ledModes;
		byte[] led;   // PSC0, PSC1, PWM0, PWM1
		float[] rgbCorrection;
		bool rgbCorrectionOn;
		byte cpuPriority;
		int top, left, width, height;
		int frameNumber;

		Thread streamThread;
		volatile bool streaming;
		delImageCallback_Raw2D rawCallback;
		delImageCallback_RGBBitmap rgbCallback;

		internal VPC(string serialNumber, string fieldID)
		{
			SerialNumber = serialNumber;
			FieldID = fieldID;
			camId = Interlocked.Increment(ref cameraCount);
			resetCamera();
		}

		public override string ToString()
		{
			return "VPC " + SerialNumber + " (" + FieldID + ")";
		}

		internal void Unplug()
		{
			plugged = false;
			Dispose();
		}

		#region identity
		public string cameraSerialNumberGet() { return SerialNumber; }
		public string CameraSerialNumberBelderioGet() { return SerialNumber; }
		public bool CameraSerialNumberBelderioSet(string serialNumber) { return plugged && VpcCameraManager.WriteBack(this, serialNumber, FieldID); }
		public string cameraFieldID_Get() { return FieldID; }
		public bool cameraFieldID_Set(string fieldID) { return plugged && VpcCameraManager.WriteBack(this, SerialNumber, fieldID); }
		public bool CamIdGet(ref int id) { id = camId; return plugged; }
		public string CameraFirmwareVersionGet() { return "1.4.1.0"; }
		public string CameraFirmwareReleaseGet() { return "VPCSpace stand-in"; }
		public byte SensorType { get { return 0; } }
		#endregion

		#region exposure
		public byte Gain_RegValue
		{
			get { return agc ? (byte)Math.Max(16, Math.Min(64, Math.Round(TargetLevel * 16 * 480 / (127.5 * IntegrationTime_RegValue)))) : gain; }
			set { gain = value; }
		}
		public double Gain { get { return Gain_RegValue / 16.0; } }
		public short IntegrationTime_RegValue
		{
			get { return aet ? (short)Math.Max(1, Math.Min(1920, Math.Round(TargetLevel * 16 * 480 / (127.5 * (agc ? 16 : gain))))) : integrationRows; }
			set { integrationRows = value; }
		}
		public double IntegrationsTime { get { return IntegrationTime_RegValue * RowTime; } }
		double TargetLevel { get { return 4.0 * targetBrightness; } }
		public short TargetBrightness_AGC_AEC { get { return targetBrightness; } set { targetBrightness = value; } }
		public bool AGC_Enable() { agc = true; return plugged; }
		public bool AGC_Disable() { agc = false; return plugged; }
		public bool AGC_Status() { return agc; }
		public bool ATE_Enable() { aet = true; return plugged; }
		public bool ATE_Disable() { aet = false; return plugged; }
		public bool ATE_Status() { return aet; }
		#endregion

		#region colour, CPU, HDR, LED
		public float[] RGBCorrectionValues { get { return (float[])rgbCorrection.Clone(); } set { rgbCorrection = (float[])value.Clone(); } }
		public bool RGBCorrectionStatus { get { return rgbCorrectionOn; } set { rgbCorrectionOn = value; } }
		public bool CamCPUPriority(byte priority) { cpuPriority = priority; return plugged; }

		public bool HighDynMode_Enable() { highDyn = true; return plugged; }
		public bool HighDynMode_Disable() { highDyn = false; return plugged; }
		public bool HighDynMode_Status() { return highDyn; }
		public short HDR_AutoAdjust { get { return hdrAutoAdjust; } set { hdrAutoAdjust = value; } }
		public short HDR_NumberOfKnees { get { return hdrKnees; } set { hdrKnees = value; } }
		public short[] HDR_KneeRatioTimes { get { return (short[])kneeRatioTimes.Clone(); } set { kneeRatioTimes = (short[])value.Clone(); } }
		public short[] HDR_KneeTimes_RegValues { get { return (short[])kneeTimes.Clone(); } set { kneeTimes = (short[])value.Clone(); } }
		public short[] HDR_KneeVoltages_RegValues { get { return (short[])kneeVoltages.Clone(); } set { kneeVoltages = (short[])value.Clone(); } }

		public int LED_PSC0_Get() { return led[0]; }
		public int LED_PSC1_Get() { return led[1]; }
		public int LED_PWM0_Get() { return led[2]; }
		public int LED_PWM1_Get() { return led[3]; }
		public bool LED_PSC0_Set(byte value) { led[0] = value; return plugged; }
		public bool LED_PSC1_Set(byte value) { led[1] = value; return plugged; }
		public bool LED_PWM0_Set(byte value) { led[2] = value; return plugged; }
		public bool LED_PWM1_Set(byte value) { led[3] = value; return plugged; }
		public short[] LED_Modus_Get() { return (short[])ledModes.Clone(); }
		public bool LED_Modus_Set(byte mode0, byte mode1, byte mode2, byte mode3)
		{
			ledModes = new short[] { mode0, mode1, mode2, mode3 };
			return plugged;
		}
		#endregion

		#region frames and region of interest
		/// <summary>the sensor's power-on settings: full sensor, gain 1x, 480 rows, AEC/AGC on, HDR off, LEDs off</summary>
		public bool resetCamera()
		{
			gain = 16;
			integrationRows = 480;
			agc = aet = true;
			targetBrightness = 58;
			highDyn = false;
			hdrAutoAdjust = 1;
			hdrKnees = 1;
			kneeRatioTimes = new short[] { 4, 6 };
			kneeTimes = new short[] { 30, 7 };
			kneeVoltages = new short[] { 29, 24, 21, 4 };
			ledModes = new short[4];
			led = new byte[4];
			rgbCorrection = new float[] { 1.0f, 1.0f, 1.0f };
			rgbCorrectionOn = false;
			cpuPriority = 0;
			top = FirstRow;
			left = FirstColumn;
			width = SensorWidth;
			height = SensorHeight;
			return plugged;
		}

		public bool setCameraROIBounds(int top, int left, int width, int height)
		{
			if (!plugged || width < 1 || height < 1 || left < FirstColumn || top < FirstRow
				|| left - FirstColumn + width > SensorWidth || top - FirstRow + height > SensorHeight)
				return false;
			this.top = top;
			this.left = left;
			this.width = width;
			this.height = height;
			return true;
		}

		/// <summary>top, left, width, height</summary>
		public int[] getCameraROIBounds()
		{
			return new int[] { top, left, width, height };
		}

		public byte[,] getRawImage()
		{
			if (!plugged)
				return null;
			int t = Interlocked.Increment(ref frameNumber);
			int h = height, w = width, x0 = left - FirstColumn, y0 = top - FirstRow;
			double scale = Gain_RegValue / 16.0 * IntegrationTime_RegValue / 480.0;
			byte[] level = new byte[256];
			for (int i = 0; i < 256; i++)
				level[i] = (byte)Math.Min(255, i * scale);
			byte[,] image = new byte[h, w];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					image[y, x] = level[(x0 + x + y0 + y + 4 * t) & 0xFF];
			return image;
		}

		public unsafe Bitmap getRGBBitmap()
		{
			byte[,] image = getRawImage();
			if (image == null)
				return null;
			int h = image.GetLength(0), w = image.GetLength(1);
			Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			for (int y = 0; y < h; y++)
			{
				byte* row = (byte*)data.Scan0 + y * data.Stride;
				for (int x = 0; x < w; x++)
					row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = image[y, x];
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}
		#endregion

		#region streaming
		public bool StreamCallback_Raw2D_Start(delImageCallback_Raw2D callback)
		{
			rawCallback = callback;
			return StartStream();
		}

		public bool StreamCallback_Raw2D_Stop()
		{
			rawCallback = null;
			return StopStream();
		}

		public bool StreamCallback_RGBBitmap_Start(delImageCallback_RGBBitmap callback)
		{
			rgbCallback = callback;
			return StartStream();
		}

		public bool StreamCallback_RGBBitmap_Stop()
		{
			rgbCallback = null;
			return StopStream();
		}

		bool StartStream()
		{
			lock (this)
			{
				if (!plugged)
					return false;
				if (streamThread == null)
				{
					streaming = true;
					streamThread = new Thread(Stream);
					streamThread.IsBackground = true;
					streamThread.Start();
				}
				return true;
			}
		}

		bool StopStream()
		{
			Thread thread;
			lock (this)
			{
				thread = streamThread;
				streamThread = null;
				streaming = false;
			}
			if (thread != null && thread != Thread.CurrentThread)
				thread.Join(2000);
			return true;
		}

		/// <summary>delivers a frame about every 40 ms to the started callbacks</summary>
		void Stream()
		{
			while (streaming)
			{
				try
				{
					delImageCallback_Raw2D raw = rawCallback;
					if (raw != null)
						raw(getRawImage());
					delImageCallback_RGBBitmap rgb = rgbCallback;
					if (rgb != null)
						using (Bitmap bitmap = getRGBBitmap())
							rgb(bitmap);
				}
				catch (Exception)
				{
				}
				Thread.Sleep(40);
			}
		}
		#endregion

		/// <summary>stops the streams; the camera stays usable and Dispose may be called again</summary>
		public void Dispose()
		{
			rawCallback = null;
			rgbCallback = null;
			StopStream();
		}
	}
}
