/*
 * GraphBuilder owns a DirectShow filter graph bound to a capture graph builder and registers the
 * graph in the running object table. It offers thin wrappers to add, connect, remove and tear down
 * filters, and to run, pause and stop the graph. Filters added as non-intermediate are kept in a
 * collection, which decides what DsRemoveAll removes and what the downstream teardown keeps.
 * Director adds a root IFilter and a state machine, so Run, Pause, Stop and Restore issue only the
 * media-control call that fits the current state. VideoGraphDirector creates a VideoGraph as that
 * root.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary
{
	#region GraphBuilder
	public class GraphBuilder : IDisposable
	{
		/// <summary>
		/// Created in the constructor and disposed in Dispose.
		/// </summary>
		private DirectShowLib.DsROTEntry rot;

		// The filter graph that we will create
		private DirectShowLib.IGraphBuilder		filterGraph = new DirectShowLib.FilterGraph() as DirectShowLib.IGraphBuilder;
		/// <summary>
		/// Both COM objects are created by field initializers, before the constructor body binds
		/// them together.
		/// </summary>
		private DirectShowLib.ICaptureGraphBuilder2 graphBuilder = new DirectShowLib.CaptureGraphBuilder2() as DirectShowLib.ICaptureGraphBuilder2;
		private DirectShowLib.IMediaControl		mc;
		/// <summary>
		/// Filters added with intermediateFilter false. DsRemoveAll removes only these, and
		/// DsNukeDownstream leaves these in the graph.
		/// </summary>
		private List<DirectShowLib.IBaseFilter> collection = new List<DirectShowLib.IBaseFilter>();

		/// <summary>
		/// Binding the filter graph to the capture builder makes every builder call act on that
		/// graph. mc is the same COM object cast to IMediaControl.
		/// </summary>
		public GraphBuilder()
		{
			if (graphBuilder != null)
			{
				try
				{
					graphBuilder.SetFiltergraph(filterGraph);
					mc = (DirectShowLib.IMediaControl)filterGraph;
					rot = new DirectShowLib.DsROTEntry(filterGraph);
				}
				catch (Exception e)
				{
					throw e;
				}
			}
		}

		static int finalizeCount;
		/// <summary>
		/// Forces a full collection and waits for pending finalizers. If finalizeCount is nonzero,
		/// it resets the count to zero and throws.
		/// </summary>
		private static void CheckDisposeUsage(string location)
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			if (finalizeCount != 0)
			{
				finalizeCount = 0;
				throw new Exception("GraphBuilder(" + location + ":Dispose()=" + finalizeCount);
			}
		}

		#region General
		public DirectShowLib.IGraphBuilder DsGraphBuilder
		{
			get { return filterGraph; }
		}

		/// <summary>
		/// A null pin category matches any category, and false means an unconnected pin is not
		/// required. The returned HRESULT is not checked, so the caller relies on the out pin,
		/// which starts as null.
		/// </summary>
		public DirectShowLib.IPin DsFindPinByType(DirectShowLib.IBaseFilter vSource, DirectShowLib.PinDirection vDir, DirectShowLib.DsGuid majorMediaType, int iIndex)
		{
			DirectShowLib.IPin PinRetVal = null;

			graphBuilder.FindPin(vSource, vDir, null, majorMediaType, false, iIndex, out PinRetVal);

			return PinRetVal;
		}

		/// <summary>
		/// The call covers every capture-category pin, with a null start meaning now. COM errors
		/// are swallowed, so a failure leaves the stream as it was.
		/// </summary>
		public void DsStartStream()
		{
			long lStop = long.MaxValue;	// semantic meaning: never stop

			/* DO NOT CALL  mc->Stop()!!!
			 * ControlStream needs to access a running stream and its buffer
			 * otherwise, video playback window freezes completely
			 */
			try
			{
				this.graphBuilder.ControlStream( DirectShowLib.PinCategory.Capture, null, null, null, lStop, 0, 0 );
			}
			catch (System.Runtime.InteropServices.COMException )
			{}
		}

		/// <summary>
		/// Mirror of DsStartStream: the start time is pushed to long.MaxValue and no stop time is
		/// given.
		/// </summary>
		public void DsStopStream()
		{
			long lStart = long.MaxValue;	// semantic meaning: never start

			/* DO NOT CALL mc->Stop()!!!
			 * ControlStream needs to access a running stream and its buffer
			 * otherwise, video playback window freezes completely
			 */
			try
			{
				this.graphBuilder.ControlStream( DirectShowLib.PinCategory.Capture, null, null, lStart, null, 0, 0 );
			}
			catch (COMException )
			{}
		}

		public void DsAddSourceFilter( string lpcwstrFileName, string lpcwstrFilterName, out DirectShowLib.IBaseFilter ppFilter)
		{
			this.filterGraph.AddSourceFilter( lpcwstrFileName, lpcwstrFilterName, out ppFilter );
		}

		/// <summary>
		/// Any exception from the graph propagates before the filter is recorded, so a failed add
		/// leaves the collection unchanged.
		/// </summary>
		public void DsAddFilter( DirectShowLib.IBaseFilter filter, string name, bool intermediateFilter)
		{
			try
			{
				filterGraph.AddFilter(filter, name);

				// source, compressor, renderer, export and FX filters should not be added
				if (intermediateFilter == false)
					collection.Add(filter);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Filters added as intermediate stay in the graph.
		/// </summary>
		public void DsRemoveAll()
		{
			foreach (DirectShowLib.IBaseFilter filter in collection)
				filterGraph.RemoveFilter(filter);

			collection.Clear();
		}

		/// <summary>
		/// List.Remove simply returns false for a filter that was never recorded, so such filters
		/// are only removed from the graph.
		/// </summary>
		public void DsRemoveFilter( DirectShowLib.IBaseFilter filter )
		{
			try
			{
				this.filterGraph.RemoveFilter(filter);

				// only instanced filters are added to the collection
				this.collection.Remove(filter);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public void DsRender( DirectShowLib.DsGuid pinCategory, DirectShowLib.DsGuid mt, object source, DirectShowLib.IBaseFilter compressor, DirectShowLib.IBaseFilter renderer)
		{
			this.graphBuilder.RenderStream( pinCategory, mt, source, compressor, renderer );
		}

		/// <summary>
		/// Direct mode links the two pins without inserting filters, and the null media type leaves
		/// the format to negotiation. Indirect Connect lets the graph insert intermediate filters.
		/// COM errors are logged with DirectShow's error text and rethrown; any other exception is
		/// only logged and swallowed.
		/// </summary>
		public void DsConnect( DirectShowLib.IPin pinOut, DirectShowLib.IPin pinIn, bool direct)
		{
			try
			{			
				if ( direct )
				{
					filterGraph.ConnectDirect( pinOut, pinIn, null );
				}
				else
				{
					filterGraph.Connect( pinOut, pinIn );
				}
			}
			catch (COMException comEx)
			{
				Logger.Write("DSConnect", DirectShowLib.DsError.GetErrorText(comEx.ErrorCode), 1);
				throw;
			}
			catch (Exception e)
			{
				Logger.Write("DSConnect", e.ToString(), 1);
			}
		}

		/// <summary>
		/// Returns 0 on success and -1 when no output pin has that name, when no input pin exists
		/// at pinInIndex, or when any exception occurs.
		/// </summary>
		public int DsConnect(DirectShowLib.IBaseFilter fOut, string name, DirectShowLib.IBaseFilter fIn, int pinInIndex, bool direct)
		{
			DirectShowLib.IPin pinOut = null;
			DirectShowLib.IPin pinIn= null;

			try
			{
				pinOut = DirectShowLib.DsFindPin.ByName( fOut, name );
				if ( pinOut == null ) return -1;

				pinIn = DirectShowLib.DsFindPin.ByDirection( fIn, DirectShowLib.PinDirection.Input, pinInIndex );
				if ( pinIn == null ) return -1;

				if ( direct )
				{
					filterGraph.ConnectDirect( pinOut, pinIn, null );
				}
				else
				{
					filterGraph.Connect( pinOut, pinIn );
				}
			}
			catch (Exception)
			{
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Tears down everything after pFrom. When the peer is an input pin, its filter is emptied
		/// recursively first, so the far end is cleared before this link breaks. Both ends are then
		/// disconnected, and the peer's filter is removed and released unless it is in the
		/// collection. A failure disconnecting pFrom is only logged.
		/// </summary>
		public void DsNukeDownstream(DirectShowLib.IPin pFrom)
		{
			Logger.Write("GraphBuilder", "Start DsNukeDownstream (IPin)", -1); 
			DirectShowLib.IGraphBuilder graph = filterGraph;
			DirectShowLib.IPin pTo = null;
			pFrom.ConnectedTo(out pTo);

			DirectShowLib.PinInfo pinInfo;
			if (pTo != null)
			{
				pTo.QueryPinInfo( out pinInfo );

				if (pinInfo.dir == DirectShowLib.PinDirection.Input)
				{
					// recurse on other side first
					DsNukeDownstream(pinInfo.filter);
						
					// break connection					
					Logger.Write("GraphBuilder", "DsNukeDownstream: fg.Disconnect(pTo)", -1);
					graph.Disconnect(pTo);
					
					try
					{
						Logger.Write("GraphBuilder", "DsNukeDownstream: fg.Disconnect(pFrom)", -1);
						graph.Disconnect(pFrom);
					}
					catch (Exception e)
					{
						Logger.Write("GraphBuilder", "DsNukeDownstream: " + e.Message, -1);
					}

					if (collection.Contains(pinInfo.filter) == false)
					{
						// take apart
						Logger.Write("GraphBuilder", "DsNukeDownstream: fg.RemoveFilter(pinInfo.filter)", -1);
						graph.RemoveFilter(pinInfo.filter);
						Logger.Write("GraphBuilder", "DsNukeDownstream: Marshal.ReleaseComObject(pinInfo.filter)", -1);
						Marshal.ReleaseComObject(pinInfo.filter);
					}
				}

				Logger.Write("GraphBuilder", "DsNukeDownstream: Marshal.ReleaseComObject(pinInfo.filter)", -1);
			}

			Logger.Write("GraphBuilder", "End DsNukeDownstream (IPin)", -1);
		}

		/// <summary>
		/// Enumerates f's pins one at a time; a peer that is an output pin (an upstream link) is
		/// skipped, so only downstream is torn down. Trace for source→grabber→renderer: the call on
		/// the source recurses into the grabber, which recurses into the renderer. The renderer has
		/// nothing linked, so the grabber then breaks grabber→renderer and removes the renderer
		/// unless it is recorded. Control returns, and the source breaks source→grabber and removes
		/// the grabber unless it is recorded.
		/// </summary>
		public void DsNukeDownstream(DirectShowLib.IBaseFilter f)
		{
			Logger.Write("GraphBuilder", "Start DsNukeDownstream (IBaseFilter)", -1);

			if (f == null)
				return;

			DirectShowLib.IGraphBuilder graph = filterGraph;
			DirectShowLib.IPin[] ippins = new DirectShowLib.IPin[1];
			DirectShowLib.IEnumPins pinEnum = null;
			DirectShowLib.IPin pinTo = null;

			DirectShowLib.PinInfo pinInfo;
			f.EnumPins( out pinEnum );

			pinEnum.Reset();

			// Next writes the number of pins fetched into this four-byte buffer. The loop
			// continues only while that number is 1, and the finally block frees the buffer.
			IntPtr intPtr = Marshal.AllocCoTaskMem(4);
			
			try
			{
				while (pinEnum.Next( 1, ippins, intPtr ) >= 0 && Marshal.ReadInt32(intPtr)==1)
				{
					if (ippins == null)
						break;

					pinTo = null;
					ippins[0].ConnectedTo(out pinTo );
					
					if (pinTo != null)
					{
						pinTo.QueryPinInfo(out pinInfo );

						if (pinInfo.dir == DirectShowLib.PinDirection.Input)
						{
							// recurse on other side first
							DsNukeDownstream(pinInfo.filter);
						
							// break connection
							graph.Disconnect(pinTo);
							graph.Disconnect(ippins[0]);

							if ( collection.Contains( pinInfo.filter ) == false )
							{
								// take apart
								graph.RemoveFilter(pinInfo.filter);
								Marshal.ReleaseComObject(pinInfo.filter);
							}
						}

						// FreePinInfo releases the filter reference that QueryPinInfo placed in
						// pinInfo.
						DirectShowLib.DsUtils.FreePinInfo(pinInfo);
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				Marshal.FreeCoTaskMem(intPtr);
			}

			Logger.Write("GraphBuilder", "End DsNukeDownstream (IBaseFilter)", -1);
		}

		/// <summary>
		/// Searches only upstream of source for an object exposing IAMCrossbar. crossbar stays null
		/// when the result is not an IBaseFilter.
		/// </summary>
		public void DsFindCrossBar( DirectShowLib.IBaseFilter source, out DirectShowLib.IBaseFilter crossbar )
		{
			crossbar = null;
			object tmp;

			try
			{
				this.graphBuilder.FindInterface( DirectShowLib.FindDirection.UpstreamOnly, null, source, typeof(DirectShowLib.IAMCrossbar).GUID, out tmp );

				crossbar = tmp as DirectShowLib.IBaseFilter;
				tmp = null;
			}
			catch(COMException comEx)
			{
				throw comEx;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Finds IAMStreamConfig on source's video capture pin, reads the current format and copies
		/// it into a VideoInfoHeader. It overwrites only width and height, then writes the block
		/// back and sets it. A request for 640 by 480 sets BmiHeader.Width to 640 and Height to 480
		/// and keeps the other fields as read. The format block must be a VIDEOINFOHEADER for this
		/// copy to fit.
		/// </summary>
		public void DsFindInterfaceStreamConfig(DirectShowLib.IBaseFilter source, int iWidth, int iHeight)
		{
			DirectShowLib.AMMediaType streamType = new DirectShowLib.AMMediaType();
			object o;

			try
			{
				graphBuilder.FindInterface(
					DirectShowLib.PinCategory.Capture,
					DirectShowLib.MediaType.Video,
					source,
					typeof( DirectShowLib.IAMStreamConfig ).GUID, out o );

				DirectShowLib.IAMStreamConfig videoStreamConfig = o as DirectShowLib.IAMStreamConfig;

				if (videoStreamConfig == null)
					throw new Exception("Failed to get IAMStreamConfig");

				// Get the existing format block
				videoStreamConfig.GetFormat(out streamType);

				// copy out the videoinfoheader 
				DirectShowLib.VideoInfoHeader v = new DirectShowLib.VideoInfoHeader();
				Marshal.PtrToStructure(streamType.formatPtr, v);

				// set the width
				int volatile_width;
				volatile_width = iWidth;
				v.BmiHeader.Width = volatile_width;

				// set the Height
				int volatile_height;
				volatile_height = iHeight;
				v.BmiHeader.Height = volatile_height;

				// Copy the media structure back
				Marshal.StructureToPtr(v, streamType.formatPtr, true);

				// Set the new format
				videoStreamConfig.SetFormat( streamType );
				o = null;

				// Release COM objects, free resources
				DirectShowLib.DsUtils.FreeAMMediaType( streamType );
				streamType = null;
			}
			catch (COMException comEx)
			{
				throw comEx;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// GetState with a zero timeout reads the current state. Run is issued only when the graph
		/// is not already running; DsStop and DsPause follow the same check.
		/// </summary>
		public void DsRun()
		{
			DirectShowLib.FilterState state;

			try
			{
				mc.GetState(0, out state);

				if (state == DirectShowLib.FilterState.Running)
					return;

				mc.Run();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public void DsStop()
		{
			DirectShowLib.FilterState state;

			try
			{
				mc.GetState(0, out state);

				if (state == DirectShowLib.FilterState.Stopped)
					return;

				mc.Stop();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public void DsPause()
		{
			DirectShowLib.FilterState state;

			try
			{
				mc.GetState(0, out state);

				if (state == DirectShowLib.FilterState.Paused)
					return;

				mc.Pause();
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion	

		#region disposable
		private bool disposed = false;

		/// <summary>
		/// Fully releases both COM objects and revokes the running object table entry. The disposed
		/// flag makes repeat calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if (Marshal.IsComObject(this.filterGraph)) Marshal.FinalReleaseComObject(this.filterGraph);
				if (Marshal.IsComObject(this.graphBuilder)) Marshal.FinalReleaseComObject(this.graphBuilder);
				rot.Dispose();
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

	#region Director
	public class Director : GraphBuilder
	{
		/// <summary>
		/// state mirrors the last transition that completed. tmpState is updated by Run, Stop and
		/// Pause once the matching transition completes, and Restore returns to it.
		/// </summary>
		private IFilter graph = null;
		private GraphState state = GraphState.Stopped;
		private GraphState tmpState = GraphState.Stopped;

		public Director() {}


		public IFilter FilterGraph
		{
			get { return graph; }
			protected set { graph = value; }
		}

		public GraphState State
		{
			get { return state; }

			// Handles four transitions: Stopped→Running, Running or Paused→Stopped, Running→Paused
			// and Paused→Running. Any other request, such as Stopped→Paused, leaves state
			// unchanged. state is assigned only after the Ds call returns, so an exception there
			// keeps the old value.
			private set
			{
				if (state == value)
					return;
				
				if (state == GraphState.Stopped && value == GraphState.Running)
				{
					DsRun();
					state = GraphState.Running;
				}
				else if ((state == GraphState.Running || state == GraphState.Paused) && value == GraphState.Stopped)
				{
					DsStop();
					state = GraphState.Stopped;
				}
				else if (state == GraphState.Running && value == GraphState.Paused)
				{
					DsPause();
					state = GraphState.Paused;
				}
				else if (state == GraphState.Paused && value == GraphState.Running)
				{
					DsRun();
					state = GraphState.Running;
				}
			}
		}


		#region Operations
		/// <summary>
		/// Returns whether the setter reached Running. From Stopped or Paused this needs DsRun to
		/// succeed; when already running, no call is made.
		/// </summary>
		public bool Run()
		{
			State = GraphState.Running;
			
            if (State == GraphState.Running)
				tmpState = State;

			return (State == GraphState.Running);
		}

		/// <summary>
		/// From Stopped, returns true without any call and leaves tmpState as it was.
		/// </summary>
		public bool Stop()
		{
            if (state == GraphState.Running || state == GraphState.Paused)
            {
                State = GraphState.Stopped;

                if (State == GraphState.Stopped)
                    tmpState = State;

                return (State == GraphState.Stopped);
            }

            return true;
		}

		/// <summary>
		/// Acts only from Running. From Stopped, it returns true while the graph stays stopped.
		/// </summary>
		public bool Pause()
		{
            if (state == GraphState.Running)
            {
                State = GraphState.Paused;

                if (State == GraphState.Paused)
                    tmpState = State;

                return (State == GraphState.Paused);
            }

            return true;
		}

        /// <summary>
        /// Reapplies tmpState through the setter, which does nothing when state already equals it.
        /// The setter ignores unsupported transitions, so the result reports whether State now
        /// matches tmpState.
        /// </summary>
        public bool Restore()
        {
            State = tmpState;
            return (State == tmpState);
        }
        #endregion

		#region disposable
		/// <summary>
		/// The root filter is cast to IDisposable and disposed first. The base release of the COM
		/// objects runs in finally, even if that disposal throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing && graph != null)
				{
					((IDisposable)graph).Dispose();					
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
        #endregion
    }
    #endregion

	#region VideoGraphDirector
	/// <summary>
	/// VideoGraphDirector represents a collection of VideoGraphs.
	/// </summary>
	public class VideoGraphDirector : Director
	{
		/// <summary>
		/// VideoGraph joins this director in its own constructor, so the root knows its director
		/// before any child is added.
		/// </summary>
		public VideoGraphDirector()
		{
			FilterGraph = new VideoGraph(this);
		}
	}
	#endregion
}
