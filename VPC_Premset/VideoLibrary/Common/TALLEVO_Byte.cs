/*
 * Holds a byte setting with a Min..Max range and a default, and raises the base change event when
 * Current is set to a different in-range value. Min, Max and Default have private setters, so the
 * range is fixed by the constructor. StepSize is stored, but the Current setter does not apply it.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_Byte : DralaToProperty
	{
		private byte				minValue,maxValue;
		private byte				defaultValue;
		private byte				currentValue;
		private byte				stepSize	=	1;
	
        /// <summary>
        /// Skips all range checks; Min and Max stay 0, so on such an instance the Current setter
        /// accepts only 0.
        /// </summary>
        public TALLEVO_Byte(string name, byte currentVal, bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Byte(string name,byte minVal,byte maxVal,byte defaultVal,byte stepSize)
		{
			this.Name					=	name;
			// Max must be set first: Min requires a value below maxValue, which is still 0 at this
			// point, so setting Min first would always throw. A maxVal of 0 is rejected for the
			// same reason.
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.stepSize				=	stepSize;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
		public byte Min
		{
			get {return minValue;} 
			private set 
			{
				if (value >= maxValue) throw new Exception("Wrong MinValue: " + value);
				minValue		=	value;
			}
		}
		/// <summary>
		/// Maximum value
		/// </summary>
		public byte Max
		{
			get {return maxValue;} 
			private set
			{
				if (value <= minValue) throw new Exception("Wrong MaxValue: " + value);
				maxValue		=	value;
			}
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public byte Default
		{
			get {return defaultValue;} 
			private set 
			{
				if ((value < minValue) || (value > maxValue)) throw new Exception("Wrong DefaultValue: " + value);
				defaultValue		=	value;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual byte Current
		{
			get { return currentValue;}
			set
			{
				//check min, max
				if ((value < minValue) || (value > maxValue)) throw new Exception("Wrong Value: " + value);
				bool changed		=	Equals(value);
				this.currentValue	=	value;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		/// <summary>
		/// StepSize
		/// </summary>
		public byte StepSize
		{
			get {return stepSize;} 
			set 
			{
				stepSize	=	value;
			}
		}
		public bool Equals(byte value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
