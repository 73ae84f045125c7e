/*
 * Holds a width/height setting with Min, Max, Default and Current sizes. Each bound is checked per
 * dimension, and the setters copy w and h into the stored value rather than keeping the argument.
 * The Current setter throws when either dimension lies outside Min..Max, and raises the base
 * change event when Equals(value) returns false.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
    [Serializable()]
	public class TALLEVO_Size : DralaToProperty
	{
		private KSize				currentValue;
		private KSize				defaultValue;
		private KSize				minValue;
		private KSize				maxValue;

		/// <summary>
		/// Builds a 0..10000 range in both dimensions with the maximum as the default; tmp can be
		/// reused for Min because the Max setter has already copied its fields.
		/// </summary>
		public TALLEVO_Size(string name)
		{
			this.Name					=	name;
			KSize tmp					=	new KSize();
			tmp.w = tmp.h				=	10000;
			this.Max					=	tmp;
			tmp.w = tmp.h				=	0;
			this.Min					=	tmp;
			this.Default				=	this.Max;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Stores the size without checks; Min, Max and Default are left unset.
		/// </summary>
		public TALLEVO_Size(string name, KSize currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Size(string name,KSize minVal,KSize maxVal,KSize defaultVal)
		{
			this.Name					=	name;
			// Max comes before Min so that Min is validated against it; Default must then fit
			// between the two.
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
		public KSize Min
		{
			get {return minValue;} 
			private set 
			{
				// Each dimension must be strictly below Max, so Min (0,5) with Max (10,5) throws
				// on h.
				if (value.w >= maxValue.w) throw new Exception("Wrong MinValue: (w): " + value.w);
				if (value.h >= maxValue.h) throw new Exception("Wrong MinValue: (h)" + value.h);
				this.minValue.w				=	value.w;
				this.minValue.h				=	value.h;
			}
		}
		/// <summary>
		/// Maximum value
		/// </summary>
		public KSize Max
		{
			get {return maxValue;} 
			private set
			{
				if (value.w <= minValue.w) throw new Exception("Wrong MaxValue: (w): " + value.w);
				if (value.h <= minValue.h) throw new Exception("Wrong MaxValue: (h)" + value.h);
				this.maxValue.w				=	value.w;
				this.maxValue.h				=	value.h;
			}
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public KSize Default
		{
			get {return defaultValue;} 
			private set 
			{
				if ((value.w < minValue.w) || (value.w > maxValue.w)) throw new Exception("Wrong DefaultValue: (w): " + value.w);
				if ((value.h < minValue.h) || (value.h > maxValue.h)) throw new Exception("Wrong DefaultValue: (h)" + value.h);
				this.defaultValue.w		=	value.w;
				this.defaultValue.h		=	value.h;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual KSize Current
		{
			get { return currentValue;}
			set
			{
				//check min, max
				if ((value.w < minValue.w) || (value.w > maxValue.w)) throw new Exception("Wrong Value: (w): " + value.w);
				if ((value.h < minValue.h) || (value.h > maxValue.h)) throw new Exception("Wrong Value: (h)" + value.h);
				bool changed		=	Equals(value);
				this.currentValue.w			=	value.w;
				this.currentValue.h			=	value.h;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
	}
}
