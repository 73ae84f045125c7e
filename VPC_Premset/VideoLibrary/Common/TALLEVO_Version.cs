/*
 * Holds a version setting made of major and minor numbers, with a default and a current value;
 * both setters copy only major and minor into the stored value. Current raises the base change
 * event when either number differs from the stored one, and no range is checked.
 */
using System;

namespace de.belderio.VideoLibrary.Common
{
	[Serializable()]
	public class TALLEVO_Version : DralaToProperty
	{
		private KVersion			defaultValue;
		private KVersion			currentValue;
	
		/// <summary>
		/// Stores the version as given; Default is left unset.
		/// </summary>
		public TALLEVO_Version(string name,KVersion currentVal,bool loadedValue)
		{
			this.Name					=	name;
            this.currentValue			=	currentVal;
			this.loadedValue			=	loadedValue;
		}
		public TALLEVO_Version(string name,KVersion defaultVal)
		{
			this.Name					=	name;
			this.Default				=	defaultVal;
			this.loadedValue			=	false;
		}
		/// <summary>
		/// Default Value
		/// </summary>
		public KVersion Default
		{
			get {return defaultValue;} 
			private set 
			{
				this.defaultValue.major			=	value.major;
                this.defaultValue.minor         =	value.minor;
			}
		}
		/// <summary>
		/// Current value. Antice: If you set a new value it will update the property automatically
		/// </summary>
		public virtual KVersion Current
		{
			get { return currentValue;}
			set
			{
				// Computed before the copy, because afterwards the stored value would always
				// match.
				bool changed		=	Equals(value);
				this.currentValue.major			=	value.major;
                this.currentValue.minor			=	value.minor;
                if (!changed) this.OnPropertyChanged(this, new TALLEVO_PropertyEventArgs(this.Name));
			}		
		}
		public bool Equals(KVersion value)
		{
			if ((currentValue.major == value.major) && (currentValue.minor == value.minor)) 
				return true;
			return false;
		}
	}
}
