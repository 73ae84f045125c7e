using System.ComponentModel;

namespace de.belderio.VideoLibrary.Controls
{
	/// <summary>
	/// Component holding the video graph (a VideoGraphDirector) to which the FilterComponents add their filters.
	/// </summary>
	[ToolboxItem(true)]
	public class DirectorComponent : Component
	{
		private VideoGraphDirector director = new VideoGraphDirector();

		public VideoGraphDirector Director
		{
			get { return director; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The graph is stopped before it is disposed, so disposal never releases a graph
				// that is still running.
				director.Stop();
				director.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
