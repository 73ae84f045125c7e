/*
 * Holds an unsigned 16-bit setting with a Min..Max range and a default, and raises the base change
 * event when Current is set to a different in-range value. The range is fixed by the constructor
 * through private setters. StepSize is public, but the Current setter does not round to it.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_UInt16 : DralaToProperty
	{
		private ushort				minValue,maxValue;
		private ushort				defaultValue;
		private ushort				currentValue;
		private ushort				stepSize	=	1;
	
		/// <summary>
		/// Skips all checks; Min and Max stay 0, so the Current setter on such an instance accepts
		/// only 0.
		/// </summary>
		public TALLEVO_UInt16(string name,ushort currentVal,bool loadedValue)
		{
			this.Name					=	name;
            this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_UInt16(string name,ushort minVal,ushort maxVal,ushort defaultVal,ushort stepSize)
		{
			this.Name					=	name;
			// Max comes first because Min must lie below maxValue, which is still 0 until then;
			// the step size goes through the StepSize setter, which does not validate it.
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.StepSize				=   stepSize;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
		public ushort Min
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
		public ushort Max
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
		public ushort Default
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
		public virtual ushort Current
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
		public ushort StepSize
		{
			get {return stepSize;} 
			set {stepSize =  value;}
		}
		public bool Equals(ushort value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
