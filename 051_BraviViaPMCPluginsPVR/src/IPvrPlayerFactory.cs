using BraviVia.PMC.Base.Player;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// An interface defining methods for a PVR player factory implementation.
	/// </summary>
	public interface IPvrPlayerFactory
	{
		/// <summary>
		/// Create an IPlayer instance from a PVR recorder.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder component for the new player.</param>
		/// <returns>The player instance.</returns>
		IPlayer CreatePlayer(PvrComponent pvrComponent);
	}
}
