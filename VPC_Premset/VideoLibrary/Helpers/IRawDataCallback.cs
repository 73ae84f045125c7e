/*
 * Declares an IUnknown-based COM callback that native code calls with a raw frame buffer and its
 * dimensions and codec.
 */
using System;
using System.Runtime.InteropServices;

namespace de.belderio.VideoLibrary.Helpers
{
	/// <summary>
	/// Summary description for Callback.
	/// </summary>
	[Guid("9C25DA82-4152-44b4-BFB0-0EECAD96E171"),InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRawDataCallback
	{

		/// <summary>
		/// The int result goes back to the native caller unchanged instead of becoming an
		/// exception.
		/// </summary>
		[PreserveSig]
		int RawDataCB(
			Int32 width,
			Int32 height,
			Int32 codec,
			IntPtr pBuffer,
			Int32 BufferLen);


	};//IRawDataCallback
}
