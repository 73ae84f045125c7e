using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_Bool : DralaToProperty
	{
		private bool				defaultValue;
		private bool				currentValue;
	
		/// <summary>
		/// Restores a stored value without raising a change event; Default is left false.
		/// </summary>
		public TALLEVO_Bool(string name,bool currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Bool(string name,bool defaultVal)
		{
			this.Name					=	name;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public bool Default
		{
			get {return defaultValue;} 
			protected set 
			{
				defaultValue		=	value;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual bool Current
		{
			get { return currentValue;}
			set
			{
				// Taken before the store, so the event fires only when the new value differs from
				// the old one.
				bool changed		=	Equals(value);
				this.currentValue	=	value;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		public bool Equals(bool value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
