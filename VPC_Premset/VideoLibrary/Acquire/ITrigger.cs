namespace de.belderio.VideoLibrary.Acquire
{
	/// <summary>
	/// Triggered acquisition: Push asks for an image; ContinuousMode delivers every image instead of one per push.
	/// </summary>
	public interface ITrigger
	{
		/// <summary>
		/// Implementations may reset or never report Push, so read it back rather than assume it
		/// stays set.
		/// </summary>
		bool Push { get; set; }
		bool ContinuousMode { get; set; }
	}
}
