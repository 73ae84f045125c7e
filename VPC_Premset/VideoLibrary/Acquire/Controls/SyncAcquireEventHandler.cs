/*
 * Declares the handler signature for events that pass SyncAcquireEventArgs with their sender.
 */
namespace de.belderio.VideoLibrary.Acquire.Controls
{
	public delegate void SyncAcquireEventHandler(object sender, SyncAcquireEventArgs args);
}
