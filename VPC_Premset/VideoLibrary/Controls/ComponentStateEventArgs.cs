using System;

namespace de.belderio.VideoLibrary.Controls
{
	/// <summary>
	/// EventArgs of ComponentStateEventHandler: a FilterComponent's notification to its subscribers.
	/// </summary>
	public class ComponentStateEventArgs : EventArgs
	{
	}
}
