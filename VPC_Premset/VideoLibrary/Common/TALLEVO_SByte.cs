/*
 * Holds a signed byte setting with a Min..Max range, a default and a current value, and raises the
 * base change event when Current is set to a different in-range value. StepSize is stored, but the
 * Current setter does not apply it.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_SByte : DralaToProperty
	{
		private sbyte				minValue,maxValue;
		private sbyte				defaultValue;
		private sbyte				currentValue;
		private sbyte				stepSize	=	1;
	
        /// <summary>
        /// Skips all checks; Min and Max stay 0, so the Current setter on such an instance accepts
        /// only 0.
        /// </summary>
        public TALLEVO_SByte(string name, sbyte currentVal, bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_SByte(string name,sbyte minVal,sbyte maxVal,sbyte defaultVal,sbyte stepSize)
		{
			this.Name					=	name;
			// minValue starts at sbyte.MinValue (-128) so that Max, set next, may be negative;
			// only a maxVal of -128 is rejected. Min is then checked against the new maximum, and
			// Default against both.
			this.minValue				=	sbyte.MinValue;
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.stepSize				=	stepSize;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
		public sbyte Min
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
		public sbyte Max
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
		public sbyte Default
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
		public virtual sbyte Current
		{
			get { return currentValue;}
			set
			{
				//check min, max
				if ((value < minValue) || (value > maxValue)) throw new Exception("Wrong Value");
				bool changed		=	Equals(value);
				this.currentValue	=	value;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		/// <summary>
		/// StepSize
		/// </summary>
		public sbyte StepSize
		{
			get {return stepSize;} 
			set 
			{
				stepSize	=	value;
			}
		}
		public bool Equals(sbyte value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
