using System;
using System.Windows.Forms;

// using BraviVia.Misc.Skinning; (no such namespace)

using Elreno.Spezi.Controls;
// using BraviVia.App.MediaPlayer.UI; (no such namespace)
// using BraviVia.App.MediaPlayer; (no such namespace)
// using BraviVia.Misc; (no such namespace)
// using BraviVia.Misc.Images; (no such namespace)
using BraviVia.Misc.Windows;
// using BraviVia.Misc.Skinning.Controls; (no such namespace)
// using BraviVia.Misc.Text; (no such namespace)

namespace LORRETOR.UI.Forms
{
	public abstract class PlayerFormTopology : CommonFormTopology
	{
		public PlayerFormTopology(BaseForm aBaseForm, Type aPlayerPaletteType)
			: base(aBaseForm, aPlayerPaletteType)
		{
			// The player area panel goes inside the base form's panel, and the full-screen handler
			// later uses it as the normal-mode host.
			ControlFactory controlFactory = new ControlFactory("playerPanel", "125");
			playerPanel = controlFactory.CreatePanel();
			playerPanel.Parent = aBaseForm.GetPanel();

			// The constructor calls a virtual method, so a subclass override runs before the
			// subclass's own constructor body and must not rely on its fields. The base version
			// returns null, which leaves the screen without an OSD.
			OsdContainer = CreateOsdContainer();
		}

		/// ***************************************************************************
		/// <summary>
		/// Called when form is being closed.
		/// </summary>
		/// ***************************************************************************
		public override void Uninitialize()
		{
			// Mouse handlers are detached before the full-screen handler releases the controls.
			// After this the OSD and player control fields are null.
			UninitializeControls();
			UninitializeFullScreenHandler();

			base.Uninitialize();
		}

		/// ***************************************************************************
		/// <summary>
		/// Called in order to finalized initialization of widgets.
		/// In cases where other widgets choose to delay our initialization,
		/// we are called after they have completed their initialization; thus
		/// giving a chance to query them for their full initialized state.
		/// </summary>
		/// ***************************************************************************
		public override void CompleteInitialization()
		{
			base.CompleteInitialization();

			InitializeFullScreenHandler();
		}

		protected Elreno.Spezi.Controls.GalrozaPanel PlayerPanel
		{
			get { return playerPanel; }
		}

		protected Control PlayerControl
		{
			get { return playerControl; }
		}

		/// ***************************************************************************
		/// <summary>
		/// Property.
		/// </summary>
		/// ***************************************************************************
		protected OsdContainer OsdContainer
		{
			get { return osdContainer; }
			set
			{
				osdContainer = value;

				// Assigning null clears the OSD without skinning it.
				if (osdContainer == null)
					return;

				SkinOsdContainer();
			}
		}

		protected override void OnOverlayFillModeChanged(bool overlayFillsWindow)
		{
			base.OnOverlayFillModeChanged(overlayFillsWindow);

			// When the picture fills the window the player control takes focus so input goes to
			// playback. Otherwise focus returns to the form's selected control, and this also
			// happens when there is no player control.
			if (overlayFillsWindow && (playerControl != null))
				playerControl.Focus();
			else
				BaseForm.FocusSelectedControl();

			if (osdContainer == null)
				return;

			// Hide OSD in fullscreen mode when mouse is hidden or idle.
			osdContainer.EnableHiddenRule = !overlayFillsWindow;
		}

		/// ***************************************************************************
		/// <summary>
		/// Override in subclass if you need an OSD.
		/// </summary>
		/// ***************************************************************************
		protected virtual ChannelPlayerOsdContainer CreateOsdContainer()
		{
			return null;
		}

		/// ***************************************************************************
		/// <summary>
		/// Override in subclass and return the control for displaying 3D graphics.
		/// It can be null.
		/// </summary>
		/// ***************************************************************************
		protected virtual Control GetPlayerControl()
		{
			return null;
		}

		private void InitializeFullScreenHandler()
		{
			if (FullScreenHandler == null)
				return;

			// The player control is fetched here and not in the constructor, so a subclass can
			// create it during its own initialization, which finishes before this runs.
			InitializeControls();

			FullScreenHandler.NormalPanel = playerPanel;
			FullScreenHandler.SetControls(playerControl, osdContainer);
			FullScreenHandler.InitializeControls();

			// The picture fills the window unless the form is in ten-foot mode.
			FullScreenHandler.OverlayFillsWindow = !IsTenFtFormMode();
		}

		private void UninitializeFullScreenHandler()
		{
			if (FullScreenHandler == null)
				return;

			FullScreenHandler.UninitializeControls();
		}

		private void InitializeControls()
		{
			playerControl  = GetPlayerControl();

			if (playerControl == null)
				return;

			playerControl.MouseDown += OnPlayerControlMouseDown;

			if (osdContainer != null)
				osdContainer.MouseDown += OnPlayerControlMouseDown;
		}

		private void UninitializeControls()
		{
			if (playerControl != null)
				playerControl.MouseDown -= OnPlayerControlMouseDown;
			playerControl = null;

			if (osdContainer != null)
				osdContainer.MouseDown -= OnPlayerControlMouseDown;
			osdContainer = null;
		}
		
		private void SkinOsdContainer()
		{
			if (osdContainer == null)
				return;

			// The OSD is parented to the skinned container panel before either is set up, so it
			// takes on the container's layout and skin.
			OsdContainerUI containerUi = new OsdContainerUI();
			containerUi.SetSkinName(osdContainer.GetSkinName());
			osdContainer.Parent = containerUi.GetPanel();
			containerUi.SetUp();
			osdContainer.SetUp();
		}

		void OnPlayerControlMouseDown(object sender, MouseEventArgs e)
		{
			// Windows reports the second press of a double-click with Clicks equal to 2, so only
			// single presses are forwarded as button-up messages.
			if (e.Clicks == 2) // Exclude double-clicks. Otherwise they toggle normal/fullscreen waay too quickly.
				return;

			OnMouseDown(e); // Call base handler.

			Control senderControl = sender as Control;
			if (senderControl == null)
				return;

			int mouseMesage;
			switch (e.Button)
			{
				case MouseButtons.Middle:
					mouseMesage = WM_MBUTTONUP;
					break;
				case MouseButtons.Right:
					mouseMesage = WM_RBUTTONUP;
					break;
				default:
					mouseMesage = WM_LBUTTONUP;
					break;
			}

			// Fake out the clicking event by passing a mouse button-up message to the clicked control.
			Messages.SendMessage(senderControl.Handle, mouseMesage, (IntPtr)MK_RBUTTON, (IntPtr)0);
		}

		#region Private Data Members
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_RBUTTONUP = 0x0205;
		private const int WM_MBUTTONUP = 0x0208;
		private const int MK_RBUTTON = 0x0002;

		Elreno.Spezi.Controls.GalrozaPanel playerPanel;
		OsdContainer osdContainer;
		Control playerControl;
		#endregion
	}
}
