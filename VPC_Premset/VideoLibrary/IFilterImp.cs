using DirectShowLib;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// The implementation a BaseFilter wraps: its DirectShow filter and what it does on the graph's actions.
	/// </summary>
	public interface IFilterImp
	{
		IBaseFilter DsFilter { get; }
		/// <summary>
		/// Receives each GraphAction the owning filter passes on.
		/// </summary>
		void UpdateGraphState(GraphAction action);
	}
}
