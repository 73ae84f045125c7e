/*
 * Holds a byte setting whose allowed values come either from an enum type in Range or from
 * enumList, a list of objects that are each converted to a byte for comparison. The Default and
 * Current setters check Range first when it is set, and fall back to the list only when no match
 * was found there. Current raises the base change event only for a value that differs from the
 * stored one.
 */
using System;
using System.Collections.Generic;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_Enum : DralaToProperty
	{
		private Type				range;
		private byte				defaultValue;
		private byte				currentValue;
	    protected List<Object> enumList = new List<object>();

		/// <summary>
		/// Sets no Range and keeps the empty enumList, so the Current setter on such an instance
		/// throws for every value.
		/// </summary>
		public TALLEVO_Enum(string name, byte currentVal, bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}

		public TALLEVO_Enum(string name,List<object> enumList,byte defaultVal)
		{
			this.Name					=	name;
			// The caller's list object itself is kept, so later changes the caller makes to it
			// change the values that are accepted.
			this.enumList			=	enumList;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
	    /// <summary>
	    /// enumList stays empty here, so only the enum's values are accepted.
	    /// </summary>
	    public TALLEVO_Enum(string name, Type range, byte defaultVal)
        {
            this.Name = name;
		    this.Range	=	range;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public byte Default
		{
			get {return defaultValue;} 
			private set 
			{
			    bool found = false;
				if (range != null)
					foreach(int enumVal in Enum.GetValues(range)) 
					{
					    // Convert.ToByte throws an OverflowException for an enum value outside
					    // 0..255, so such a member aborts the check instead of being skipped.
					    if (value == Convert.ToByte(enumVal))
					    {
					        found = true;
					        break;
					    }
					}
                if (!found)
                   foreach (var enumVal in enumList)
                    {
                        if (value == Convert.ToByte(enumVal))
                        {
                            found = true;
                            break;
                        }
                    }
                if (!found) throw new Exception("Wrong DefaultValue: " + value);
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
                bool found = false;
                if (range != null)
                    foreach (int enumVal in Enum.GetValues(range))
                    {
                        if (value == Convert.ToByte(enumVal))
                        {
                            found = true;
                            break;
                        }
                    }
                if (!found)
                    foreach (var enumVal in enumList)
                    {
                        if (value == Convert.ToByte(enumVal))
                        {
                            found = true;
                            break;
                        }
                    }
                if (!found) throw new Exception("Wrong Value: " + value);
				bool changed		=	Equals(value);
				this.currentValue	=	value;
                if (!changed) this.OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		public Type Range
		{
			get {return range;} 
			private set 
			{
				range		=	value;
			}
		}
		public bool Equals(byte value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
