/*
 * Holds a horizontal/vertical binning pair, and each of its two components must equal a value of
 * the enum type stored in Range. Range has to be set before Default or Current is assigned,
 * because both setters enumerate it with Enum.GetValues, which throws on a null type. Current
 * raises the base change event only when either component differs from the stored pair.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_Binning : DralaToProperty
	{
		private Type				range;
		private KBinningHV			defaultValue;
		private KBinningHV			currentValue;
	
		/// <summary>
		/// Stores the pair as given, without validation; Range stays null until it is set through
		/// the public Range property.
		/// </summary>
		public TALLEVO_Binning(string name,KBinningHV currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Binning(string name,Type range,KBinningHV defaultVal)
		{
			this.Name					=	name;
			// Range is assigned first because the Default setter validates against it.
			this.Range					=	range;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public KBinningHV Default
		{
			get {return defaultValue;} 
			private set 
			{
			    bool found = false;
				// Each enum value is converted to a byte and compared with one component at a
				// time, so with enum values 1, 2 and 4 the pair (2,4) passes while (3,1) throws.
				// An enum value above 255 makes Convert.ToByte throw before any later value is
				// checked.
				foreach(int enumVal in Enum.GetValues(range)) 
				{
				    if (value.hBinning == Convert.ToByte(enumVal))
				    {
				        found = true;
				        break;
				    }
				}
                if (!found)	throw new Exception("Wrong Default Value: " + value.hBinning + ", " + value.vBinning);
                found = false;
                foreach (int enumVal in Enum.GetValues(range)) 
                {
                    if (value.vBinning == Convert.ToByte(enumVal))
                    {
                        found = true;
                        break;
                    }
                }
				if (!found)	throw new Exception("Wrong Default Value: " + value.hBinning + ", " + value.vBinning);
                defaultValue.hBinning = value.hBinning;
                defaultValue.vBinning = value.vBinning;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual KBinningHV Current
		{
			get { return currentValue;}
			set
			{
                bool found = false;
                foreach (int enumVal in Enum.GetValues(range))
                {
                    if (value.hBinning == Convert.ToByte(enumVal))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) throw new Exception("Wrong Value: " + value.hBinning + ", " + value.vBinning);
                found = false;
                foreach (int enumVal in Enum.GetValues(range))
                {
                    if (value.vBinning == Convert.ToByte(enumVal))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) throw new Exception("Wrong Value: " + value.hBinning + ", " + value.vBinning);
				// Taken only after validation, so a rejected value never changes the stored pair
				// or raises an event.
				bool changed        =    Equals(value);
                this.currentValue.hBinning = value.hBinning;
                this.currentValue.vBinning = value.vBinning;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		public Type Range
		{
			get {return range;} 
			set 
			{
				range		=	value;
			}
		}
		public bool Equals(KBinningHV value)
		{
			if ((currentValue.hBinning == value.hBinning) && (currentValue.vBinning == value.vBinning)) 
				return true;
			return false;
		}
	}
}
