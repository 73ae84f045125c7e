using System;

namespace de.belderio.VideoLibrary.Common
{
	/// <summary>
	/// EventArgs of TALLEVO_PropertyEventHandler: the name of the changed property
	/// </summary>
	public class TALLEVO_PropertyEventArgs : EventArgs
	{
		/// <summary>
		/// Only the name is carried; handlers read the new value from the sender.
		/// </summary>
		public readonly string name;

		public TALLEVO_PropertyEventArgs(string name)
		{
			this.name = name;
		}
	}
}
