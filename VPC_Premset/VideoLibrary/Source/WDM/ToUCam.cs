namespace de.belderio.VideoLibrary.Source.WDM
{
	/// <summary>
	/// ToUCam camera: a WDM capture source like HyperVCam (capture device number 'device').
	/// </summary>
	public class ToUCam : HyperVCam
	{
		/// <summary>
		/// device is passed unchanged to HyperVCam as the device index.
		/// </summary>
		public ToUCam(int device)
			: base(device)
		{
		}
	}
}
