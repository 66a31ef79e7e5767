using System;

namespace LORRETOR.Controller.Media
{
	/// <summary>
	/// Thrown when the chosen folder adds nothing playable to the playlist.
	/// </summary>
	public class EmptyPlaylistException : Exception
	{
	}
}
