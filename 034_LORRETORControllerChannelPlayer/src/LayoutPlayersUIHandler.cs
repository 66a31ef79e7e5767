using System.Windows.Forms;

namespace LORRETOR.Controller.ChannelPlayer
{
    /// <summary>
    /// Handler providing access to the ChannelPlayerUI.LayoutPlayers() method
    /// allowing to access the UI-part of creating a new child player by the
    /// ChannelPlayerController.
    /// </summary>
    public delegate void LayoutPlayersUIHandler(Control mainPlayerParent, ChannelPlayerTable channelPlayers);
}
