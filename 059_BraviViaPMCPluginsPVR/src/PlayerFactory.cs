/*
 * Implements IPvrPlayerFactory as a Component that produces players for a given PvrComponent.
 */
using System.ComponentModel;
using BraviVia.PMC.Base.Player;

namespace BraviVia.PMC.Plugins.PVR
{
    public class PlayerFactory : Component, IPvrPlayerFactory
    {
        #region Public Methods

        public IPlayer CreatePlayer(PvrComponent pvrComponent)
        {
            // Each call builds a new Player, and nothing is cached.
            return new Player(pvrComponent);
        }

        #endregion

    }
}
