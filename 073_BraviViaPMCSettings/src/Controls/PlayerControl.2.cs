using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Summary description for PlayerControl.
	/// </summary>
	public class PlayerControl : System.Windows.Forms.UserControl, BraviVia.PMC.Base.Player.IPlayerAllocator, IComparer
	{
		#region attributes
		/// <summary>
		/// save timeshift enable value cause we dont want it here
		/// </summary>
		private bool _timeshiftEnableSafe;

		/// <summary>
		/// Holds the object from the latest AllocatePlayer call that found players. Compare ranks
		/// against it.
		/// </summary>
		private object _objectToBePlayed;
		
		/// <summary>
		/// if player loose control ´(ie fullscreen)
		/// </summary>
		private Control deactivatedControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion //attributes
		
		#region construction/initialisation/destruction
		/// <summary>
		/// constructor
		/// </summary>
		public PlayerControl()
		{
			BraviVia.QUASL.PTrace.D2("Create new player control");
			InitializeComponent();

			// The process singleton then asks this control for players. The most recently
			// constructed control takes over.
			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerAllocator = this;

			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerActivated
				+= new EventHandler(Instance_PlayerActivated);
			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerDeactivated
				+= new EventHandler(Instance_PlayerDeactivated);

			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerClosed
				+= new EventHandler(Instance_PlayerClosed);

			BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.CurrentChannelFinderChanged
				+= new EventHandler(Instance_CurrentChannelFinderChanged);
		}

		/// <summary>
		/// clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			BraviVia.QUASL.PTrace.D2("dispose player control");

			// The singletons outlive this control, so handlers are detached even when disposing is
			// false. A new delegate with the same target and method removes the old one.
			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerActivated
				-= new EventHandler(Instance_PlayerActivated);
			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerDeactivated
				-= new EventHandler(Instance_PlayerDeactivated);

			BraviVia.PMC.Base.Player.PlayerProcess.Instance.PlayerClosed
				-= new EventHandler(Instance_PlayerClosed);

			BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.CurrentChannelFinderChanged
				-= new EventHandler(Instance_CurrentChannelFinderChanged);

			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlayerControl));
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "PlayerControl";
		}
		#endregion

		#region IPlayerAllocator
		/// <summary>
		/// method to allocate a player control from receiver card etc...
		/// </summary>
		/// <param name="o">item to be played</param>
		/// <returns>array of players, null if no player available</returns>
		public BraviVia.PMC.Base.Player.IPlayer[] AllocatePlayer(object o)
		{
			BraviVia.QUASL.PTrace.D2("Check for available players");
			
			// Important: timeshifting is disabled here cause we dont need two players both using the same
			// receiver card to be open. The player control(s) have already done their job when this method is called
			_timeshiftEnableSafe = Global.SM.GetPropertyAsBool("Timeshift.Enable", false);
			// Restored from _timeshiftEnableSafe in Instance_PlayerActivated, or below when no player accepts the object.
			Global.SM.SetPropertyAsBool("Timeshift.Enable", false);
			
			ArrayList alPlayer = new ArrayList();
			// A null or empty result counts as no player.
			ArrayList alAllPlayers = BraviVia.PMC.Base.PluginManager.Instance.FindComponents(typeof(BraviVia.PMC.Base.Player.IPlayer));
			if (alAllPlayers != null && alAllPlayers.Count > 0)
			{
				foreach (BraviVia.PMC.Base.Player.IPlayer player in alAllPlayers)
				{
					if (player.CanAccept(o))
					{
						alPlayer.Add(player);
					}
				}
			}
			if (alPlayer.Count > 0)
			{
				// Must be set before sorting, since Compare reads it.
				_objectToBePlayed = o;
				alPlayer.Sort(this);
				BraviVia.QUASL.PTrace.D2(string.Format("we have {0} players", alPlayer.Count));
				return (BraviVia.PMC.Base.Player.IPlayer[])alPlayer.ToArray(typeof(BraviVia.PMC.Base.Player.IPlayer));
			}
			BraviVia.QUASL.PTrace.D2("no players");
			Global.SM.SetPropertyAsBool("Timeshift.Enable", _timeshiftEnableSafe);
			// Callers get null, not an empty array, when no player accepts the object.
			return null;
		}

		/// <summary>
		/// check if current player does have better capabilities for specified object to
		/// be played than preferred player
		/// </summary>
		/// <param name="player"></param>
		/// <param name="preferredPlayer"></param>
		/// <param name="objectToBePlayed"></param>
		/// <returns></returns>
		private bool HasBetterCaps(BraviVia.PMC.Base.Player.IPlayer player,
			BraviVia.PMC.Base.Player.IPlayer preferredPlayer, object objectToBePlayed)
		{
			// The test is strictly greater, so equal capabilities leave the two players unranked.
			if (player.GetCapabilities(objectToBePlayed) > preferredPlayer.GetCapabilities(objectToBePlayed))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// check if specified player is already a child control of this
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		private bool IsCurrentPlayer(BraviVia.PMC.Base.Player.IPlayer player)
		{
			// already activated
			return (this.Controls.Contains(player as Control));
		}
		#endregion IPlayerAllocator

		#region player events
		/// <summary>
		/// deactivate player
		/// </summary>
		private void Instance_PlayerDeactivated(object sender, EventArgs e)
		{
			BraviVia.QUASL.PTrace.D2("Deactivate Player");
			BraviVia.PMC.Base.Player.IPlayer player = sender as BraviVia.PMC.Base.Player.IPlayer;
			if (IsCurrentPlayer(player))
			{
				// Remembers the hosted player so its next activation, for example on return from
				// fullscreen, is ignored rather than hosted again.
				deactivatedControl = sender as Control;
			}
		}

		/// <summary>
		/// put activated player under control and finalize player
		/// that is deactivated
		/// </summary>
		private void Instance_PlayerActivated(object sender, EventArgs e)
		{
			BraviVia.QUASL.PTrace.D2("Activate Player");
			Control ctrl = sender as Control;
			// A sender that is not a Control also matches here when nothing is deactivated.
			if (ctrl == deactivatedControl)
			{
				BraviVia.QUASL.PTrace.D2("Skipped cause previously deactivated");
				deactivatedControl = null;
				Global.SM.SetPropertyAsBool("Timeshift.Enable", _timeshiftEnableSafe);
				return;
			}
			if (IsCurrentPlayer(ctrl as BraviVia.PMC.Base.Player.IPlayer))
			{
				BraviVia.QUASL.PTrace.D2("skipped cause already activated");
				Global.SM.SetPropertyAsBool("Timeshift.Enable", _timeshiftEnableSafe);
				return;
			}
			
			BraviVia.PMC.Base.Player.IPlayer playerToRemove = null;
			// A player deactivated earlier is detached before the new one is added and is shut
			// down only after the new one is hosted.
			if (deactivatedControl != null)
			{
				deactivatedControl.MouseMove -= new MouseEventHandler(ctrl_MouseMove);
				this.Controls.Remove(deactivatedControl);
				playerToRemove = deactivatedControl as BraviVia.PMC.Base.Player.IPlayer;
				if (playerToRemove == ctrl)
				{
					playerToRemove = null;
				}
				deactivatedControl = null;
			}
			if (ctrl != null && !this.Controls.Contains(ctrl))
			{
				this.Controls.Add(ctrl);
				ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
			}
			if (playerToRemove != null)
			{
				try
				{
					// Failures are logged so the timeshift setting below is still restored.
					playerToRemove.ShutdownPlayer();
				}
				catch (System.Exception ex)
				{
					BraviVia.QUASL.PTrace.DERR(ex.Message);
					BraviVia.QUASL.PTrace.D2(ex.StackTrace);
				}
			}
			Global.SM.SetPropertyAsBool("Timeshift.Enable", _timeshiftEnableSafe);
		}
		
		/// <summary>
		/// remove player control and clear deactivated control if matching
		/// </summary>
		private void Instance_PlayerClosed(object sender, EventArgs e)
		{
			Control sendingControl = sender as Control;
			if (sendingControl == null)
			{
				BraviVia.QUASL.PTrace.DW("Player closed that is no Control");
				return;
			}
			// Clearing it keeps a later activation from removing and shutting down a player that
			// is already closed.
			if (sendingControl == deactivatedControl)
			{
				deactivatedControl = null;
			}
			try
			{
				this.Controls.Remove(sendingControl);
				sendingControl.MouseMove -= new MouseEventHandler(ctrl_MouseMove);
			}
			catch (System.Exception ex)
			{
				BraviVia.QUASL.PTrace.DERR(ex.Message);
				BraviVia.QUASL.PTrace.D2(ex.StackTrace);
			}
			DumpControls(this);
		}

		/// <summary>
		/// check if instance has control that is of type player
		/// </summary>
		/// <returns></returns>
		private bool HasPrimaryPlayer()
		{
			foreach (Control ctrl in this.Controls)
			{
				if (ctrl is BraviVia.PMC.Base.Player.IPlayer)
				{ // there is at least one player
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// output controls for debug reasons
		/// </summary>
		/// <param name="ctrl"></param>
		private void DumpControls(Control ctrl)
		{
			if (ctrl == null)
			{
				return;
			}
			BraviVia.QUASL.PTrace.D2("Control: "+ctrl.Name);
			BraviVia.QUASL.PTrace.D2("Subcontrols="+ctrl.Controls.Count);
			foreach (Control child in ctrl.Controls)
			{
				BraviVia.QUASL.PTrace.D2(" * "+child.Name+"("+child.GetType().FullName+")");
			}
		}

		/// <summary>
		/// forward mouse move to this, manually, cause childs has captured it
		/// </summary>
		private void ctrl_MouseMove(object sender, MouseEventArgs e)
		{
			// The event args are passed on unchanged, so the coordinates are relative to the child
			// player, not this control.
			this.OnMouseMove(e);
		}
		#endregion //player events

		#region ChannelFinder
		private delegate void ChannelFinderChangedMethod();
		/// <summary>
		/// event is raised when new current channelfinder is set
		/// </summary>
		private void Instance_CurrentChannelFinderChanged(object sender, EventArgs e)
		{
			// The event may come from another thread. Invoke runs the handler on the UI thread,
			// blocks until it finishes, and throws if the window handle does not exist yet.
			Invoke(new ChannelFinderChangedMethod(ChannelFinderChanged));
		}

		/// <summary>
		/// handle event above
		/// </summary>
		private void ChannelFinderChanged()
		{
			try
			{
				// Playback starts only when no scan is running and an enabled channel finder is
				// set.
				if (BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.ScanMode != BraviVia.PMC.Base.MediaItems.ChannelFinderScanMode.Off)
				{ // done.
					return;
				}
				if (BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.CurrentChannelFinder == null || 
					!BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.CurrentChannelFinder.Enabled)
				{ // done
					return;
				}
				// The finder is queued before playback is started.
				BraviVia.PMC.Base.Player.PlayerProcess.Instance.AddPlaybackObject(BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.CurrentChannelFinder);
				BraviVia.PMC.Base.Player.PlayerProcess.Instance.StartPlayback();
			}
			catch (System.Exception ex)
			{
				// Errors are logged rather than rethrown through Invoke to the code raising the
				// event.
				BraviVia.QUASL.PTrace.DERR(ex.Message);
			}
		}
		#endregion //ChannelFinder

		/// <summary>
		/// IComparer impl
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public int Compare(object x, object y)
		{
			// Ranking puts the player already holding the object first, then the player hosted
			// here, then the one with higher capabilities. Anything else counts as equal.
			if (x == y)
			{
				return 0;
			}
			BraviVia.PMC.Base.Player.IPlayer playerX = x as BraviVia.PMC.Base.Player.IPlayer;
			if (playerX.CurrentObject == _objectToBePlayed)
			{
				return -1;
			}
			BraviVia.PMC.Base.Player.IPlayer playerY = y as BraviVia.PMC.Base.Player.IPlayer;
			if (playerY.CurrentObject == _objectToBePlayed)
			{
				return 1;
			}
			if (IsCurrentPlayer(playerX))
			{
				return -1;
			}
			if (IsCurrentPlayer(playerY))
			{
				return 1;
			}
			if (HasBetterCaps(playerX, playerY, _objectToBePlayed))
			{
				return -1;
			}
			if (HasBetterCaps(playerY, playerX, _objectToBePlayed))
			{
				return 1;
			}
			return 0;
		}
	}
}
