using System;
using System.Windows.Forms;


namespace de.belderio.VideoLibrary.Helpers
{
	#region Delegates
	/// <summary>
	/// Delegate the clients will use to obtain Statistic values.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="args"></param>
	public delegate void StatisticEventHandler( object sender, StatisticEventArgs args );
	#endregion

	/// <summary>
	/// The color format of the frames a StatisticEngine works on.
	/// </summary>
	public class StatisticEventArgs : EventArgs
	{
		/// <summary>
		/// Readonly, so every handler of one event sees the color format given to the constructor;
		/// another format needs a new StatisticEventArgs.
		/// </summary>
		public readonly ColorFormat codec;
		/// <summary>
		/// cc is stored as given; nothing here checks it.
		/// </summary>
		public StatisticEventArgs(ColorFormat cc)
		{
			this.codec = cc;
		}
	}

	#region interfaces
	/// <summary>
	/// Summary description for IStatistic.
	/// </summary>
	public interface IStatistic
	{
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		uint [] Histogram{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		long Count{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		double Mean{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <param name="lowerValue"></param>
		/// <param name="upperValue"></param>
		/// <returns></returns>
		double Mean1(int lowerValue, int upperValue);
		/// <summary>
		/// 
		/// </summary>
		/// <param name="lowerValue"></param>
		/// <param name="upperValue"></param>
		/// <returns></returns>
		long Count1( int lowerValue, int upperValue);
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		double StdDeviation{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		int Min{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		int Max{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		uint MaxOccurence{ get; }
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		uint MaxOccurence2{ get; }
	};
	/// <summary>
	/// Summary description for IROASource.
	/// </summary>
	public interface IROASource
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="cx"></param>
		/// <param name="cy"></param>
		/// <param name="mode"></param>
		void GetROA(out int x, out int y, out int cx, out int cy, StatisticMode mode);
	};
	#endregion

	#region Enumerations
	/// <summary>
	/// Set mode for statistic determination in ROA
	/// determined by Video callback
	/// </summary>
	public enum StatisticMode 
	{
		/// <summary>
		/// Get Histogram within defined ROA
		/// </summary>
		Histogram=0,
		/// <summary>
		/// Get Profiledata along a defined line
		/// </summary>
		Profile=1,
	};


	#endregion
}
