namespace de.belderio.VideoLibrary.Helpers
{
	/// <summary>
	/// A source of raw frames: it calls its IRawDataCallback with each frame (width, height, codec, buffer).
	/// </summary>
	public interface IRawDataSource
	{
		int SetCallback(IRawDataCallback pCallback);
	}
}
