/*
 * Defines the argument classes carried by the handler delegates, plus two overlay helper types.
 * Most classes take their values in the constructor and expose them as readonly fields.
 * ErrorEventArgs, Horst_LoggerEventArgs, PythonEventArgs, CameraStateEventArgs and CursorEventArgs
 * use ordinary public fields instead, so a handler can change them after construction.
 * ReticlePoint pairs a point with a length and offers a copy constructor.
 */
using System;
using System.Windows.Forms;
using System.IO;
using de.belderio.HORST;
using de.belderio.AFS2;

namespace de.belderio.HORST
{
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// A plain public field, unlike the readonly fields of the other argument classes, so any
        /// handler that receives the object can overwrite it.
        /// </summary>
        public string errorText;

        public ErrorEventArgs(string errorText)
        {
            this.errorText = errorText;
        }
    }

    public class ImageSavedEventArgs : EventArgs 
    {
        public readonly System.Drawing.Bitmap bitmap;
        public ImageSavedEventArgs(System.Drawing.Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }
    }

    /// <summary>
    /// Carries one named value as text with its unit kept separate, which is the form returned by
    /// the IAfs2 getters and by GetAllStatisticData.
    /// </summary>
    public class DataEventArgs : EventArgs 
    {
        public readonly string paramName;
        public readonly string paramValue;
        public readonly string paramUnit;
        public readonly double timeStamp;

        public DataEventArgs(string paramName, string paramValue, string paramUnit, double timeStamp)
        {
            this.paramName = paramName;
            this.paramValue = paramValue;
            this.paramUnit = paramUnit;
            this.timeStamp = timeStamp;
        }
    }

    public class CameraProfileEventArgs : EventArgs 
    {
        public readonly string liveProfile;
        public readonly string afs2Profile;
        public readonly string cameraType;
        public readonly string afs2File;

        /// <summary>
        /// The constructor takes the camera type first, which differs from the order of the field
        /// declarations, so arguments must follow this parameter order.
        /// </summary>
        public CameraProfileEventArgs(string cameraType, string liveProfile, string afs2Profile, string afs2File)
        {
            this.cameraType = cameraType;
            this.liveProfile = liveProfile;
            this.afs2Profile = afs2Profile;
            this.afs2File = afs2File;
        }
    }

    public class MeasurementProfileEventArgs : EventArgs 
    {
        public readonly string profile;

        public MeasurementProfileEventArgs(string profile)
        {
            this.profile = profile;
        }
    }

    public class SeriesEventArgs : EventArgs
    {
        public readonly int counter;
        public readonly bool ready;

        public SeriesEventArgs(int counter, bool ready)
        {
            this.counter = counter;
            this.ready = ready;
        }
    }

    public class MeasureWindowChangedEventArgs : EventArgs
    {
        public readonly int mwIndex;
        public readonly System.Drawing.Rectangle rect;

        public MeasureWindowChangedEventArgs(int mwIndex, System.Drawing.Rectangle rect)
        {
            this.mwIndex = mwIndex;
            this.rect = rect;
        }
    }

    public class Horst_LoggerEventArgs : EventArgs 
    {
        /// <summary>
        /// The order of the arguments is reversed in the constructor: the message comes first and
        /// the level second.
        /// </summary>
        public int logLevel;
        public string message;

        public Horst_LoggerEventArgs(string message, int logLevel)
        {
            this.message = message;
            this.logLevel = logLevel;
        }
    }

    public class PythonEventArgs : EventArgs 
    {
        public bool kill;

        public PythonEventArgs(bool kill)
        {
            this.kill = kill;
        }
    }

    public class CameraStateEventArgs : EventArgs 
    {
        public bool cameraStarted;
        public CameraStateEventArgs(bool cameraStarted) 
        {
            this.cameraStarted = cameraStarted;
        }
    }
}

namespace de.belderio.Media.Overlay
{
    public class CursorEventArgs : EventArgs
    {
        public Cursor cursor;
        public CursorEventArgs(Cursor cursor)
        {
            this.cursor = cursor;
        }
    }

    public class ReticlePoint
    {
        public System.Drawing.Point Point;
        public int Length;

        public ReticlePoint(System.Drawing.Point point, int legnth)
        {
            this.Point = point;
            this.Length = legnth;
        }

        /// <summary>
        /// Point is a struct, so the copy gets its own point value and later changes to either
        /// object do not affect the other.
        /// </summary>
        public ReticlePoint(ReticlePoint reticlePoint)
        {
            this.Point = reticlePoint.Point;
            this.Length = reticlePoint.Length;
        }
    }
}
