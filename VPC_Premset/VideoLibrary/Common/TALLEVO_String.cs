/*
 * Holds a text setting with a default and a current value, and raises the base change event when
 * Current is set to a string that differs from the stored one.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_String : DralaToProperty
	{
        private string				defaultValue="";
        private string				currentValue="";
	
		public TALLEVO_String(string name,string currentVal,bool loadedValue)
		{
			this.Name					=	name;
			this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_String(string name,string defaultVal)
		{
			this.Name					=	name;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public string Default
		{
			get {return defaultValue;} 
			private set {defaultValue = value;}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual string Current
		{
			get { return currentValue;}
			set
			{
				// Equals uses the string == operator, which compares content case-sensitively; no
				// other check is made, so any string, including null, is stored.
				bool changed		=	Equals(value);
				this.currentValue	=	value;
				if (!changed) this.OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		public bool Equals(string value)
		{
			if (currentValue == value) return true;
			return false;
		}
	}
}
