using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary
{
	#region GraphBuilder
	public class GraphBuilder : IDisposable
	{
		private DirectShowLibrary.DsROTEntry rot;

		// The filter graph that we will create
		private DirectShowLibrary.IGraphBuilder		filterGraph = new DirectShowLibrary.FilterGraph() as DirectShowLibrary.IGraphBuilder;
		private DirectShowLibrary.ICaptureGraphBuilder2 graphBuilder = new DirectShowLibrary.CaptureGraphBuilder2() as DirectShowLibrary.ICaptureGraphBuilder2;
		private DirectShowLibrary.IMediaControl		mc;
		private List<DirectShowLibrary.IBaseFilter> collection = new List<DirectShowLibrary.IBaseFilter>();

		public GraphBuilder()
		{
			if (graphBuilder != null)
			{
				try
				{
					graphBuilder.SetFiltergraph(filterGraph);
					mc = (DirectShowLibrary.IMediaControl)filterGraph;
					rot = new DirectShowLibrary.DsROTEntry(filterGraph);
				}
				catch (Exception e)
				{
					throw e;
				}
			}
		}

		static int finalizeCount;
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
		public DirectShowLibrary.IGraphBuilder DsGraphBuilder
		{
			get { return filterGraph; }
		}

		public DirectShowLibrary.IPin DsFindPinByType(DirectShowLibrary.IBaseFilter vSource, DirectShowLibrary.PinDirection vDir, DirectShowLibrary.DsGuid majorMediaType, int iIndex)
		{
			DirectShowLibrary.IPin PinRetVal = null;

			graphBuilder.FindPin(vSource, vDir, null, majorMediaType, false, iIndex, out PinRetVal);

			return PinRetVal;
		}

		public void DsStartStream()
		{
			long lStop = long.MaxValue;	// semantic meaning: never stop

			/* DO NOT CALL  mc->Stop()!!!
			 * ControlStream needs to access a running stream and its buffer
			 * otherwise, video playback window freezes completely
			 */
			try
			{
				this.graphBuilder.ControlStream( DirectShowLibrary.PinCategory.Capture, null, null, null, lStop, 0, 0 );
			}
			catch (System.Runtime.InteropServices.COMException )
			{}
		}

		public void DsStopStream()
		{
			long lStart = long.MaxValue;	// semantic meaning: never start

			/* DO NOT CALL mc->Stop()!!!
			 * ControlStream needs to access a running stream and its buffer
			 * otherwise, video playback window freezes completely
			 */
			try
			{
				this.graphBuilder.ControlStream( DirectShowLibrary.PinCategory.Capture, null, null, lStart, null, 0, 0 );
			}
			catch (COMException )
			{}
		}

		public void DsAddSourceFilter( string lpcwstrFileName, string lpcwstrFilterName, out DirectShowLibrary.IBaseFilter ppFilter)
		{
			this.filterGraph.AddSourceFilter( lpcwstrFileName, lpcwstrFilterName, out ppFilter );
		}

		public void DsAddFilter( DirectShowLibrary.IBaseFilter filter, string name, bool intermediateFilter)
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

		public void DsRemoveAll()
		{
			foreach (DirectShowLibrary.IBaseFilter filter in collection)
				filterGraph.RemoveFilter(filter);

			collection.Clear();
		}

		public void DsRemoveFilter( DirectShowLibrary.IBaseFilter filter )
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

		public void DsRender( DirectShowLibrary.DsGuid pinCategory, DirectShowLibrary.DsGuid mt, object source, DirectShowLibrary.IBaseFilter compressor, DirectShowLibrary.IBaseFilter renderer)
		{
			this.graphBuilder.RenderStream( pinCategory, mt, source, compressor, renderer );
		}

		public void DsConnect( DirectShowLibrary.IPin pinOut, DirectShowLibrary.IPin pinIn, bool direct)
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
				Logger.Write("DSConnect", DirectShowLibrary.DsError.GetErrorText(comEx.ErrorCode), 1);
				throw;
			}
			catch (Exception e)
			{
				Logger.Write("DSConnect", e.ToString(), 1);
			}
		}

		public int DsConnect(DirectShowLibrary.IBaseFilter fOut, string name, DirectShowLibrary.IBaseFilter fIn, int pinInIndex, bool direct)
		{
			DirectShowLibrary.IPin pinOut = null;
			DirectShowLibrary.IPin pinIn= null;

			try
			{
				pinOut = DirectShowLibrary.DsFindPin.ByName( fOut, name );
				if ( pinOut == null ) return -1;

				pinIn = DirectShowLibrary.DsFindPin.ByDirection( fIn, DirectShowLibrary.PinDirection.Input, pinInIndex );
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

		public void DsNukeDownstream(DirectShowLibrary.IPin pFrom)
		{
			Logger.Write("GraphBuilder", "Start DsNukeDownstream (IPin)", -1); 
			DirectShowLibrary.IGraphBuilder graph = filterGraph;
			DirectShowLibrary.IPin pTo = null;
			pFrom.ConnectedTo(out pTo);

			DirectShowLibrary.PinInfo pinInfo;
			if (pTo != null)
			{
				pTo.QueryPinInfo( out pinInfo );

				if (pinInfo.dir == DirectShowLibrary.PinDirection.Input)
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

		public void DsNukeDownstream(DirectShowLibrary.IBaseFilter f)
		{
			Logger.Write("GraphBuilder", "Start DsNukeDownstream (IBaseFilter)", -1);

			if (f == null)
				return;

			DirectShowLibrary.IGraphBuilder graph = filterGraph;
			DirectShowLibrary.IPin[] ippins = new DirectShowLibrary.IPin[1];
			DirectShowLibrary.IEnumPins pinEnum = null;
			DirectShowLibrary.IPin pinTo = null;

			DirectShowLibrary.PinInfo pinInfo;
			f.EnumPins( out pinEnum );

			pinEnum.Reset();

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

						if (pinInfo.dir == DirectShowLibrary.PinDirection.Input)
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

						DirectShowLibrary.DsUtils.FreePinInfo(pinInfo);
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

		public void DsFindCrossBar( DirectShowLibrary.IBaseFilter source, out DirectShowLibrary.IBaseFilter crossbar )
		{
			crossbar = null;
			object tmp;

			try
			{
				this.graphBuilder.FindInterface( DirectShowLibrary.FindDirection.UpstreamOnly, null, source, typeof(DirectShowLibrary.IAMCrossbar).GUID, out tmp );

				crossbar = tmp as DirectShowLibrary.IBaseFilter;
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

		public void DsFindInterfaceStreamConfig(DirectShowLibrary.IBaseFilter source, int iWidth, int iHeight)
		{
			DirectShowLibrary.AMMediaType streamType = new DirectShowLibrary.AMMediaType();
			object o;

			try
			{
				graphBuilder.FindInterface(
					DirectShowLibrary.PinCategory.Capture,
					DirectShowLibrary.MediaType.Video,
					source,
					typeof( DirectShowLibrary.IAMStreamConfig ).GUID, out o );

				DirectShowLibrary.IAMStreamConfig videoStreamConfig = o as DirectShowLibrary.IAMStreamConfig;

				if (videoStreamConfig == null)
					throw new Exception("Failed to get IAMStreamConfig");

				// Get the existing format block
				videoStreamConfig.GetFormat(out streamType);

				// copy out the videoinfoheader 
				DirectShowLibrary.VideoInfoHeader v = new DirectShowLibrary.VideoInfoHeader();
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
				DirectShowLibrary.DsUtils.FreeAMMediaType( streamType );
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

		public void DsRun()
		{
			DirectShowLibrary.FilterState state;

			try
			{
				mc.GetState(0, out state);

				if (state == DirectShowLibrary.FilterState.Running)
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
			DirectShowLibrary.FilterState state;

			try
			{
				mc.GetState(0, out state);

				if (state == DirectShowLibrary.FilterState.Stopped)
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
			DirectShowLibrary.FilterState state;

			try
			{
				mc.GetState(0, out state);

				if (state == DirectShowLibrary.FilterState.Paused)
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
		public bool Run()
		{
			State = GraphState.Running;
			
            if (State == GraphState.Running)
				tmpState = State;

			return (State == GraphState.Running);
		}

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

        public bool Restore()
        {
            State = tmpState;
            return (State == tmpState);
        }
        #endregion

		#region disposable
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
		public VideoGraphDirector()
		{
			FilterGraph = new VideoGraph(this);
		}
	}
	#endregion
}
