namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// State of the filter graph of a Director.
	/// </summary>
	public enum GraphState
	{
		/// <summary>
		/// Stopped is the default value and the starting state of every Director.
		/// </summary>
		Stopped,
		Paused,
		Running
	}
}
