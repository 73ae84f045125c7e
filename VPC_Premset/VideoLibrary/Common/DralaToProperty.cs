using System;

namespace de.belderio.VideoLibrary.Common
{
	/// <summary>
	/// Base for the typed properties: holds the flags and raises PropertyChanged carrying only the
	/// property name.
	/// </summary>
	[Serializable()]
	public class DralaToProperty
	{
		private bool				enabled	=	true;
		private bool				visible	=	true;
		private bool				updateMode;
		private bool				formatChanging;
		private string				name	=	"";
		private string				access	=	"G/S";
		protected bool				loadedValue;
		protected bool				notImplemented;

		private bool				writeable	=	true;
        private bool                readable	=	true;

		/// <summary>
		/// Type of the Property (G = get, S = set)
		/// </summary>
		public string Access
		{
			get {return access;}
			// Stored upper case; G or R makes it readable, S or W writeable, so "gs" gives both
			// and "" gives neither. A null value throws.
			set 
			{
				access	=	value.ToUpper();
				readable	=	access.Contains("G") || access.Contains("R");
				writeable	=	access.Contains("S") || access.Contains("W");
			}
		}
        
        public bool Readable
        {
            get { return readable; }
        }

        public bool Writeable
        {
            get { return writeable; }
        }
		/// <summary>
		/// Flag for complete not implemented properties
		/// </summary>
		public bool NotImplemented
		{
			get {return notImplemented;}
			// Setting true also disables the property, without raising an event; setting false
			// later does not enable it again.
			protected set 
			{
				notImplemented	=	value;
				if (notImplemented) enabled	=	false;
			}
		}
		/// <summary>
		/// Flag for enabled/disabled user access
		/// in user programming languages in case of COM adapter
		/// </summary>
		public bool Enabled
		{
			get {return enabled;}
			set
			{
				// Ignored once NotImplemented is set; the event fires only when the value actually
				// changes.
				if (notImplemented) return;
				bool changed	=	((value == enabled)?false:true);
				enabled			=	value;
				if (changed) OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}
		}
		/// <summary>
		/// Flag for different visual representation
		/// </summary>
		public bool Visible
		{
			get {return visible;}
			set
			{
				// Unlike Enabled, this still changes and notifies when NotImplemented is set.
				bool changed	=	((value == visible)?false:true);
				visible			=	value;
				if (changed) OnPropertyChanged(this,new TALLEVO_PropertyEventArgs(this.Name));
			}
		}
		/// <summary>
		/// Update mode. If true, this property is
		/// only called once at the mainmenuloop
		/// </summary>
		public bool UpdateMode
		{
			get {return updateMode;}
			set {updateMode =  value;}
		}
		/// <summary>
		/// If set to true - this property will only sent
		/// during a format change
		/// </summary>
		public bool FormatChanging
		{
			get {return formatChanging;}
			set {formatChanging =  value;}
		}
		/// <summary>
		/// Name of the property
		/// </summary>
		public string Name
		{
			get {return name;}
			protected set {name =  value;}
		}
		/// <summary>
		/// Event which returns the changes of this property
		/// EventArg contains the name and the new value
		/// Attention: Use ONLY += to set up OnPropertyChanged !!!!
		/// 
		/// </summary>
		public event TALLEVO_PropertyEventHandler PropertyChanged;
		protected void OnPropertyChanged(object sender,TALLEVO_PropertyEventArgs args)
		{
			// The event field is null while nobody has subscribed.
			if (PropertyChanged != null) this.PropertyChanged(sender,args);
		}
        /// <summary>
        /// Same as OnPropertyChanged; subclasses can raise the event through either.
        /// </summary>
        protected void SendPropChangedEvent(object sender, TALLEVO_PropertyEventArgs args)
        {
            OnPropertyChanged(sender, args);
        }
		public bool HasEventHandler()
		{
			return (PropertyChanged == null)?false:true;
		}
	}
}
