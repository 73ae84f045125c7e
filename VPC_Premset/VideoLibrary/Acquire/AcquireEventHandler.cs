/*
 * Declares the handler signature for events that pass AcquireEventArgs with their sender.
 */
namespace de.belderio.VideoLibrary.Acquire
{
	public delegate void AcquireEventHandler(object sender, AcquireEventArgs args);
}
