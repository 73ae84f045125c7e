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
			out string pValue,
			out uint len);

		[System.Runtime.InteropServices.DllImport("version.dll")]
		public static unsafe extern bool VerQueryValue(
			byte[] pBlock,
			string pSubBlock, 
			out short* pValue, 
			out uint len);			
	}
}
