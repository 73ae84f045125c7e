/*
 * Keeps a named exposure time, stored as a base code and a counter, with minimum, maximum, default
 * and current values. It raises a property-changed notification when the current time changes.
 * Every setter first turns values into one comparable time through Time, so values with different
 * bases can be range-checked against each other, and only then copies the two fields in. Min, Max
 * and Default can only be set by the range constructor; Current is the only value other code can
 * change.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
    [Serializable()]
	public class TALLEVO_Exposure : DralaToProperty
	{
        /// <summary>
        /// Each code is the byte stored in exBase; for codes 1 to 7 the unit is 10^(code+1) times
        /// 10 ns, e.g. Base_1ms (4) gives 10^5 × 10 ns = 1 ms.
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
        
        /// <summary>
        /// Rules kept by the setters: Min is strictly below Max, and Default and Current lie within
        /// Min..Max, both ends included.
        /// </summary>
        private KExposureTime		minValue;
		private KExposureTime		maxValue;
        private KExposureTime		defaultValue;
        private KExposureTime		currentValue;
	
		/// <summary>
		/// Sets the current value directly, bypassing the range check and change notification of
		/// Current; min, max and default are not set here.
		/// </summary>
		public TALLEVO_Exposure(string name, KExposureTime currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		/// <summary>
		/// Max is assigned before Min because Min's check compares against maxValue, and Default
		/// comes last because its check needs both bounds; a value that breaks a rule throws and
		/// stops construction.
		/// </summary>
		public TALLEVO_Exposure(string name,KExposureTime minVal,KExposureTime maxVal,KExposureTime defaultVal)
		{
			this.Name					=	name;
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
                // Compared as times, so counter 1 with base 4 (1 ms) and counter 1000 with base 1
                // (1000 µs) count as the same value.
                if (Time(value) >= Time(maxValue))
                    throw new Exception("Wrong Value (Min): " + value.exCounter + " x base " + value.exBase);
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
                if (Time(value) <= Time(minValue))
                    throw new Exception("Wrong Value (Max): " + value.exCounter + " x base " + value.exBase);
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
                if ((Time(value) < Time(minValue)) || (Time(value) > Time(maxValue)))
                    throw new Exception("Wrong Value (Default): " + value.exCounter + " x base " + value.exBase);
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
                if ((Time(value) < Time(minValue)) || (Time(value) > Time(maxValue)))
                    throw new Exception("Wrong Value (Current): " + value.exCounter + " x base " + value.exBase);
                
                // Must run before the fields are overwritten, since Equals compares against
                // currentValue; it is true when the new value gives the same time as the old one.
                bool changed = Equals(value);
                this.currentValue.exBase = value.exBase;
                this.currentValue.exCounter = value.exCounter;
				// The notification fires only when Equals found a different time, so setting the
				// same counter and base again stays silent.
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
        /// <summary>
        /// Exposure time in 10 ns: base and counter compared as one time (a pixel clock is 20 ns, as in Equals)
        /// </summary>
        private static long Time(KExposureTime value)
        {
            // Pixel clocks count as 20 ns, so counter 3 gives 6 units, i.e. 60 ns.
            if (value.exBase == (byte)baseEnum.Base_PixelClock)
                return value.exCounter * 2L;
            // Example: counter 5 with base 4 gives 5 × 10^5 = 500000 units of 10 ns, i.e. 5 ms;
            // the power is cast so the product is taken in long.
            return value.exCounter * (long)Math.Pow(10, value.exBase + 1);
        }
        /// <summary>
        /// Compares only with currentValue, not with the bounds or default: first a direct field
        /// match, then both values converted to seconds.
        /// </summary>
        public bool Equals(KExposureTime value)
        {
            if (currentValue.exBase == value.exBase && currentValue.exCounter == value.exCounter)
                return true;

            double timeCurrent = 0;
            // A base code outside the enum leaves the unit at 0, so its time counts as 0 whatever
            // the counter.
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
            // Unit in seconds times counter, e.g. counter 2 at 10 ms gives 2 × 0.01; the two
            // products are compared exactly as doubles.
            double current = timeCurrent * currentValue.exCounter;
            double now = timeNow * value.exCounter;
            if (current != now)
                return false;
		    return true;
        }
	}
}
