/*
 * Declares the contracts that connect the AFS2 controller, the live image source, measurement
 * forms, the database target, Python scripting and plugin user controls, plus the handler
 * delegates their notifications use. IAfs2 is opened from a file or a hardware interface with a
 * profile, then read and written through named functions whose results come back as DataEventArgs.
 * Most interfaces attach listeners through Add/Release method pairs rather than C# events;
 * IDataSource and IHorstMainForm expose real events. IHorstDynamicUserCtrl lets a plugin describe
 * itself and receive settable references to the other interfaces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using de.belderio.HORST;
using de.belderio.Media;
using de.belderio.Media.Overlay;
using de.belderio.IMedia.ImageFormat;
using System.Windows.Forms;

namespace de.belderio.AFS2
{
	public interface IAfs2
	{
		/// <summary>
		/// The listener is registered through a method pair instead of an event, so detaching takes
		/// the same delegate instance passed to the matching Release method.
		/// </summary>
		void AddCloseEventHandler(EventHandler closeEventHandler);
		void ReleaseCloseEventHandler(EventHandler closeEventHandler);

        void AddFormatChangedEventHandler(FormatChangedEventHandler formatChangedEventHandler);
        void ReleaseFormatChangedEventHandler(FormatChangedEventHandler formatChangedEventHandler);

        void AddControllingDataEventHandler(DataEventHandler dataEventHandler);
        void ReleaseControllingDataEventHandler(DataEventHandler dataEventHandler);

		/// <summary>
		/// The two Open methods are alternative ways to connect: one names an AFS2 file, the other
		/// a hardware transport interface together with a profile.
		/// </summary>
		void OpenAfs2File(string afs2File);
		void OpenTransportInterface(string hwInterface, string profile);

		void ShutDown();

		Point StartLocation { get; set; }

		/// <summary>
		/// Functions are addressed by name and every value travels as a string; the reply is packed
		/// into DataEventArgs with name, value, unit and time stamp.
		/// </summary>
		DataEventArgs Get(string functionName);
		/// <summary>
		/// This overload adds an index string for functions that address one element among several.
		/// </summary>
		DataEventArgs Get(string functionName, string indexString);
        DataEventArgs[] GetAllFuMoData(bool onlyAdjustData);
		DataEventArgs Set(string functionName, string valueString);
		DataEventArgs Set(string functionName, string indexString, string valueString);
		/// <summary>
		/// Execute takes a function name and one string value, like Set, but also returns a
		/// DataEventArgs.
		/// </summary>
		DataEventArgs Execute(string functionName, string valueString);
		DataEventArgs SetAllTimeouts(string timeout);

        void ExecutePythonScript(string fileName);
	}
}

namespace de.belderio.HORST
{
    //  INTERFACES

    //  SOURCE DATA INTERFACES  
    public interface ILiveForm
    {
        void AddCloseEventHandler(EventHandler closeEventHandler);
        void ReleaseCloseEventHandler(EventHandler closeEventHandler);

        void AddErrorEventHandler(ErrorEventHandler errorEventHandler);
        void ReleaseErrorEventHandler(ErrorEventHandler errorEventHandler);

        void AddMeasureWindowChangedEventHandler(MeasureWindowChangedEventHandler mwChangedEventHandler);
        void ReleaseMeasureWindowChangedEventHandler(MeasureWindowChangedEventHandler mwChangedEventHandler);

        void ShutDown();

        /// <summary>
        /// Takes an IRawDataCallback2 to receive raw data for the given index and profile;
        /// SetStorageCallback takes the same callback type.
        /// </summary>
        void SetMeasureRawDataCallback(int index, string profile, de.belderio.IMedia.Source.IRawDataCallback2 pCallback);
        void SetStorageCallback(de.belderio.IMedia.Source.IRawDataCallback2 pCallback);

        /// <summary>
        /// The statistics engine is passed as a plain object, so the interface puts no type
        /// constraint on it.
        /// </summary>
        void SetStatisticEngine(int index, object statsEngine);

        string MeasureProfile { get; set; }

        double FramesPerSecond { get;}

    }

    public interface IMeasurementForm
    {
        /// <summary>
        /// Returns an array of DataEventArgs, one entry per statistic value, in the same
        /// name/value/unit/time form as the AFS2 getters.
        /// </summary>
        DataEventArgs[] GetAllStatisticData();
    }

    public interface IDataSource
    {
        event DataEventHandler DataChanged;
    }

    public interface ICameraListControl
    {
        void Initialize(string appName);
        CameraProfileEventArgs CameraProfile { get; set; }
        void SaveIniSettings();

        void ImageFormatChanged(FormatChangedEventArgs args);

        void AddProfileChangeEventHandler(CameraProfileEventHandler cameraProfileChangedEventHandler);
        void ReleaseProfileChangeEventHandler(CameraProfileEventHandler cameraProfileChangedEventHandler);

        void AddStartCameraClickEventHandler(EventHandler startClick);
        void ReleaseStartCameraClickEventHandler(EventHandler startClick);

        void AddStopCameraClickEventHandler(EventHandler stopClick);
        void ReleaseStopCameraClickEventHandler(EventHandler stopClick);

        void EnableStartButton(bool enabled);
        void EnableStopButton(bool enabled);
    }

    public interface IImageParams
    {
        DataEventArgs ImagePixelFormat { get; }
        DataEventArgs ImageWidth { get; }
        DataEventArgs ImageHeight { get; }
    }

    public interface ILiveOverlay
    {
        /// <summary>
        /// The returned int identifies the new circle and is the value later handed to CloseOverlay
        /// to remove it.
        /// </summary>
        int AddCircleOverlay(Point p, int radius, bool enabled, bool visible, System.Drawing.Color color,
            OverlayPenWidth penWidth, OverlayPenStyle penStyle);
        void CloseOverlay(int overlayIndex);
    }

    public interface IBitmapOverlay
    {
        /// <summary>
        /// Same shape as ILiveOverlay: the returned int is the handle that CloseOverlay expects.
        /// </summary>
        int AddCircleOverlay(Point p, int radius, bool enabled, bool visible, System.Drawing.Color color,
            OverlayPenWidth penWidth, OverlayPenStyle penStyle);
        void CloseOverlay(int overlayIndex);
    }


    //  DATA TARGET INTERFACES
    public interface IDatabaseControl
    {
        void AddCloseEventHandler(EventHandler closeEventHandler);
        void ReleaseCloseEventHandler(EventHandler closeEventHandler);

        void AddErrorEventHandler(ErrorEventHandler errorEventHandler);
        void ReleaseErrorEventHandler(ErrorEventHandler errorEventHandler);

        string DatabaseName { get; set; }

        void ResetData();

        /// <summary>
        /// Each call stores one DataEventArgs together with a destination and a comment string.
        /// </summary>
        void SetData(string destination, string comment, DataEventArgs data);

        void ShowData();
    }

    public interface IHorstPython
    {
        /// <summary>
        /// Same signature as DynamicAssemblyCaller.Execute with a string array, which routes a call
        /// by interface and function name and returns strings.
        /// </summary>
        string[] Execute(string interfaceName, string functionName, string[] data);
    }

    //  additional interface to access main functionalities of HORST
    public interface IHorstDynamicUserCtrl
    {
        /// <summary>
        /// AdditionalHorstUserControl uses MenuItemName and TabPageName as captions, and
        /// DynamicAssemblyCaller matches PythonInterfaceName case-insensitively to route script
        /// calls to this plugin.
        /// </summary>
        string UserControlName { get; }
        string TabPageName { get; }
        string MenuItemName { get; }
        string PythonInterfaceName { get; }

        bool UseStatisticData { get; }
        bool UseCameraSpecificControlling { get; }
        bool UseLiveImage { get; }       
        bool UseMainFormInterface { get; }

        /// <summary>
        /// These setters let the host hand the plugin references to the AFS2, live, measurement and
        /// main form interfaces.
        /// </summary>
        de.belderio.AFS2.IAfs2 Afs2Interface { get; set; }
        ILiveForm LiveFormInterface {get; set;} 
        IMeasurementForm MeasurementFormInterface {get; set;}
        IMeasurementForm[] MeasurementFormInterfaceCollection { get; set; }
        IHorstMainForm MainFormInterface { get; set; }    // apply main HORST functions
    }

    public interface IHorstMainForm
    {
        void ExecutePythonScript(string fileName, bool externalcall);
        event PythonKilledEventHandler PythonScriptFinishedEvent;

        IMeasurementForm[] MeasurementFormInterfaceCollection { get; }

        event CameraStateEventHandler CameraStateEvent;
        /// <summary>
        /// Exposes the loaded plugins as AdditionalHorstUserControl entries, the same type
        /// DynamicAssemblyCaller keeps in its list.
        /// </summary>
        List<AdditionalHorstUserControl> AdditionalHorstUserControlList { get; }
    }


    //  DELEGATES
    //  SourceDataDelegates

    public delegate void DataEventHandler(object sender, DataEventArgs args);
    /// <summary>
    /// Each delegate pairs a sender with one of the argument classes from Helper.cs.
    /// </summary>
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs args);
    public delegate void ImageSavedEventHandler(object sender, ImageSavedEventArgs args);
    public delegate void CameraProfileEventHandler(object sender, CameraProfileEventArgs args);
    public delegate void MeasurementProfileEventHandler(object sender, MeasurementProfileEventArgs args);
    public delegate void SeriesEventHandler(object sender, SeriesEventArgs args);
    public delegate void MeasureWindowChangedEventHandler(object sender, MeasureWindowChangedEventArgs args);

    public delegate void Horst_LoggerEventHandler(object sender, Horst_LoggerEventArgs args);

    public delegate void PythonKilledEventHandler(object sender, PythonEventArgs args);
    public delegate void CameraStateEventHandler(object sender, CameraStateEventArgs args);
}
