using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Context menu entry for one player window (the main player or a picture-in-picture);
	/// a click hands that player to the handler.
	/// </summary>
	public class PipWindowMenuItem : MenuItem
	{
		private Control player;
		private PipWindowHandler activateHandler;

		public PipWindowMenuItem(Control aPlayer, PipWindowHandler anActivateHandler)
		{
			player = aPlayer;
			activateHandler = anActivateHandler;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (activateHandler != null)
			{
				activateHandler(this, player);
			}
		}
	}
}
