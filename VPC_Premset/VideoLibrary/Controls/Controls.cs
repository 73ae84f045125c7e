/*
 * Declares the handler signature used to report component state events.
 */
namespace de.belderio.VideoLibrary.Controls
{
    public delegate void ComponentStateEventHandler(object sender, ComponentStateEventArgs args);
}
