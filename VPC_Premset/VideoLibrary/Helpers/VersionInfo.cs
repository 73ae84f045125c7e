/*
 * Declares Win32 version.dll imports for reading a file's version resource: GetFileVersionInfoSize
 * gives the buffer length, GetFileVersionInfo fills that buffer, and VerQueryValue reads a value
 * out of it.
 */
namespace de.belderio.VideoLibrary.Helpers
{
	public class VersionInfo
	{
		[System.Runtime.InteropServices.DllImport("version.dll")]
		public static extern bool GetFileVersionInfo(
			string sFileName,
			int handle, 
			int size,
			byte[] infoBuffer);

		[System.Runtime.InteropServices.DllImport("version.dll")]
		public static extern int GetFileVersionInfoSize(
			string sFileName,
			out int handle);

		[System.Runtime.InteropServices.DllImport("version.dll")]
		public static extern bool VerQueryValue(
			byte[] pBlock, 
			string pSubBlock, 
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(VersionStringMarshaler))]
			out string pValue,
			out uint len);

		/// <summary>
		/// Marshals VerQueryValue's string output by reading the returned native pointer, which
		/// points into pBlock, as an ANSI string; nothing is freed because that buffer belongs to
		/// the caller.
		/// </summary>
		private class VersionStringMarshaler : System.Runtime.InteropServices.ICustomMarshaler
		{
			private static readonly VersionStringMarshaler instance = new VersionStringMarshaler();

			public static System.Runtime.InteropServices.ICustomMarshaler GetInstance(string cookie)
			{
				return instance;
			}

			public object MarshalNativeToManaged(System.IntPtr pNativeData)
			{
				return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pNativeData);
			}

			public System.IntPtr MarshalManagedToNative(object managedObj)
			{
				// Returns no pointer, since the string is only passed out.
				return System.IntPtr.Zero;
			}

			public void CleanUpNativeData(System.IntPtr pNativeData)
			{
			}

			public void CleanUpManagedData(object managedObj)
			{
			}

			public int GetNativeDataSize()
			{
				// -1 is the ICustomMarshaler value for data that is not a value type.
				return -1;
			}
		}

		/// <summary>
		/// Overload that returns the raw pointer into pBlock, for values read as 16-bit units
		/// rather than text; callers need unsafe code.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("version.dll")]
		public static unsafe extern bool VerQueryValue(
			byte[] pBlock,
			string pSubBlock, 
			out short* pValue, 
			out uint len);			
	}
}
