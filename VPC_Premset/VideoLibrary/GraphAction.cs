namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// The steps of connecting and disconnecting a pin, told to the filters (UpdateGraphState) on both sides.
	/// </summary>
	public enum GraphAction
	{
		/// <summary>
		/// Each connect or disconnect has a Before step and an After step around it.
		/// </summary>
		BeforeConnect,
		AfterConnect,
		BeforeDisconnect,
		AfterDisconnect
	}
}
