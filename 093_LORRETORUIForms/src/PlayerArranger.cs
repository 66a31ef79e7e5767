/*
 * Keeps one main video player and any number of picture-in-picture (PiP) child players, each child
 * hosted in its own floating container window, and passes their mouse, keyboard and close actions
 * outward as this class's events. One shared instance holds the child table (player to
 * PipPlayerAttributes, which carries the container window), the main player and its container, the
 * active PiP window and the PiP visibility flag. ArrangePlayers is the main entry point: it
 * rewires handlers to the new main player and container, places the main player, closes PiPs no
 * longer listed, creates containers for new ones and then sets the active player. Callers supply
 * delegates that report player state and channel info, and the state and title updates push what
 * they return into the main form and the PiP windows. Whenever a container's size or layout
 * changes, the player inside it is letterboxed or pillarboxed to the configured aspect ratio.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.UI.FX;
using LORRETOR.UI.Docking;
using LORRETOR.UI.Controls;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;



using IPlayerTable = System.Collections.Hashtable;



namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// The constructor is private and the instance comes only from GetInstance, so every caller
	/// shares the same child table and active-PiP state.
	/// </summary>
	public class PlayerArranger
	{
		// public events:
		public event MouseEventHandler ClickPlayer;
		public event EventHandler PlayersStateChanged;
		public event EventHandler DoubleClickPlayer;
		public event KeyEventHandler KeyDownPlayer;
		public event EventHandler ClosePlayer;

		// public delegates:
		public IsPlayerDoingItDelegate IsActivePlayer;
		/// <summary>
		/// Any of these predicates may be left null, and GetPlayerState then treats it as false.
		/// </summary>
		public IsPlayerDoingItDelegate IsPlayerRecording;
		public IsPlayerDoingItDelegate IsPlayerTimeshiftPause;
		public IsPlayerDoingItDelegate IsPlayerTimeshiftPlay;
		/// <summary>
		/// When this is null, UpdatePlayerAttributes returns without touching the attributes, so
		/// titles keep their previous values.
		/// </summary>
		public GetChannelInfoDelegate GetChannelInfo;

		// imports:
		[DllImport("User32.dll")]
		public static extern bool IsWindow(IntPtr hwnd);

		// private members:
		private IPlayerTable						childPlayerTable;
		private PiconTable							piconTable;
		/// <summary>
		/// The main player is never a key in childPlayerTable. SetMainPlayer swaps it with a child.
		/// </summary>
		private Control								mainPlayer;
		/// <summary>
		/// The main player's parent. Its SizeChanged and Layout events refit the main player to the
		/// aspect ratio.
		/// </summary>
		private Control								mainPlayerContainer;
		private PlayerAttributes					mainPlayerAttributes;
		/// <summary>
		/// Null means the main player is active. Otherwise it is one child's container, and that
		/// child is found by scanning the table for a matching Container.
		/// </summary>
		private PipContainerWindow					activePipWindow;
		/// <summary>
		/// Changed only by UpdatePipVisibleState. ArrangeChildPlayer shows a new container only
		/// while this is true.
		/// </summary>
		private bool								pipVisibleState;

		// private statics:
		private static PlayerArranger				theInstance;

		/// <summary>
		/// GetContainerId returns this for the main player, while PiP ids come from
		/// GetNextContainerId starting at 1.
		/// </summary>
		private readonly int MAIN_WINDOW_ID = 100;

		private PlayerArranger()
		{
			// The alias is a Hashtable, so children enumerate in hash order rather than insertion
			// order, and GetNextPlayer cycles in that order.
			childPlayerTable = new IPlayerTable();
			piconTable = new PiconTable();
			mainPlayerAttributes = new PlayerAttributes();
		}

		public static PlayerArranger GetInstance()
		{
			if (theInstance == null)
			{
				theInstance = new PlayerArranger();
			}

			return theInstance;
		}

		#region Properties

		public bool HasChildPlayers
		{
			get 
			{ 
				if (childPlayerTable == null)
				{
					return false;
				}

				return childPlayerTable.Count > 0;
			}
		}

		public bool IsActivePipWindow
		{
			get { return (activePipWindow != null); }
		}

		public Control MainPlayer
		{
			get { return mainPlayer; }
		}

		public Control ActivePlayer
		{
			get 
			{ 
				if (!IsActivePipWindow)
				{
					return mainPlayer;
				}

				return GetPlayerFromPipWindow(activePipWindow);
			}
		}

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Only the picon table is released here. Players, containers and the child table are left
		/// as they are.
		/// </summary>
		public void Dispose()
		{
			if (piconTable != null)
			{
				piconTable.Dispose();
				piconTable = null;
			}
		}

		public void ArrangePlayers(Control aParentControl, ChannelPlayerTable aPlayerTable)
		{
			if (aParentControl == null)
			{
				return;
			}

			// Handlers come off the previous main player and container before the fields are
			// replaced, so the old controls stop reporting here and a repeated Link on the same
			// control cannot add a second handler.
			UnlinkMainPlayerEvents();
			UnlinkPlayerContainerEvents(mainPlayerContainer);

			mainPlayer = aPlayerTable.MainPlayer;

			// With no main player the method stops here, and the existing PiPs and active window
			// are left untouched.
			if (mainPlayer == null)
			{
				return;
			}

			mainPlayerContainer = aParentControl;
			// Title attributes are refreshed from the new main player's channel before it is
			// placed.
			UpdatePlayerAttributes(mainPlayer, mainPlayerAttributes);

			LinkMainPlayerEvents();
			LinkPlayerContainerEvents(mainPlayerContainer);

			ArrangeMainPlayer();
			// Children missing from the given list are closed inside ArrangeChildPlayers before
			// any new container is created.
			ArrangeChildPlayers(aPlayerTable.ChildPlayers);

			SetActivePlayer(aPlayerTable.ActivePlayer);

			// The frame drawer stays enabled only while PiPs are both visible and present.
			UpdateFrameDrawerState();
		}

		public void CloseActivePipPlayer()
		{
			if (!IsActivePipWindow)
			{
				return;
			}

			Control player;
			PipPlayerAttributes attribs;
			PipContainerWindow containerForm;

			// The loop breaks right after Remove, because continuing to enumerate a Hashtable
			// after changing it would throw.
			foreach (DictionaryEntry item in childPlayerTable)
			{
				player = (Control)item.Key;
				attribs = (PipPlayerAttributes)item.Value;
				containerForm = attribs.Container;

				if (containerForm == activePipWindow)
				{
					ClosePipContainer(containerForm, player);
					childPlayerTable.Remove(player);
					break;
				}
			}

			// Cleared even when no child matched, so IsActivePipWindow turns false either way.
			activePipWindow = null;
		}

		public void ClosePipPlayer(Control aPlayer)
		{
			if (aPlayer == null)
			{
				return;
			}

			// The Hashtable indexer gives null for an absent key, so a player that is not a PiP
			// child, such as the main player, is ignored.
			PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[aPlayer];

			if (attribs == null)
			{
				return;
			}

			PipContainerWindow pipContainerWindow = attribs.Container;
			// Captured before ClosePipContainer runs, because that method clears activePipWindow
			// itself when it matches.
			bool isActivePipClosed = (pipContainerWindow == activePipWindow);
			
			Logger.GetLogger().Debug("Player closed, container window state: " + IsWindow(pipContainerWindow.Handle).ToString());
			ClosePipContainer(pipContainerWindow, aPlayer);

			childPlayerTable.Remove(aPlayer);

			if (isActivePipClosed)
			{
				activePipWindow = null;
			}

			// Closing the last PiP turns the frame drawer off.
			UpdateFrameDrawerState();
		}

		public void CloseAllPipPlayers()
		{
			Control player;
			PipPlayerAttributes attribs;
			PipContainerWindow pipContainerWindow;

			foreach (DictionaryEntry item in childPlayerTable)
			{
				player = (Control)item.Key;
				attribs = (PipPlayerAttributes)item.Value;
				pipContainerWindow = attribs.Container;

				// The player is detached only if it still sits in this container's holder, so a
				// player already moved elsewhere keeps its parent.
				if (player.Parent == pipContainerWindow.PlayerHolder)
				{
					player.Parent = null;
				}

				// Unhooked first, as ClosePipContainer does: the window's close would otherwise ask
				// to close its player, which takes it out of the table enumerated here.
				pipContainerWindow.ClickClose -= new EventHandler(OnPipClickClose);
				pipContainerWindow.Close();
				UnlinkChildPlayerEvents(player);
			}

			activePipWindow = null;
			// The table is cleared after the loop, since removing entries during the enumeration
			// would throw.
			childPlayerTable.Clear();
		}

		public void UpdatePipVisibleState(bool aPipVisibleState)
		{
			pipVisibleState = aPipVisibleState;

			UpdateFrameDrawerState();

			PipContainerWindow pipContainerWindow;

			foreach (PipPlayerAttributes attribs in childPlayerTable.Values)
			{
				pipContainerWindow = attribs.Container;
				// Every existing container follows the flag. Containers created later follow it
				// through ArrangeChildPlayer.
				pipContainerWindow.Visible = pipVisibleState;
			}

			FireStateChanged();
		}

		/// <summary>
		/// Swaps roles: the chosen child becomes main, and the old main takes over that child's
		/// attribute object and container window, so the container id stays the same while the
		/// player behind it changes.
		/// </summary>
		public void SetMainPlayer(Control aPlayer)
		{
			PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[aPlayer];

			if (attribs == null)
			{
				return;
			}

			Control oldMainPlayer = mainPlayer;

			// The child's entry and handlers are removed before the roles change, so the table
			// never holds the new main player.
			childPlayerTable.Remove(aPlayer);
			UnlinkChildPlayerEvents(aPlayer);
			UnlinkMainPlayerEvents();

			mainPlayer = aPlayer;
			LinkMainPlayerEvents();
			// mainPlayerAttributes is refilled for the new main player. The reused PiP attributes
			// are not refreshed here.
			UpdatePlayerAttributes(mainPlayer, mainPlayerAttributes);

			childPlayerTable.Add(oldMainPlayer, attribs);
			LinkChildPlayerEvents(oldMainPlayer);
		}

		public void SetActivePlayer(Control aPlayer)
		{
			if (aPlayer == null)
			{
				return;
			}

			if (aPlayer == mainPlayer)
			{
				activePipWindow = null;

				return;
			}

			// A player that is not in the table leaves activePipWindow null, which makes the main
			// player active again, yet that player still receives focus.
			PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[aPlayer];

			activePipWindow = (attribs == null ? null : attribs.Container);
			aPlayer.Focus();
		}

		/// <summary>
		/// Fits the active PiP's player, or the main player when no PiP is active. If no child
		/// matches the active window, nothing is resized.
		/// </summary>
		public void ForceAspectRatio()
		{
			if (IsActivePipWindow)
			{
				Control player;
				PipPlayerAttributes attribs;
				PipContainerWindow containerForm;

				foreach (DictionaryEntry item in childPlayerTable)
				{
					player = (Control)item.Key;
					attribs = (PipPlayerAttributes)item.Value;
					containerForm = attribs.Container;

					if (containerForm == activePipWindow)
					{
						ForceAspectRatio(player);
						break;
					}
				}
			}
			else
			{
				ForceAspectRatio(mainPlayer);
			}
		}

		/// <summary>
		/// Keys are acted on only while a PiP is active. Keys meant for the main window are left to
		/// the caller.
		/// </summary>
		public void HandleKeyDown(KeyEventArgs e)
		{
			if (IsActivePipWindow)
			{
				HandleActivePipKeyDown(e);
			}
		}

		public void ApplySize(Size aSize)
		{
			if (IsActivePipWindow)
			{
				activePipWindow.Size = aSize;
			}
			else
			{
				// With no active PiP, the size goes to the main form's container rather than to
				// the main player control.
				PmcForm.MainForm.GetContainer().Size = aSize;
			}
		}

		public void MakeAllSameSize()
		{
			Size activeSize = GetActiveSize();
			double activeAspectRatio = GetActiveAspectRatio();
			// The active window's size and ratio are read first and then handed to DockingManager
			// to apply to all windows.
			DockingManager.GetInstance().MakeAllSameSize(activeAspectRatio, activeSize);
		}

		public void ApplyAspectRatio(double anAspectRatio)
		{
			// Targets the main form's handle when no PiP is active, as GetActivePlayerHandle
			// decides.
			DockingManager.GetInstance().SetAspectRatio(GetActivePlayerHandle(), anAspectRatio);
		}

		public double GetActiveAspectRatio()
		{
			return DockingManager.GetInstance().GetAspectRatio(GetActivePlayerHandle());
		}

		public Size GetActiveSize()
		{
			IntPtr windowHandle = GetActivePlayerHandle();
			return DockingManager.GetInstance().GetSize(windowHandle);
		}

		public Control GetActivePipPlayer()
		{
			if (!IsActivePipWindow)
			{
				return null;
			}

			Control player;
			PipPlayerAttributes attribs;
			PipContainerWindow containerForm;

			foreach (DictionaryEntry item in childPlayerTable)
			{
				player = (Control)item.Key;
				attribs = (PipPlayerAttributes)item.Value;
				containerForm = attribs.Container;

				if (containerForm == activePipWindow)
				{
					return player;
				}
			}

			return null;
		}

		/// <summary>
		/// Cycles through the children in table order and then back to main. With no active PiP the
		/// index is -1, so child 0 comes next. With two children the order runs main, child0,
		/// child1, then main again, because index 2 is out of range and GetPlayerByIndex falls back
		/// to the main player.
		/// </summary>
		public Control GetNextPlayer()
		{
			if (!HasChildPlayers)
			{
				return mainPlayer;
			}

			int activeIndex = (IsActivePipWindow ? GetIndexOfPlayer(GetActivePipPlayer()) : -1);

			return GetPlayerByIndex(activeIndex + 1);
		}

		/// <summary>
		/// Each player's state goes to its own window, and PlayersStateChanged is raised once at
		/// the end.
		/// </summary>
		public void UpdatePlayersState()
		{
			UpdatePlayerState(mainPlayer);

			foreach (Control childPlayer in childPlayerTable.Keys)
			{
				UpdatePlayerState(childPlayer);
			}

			FireStateChanged();
		}

		public void UpdateActivePlayerTitle()
		{
			Control activePlayer = ActivePlayer;
			PlayerAttributes attribs = GetPlayerAttributes(activePlayer);

			if (attribs == null)
			{
				return;
			}

			UpdatePlayerAttributes(activePlayer, attribs);

			// Only a PiP window gets a new title here. For the main player only the attributes
			// change, and listeners learn of it through the event.
			if (IsActivePipWindow)
			{
				PipPlayerAttributes pipAttribs = attribs as PipPlayerAttributes;
				if (pipAttribs != null)
				{
					PipContainerWindow pipContainerWindow = pipAttribs.Container;
					pipContainerWindow.SetTitle(pipAttribs.CompletePipName);
				}
			}

			FireStateChanged();
		}

		public Control[] GetChildPlayers()
		{
			// Returns a snapshot array, so callers can iterate it while the table changes.
			Control[] controls = new Control[childPlayerTable.Count];
			childPlayerTable.Keys.CopyTo(controls, 0);

			return controls;
		}

		/// <summary>
		/// Flags are checked in the order Recording, TimeshiftingPause, TimeshiftingPlay,
		/// CreateNew, and the first one set wins. PipPreview is the default, so a state with only
		/// Active set gets the preview picon.
		/// </summary>
		public Bitmap GetPicon(int aPlayerState)
		{
			PiconType type = PiconType.PipPreview;

			if (IsInState(aPlayerState, PlayerState.Recording))
			{
				type = PiconType.PipRecording;
			}
			else if (IsInState(aPlayerState, PlayerState.TimeshiftingPause))
			{
				type = PiconType.PipTimeshiftPause;
			}
			else if (IsInState(aPlayerState, PlayerState.TimeshiftingPlay))
			{
				type = PiconType.PipTimeshiftPlay;
			}
			else if (IsInState(aPlayerState, PlayerState.CreateNew))
			{
				type = PiconType.PipCreate;
			}

			return piconTable.GetPicon(type);
		}

		/// <summary>
		/// Active can combine with at most one of Recording, TimeshiftingPlay or TimeshiftingPause,
		/// chosen in that priority. CreateNew is never set here.
		/// </summary>
		public int GetPlayerState(Control aPlayer)
		{
			int playerState = 0;

			bool isActive = ((IsActivePlayer != null) && (IsActivePlayer(aPlayer)));
			bool isRecording = ((IsPlayerRecording != null) && (IsPlayerRecording(aPlayer)));
			bool isTimeshiftPlaying = ((IsPlayerTimeshiftPlay != null) && (IsPlayerTimeshiftPlay(aPlayer)));
			bool isTimeshiftPausing = ((IsPlayerTimeshiftPause != null) && (IsPlayerTimeshiftPause(aPlayer)));

			if (isActive)
			{
				playerState |= (int)PlayerState.Active;
			}

			if (isRecording)
			{
				playerState |= (int)PlayerState.Recording;
			}
			else if (isTimeshiftPlaying)
			{
				playerState |= (int)PlayerState.TimeshiftingPlay;
			}
			else if (isTimeshiftPausing)
			{
				playerState |= (int)PlayerState.TimeshiftingPause;
			}
			
			return playerState;
		}

		/// <summary>
		/// True for the main form's container or for any PiP container window.
		/// </summary>
		public bool IsPlayerContainer(Form aContainer)
		{
			if (PmcForm.MainForm.GetContainer() == aContainer)
			{
				return true;
			}

			foreach (PipPlayerAttributes attribs in childPlayerTable.Values)
			{
				if (attribs.Container == aContainer)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns 100 for the main player, the container's id for a child and -1 for any other
		/// control.
		/// </summary>
		public int GetContainerId(Control aPlayer)
		{
			if (mainPlayer == aPlayer)
			{
				return MAIN_WINDOW_ID;
			}

			PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[aPlayer];

			if (attribs != null)
			{
				return attribs.Container.Id;
			}

			return -1;
		}

		public PlayerAttributes GetPlayerAttributes(Control aPlayer)
		{
			if (aPlayer == MainPlayer)
			{
				return mainPlayerAttributes;
			}

			// This check comes after the main comparison, so a null player while mainPlayer is
			// also null still maps to mainPlayerAttributes. It also keeps a null key away from the
			// Hashtable indexer.
			if (aPlayer == null)
			{
				return null;
			}

			return (PlayerAttributes)childPlayerTable[aPlayer];
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Every bit of aState must be present. For example, a state of binary 0110 tested against
		/// flag 0010 masks to 0010 and is true.
		/// </summary>
		private bool IsInState(int aPlayerState, PlayerState aState)
		{
			return ((aPlayerState & (int)aState) == (int)aState);
		}

		private IntPtr GetActivePlayerHandle()
		{
			if (!IsActivePipWindow)
			{
				// The main form's handle is used here, not the container that holds the main
				// player.
				return PmcForm.MainForm.Handle;
			}

			return activePipWindow.Handle;
		}

		private void ArrangeMainPlayer()
		{
			// Placement runs only when the player is not yet in the container. The container is
			// emptied so it holds just this player, and the ratio is applied after Add because
			// ForceAspectRatio needs the parent set.
			if (!mainPlayerContainer.Controls.Contains(mainPlayer))
			{
				Logger.GetLogger().Debug("Added '{0}' main player.", mainPlayer.Name);
				mainPlayerContainer.SuspendLayout();
				mainPlayerContainer.Controls.Clear();
				mainPlayerContainer.Controls.Add(mainPlayer);
				ForceAspectRatio(mainPlayer);
				mainPlayerContainer.ResumeLayout();
			}
		}

		/// <summary>
		/// A new child gets the lowest free container id, a new window, attributes filled from its
		/// channel info and its event handlers. A known child is placed again into its own
		/// container.
		/// </summary>
		private void ArrangeChildPlayers(ArrayList aChildPlayerList)
		{
			CloseInactivePips(aChildPlayerList);

			int count = aChildPlayerList.Count;
			if (count <= 0)
			{
				return;
			}

			for (int index = 0; index < count; ++index)
			{
				Control childPlayer = (Control)aChildPlayerList[index];
				PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[childPlayer];

				if (attribs == null)
				{
					int id = GetNextContainerId();

					PipContainerWindow containerWindow = CreatePipContainer(id);

					attribs = new PipPlayerAttributes(containerWindow);
					childPlayerTable.Add(childPlayer, attribs);

					UpdatePlayerAttributes(childPlayer, attribs);
					LinkChildPlayerEvents(childPlayer);

					ArrangeChildPlayer(containerWindow, childPlayer);
				}
				else
				{
					ArrangeChildPlayer(attribs.Container, childPlayer);
				}
			}
		}

		private void CloseInactivePips(ArrayList anActivePlayerList)
		{
			// Closed players are collected first and removed afterwards, because the Hashtable
			// cannot change while its Keys are enumerated.
			ArrayList closedList = new ArrayList();

			// Loop through initial list to close PIPs
			PipPlayerAttributes attribs;
			foreach (Control childPlayer in childPlayerTable.Keys)
			{
				if (anActivePlayerList.IndexOf(childPlayer) == -1)
				{
					attribs = (PipPlayerAttributes)childPlayerTable[childPlayer];

					ClosePipContainer(attribs.Container, childPlayer);
					closedList.Add(childPlayer);
				}
			}

			// Loop through fresh list to remove PIPs from list
			foreach (Control closedPlayer in closedList)
			{
				childPlayerTable.Remove(closedPlayer);
			}
		}

		private void ArrangeChildPlayer(PipContainerWindow aPipContainerWindow, Control aChildPlayer)
		{
			if (aChildPlayer == null)
			{
				return;
			}

			Control playerHolder = aPipContainerWindow.PlayerHolder;
			if (!playerHolder.Controls.Contains(aChildPlayer))
			{
				Logger.GetLogger().Debug("Added '{0}' child player.", aChildPlayer.Name);
				playerHolder.SuspendLayout();
				playerHolder.Controls.Clear();
				playerHolder.Controls.Add(aChildPlayer);
				ForceAspectRatio(aChildPlayer);

				// A container is shown only if it is hidden and PiPs are set visible. A hidden PiP
				// stays hidden until UpdatePipVisibleState shows it.
				if (!aPipContainerWindow.Visible && pipVisibleState)
				{
					aPipContainerWindow.Show();
				}
				playerHolder.ResumeLayout();
			}
		}

		/// <summary>
		/// Finds the smallest positive id not in use. With ids {1,2,4}, sorting leaves them in that
		/// order and nextId goes 1, 2, 3, then stops at 4 because 3 &lt; 4, so it returns 3. With
		/// {1,2,3} it returns 4, and with no children it returns 1.
		/// </summary>
		private int GetNextContainerId()
		{
			ArrayList containerIds = new ArrayList();

			foreach (PipPlayerAttributes attribs in childPlayerTable.Values)
			{
				containerIds.Add(attribs.Container.Id);
			}

			containerIds.Sort();

			int nextId = 1;
			int containerCount = containerIds.Count;
			int containerId;

			for (int index = 0; index < containerCount; ++index)
			{
				containerId = (int)containerIds[index];

				if (nextId < containerId)
				{
					break;
				}

				++nextId;
			}

			return nextId;
		}

		private PipContainerWindow CreatePipContainer(int anId)
		{
			PipContainerWindow containerForm = new PipContainerWindow(anId);
			containerForm.CloseOnDeactivate = false;
			// Copies the main form's TopMost only at creation time. Later changes to the main form
			// are not carried over.
			containerForm.TopMost = PmcForm.MainForm.TopMost;

			containerForm.CurrentForm = new TvPipPlayerUI();

			containerForm.MinimumSize = new Size(10, 10);
			containerForm.BackColor = Color.Black;
			containerForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;

			// Both handlers are removed again in ClosePipContainer.
			containerForm.ClickClose += new EventHandler(OnPipClickClose);
			containerForm.Click += new EventHandler(OnPipFormClick);

			DockingType dockType = DockingType.FreeDock | DockingType.ScrollAssist;
			// The dock name is built from the id, so id 3 gives PipContainer3.
			string dockName = string.Format("PipContainer{0}", anId);
			DockingManager.GetInstance().AddPipForm(containerForm, dockName, dockType);

			containerForm.WindowState = FormWindowState.Normal;

			// Size and layout changes of this window refit its player to the aspect ratio.
			LinkPlayerContainerEvents(containerForm);

			return containerForm;
		}

		private void ClosePipContainer(PipContainerWindow aContainerControl, Control aPlayer)
		{
			// The player is detached before the window closes, so it is not closed and disposed
			// along with the window's controls.
			aPlayer.Parent = null;

			if (activePipWindow == aContainerControl)
			{
				activePipWindow = null;
			}
				
			UnlinkPlayerContainerEvents(aContainerControl);
			// ClickClose is unhooked before Close so that closing the window does not raise
			// ClosePlayer back through OnPipClickClose.
			aContainerControl.ClickClose -= new EventHandler(OnPipClickClose);
			aContainerControl.Click -= new EventHandler(OnPipFormClick);

			aContainerControl.Close();

			UnlinkChildPlayerEvents(aPlayer);
		}

		/// <summary>
		/// Children get four handlers, while the main player gets only MouseUp in
		/// LinkMainPlayerEvents. Each Link must be matched by exactly one Unlink, since a handler
		/// added twice fires twice.
		/// </summary>
		private void LinkChildPlayerEvents(Control aPlayer)
		{
			aPlayer.DoubleClick += new EventHandler(OnDoubleClickPlayer);
			aPlayer.MouseUp += new MouseEventHandler(OnMouseUpPlayer);
			aPlayer.MouseDown += new MouseEventHandler(OnMouseDownPlayer);
			aPlayer.KeyDown += new KeyEventHandler(OnKeyDownPlayer);
		}

		private void UnlinkChildPlayerEvents(Control aPlayer)
		{
			aPlayer.DoubleClick -= new EventHandler(OnDoubleClickPlayer);
			aPlayer.MouseUp -= new MouseEventHandler(OnMouseUpPlayer);
			aPlayer.MouseDown -= new MouseEventHandler(OnMouseDownPlayer);
			aPlayer.KeyDown -= new KeyEventHandler(OnKeyDownPlayer);
		}

		private void LinkMainPlayerEvents()
		{
			if (mainPlayer == null)
			{
				return;
			}

			mainPlayer.MouseUp += new MouseEventHandler(OnMouseUpPlayer);
		}

		private void UnlinkMainPlayerEvents()
		{
			if (mainPlayer == null)
			{
				return;
			}

			mainPlayer.MouseUp -= new MouseEventHandler(OnMouseUpPlayer);
		}

		private void LinkPlayerContainerEvents(Control aContainerControl)
		{
			if (aContainerControl == null)
			{
				return;
			}

			aContainerControl.SizeChanged += new EventHandler(OnPlayerContainerSizeChanged);
			aContainerControl.Layout += new LayoutEventHandler(OnPlayerContainerLayoutChanged);
		}

		private void UnlinkPlayerContainerEvents(Control aContainerControl)
		{
			if (aContainerControl == null)
			{
				return;
			}

			aContainerControl.SizeChanged -= new EventHandler(OnPlayerContainerSizeChanged);
			aContainerControl.Layout -= new LayoutEventHandler(OnPlayerContainerLayoutChanged);
		}

		/// <summary>
		/// A move steps by a tenth of the window's size: a 320×240 window moves 32 px left or right
		/// and 24 px up or down. A resize scales by 1.1 around the centre, so 320×240 becomes
		/// 352×264, with Left moving back 16 and Top moving back 12. The centring reads Width and
		/// Height back after the assignment, so any limit the form applies to its size is taken
		/// into account.
		/// </summary>
		private void HandleActivePipKeyDown(KeyEventArgs e)
		{
			int stepDiv = 10;

			if (MappedKey.MOVE_LEFT.IsEqual(e))
			{
 				activePipWindow.Left -= activePipWindow.Width / stepDiv;
				e.Handled = true;
			}
			else if (MappedKey.MOVE_RIGHT.IsEqual(e))
			{
				activePipWindow.Left += activePipWindow.Width / stepDiv;
				e.Handled = true;
			}
			else if (MappedKey.MOVE_UP.IsEqual(e))
			{
				activePipWindow.Top -= activePipWindow.Height / stepDiv;
				e.Handled = true;
			}
			else if (MappedKey.MOVE_DOWN.IsEqual(e))
			{
				activePipWindow.Top += activePipWindow.Height / stepDiv;
				e.Handled = true;
			}
			else if (MappedKey.INCREASE_WINDOW_SIZE.IsEqual(e))
			{
				int width = activePipWindow.Width;
				int height = activePipWindow.Height;
				activePipWindow.Size = new Size((int)(width * 1.1f), (int)(height * 1.1f));
				activePipWindow.Left -= (activePipWindow.Width - width) / 2;
				activePipWindow.Top -= (activePipWindow.Height - height) / 2;
				e.Handled = true;

			}
			else if (MappedKey.DECREASE_WINDOW_SIZE.IsEqual(e))
			{
				int width = activePipWindow.Width;
				int height = activePipWindow.Height;

				activePipWindow.Size = new Size((int)(width / 1.1f), (int)(height / 1.1f));

				activePipWindow.Left += (width - activePipWindow.Width) / 2;
				activePipWindow.Top += (height - activePipWindow.Height) / 2;

				e.Handled = true;
			}

			// Wraparound: a window pushed fully past the left edge of the working area reappears
			// 20 px (2*stepDiv) inside the right edge, and one pushed past the right edge jumps to
			// the left edge. Vertical movement wraps the same way. These checks run for every key,
			// whether it was handled or not.
			if (activePipWindow.Right <= SystemInformation.WorkingArea.Left)
			{
				activePipWindow.Left = SystemInformation.WorkingArea.Right - 2*stepDiv;
			}
			else if (activePipWindow.Left >= SystemInformation.WorkingArea.Right)
			{
				activePipWindow.Left = SystemInformation.WorkingArea.Left;
			}

			if (activePipWindow.Bottom <= SystemInformation.WorkingArea.Top)
			{
				activePipWindow.Top = SystemInformation.WorkingArea.Bottom - 2*stepDiv;
			}
			else if (activePipWindow.Top >= SystemInformation.WorkingArea.Bottom)
			{
				activePipWindow.Top = SystemInformation.WorkingArea.Top;
			}
		}

		private void ForceAspectRatio(Control aPlayer)
		{
			Control parent = aPlayer.Parent;

			if (parent == null)
			{
				return;
			}

			// Docking is cleared first, because a docked control's bounds are set by its parent
			// and the values below would not hold.
			aPlayer.Dock = DockStyle.None;

			int clientW = parent.ClientSize.Width;
			int clientH = parent.ClientSize.Height;
			double requestedAr = PmcSettingsManager.GetInstance().GetPropertyAsDouble("Video.Display.AspectRatio", 0.0);
			double originalAr = (double)clientW / (double)clientH;

			// A ratio of 0 (the unset default) or one equal to the client's ratio fills the
			// parent. For example, a client of 800×450 (1.78) with a requested 1.5 is narrower, so
			// width becomes 675 and left becomes 62. A client of 800×600 (1.33) with a requested
			// 2.35 is wider, so height becomes 340 and top becomes 130.
			if (Math.Abs(requestedAr) < 0.001 || requestedAr == originalAr)
			{
				aPlayer.Width = clientW;
				aPlayer.Height = clientH;
				aPlayer.Left = 0;
				aPlayer.Top = 0;
			}
			else if (requestedAr < originalAr)
			{
				aPlayer.Width = (int)(clientH * requestedAr);
				aPlayer.Height = clientH;
				aPlayer.Left = (clientW - aPlayer.Width) / 2;
				aPlayer.Top = 0;
			}
			else if (requestedAr > originalAr)
			{
				aPlayer.Width = clientW;
				aPlayer.Height = (int)(clientW / requestedAr);
				aPlayer.Left = 0;
				aPlayer.Top = (clientH - aPlayer.Height) / 2;
			}
		}

		/// <summary>
		/// Gives the position in table enumeration order. A player that is not found yields
		/// Count-1, or -1 for an empty table.
		/// </summary>
		private int GetIndexOfPlayer(Control aPlayer)
		{
			int index = -1;
			foreach (Control player in childPlayerTable.Keys)
			{
				++index;

				if (player == aPlayer)
				{
					break;
				}
			}

			return index;
		}

		private Control GetPlayerFromPipWindow(PipContainerWindow aPipContainer)
		{
			if (aPipContainer != null)
			{
				Control player;
				PipPlayerAttributes attribs;
				PipContainerWindow containerForm;

				foreach (DictionaryEntry entry in childPlayerTable)
				{
					player = (Control)entry.Key;
					attribs = (PipPlayerAttributes)entry.Value;
					containerForm = attribs.Container;

					if (containerForm == aPipContainer)
					{
						return player;
					}
				}
			}

			return null;
		}

		private Control GetPlayerByIndex(int aPlayerIndex)
		{
			Control player = null;

			// An out-of-range index, including -1 or Count, selects the main player. This is how
			// GetNextPlayer wraps around.
			if (aPlayerIndex < 0 || aPlayerIndex >= childPlayerTable.Count)
			{
				player = mainPlayer;
			}
			else
			{
				int index = -1;

				foreach (Control childPlayer in childPlayerTable.Keys)
				{
					++index;

					if (index == aPlayerIndex)
					{
						player = childPlayer;
						break;
					}
				}
			}

			return player;
		}

		private void UpdatePlayerAttributes(Control aPlayer, PlayerAttributes aPlayerAttributes)
		{
			if (GetChannelInfo == null)
			{
				return;
			}
			IChannelInfo channelInfo = GetChannelInfo(aPlayer);
			aPlayerAttributes.UpdatesAttributes(channelInfo);
		}

		#endregion Private Methods

		#region Private Events

		private void FireClickPlayer(object sender, MouseEventArgs e)
		{
			if (ClickPlayer == null)
			{
				return;
			}

			ClickPlayer(sender, e);
		}

		private void FireStateChanged()
		{
			if (PlayersStateChanged != null)
			{
				PlayersStateChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Private Update Methods

		private void UpdatePlayerState(Control aPlayer)
		{
			if (aPlayer == null)
			{
				return;
			}

			int playerState = GetPlayerState(aPlayer);

			// The main player's state goes to the main form, and a child's state goes to its
			// container window.
			if (aPlayer == mainPlayer)
			{
				PmcForm.MainForm.SetPlayerState(playerState);
			}
			else
			{
				PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[aPlayer];
				PipContainerWindow pipContainer = attribs.Container;
				pipContainer.SetPlayerState(playerState);
			}
		}

		private void UpdateFrameDrawerState()
		{
			PmcForm.MainForm.EnableFrameDrawer(pipVisibleState && HasChildPlayers);
		}

		#endregion Private Update Methods

		#region Private Event Handlers

		private void OnDoubleClickPlayer(object sender, EventArgs e)
		{
			if (DoubleClickPlayer == null)
			{
				return;
			}

			DoubleClickPlayer(sender, e);
		}

		private void OnMouseUpPlayer(object sender, MouseEventArgs e)
		{
			// Ignore double clicks
			if (e.Clicks == 2)
			{
				return;
			}

			FireClickPlayer(sender, e);
		}

		private void OnMouseDownPlayer(object sender, MouseEventArgs e)
		{
			// Ignore double clicks
			if (e.Clicks == 2)
			{
				return;
			}

			Control player = sender as Control;
			if (player == null)
			{
				return;
			}

			PipPlayerAttributes attribs = (PipPlayerAttributes)childPlayerTable[player];
			// For a PiP child the window to drag is its container form. For any other control it
			// is the control's direct parent.
			Control playerParent = (childPlayerTable.ContainsKey(player) ? attribs.Container : player.Parent);
			if (playerParent == null)
			{
				return;
			}

			// do this to ensure the form gets moved even when Playslist up/down arrow button clicked
			User32.ReleaseCapture();
			User32.SendMessage(playerParent.Handle, User32.WM_NCLBUTTONDOWN, (IntPtr)User32.HTCAPTION, /*don't care*/ (IntPtr)0);

			// do this to ensure the click is delegated to the player
			User32.SendMessage(player.Handle, User32.WM_LBUTTONUP, (IntPtr)0x0002, /*don't care*/ (IntPtr)0);
		}

		private void OnKeyDownPlayer(object sender, KeyEventArgs e)
		{
			Control control = sender as Control;
			if (control == null)
			{
				return;
			}

			Control controlParent = control.Parent;
			if (controlParent == null)
			{
				return;
			}

			// Keys move or resize the PiP only when the player sits inside the active PiP window.
			// The event is still forwarded to KeyDownPlayer in every case, even after
			// HandleActivePipKeyDown has set Handled.
			if (activePipWindow != null && activePipWindow.Contains(controlParent))
			{
				HandleActivePipKeyDown(e);
			}

			if (KeyDownPlayer == null)
			{
				return;
			}

			KeyDownPlayer(sender, e);
		}

		private void OnPlayerContainerSizeChanged(object sender, EventArgs e)
		{
			Control container = sender as Control;
			if (container == null)
			{
				return;
			}

			// Find the parent form and player to perform enforce aspect ratio
			if (container == mainPlayerContainer)
			{
				ForceAspectRatio(mainPlayer);
				return;
			}

			Control player;
			PipPlayerAttributes attribs;
			PipContainerWindow containerForm;

			foreach (DictionaryEntry entry in childPlayerTable)
			{
				player = (Control)entry.Key;
				attribs = (PipPlayerAttributes)entry.Value;
				containerForm = attribs.Container;

				if (container == containerForm)
				{
					// For a PiP window, the docking manager first corrects the window's own ratio,
					// and then the player is fitted inside it.
					DockingManager.GetInstance().ApplyAspectRatio(containerForm.Handle);
					ForceAspectRatio(player);
					break;
				}
			}
		}

		private void OnPlayerContainerLayoutChanged(object sender, LayoutEventArgs e)
		{
			// Layout events share the size handler, so any relayout of a container also refits its
			// player.
			OnPlayerContainerSizeChanged(sender, e);
		}

		/// <summary>
		/// Nothing is closed here. ClosePlayer listeners are raised with the player as sender, and
		/// the actual closing is left to them.
		/// </summary>
		private void OnPipClickClose(object sender, EventArgs e)
		{
			if (ClosePlayer != null)
			{
				PipContainerWindow pipContainer = sender as PipContainerWindow;
				Control player = GetPlayerFromPipWindow(pipContainer);

				if (player != null)
				{
					ClosePlayer(player, EventArgs.Empty);
				}
			}
		}

		private void OnPipFormClick(object sender, EventArgs e)
		{
			PipContainerWindow pipContainer = sender as PipContainerWindow;
			if (pipContainer == null)
			{
				return;
			}

			Control player = GetPlayerFromPipWindow(pipContainer);
			if (player == null)
			{
				return;
			}

			// The player is passed as sender with null MouseEventArgs, so ClickPlayer handlers get
			// no button or position for clicks on a PiP form.
			FireClickPlayer(player, null);
		}

		#endregion Private Event Handlers
	} // end class
} // end namespace
