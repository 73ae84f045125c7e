/*
 * Holds an unsigned 32-bit setting with a Min..Max range, a default and a current value, and
 * raises the base change event when Current is set to a different in-range value. Min, Max and
 * Default have private setters, so the range is fixed at construction.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]		
	public class TALLEVO_UInt32 : DralaToProperty
	{
		private uint				minValue,maxValue;
		private uint				defaultValue;
		private uint				currentValue;
		private uint				stepSize		=	1;
	
		/// <summary>
		/// Skips all checks; Min and Max stay 0, so the Current setter on such an instance accepts
		/// only 0.
		/// </summary>
		public TALLEVO_UInt32(string name,uint currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		/// <summary>
		/// No step size is taken, so StepSize stays 1 unless it is set later.
		/// </summary>
		public TALLEVO_UInt32(string name,uint minVal,uint maxVal,uint defaultVal)
		{
			this.Name					=	name;
			// Max must come before Min, whose setter rejects any value not below maxValue, which
			// is still 0 at this point.
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
		public uint Min
		{
			get {return minValue;} 
			private set 
			{
				if (value >= maxValue) 
					{
						throw new Exception("Wrong MinValue: " + value);
					}
				minValue		=	value;
			}
		}
		/// <summary>
		/// Maximum value
		/// </summary>
		public uint Max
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
		public uint Default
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
		public virtual uint Current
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
		public uint StepSize
		{
			get {return stepSize;} 
			set 
			{
				stepSize	=	value;
			}
		}
		public bool Equals(uint value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
