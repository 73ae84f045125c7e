/*
 * Holds a list of child IFilters and wires them together. Connect walks breadth-first from the
 * children without input pins and asks the HookConnect override where each free output pin goes.
 * Adding or removing a child stops a running director, disconnects everything, changes the list,
 * then reconnects the root graph and runs it again. Here AcceptFilter, HookConnect and
 * HookRemoveFilter all return false, so subclasses decide which children are accepted and how they
 * are linked. The composite has no pins of its own; it joins or leaves a graph by handing the
 * director to each child.
 */
using System;
using System.Collections.Generic;

namespace de.belderio.VideoLibrary
{
	#region BaseFilterComposite
	/// <summary>
	/// BaseFilterComposite is an IFilter implementation which represents a collection of IFilters.
	/// </summary>
	public class BaseFilterComposite : IFilter, IDisposable
	{
		private IFilter parentFilter = null;
		private Director graphDirector = null;

		private bool disposed = false;

		/// <summary>
		/// A null or empty input list marks a source. A plain composite, whose InputPins is null,
		/// therefore counts as a source too.
		/// </summary>
		public virtual bool IsSourceFilter(IFilter filter)
		{
			if (filter.InputPins == null ||
				filter.InputPins.Count == 0)
				return true;
			else
				return false;
		}

		private bool IsSinkFilter(IFilter filter)
		{
			if (filter.OutputPins == null ||
				filter.OutputPins.Count == 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Sources count as connected. Any other filter counts as connected when at least one input
		/// pin has a peer.
		/// </summary>
		private bool IsInputPinsConnected(IFilter filter)
		{
			if (IsSourceFilter(filter))
				return true;

			bool connect = false;
			foreach (IBasePin pin in filter.InputPins)
				connect |= (pin.ConnectedPin != null);

			return connect;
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
		/// Children in insertion order; Connect, Ready2Render, JoinFilterGraph, AddFilter,
		/// RemoveFilter and Dispose all work on this list.
		/// </summary>
		protected List<IFilter> filterList = new List<IFilter>();


		public BaseFilterComposite()
		{
			graphDirector = null;
		}

		public Director GraphDirector
		{
			get { return graphDirector; }
		}

		public IFilterImp FilterImpl
		{
			get { return null; }
		}

		/// <summary>
		/// Returns null rather than an empty list, so every caller here checks for null before
		/// iterating.
		/// </summary>
		public virtual List<IBasePin> OutputPins
		{
			get { return null; }
		}

		public virtual List<IBasePin> InputPins
		{
			get { return null; }
		}

		public virtual void UpdateOutputPins()
		{
			
		}

		public virtual void UpdateInputPins()
		{
			
		}

		/// <summary>
		/// True only if every child is ready; an empty composite counts as ready.
		/// </summary>
		public virtual bool Ready2Render()
		{
			bool ready = true;
			foreach (IFilter filter in filterList)
				ready &= filter.Ready2Render();

			return ready;
		}

		public IFilter Parent
		{
			get { return parentFilter; }
			set { parentFilter = value; }
		}

		public virtual void UpdateGraphState(GraphAction action)
		{

		}

		/// <summary>
		/// Because OutputPins is null here, the early return can only fire for a subclass that
		/// exposes pins. Worked chain: source S feeds grabber G, which feeds renderer R. Round one
		/// connects S's free pins and queues G. Round two does the same for G and queues R. R has
		/// no free outputs, so next stays empty and the loop ends. A filter reached twice is
		/// visited twice.
		/// </summary>
		public void Connect()
		{
			if (IsOutputPinsConnected(this))
				return;

			List<IFilter> curr = new List<IFilter>();
			List<IFilter> next = new List<IFilter>();

			// gather all source filters
			foreach (IFilter filter in filterList)
			{
				if (IsSourceFilter(filter))
					curr.Add(filter);
			}

			while (curr.Count > 0)
			{
				foreach (IFilter sourceFilter in curr)
				{
					try
					{
						sourceFilter.Connect();
					}
					catch (Exception)
					{
						throw;
					}
						
					if (sourceFilter.OutputPins != null)
					{
						foreach (IBasePin pin in sourceFilter.OutputPins)
						{
							if (pin != null && pin.ConnectedPin == null)
							{
								// A true result means the hook linked the pin, so the peer's
								// filter is walked in the next round.
								if (HookConnect(pin))
									next.Add(pin.ConnectedPin.Filter);
							}
						}
					}
				}

				// Both lists are reused: next becomes the new frontier and is then emptied for the
				// following round.
				curr.Clear();
				foreach (IFilter filter in next)
					curr.Add(filter);

				next.Clear();
			}
			
			UpdateOutputPins();
		}
		
		/// <summary>
		/// The parent is told first, with this composite as the argument. A null argument
		/// disconnects every source child. Otherwise, for each linked output pin, the downstream
		/// filter's parent is told to disconnect that filter and the link is broken from the far
		/// side. The output list is then emptied, and finally the filter's own linked input pins
		/// are broken.
		/// </summary>
		public void Disconnect(IFilter filter)
		{
			if (Parent != null)
				Parent.Disconnect(this);
			
			if (filter == null)
			{
				// disconnect all source filters
				foreach (IFilter f in filterList)
				{
					if (IsSourceFilter(f))
						Disconnect(f);
				}
			}
			else
			{
				// upstream
				if (filter.OutputPins != null)
				{
					foreach (IBasePin pin in filter.OutputPins)
					{
						if (pin != null && pin.ConnectedPin != null)
						{
							IFilter f = pin.ConnectedPin.Filter;
							if (f.Parent != null)
								f.Parent.Disconnect(f);

							if (pin.ConnectedPin != null)
								pin.ConnectedPin.Disconnect();
						}
					}

					// Clearing drops the wrappers. BaseFilter.Connect later rebuilds them, because
					// an empty list reports no connection.
					filter.OutputPins.Clear();
				}

				// downstream
				if (filter.InputPins != null)
				{
					foreach (IBasePin pin in filter.InputPins)
					{
						if (pin != null && pin.ConnectedPin != null)
							pin.Disconnect();
					}
				}
			}
		}

		/// <summary>
		/// Order matters: the graph is stopped and unlinked before the list changes. Only then is
		/// the new child joined, the root graph reconnected from its sources, and the graph run.
		/// </summary>
		public void AddFilter(IFilter filter)
		{
			if (!AcceptFilter(filter))
				return;

			// Stop GraphDirector and Disconnect
			if (GraphDirector != null)
			{
				GraphDirector.Stop();
				Disconnect(null);		// disconnect all filters
			}
			
			filterList.Add(filter);
			filter.Parent = this;

			if (GraphDirector != null)
			{
				// join graph
				filter.JoinFilterGraph(GraphDirector);

				// connect and run
				if (GraphDirector.FilterGraph != null)
					GraphDirector.FilterGraph.Connect();
				GraphDirector.Run();
			}
		}
		
		/// <summary>
		/// Acts only on a child that is in the list and that the HookRemoveFilter override
		/// releases. While a director is set, the child leaves the graph (removing its COM filter)
		/// before the remaining children are reconnected and run.
		/// </summary>
		public void RemoveFilter(IFilter filter)
		{
			if (!filterList.Contains(filter) || !HookRemoveFilter(filter))
				return;

			// stop running graph and disconnect
			if (GraphDirector != null)
			{
				GraphDirector.Stop();
				Disconnect(null);		// disconnect all filters
				
				filter.LeaveFilterGraph();
			}
			
			filterList.Remove(filter);
			filter.Parent = null;
			
			if (GraphDirector != null)
			{
				GraphDirector.FilterGraph.Connect();
				GraphDirector.Run();
			}
		}
		
		public void JoinFilterGraph(Director director)
		{
			graphDirector = director;

			foreach (IFilter filter in filterList)
			{
				filter.JoinFilterGraph(director);
			}
		}
		
		public void LeaveFilterGraph()
		{
			// leave graph
			graphDirector = null;

			foreach (IFilter filter in filterList)
				filter.LeaveFilterGraph();
		}

		/// <summary>
		/// Base hooks return false; subclasses override them to accept children, place links and
		/// release children.
		/// </summary>
		public virtual bool HookConnect(IBasePin outPin)
		{
			return false;
		}

		public virtual bool AcceptFilter(IFilter filter)
		{
			return false;
		}

		public virtual bool HookRemoveFilter(IFilter filter)
		{
			return false;
		}

		#region disposable
		/// <summary>
		/// Children that implement IDisposable are disposed only on the explicit Dispose path. The
		/// disposed flag stops a second pass.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					foreach(IFilter filter in filterList)
					{
						if(filter is IDisposable)
						{
							((IDisposable)filter).Dispose();
						}
					}
				}
			}
			disposed = true;         
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
	#endregion
}
