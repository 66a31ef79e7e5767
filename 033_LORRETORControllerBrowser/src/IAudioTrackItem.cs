using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Marks a browser item that is a track of an audio CD, so the music UI can tell it from a file.
	/// </summary>
	public interface IAudioTrackItem : IItem
	{
	}
}
