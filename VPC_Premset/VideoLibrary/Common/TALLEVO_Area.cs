/*
 * Describes a rectangular region setting: Min and Max bound the corner coordinates, Default is a
 * validated start/end rectangle, and Current holds the live rectangle. Constructors set Max before
 * Min and then Default, because each setter checks against the bounds already stored. Min, Max and
 * Current raise the base PropertyChanged event when their stored value changes. The Current setter
 * repairs most bad input instead of rejecting it, and throws only when a start coordinate lies
 * below Min.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
[Serializable()]
	public class TALLEVO_Area : DralaToProperty
	{
		private KPosition				minValue,maxValue;
		private KArea					defaultValue;
		private KArea					currentValue;
		/// <summary>
		/// The Current setter divides by this value, so it must not be zero; the constructors do
		/// not check it.
		/// </summary>
		private int						stepSize=4;	// xyOffset must be a multiple of 4 if xyBinning is 0
		/// <summary>
		/// Builds a region from (0,0) to (10000,10000) with that full span as the default, keeping
		/// the field's stepSize of 4.
		/// </summary>
		public TALLEVO_Area(string name)
		{
			this.Name			=		name;
			KPosition start			=		new KPosition();
				start.x				=		start.y		= 0;
			this.minValue			=		start;

			KPosition end			=		new KPosition();
			    end.x				=		end.y		= 10000;
			this.maxValue			=		end;

			KArea tmp				=		new KArea();
				tmp.start			=		start;
				tmp.end				=		end;
			defaultValue			=		tmp;

			// The setters run their checks on values equal to those already stored, so no change
			// event is raised here.
			this.Max				=		this.maxValue;
			this.Min				=		this.minValue;
			this.Default			=		this.defaultValue;
			this.loadedValue		=		false;
		}
		public TALLEVO_Area(string name,int stepSize)
		{
			this.Name			=		name;
			this.stepSize		=		stepSize;
			KPosition start		=		new KPosition();
			start.x				=		start.y		= 0;
			this.minValue		=		start;

			KPosition end		=		new KPosition();
			end.x				=		end.y		= 10000;
			this.maxValue		=		end;

			KArea tmp			=		new KArea();
			tmp.start			=		start;
			tmp.end				=		end;
			defaultValue		=		tmp;

			this.Max			=		this.maxValue;
			this.Min			=		this.minValue;
			this.Default		=		this.defaultValue;
			this.loadedValue	=		false;
		}
		/// <summary>
		/// Wraps an existing rectangle with no checks and no event; Min, Max and Default stay
		/// unset, and later Current assignments are checked against those unset bounds.
		/// </summary>
		public TALLEVO_Area(string name,KArea currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Area(string name,KPosition minVal,KPosition maxVal,int stepSize,KArea defaultVal)
		{
			this.Name					=	name;
			this.stepSize				=	stepSize;
			// Max is set before Min so that Min is validated against the new maximum; Default must
			// then lie inside both, or the constructor throws.
			this.Max					=	maxVal;
			this.Min					=	minVal;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Minmum value
		/// </summary>
		public KPosition Min
		{
			get {return minValue;} 
			set
			{
				bool change			=	false;
				// Both coordinates must stay strictly below Max; the event fires only when a
				// coordinate actually differs, and Default and Current are not rechecked.
				if (value.x >= maxValue.x) throw new Exception("Wrong MinValue (x) "+value.x);
				if (value.y >= maxValue.y) throw new Exception("Wrong MinValue (y) "+value.y);
				if ((minValue.x == value.x) && (minValue.y == value.y)) change   = true;
				minValue.x = value.x;
				minValue.y = value.y;
				if (!change) OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}
		}
		/// <summary>
		/// Maximum value
		/// </summary>
		public KPosition Max
		{
			get {return maxValue;} 
			set
			{
				bool change			=	false;
				if (value.x <= minValue.x) throw new Exception("Wrong MaxValue (x) "+value.x);
				if (value.y <= minValue.y) throw new Exception("Wrong MaxValue (y) "+value.y);
				if ((maxValue.x == value.x) && (maxValue.y == value.y)) change   = true;
				maxValue.x = value.x;
				maxValue.y = value.y;
				if (!change) OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public KArea Default
		{
			get {return defaultValue;} 
			private set 
			{
				// Start must be strictly before end on both axes, and the whole rectangle must lie
				// inside Min..Max.
				if (value.start.x >= value.end.x) throw new Exception("Wrong Value");
				if (value.start.y >= value.end.y) throw new Exception("Wrong Value");
				if ((value.start.x < minValue.x) || (value.end.x > maxValue.x)) throw new Exception("Wrong DefaultValue (x) "+ value.start.x +", "+ value.end.x);
				if ((value.start.y < minValue.y) || (value.end.y > maxValue.y)) throw new Exception("Wrong DefaultValue (y) "+ value.start.y +", "+ value.end.y);
				defaultValue.start.x = value.start.x;
				defaultValue.end.x   = value.end.x;
				defaultValue.start.y = value.start.y;
				defaultValue.end.y   = value.end.y;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual KArea Current
		{
			get { return currentValue;}
			set
			{
			    // Inverted or empty axes are repaired rather than rejected: start.x 50 with end.x
			    // 20 becomes end.x 51.
			    if (value.start.x >= value.end.x)
                {
                    value.end.x = value.start.x + 1;
			    }
                if (value.start.y >= value.end.y)
                {
                    value.end.y = value.start.y + 1;
                }
			    //check min, max
				bool changed = Equals(value);
                if (value.start.x < minValue.x)
                {
                    throw new Exception("Wrong Value (x) " + value.start.x + ", " + value.end.x);
                }
				// An end past Max is clamped, and start is pulled to Max-1 so that one unit
				// remains: with Max.x 10000, the span 10005..10010 becomes 9999..10000.
				if (value.end.x > maxValue.x) 
				{
					value.end.x =	maxValue.x;
					if (value.start.x>maxValue.x-1) value.start.x = maxValue.x-1;
				}
                if (value.start.y < minValue.y)
                {
                        throw new Exception("Wrong Value (y) " + value.start.y + ", " + value.end.y);
                }
				if (value.end.y > maxValue.y) 
				{
					value.end.y =	maxValue.y;
					if (value.start.y>maxValue.y-1) value.start.y = maxValue.y-1;
				}
				// Shrinks end so that the inclusive width end-start+1 is a multiple of stepSize,
				// unless that would reach start: with stepSize 4, 0..9 becomes 0..7, but 5..6
				// stays as it is. Only x is trimmed.
				int tmp				=	((value.end.x-value.start.x+1) % stepSize);
				if (value.end.x - tmp > value.start.x) value.end.x	-=	(ushort)tmp;
				if (!changed) changed = Equals(value);
				this.currentValue.start.x = value.start.x;
				this.currentValue.end.x	  = value.end.x;
				this.currentValue.start.y = value.start.y;
				this.currentValue.end.y	  = value.end.y;
				if (!changed) OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		/// <summary>
		/// Returns the current stepSize (must be a multiple of 4)
		/// </summary>
		public int StepSize
		{
			get {return stepSize;} 
			set {stepSize	=	value;}
		}
		public bool Equals(KArea value)
		{
			if ((currentValue.start.x == value.start.x) && (currentValue.start.y == value.start.y) &&
				(currentValue.end.x == value.end.x) && (currentValue.end.y == value.end.y)) return true;
			return false;
		}
	}
}
