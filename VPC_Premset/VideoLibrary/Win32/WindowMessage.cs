namespace de.belderio.VideoLibrary.Win32
{
	/// <summary>
	/// The Windows messages (WM_*) the video window handles.
	/// </summary>
	public static class WindowMessage
	{
		/// <summary>
		/// Values are the Win32 message numbers and must stay equal to them.
		/// </summary>
		public const int WM_MOVE = 0x0003;
		public const int WM_SIZE = 0x0005;
		public const int WM_PAINT = 0x000F;
	}
}
