/*
 * Holds an exposure time given as a base code (exBase) and a counter (exCounter), with Min, Max,
 * Default and Current values. The range checks compare base and counter separately, each against
 * the matching field of Min and Max, and not the resulting duration. Equals, by contrast, converts
 * both the stored value and the new value to seconds. As a result, Current raises the change event
 * only when the duration changes, even if the new pair expresses it differently.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
    [Serializable()]
	public class TALLEVO_Exposure : DralaToProperty
	{
        /// <summary>
        /// Codes 0x01 to 0x07 go from 1 µs to 1 s in steps of ten; for code 0x00, Equals uses
        /// 0.00000002 s per count.
        /// </summary>
        public enum baseEnum : int
        {
            Base_PixelClock = 0x00,	// PixelClock
            Base_1µs = 0x01,	// 1 microsecond
            Base_10µs = 0x02,   // 10 microsecond's
            Base_100µs = 0x03,   // 100 microsecond's
            Base_1ms = 0x04,	// 1 millisecond
            Base_10ms = 0x05,	// 10 millisecond's
            Base_100ms = 0x06,	// 100 millisecond's
            Base_1s = 0x07	// 1 second
        }
        
        private KExposureTime		minValue;
		private KExposureTime		maxValue;
        private KExposureTime		defaultValue;
        private KExposureTime		currentValue;
	
		/// <summary>
		/// Stores the time without checks; Min, Max and Default are left unset.
		/// </summary>
		public TALLEVO_Exposure(string name, KExposureTime currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Exposure(string name,KExposureTime minVal,KExposureTime maxVal,KExposureTime defaultVal)
		{
			this.Name					=	name;
			// Max is set before Min so that Min is validated against it; both the base and the
			// counter of Min must be strictly below those of Max.
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
        public KExposureTime Min
		{
			get {return minValue;} 
			private set 
			{
                // Both fields must be strictly smaller than in Max, so Min 0x04/100 with Max
                // 0x05/50 is rejected, even though 100 ms is shorter than 500 ms.
                if (value.exBase >= maxValue.exBase)
                    throw new Exception("Wrong BaseValue (Min): " + value.exBase);
                if (value.exCounter >= maxValue.exCounter)
                    throw new Exception("Wrong CounterValue (Min): " + value.exCounter);
                minValue.exBase = value.exBase;
                minValue.exCounter = value.exCounter;
			}
		}
		/// <summary>
		/// Maximum value
		/// </summary>
        public KExposureTime Max
		{
			get {return maxValue;} 
			private set
			{
                if (value.exBase <= minValue.exBase)
                    throw new Exception("Wrong BaseValue (Max): " + value.exBase);
                if (value.exCounter <= minValue.exCounter)
                    throw new Exception("Wrong CounterValue (Max): " + value.exCounter);
                maxValue.exBase = value.exBase;
                maxValue.exCounter = value.exCounter;
			}
		}
		/// <summary>
		/// Default Value
		/// </summary>
        public KExposureTime Default
		{
			get {return defaultValue;} 
			private set 
			{
                // Each field must lie within the Min..Max bounds of that same field.
                if ((value.exBase < minValue.exBase) || (value.exBase > maxValue.exBase))
                    throw new Exception("Wrong BaseValue (Default): " + value.exBase);
                if ((value.exCounter < minValue.exCounter) || (value.exCounter > maxValue.exCounter))
                    throw new Exception("Wrong CounterValue (Default): " + value.exCounter);
                defaultValue.exBase = value.exBase;
                defaultValue.exCounter = value.exCounter;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
        public virtual KExposureTime Current
		{
			get { return currentValue;}
			set
			{
                //check min, max
                if ((value.exBase < minValue.exBase) || (value.exBase > maxValue.exBase))
                    throw new Exception("Wrong BaseValue (Current): " + value.exBase);
                if ((value.exCounter < minValue.exCounter) || (value.exCounter > maxValue.exCounter))
                    throw new Exception("Wrong CounterValue (Current): " + value.exCounter);
                
                // The new pair is stored field by field after the check; a pair that gives the
                // same duration is still stored but raises no event.
                bool changed = Equals(value);
                this.currentValue.exBase = value.exBase;
                this.currentValue.exCounter = value.exCounter;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
        public bool Equals(KExposureTime value)
        {
            // Identical pairs match at once. Otherwise both pairs are turned into seconds as
            // factor times counter: code 0x07 with counter 1 gives 1.0 s, and code 0x06 with
            // counter 10 gives 0.1 × 10 = 1.0 s, so the two count as equal.
            if (currentValue.exBase == value.exBase && currentValue.exCounter == value.exCounter)
                return true;

            double timeCurrent = 0;
            // A base code outside 0x00..0x07 matches no case and leaves the factor at 0, which
            // gives a duration of 0.
            switch (currentValue.exBase)
            {
                case (byte)baseEnum.Base_PixelClock:
                    timeCurrent = 0.00000002;
                    break;
                case (byte)baseEnum.Base_1µs:
                    timeCurrent = 0.000001;
                    break;
                case (byte)baseEnum.Base_10µs:
                    timeCurrent = 0.00001;
                    break;
                case (byte)baseEnum.Base_100µs:
                    timeCurrent = 0.0001;
                    break;
                case (byte)baseEnum.Base_1ms:
                    timeCurrent = 0.001;
                    break;
                case (byte)baseEnum.Base_10ms:
                    timeCurrent = 0.01;
                    break;
                case (byte)baseEnum.Base_100ms:
                    timeCurrent = 0.1;
                    break;
                case (byte)baseEnum.Base_1s:
                    timeCurrent = 1.0;
                    break;
            }
            double timeNow = 0;
            switch (value.exBase)
            {
                case (byte)baseEnum.Base_PixelClock:
                    timeNow = 0.00000002;
                    break;
                case (byte)baseEnum.Base_1µs:
                    timeNow = 0.000001;
                    break;
                case (byte)baseEnum.Base_10µs:
                    timeNow = 0.00001;
                    break;
                case (byte)baseEnum.Base_100µs:
                    timeNow = 0.0001;
                    break;
                case (byte)baseEnum.Base_1ms:
                    timeNow = 0.001;
                    break;
                case (byte)baseEnum.Base_10ms:
                    timeNow = 0.01;
                    break;
                case (byte)baseEnum.Base_100ms:
                    timeNow = 0.1;
                    break;
                case (byte)baseEnum.Base_1s:
                    timeNow = 1.0;
                    break;
            }
            double current = timeCurrent * currentValue.exCounter;
            double now = timeNow * value.exCounter;
            // The two doubles are compared exactly, with no tolerance.
            if (current != now)
                return false;
		    return true;
        }
	}
}
