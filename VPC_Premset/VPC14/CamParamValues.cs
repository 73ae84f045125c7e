using System;

namespace de.belderio.VPC14
{
    /// <summary>
    /// One set of camera parameter values (current, minimum or maximum) as VPC14CamParams keeps them.
    /// </summary>
    public class CamParamValues : IDisposable
    {
        public byte gain_regValue;
        public short shutter_regValue;
        public bool agc;
        public bool aet;
        public short automaticLevel;

        public string serialNumber = "";
        public string fieldID = "";

        public float[] rgbCorrection = new float[3];
        public bool rgbCorrectionStatus;
        public bool manualWhiteset;
        public byte cpuPriority;

        public bool highDynMode;
        public bool hdrAutoAdjust;
        public byte hdrNumberOfKnees;
        public short[] hdrKneeRatioTimes = new short[2];
        public short[] hdrKneeTimes = new short[2];
        public short[] hdrKneeVoltages = new short[4];

        public short ledPulseFreq0;
        public short ledPulseFreq1;
        public short ledPulseWidth0;
        public short ledPulseWidth1;
        public short[] ledMode = new short[4];

        public bool mirrorHorizontal;
        public bool mirrorVertical;

        /// <summary>
        /// Drops the value arrays; the object is not used afterwards.
        /// </summary>
        public void Dispose()
        {
            // After Dispose these fields are null, so anything indexing them must not run on this
            // object any more.
            rgbCorrection = null;
            hdrKneeRatioTimes = null;
            hdrKneeTimes = null;
            hdrKneeVoltages = null;
            ledMode = null;
        }
    }
}
