/*
 * One static factory is reached through Instance, and each of its create methods returns a
 * separate new player on every call, so callers never share a player through it.
 */
using LORRETOR.DSPC.Facade.Players;

namespace LORRETOR.DSPC.Facade
{
	/// <summary>
	/// Hands out a new player of each kind.
	/// </summary>
	public class PlayerFactory
	{
		/// <summary>
		/// Set by the static initialiser before any member is used, so Instance never returns null.
		/// </summary>
		private static PlayerFactory instance = new PlayerFactory();

		public static PlayerFactory Instance
		{
			get { return instance; }
		}

		public IAudioPlayer CreateAudioPlayer()
		{
			return new AudioPlayer();
		}

		public IMoviePlayer CreateMoviePlayer()
		{
			return new MoviePlayer();
		}

		public IPhotoPlayer CreatePhotoPlayer()
		{
			return new PhotoPlayer();
		}
	}
}
