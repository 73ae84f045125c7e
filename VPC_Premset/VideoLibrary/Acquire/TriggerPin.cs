/*
 * Wraps a capture pin whose filter may expose IAMVideoControl, translating the ITrigger Push and
 * ContinuousMode properties into SetMode calls on that pin. Without IAMVideoControl the setters do
 * nothing.
 */
using System;
using DirectShowLib;

namespace de.belderio.VideoLibrary.Acquire
{
	public class TriggerPin :VideoPin, ITrigger
	{
        private IAMVideoControl vidCtrl;

		/// <summary>
		/// Keeps the owning filter's IAMVideoControl, if it has one, then releases the filter
		/// reference returned by QueryPinInfo.
		/// </summary>
		public TriggerPin(IFilter parent, DirectShowLib.IPin pin):base(parent,pin)
		{
            PinInfo pinInfo = new PinInfo();
            pin.QueryPinInfo(out pinInfo);
            if (pinInfo.filter is IAMVideoControl)
            {
                this.vidCtrl = pinInfo.filter as IAMVideoControl;
            }

            DsUtils.FreePinInfo(pinInfo);
		}

        /// <summary>
        /// Always reads back as false. Setting true enables the external trigger; setting false
        /// changes nothing.
        /// </summary>
        public bool Push
        {
            get
            {
                return false;
            }
            set
            {
                if (vidCtrl != null)
                {
                    if (value)
                    {
                        vidCtrl.SetMode(this.DsPin, VideoControlFlags.ExternalTriggerEnable);
                    }
                }
            }
        }

        public void AsyncSetMode()
        {
            vidCtrl.SetMode(this.DsPin, VideoControlFlags.ExternalTriggerEnable);
        }

        /// <summary>
        /// The setter maps true to the Trigger flag and false to mode 0, which clears every flag,
        /// ExternalTriggerEnable included.
        /// </summary>
        public bool ContinuousMode
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                if (vidCtrl != null)
                {

                    if (value)
                    {
                        vidCtrl.SetMode(this.DsPin, VideoControlFlags.Trigger);
                    }
                }

                if (vidCtrl != null)
                {
                    if (!value)
                    {
                        vidCtrl.SetMode(this.DsPin, 0);
                    }
                }
            }
        }
	}
}
