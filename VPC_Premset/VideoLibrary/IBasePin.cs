using DirectShowLib;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// A pin of an IFilter, wrapping its DirectShow pin; an input pin connects itself to an output pin.
	/// </summary>
	public interface IBasePin
	{
		IPin DsPin { get; }
		IFilter Filter { get; }
		IBasePin ConnectedPin { get; set; }

		/// <summary>
		/// outputPin is the output pin this input pin links to.
		/// </summary>
		void Connect(IBasePin outputPin);
		void ConnectDirect(IBasePin outputPin);
		void Disconnect();
	}
}
