using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// The window the channel players play in. As the player allocator of PlayerProcess it hands
	/// out the players for a channel; it hosts each prepared player as a child control, the main
	/// player filling it and any other one shown as picture-in-picture, and keeps only the active
	/// player audible.
	/// </summary>
	public class VideoControl : Control, IPlayerAllocator
	{
		public event KeyEventHandler KeyDownEvent;
		public event LayoutPlayersHandler LayoutPlayers;

		public bool ForceSwitch;
		public bool PipPending;
		public bool PlayerInitializationInProgress;
		public bool PlayerSwitchingInProgress;

		private ArrayList players = new ArrayList();
		private ArrayList watched = new ArrayList();
		private ArrayList mutedHere = new ArrayList();
		private Control mainPlayer;
		private bool closing;

		public VideoControl()
		{
			BackColor = Color.Black;
			Dock = DockStyle.Fill;
		}

		public bool PlayerClosingInProgress
		{
			get { return closing; }
		}

		public int PlayersCount
		{
			get { return players.Count; }
		}

		/// <summary>
		/// The player that fills the window; the others are shown small above it.
		/// </summary>
		public Control MainPlayer
		{
			get { return mainPlayer; }
			set
			{
				mainPlayer = value;
				if (value != null && !players.Contains(value))
					Host(value as IPlayer);
				ForceLayout();
			}
		}

		/// <summary>
		/// The players that accept the channel: for a picture-in-picture only those not already
		/// showing something here. Players that record are left out unless the switch is forced.
		/// </summary>
		public ArrayList GetPlayersList(object aChannel, bool forPip)
		{
			ArrayList result = new ArrayList();
			ArrayList all = PluginManager.Instance.FindComponents(typeof(IPlayer));
			if (all == null)
				return result;
			foreach (IPlayer player in all)
			{
				if (!player.CanAccept(aChannel))
					continue;
				if (forPip && players.Contains(player))
					continue;
				if (!ForceSwitch && RecordingFacade.IsPlayerRecording(player) && player != PlayerProcess.Instance.Player)
					continue;
				if (player == mainPlayer && !forPip)
					result.Insert(0, player);
				else
					result.Add(player);
			}
			return result;
		}

		public IPlayer[] AllocatePlayer(object o)
		{
			ArrayList list = GetPlayersList(o, PipPending);
			foreach (IPlayer player in list)
			{
				if (watched.Contains(player))
					continue;
				watched.Add(player);
				player.PlayerPrepared += new EventHandler(OnPlayerPrepared);
				player.PlayerClosed += new EventHandler(OnPlayerClosed);
			}
			return (IPlayer[])list.ToArray(typeof(IPlayer));
		}

		public bool SetActivePlayer(Control aPlayer)
		{
			IPlayer player = aPlayer as IPlayer;
			if (player == null || !players.Contains(aPlayer))
				return false;
			PlayerProcess.Instance.Activate(player);
			ApplyAudioStates();
			return true;
		}

		/// <summary>
		/// Mutes every hosted player but the active one, which gets back the sound muted here.
		/// </summary>
		public void ApplyAudioStates()
		{
			foreach (Control control in players)
			{
				IAudioControl audio = control as IAudioControl;
				if (audio == null || !audio.IsAudioAvailable)
					continue;
				if (control == PlayerProcess.Instance.Player as Control)
				{
					if (mutedHere.Contains(control))
						audio.Mute = false;
					mutedHere.Remove(control);
				}
				else if (!audio.Mute)
				{
					audio.Mute = true;
					mutedHere.Add(control);
				}
			}
		}

		public bool CanShutdownPip()
		{
			foreach (Control player in players)
				if (player != mainPlayer && RecordingFacade.IsPlayerRecording(player as IPlayer))
					return false;
			return true;
		}

		/// <summary>
		/// False while the player (null: the active one) records.
		/// </summary>
		public bool CanShutdownPlayer(Control aPlayer)
		{
			IPlayer player = (aPlayer ?? PlayerProcess.Instance.Player as Control) as IPlayer;
			return player == null || !RecordingFacade.IsPlayerRecording(player);
		}

		/// <summary>
		/// Closes every player but the main one.
		/// </summary>
		public void ShutdownPip()
		{
			foreach (Control player in new ArrayList(players))
				if (player != mainPlayer)
					ClosePlayer(player as IPlayer);
		}

		/// <summary>
		/// Closes the active player when it is a picture-in-picture one.
		/// </summary>
		public bool CloseActivePipPlayer()
		{
			Control active = PlayerProcess.Instance.Player as Control;
			if (active == null || active == mainPlayer || !players.Contains(active))
				return false;
			ClosePlayer(active as IPlayer);
			return true;
		}

		public void ClosePlayer(IPlayer aPlayer)
		{
			if (aPlayer == null)
				return;
			closing = true;
			try
			{
				PlayerProcess.Instance.ClosePlayer(aPlayer);
			}
			finally
			{
				closing = false;
			}
			Unhost(aPlayer as Control);
		}

		public void ForceLayout()
		{
			PerformLayout();
			Invalidate();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (LayoutPlayers != null)
			{
				LayoutPlayers(this, new ArrayList(players));
				return;
			}
			foreach (Control player in players)
			{
				if (player == mainPlayer)
					player.Bounds = ClientRectangle;
				else
				{
					player.Bounds = new Rectangle(Width * 3 / 4 - 8, Height * 3 / 4 - 8, Width / 4, Height / 4);
					player.BringToFront();
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (KeyDownEvent != null)
				KeyDownEvent(this, e);
		}

		private void OnPlayerKeyDown(object sender, KeyEventArgs e)
		{
			if (KeyDownEvent != null)
				KeyDownEvent(sender, e);
		}

		private void OnPlayerPrepared(object sender, EventArgs e)
		{
			Host(sender as IPlayer);
		}

		private void OnPlayerClosed(object sender, EventArgs e)
		{
			Unhost(sender as Control);
		}

		private void Host(IPlayer player)
		{
			Control control = player as Control;
			if (control == null || players.Contains(control))
				return;
			players.Add(control);
			control.KeyDown += new KeyEventHandler(OnPlayerKeyDown);
			Controls.Add(control);
			if (mainPlayer == null || !players.Contains(mainPlayer))
				mainPlayer = control;
			ForceLayout();
		}

		private void Unhost(Control control)
		{
			if (control == null || !players.Contains(control))
				return;
			players.Remove(control);
			mutedHere.Remove(control);
			control.KeyDown -= new KeyEventHandler(OnPlayerKeyDown);
			Controls.Remove(control);
			if (control == mainPlayer)
				mainPlayer = players.Count > 0 ? (Control)players[0] : null;
			ForceLayout();
		}
	}
}
