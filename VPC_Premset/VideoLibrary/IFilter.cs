using System.Collections.Generic;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// A filter of the video graph: a single DirectShow filter (BaseFilter) or a collection of filters (BaseFilterComposite).
	/// </summary>
	public interface IFilter
	{
		IFilterImp FilterImpl { get; }
		IFilter Parent { get; set; }
		Director GraphDirector { get; }
		List<IBasePin> OutputPins { get; }
		List<IBasePin> InputPins { get; }

		bool Ready2Render();
		void Connect();
		void Disconnect(IFilter filter);
		void AddFilter(IFilter filter);
		void RemoveFilter(IFilter filter);
		/// <summary>
		/// The Director given here is the graph the filter takes part in until LeaveFilterGraph.
		/// </summary>
		void JoinFilterGraph(Director director);
		void LeaveFilterGraph();
		void UpdateGraphState(GraphAction action);
	}
}
