using System.Runtime.InteropServices;

namespace de.belderio.Media
{
	/// <summary>
	/// Provide funtionality of a performance timer for very high performance requirements
	/// </summary>
	public static class PerformanceTime
	{
		[DllImport("kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long count);

		[DllImport("kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long frequency);

		/// <summary>
		/// Gets the performance frequency in clock ticks per second
		/// </summary>
		public static long PerformanceFrequency
		{
			get { long f = 0; QueryPerformanceFrequency(out f); return f; }
		}

		/// <summary>
		/// Gets the actual performance clock count in ticks
		/// </summary>
		public static long PerformanceCounter
		{
			get { long c = 0; QueryPerformanceCounter(out c); return c; }
		}

		/// <summary>
		/// Gets the actual performance timestamp in seconds
		/// </summary>
		public static double TimeStamp
		{
			// Casting to double before dividing keeps the fraction. For example, 25,000,000 ticks
			// at 10,000,000 ticks per second gives 2.5 seconds. The frequency is queried again on
			// every read.
			get { return (double)PerformanceCounter / PerformanceFrequency; }
		}
	}
}
