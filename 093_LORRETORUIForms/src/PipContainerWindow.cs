using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Floating window of one picture-in-picture player: the player sits in the panel of its form
	/// (PlayerHolder), a frame shows the player state, and closing it by the user raises ClickClose
	/// so the player arranger takes the player out first.
	/// </summary>
	public class PipContainerWindow : FloatingContainerWindow
	{
		private int id;
		private PlayerFrameDrawer frameDrawer;

		public event EventHandler ClickClose;

		public PipContainerWindow(int anId)
		{
			id = anId;
			frameDrawer = new PlayerFrameDrawer(this);
			frameDrawer.Enabled = true;
		}

		public int Id
		{
			get { return id; }
		}

		public Control PlayerHolder
		{
			get { return (CurrentForm != null) ? CurrentForm.GetPanel() : (Control)this; }
		}

		public void SetTitle(string aTitle)
		{
			Text = aTitle;
		}

		public void SetPlayerState(int aPlayerState)
		{
			frameDrawer.SetPlayerState(aPlayerState);
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// Mono hands the window messages while the base constructor runs, before the drawer is made.
			if (frameDrawer != null)
				frameDrawer.ProcessMessage(ref m);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// A close by the user goes through the arranger, which closes this window itself.
			if (ClickClose != null)
			{
				e.Cancel = true;
				ClickClose(this, EventArgs.Empty);
				return;
			}
			base.OnClosing(e);
		}
	}
}
