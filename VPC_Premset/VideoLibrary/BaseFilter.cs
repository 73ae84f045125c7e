/*
 * Wraps a DirectShow IBaseFilter as an IFilter node so it can join a Director's graph and expose
 * its pins as IBasePin lists. FilterImpl only holds the raw COM filter. BaseFilter asks FilterImpl
 * for that filter, enumerates its pins by direction through DsFindPin, and wraps each pin through
 * the overridable CreatePin. A filter must go through JoinFilterGraph before Ready2Render reports
 * true. LeaveFilterGraph clears the pin links, removes the COM filter from the graph and drops the
 * director, and Dispose or the finalizer fully releases the wrapped COM object.
 */
using System;
using System.Collections.Generic;
using DirectShowLib;
using de.belderio.VideoLibrary.Common;
using System.Runtime.InteropServices;

namespace de.belderio.VideoLibrary
{
	#region FilterImpl
	/// <summary>
	/// FilterImpl is an IFilterImp interface implementation.
	/// </summary>
	public class FilterImpl : IFilterImp
	{
		private IBaseFilter filter;

		public FilterImpl(IBaseFilter filter)
		{
			this.filter = filter;
		}

		#region IFilterImp Members
		public IBaseFilter DsFilter
		{
			get { return filter; }
		}

		/// <summary>
		/// Empty on purpose: graph state changes forwarded by BaseFilter.UpdateGraphState stop
		/// here.
		/// </summary>
		public void UpdateGraphState(GraphAction action)
		{
		}
		#endregion
	}
	#endregion

	#region BaseFilter
	/// <summary>
	/// BaseFilter is an IFilter implementation which wrapps an IFilterImp aggregate.
	/// </summary>
	public class BaseFilter : IFilter, IDisposable
	{
		/// <summary>
		/// Rebuilds the list from scratch by asking for the output pin at index 0, 1, 2 and so on
		/// until none is returned. For a filter with two output pins the loop runs three times and
		/// the list ends with two wrappers. Wrappers held before the call are dropped from the
		/// list, together with the ConnectedPin each one recorded.
		/// </summary>
		public void UpdateOutputPins()
		{
			if (filterImpl != null)
			{
				IBaseFilter filter = filterImpl.DsFilter;

				outputPins.Clear();

				IPin pin = null;
				int index = 0;
				do
				{
					pin = DsFindPin.ByDirection(filter, PinDirection.Output, index);
					if (pin != null)
						outputPins.Add( CreatePin(PinDirection.Output, pin));

					index++;

				} while (pin != null);
			}
		}

		/// <summary>
		/// Same index scan as UpdateOutputPins, applied to input pins.
		/// </summary>
		public void UpdateInputPins()
		{
			if (filterImpl != null)
			{
				IBaseFilter filter = filterImpl.DsFilter;

				inputPins.Clear();

				IPin pin = null;
				int index = 0;
				do
				{
					pin = DsFindPin.ByDirection(filter, PinDirection.Input, index);
					if (pin != null)
						inputPins.Add( CreatePin(PinDirection.Input, pin));

					index++;
				} while (pin != null);
			}
		}

		private IFilter parentFilter = null;
		private IFilterImp filterImpl = null;

		private List<IBasePin> outputPins = new List<IBasePin>();
		private List<IBasePin> inputPins = new List<IBasePin>();
		private Director graphDirector = null;

		/// <summary>
		/// graphDirector stays null until JoinFilterGraph, so a newly built filter is not yet
		/// Ready2Render.
		/// </summary>
		public BaseFilter(IFilterImp filterImpl)
		{
			graphDirector = null;

			this.filterImpl = filterImpl;

			UpdateInputPins();

			// only to initial our output pins if we have no input pins
			if (inputPins.Count == 0)
				UpdateOutputPins();
		}

		~BaseFilter()
		{
			Dispose(false);
		}

		#region IFilter Members
		public IFilterImp FilterImpl
		{
			get { return filterImpl; }
		}

		public IFilter Parent
		{
			get { return parentFilter; }
			set{ parentFilter = value; }
		}

		public Director GraphDirector
		{
			get { return graphDirector; }
		}

		public List<IBasePin> OutputPins
		{
			get { return outputPins; }
		}

		public virtual List<IBasePin> InputPins
		{
			get { return inputPins; }
		}

		/// <summary>
		/// True only after the filter has joined a graph and while it wraps an implementation.
		/// </summary>
		public virtual bool Ready2Render()
		{
			return (graphDirector != null && filterImpl != null);
		}

		private bool IsOutputPinsConnected(IFilter filter)
		{
			bool connect = false;
			if (filter.OutputPins != null)
			{
				foreach (IBasePin pin in filter.OutputPins)
					if (pin != null)
						connect |= (pin.ConnectedPin != null);
			}
			
			return connect;
		}

		/// <summary>
		/// Output pins are re-read only when none of the current wrappers reports a peer, so a
		/// linked filter keeps its wrappers. An empty list counts as unconnected and triggers a
		/// rescan. The catch rethrows the exception unchanged.
		/// </summary>
		public void Connect()
		{
			try
			{
				bool connected = false;
				if (OutputPins != null)
				{
					foreach (IBasePin pin in OutputPins)
						if (pin != null)
							connected |= (pin.ConnectedPin!=null);
				}

				if (connected == false)
					UpdateOutputPins();
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void Disconnect(IFilter filter)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddFilter(IFilter filter)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void RemoveFilter(IFilter filter)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The director is set first because the add call below goes through GraphDirector. The COM
		/// filter is named by its ToString() and is passed as non-intermediate, so GraphBuilder
		/// records it in its collection; DsRemoveAll and DsNukeDownstream treat it accordingly.
		/// </summary>
		public void JoinFilterGraph(Director director)
		{
			graphDirector = director;

			if (this.FilterImpl != null)
			{
				IBaseFilter filter = this.FilterImpl.DsFilter;
				if (filter != null)
					GraphDirector.DsAddFilter(filter, filter.ToString(), false );
			}
		}

		/// <summary>
		/// Requires GraphDirector to be set whenever a DsFilter exists, because the removal goes
		/// through it. The director is dropped even when no implementation is wrapped.
		/// </summary>
		public void LeaveFilterGraph()
		{
			if (this.FilterImpl != null)
			{
				// reset output pins
				foreach (IBasePin pin in OutputPins)
					pin.ConnectedPin = null;

				// reset input pins
				if (InputPins != null)
				{
					foreach (IBasePin pin in InputPins)
						pin.ConnectedPin = null;
				}

				// remove filter
				IBaseFilter filter = this.FilterImpl.DsFilter;
				if (filter != null)
					GraphDirector.DsRemoveFilter(filter);
			}
			graphDirector = null;
		}

		/// <summary>
		/// Both pin scans build their wrappers through this factory. The direction argument is
		/// ignored here; a subclass can use it to pick a pin type.
		/// </summary>
		public virtual IBasePin CreatePin(PinDirection pd, IPin dsPin)
		{
			return new BasePin(this, dsPin);
		}
		#endregion

		#region IDisposable Members
		private bool disposed = false;

		/// <summary>
		/// Runs for both Dispose and the finalizer and fully releases the wrapped COM filter. The
		/// disposed flag makes any later call skip the release.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{			
			if(!this.disposed && filterImpl != null && filterImpl.DsFilter != null && Marshal.IsComObject(filterImpl.DsFilter))
			{
				Marshal.FinalReleaseComObject(filterImpl.DsFilter);
			}
			disposed = true;         
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		
		#region UpdateGraphStataInterface Members
		/// <summary>
		/// Forwards the action to the implementation, which for FilterImpl does nothing.
		/// </summary>
		public virtual void UpdateGraphState(GraphAction action)
		{
			if (this.FilterImpl != null)
				this.FilterImpl.UpdateGraphState(action);
		}
		#endregion
	}
	#endregion
}
