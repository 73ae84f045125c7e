namespace de.belderio.VideoLibrary.Source.WDM
{
	/// <summary>
	/// DX1 camera: a WDM capture source like HyperVCam (capture device number 'device').
	/// </summary>
	public class DX1 : HyperVCam
	{
		/// <summary>
		/// device is passed unchanged to HyperVCam as the device index.
		/// </summary>
		public DX1(int device)
			: base(device)
		{
		}
	}
}
