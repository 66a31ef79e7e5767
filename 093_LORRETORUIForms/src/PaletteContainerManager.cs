/*
 * Manages two palette container windows, one above and one below the main form, and decides when
 * they are shown, faded or hidden. Each window is created lazily on first access and registered
 * with the DockingManager singleton. The main form's mouse activity and idle events drive
 * visibility through SetContainerWindowsVisibilityState. DockingManager events keep
 * isPlayerContainerDocked current and carry palette global state in each FormState's Tag when
 * state is saved and restored. Dispose must be called to detach these handlers, because the
 * singleton's event lists otherwise keep this manager reachable.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using LORRETOR.UI.Docking;
using LORRETOR.UI.Palettes;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	public class PaletteContainerManager
	{
		private IMainForm mainForm;
		private PaletteContainerWindow upperContainerWindow;
		private PaletteContainerWindow playerContainerWindow;
		/// <summary>
		/// Cached from DockingManager when the player container is created and updated by
		/// OnDockedStateChanged; it decides whether the player container may fade out or have its
		/// docking type changed.
		/// </summary>
		private bool isPlayerContainerDocked;
		/// <summary>
		/// The docking type last applied by UpdatesPalettes. It is compared with the freshly
		/// computed type so SetDockingType is only called when the type changes.
		/// </summary>
		private DockingType playerContainerDockingType;

		/// <summary>
		/// A null main form is allowed here: mouse-driven showing and hiding is then never wired,
		/// but the docking events still are.
		/// </summary>
		public PaletteContainerManager(IMainForm aMainForm)
		{
			this.mainForm = aMainForm;

			if (mainForm != null)
			{
				mainForm.MouseActivity += new MouseActivityHandler(OnMouseActivity);
				mainForm.MouseIdle += new MouseActivityHandler(OnMouseIdle);
			}	
			
			DockingManager.GetInstance().DockedStateChanged += new FormDockedStateEventHandler(OnDockedStateChanged);			
			DockingManager.GetInstance().FormStateRestoring += new FormStateEventHandler(OnFormStateRestoring);			
			DockingManager.GetInstance().FormStateSaving += new FormStateEventHandler(OnFormStateSaving);			
		}

		public IPaletteContainer UpperPaletteContainer
		{
			get
			{		
				// Lazy creation: the window is sized to the upper palette panel's height before
				// being registered, so the docking rules see the final height. Its docking style
				// is Top both normally and when maximized.
				if (upperContainerWindow == null)
				{
					upperContainerWindow = new PaletteContainerWindow();					
					UpperPalette paletteToAdd = PaletteManager.GetInstance().GetUpperPalette();
					upperContainerWindow.ClientSize = new System.Drawing.Size(upperContainerWindow.ClientSize.Width, paletteToAdd.GetPanel().Height);
					InitializePaletteContainerWindow(upperContainerWindow, "UpperPaletteContainerWindow", GetUpperContainerDockingType(), KeepDockedTakingOwnerSizeArrangingRule.ArrangingStyle.Top, BaseKeepDockedBoundingRule.DockingStyle.Top, BaseKeepDockedBoundingRule.DockingStyle.Top); 					
				}
		
				return this.upperContainerWindow;
			}		
		}

		public IPaletteContainer PlayerPaletteContainer
		{
			get
			{				
				// Same lazy pattern as the upper container, but it is arranged at the bottom and
				// bounded to Bottom normally and Top when maximized. The initial docked state is
				// recorded, because DockedStateChanged only reports later changes.
				if (playerContainerWindow == null)
				{
					playerContainerWindow = new PaletteContainerWindow();					
					PlayerPalette paletteToAdd = PaletteManager.GetInstance().GetPlayerPalette(typeof(ChannelPlayerPalette));
					playerContainerWindow.ClientSize = new System.Drawing.Size(playerContainerWindow.ClientSize.Width, paletteToAdd.GetPanel().Height);
					InitializePaletteContainerWindow(playerContainerWindow, "PlayerPaletteContainerWindow", GetPlayerContainerDockingType(), KeepDockedTakingOwnerSizeArrangingRule.ArrangingStyle.Bottom, BaseKeepDockedBoundingRule.DockingStyle.Bottom, BaseKeepDockedBoundingRule.DockingStyle.Top); 
					isPlayerContainerDocked = DockingManager.GetInstance().IsDocked(playerContainerWindow.Handle);
				}

				return this.playerContainerWindow;
			}	
		}

		public bool HasPaletteContainerFocus
		{
			// Reading this property creates both container windows if they do not exist yet,
			// because it goes through the lazy properties.
			get { return (PlayerPaletteContainer.GetContainer() == Form.ActiveForm || UpperPaletteContainer.GetContainer() == Form.ActiveForm); }
		}

		public void Dispose()
		{			
			UninitializePaletteContainerWindow(upperContainerWindow);
			UninitializePaletteContainerWindow(playerContainerWindow);

			// take off handlers
			DockingManager.GetInstance().DockedStateChanged -= new FormDockedStateEventHandler(OnDockedStateChanged);			
			DockingManager.GetInstance().FormStateRestoring -= new FormStateEventHandler(OnFormStateRestoring);			
			DockingManager.GetInstance().FormStateSaving -= new FormStateEventHandler(OnFormStateSaving);		
			
			if (mainForm != null)
			{
				mainForm.MouseActivity -= new MouseActivityHandler(OnMouseActivity);			
				mainForm.MouseIdle -= new MouseActivityHandler(OnMouseIdle);			
				this.mainForm = null;
			}
		}

		public void ShowPalettes()
		{
			// Uses the static PmcForm.MainForm, not the injected mainForm, so nothing is shown
			// while the application window is minimized.
			if (PmcForm.MainForm.IsMinimized())
			{
				return;
			}

			SetContainerWindowsVisibilityState(true);
		}

		public void UpdatesPalettes()
		{
			// The visibility request equals the fit test, so palettes are shown when the main form
			// is wide enough and hidden otherwise.
			SetContainerWindowsVisibilityState(mainForm.PalettesFitTheWindowWidth());
			
			// GetPlayerContainerDockingType returns None whenever the palettes do not fit, so a
			// width change can switch the player container between Bottom|Owner and None.
			DockingType dockingType = GetPlayerContainerDockingType();
			if(dockingType != playerContainerDockingType)
			{
				// if docking type changed
				if (!isPlayerContainerDocked)
				{
					// change it but only if we're not docked
					playerContainerDockingType = dockingType;
					DockingManager.GetInstance().SetDockingType(playerContainerWindow.Handle, dockingType);
				}
			}
		}

		public void ShowPalettes(bool isCursorVisible)
		{
			// Showing needs both a visible cursor and enough width; hiding (false) is always
			// requested, whatever the width.
			bool isVisible = isCursorVisible && mainForm.PalettesFitTheWindowWidth();

			SetContainerWindowsVisibilityState(isVisible);
		}

		public static void PreloadPlayerPaletteList()
		{
			// Preloading toggles each player palette's global mode, so the global player state is
			// saved first and restored afterwards to leave it unchanged.
			PlayerPaletteState oldState = PlayerPalette.GlobalPlayerState;

			PreloadPlayerPalette(typeof(MediaPlayerPalette));
			PreloadPlayerPalette(typeof(ChannelPlayerPalette));
			
			PlayerPalette.GlobalPlayerState = oldState;
		}

		#region Private methods
		private void SetContainerWindowsVisibilityState(bool isVisible)
		{
      bool canShowPalettes = mainForm.PalettesFitTheWindowWidth();
      // When the palettes fit, the display type gets a veto over this change of visibility.
      if(canShowPalettes 
          && !PaletteManager.GetInstance().GetDisplayType().CanUpdateVisibility(isVisible))
			{
				// don't do anything
				return;
			}

      // When they do not fit, only hide requests go through; a show request returns here.
      if (!canShowPalettes)
      {
        if (isVisible)
        {
          // there is no reason to show palettes if we don't have enough screen space!
          return;
        }
      }

			// first for the "upper palette" window
			bool overlappFound = OverlappPlayerContainers(UpperPaletteContainer);
			// Fading is only enabled when hiding and no player container overlaps. For example,
			// hiding with an overlapping player container gives FadingEnabled false, so the window
			// hides without a fade.
			UpperPaletteContainer.FadingEnabled = (isVisible || overlappFound) ? false : true;
			UpperPaletteContainer.IsVisible = isVisible;
			
			// An undocked player container stays visible when palettes are hidden, unless the main
			// form is maximized; showing always continues to the player container.
			if (!isVisible && !isPlayerContainerDocked && !mainForm.IsMaximized())
			{
				// don't try to fade out the player container palette if it is not docked
				return;
			}
			// the player palette container
			overlappFound = OverlappPlayerContainers(PlayerPaletteContainer);
			PlayerPaletteContainer.FadingEnabled = (isVisible || overlappFound) ? false : true;
			PlayerPaletteContainer.IsVisible = isVisible;
		}

		/// <summary>
		/// Returns true as soon as one form overlapped by the given container belongs to
		/// PlayerArranger; false when none does, including when there are no overlapped forms.
		/// </summary>
		private bool OverlappPlayerContainers(IPaletteContainer aPaletteContainer)
		{					
			PlayerArranger playerAdmin = PlayerArranger.GetInstance();			
			ArrayList forms = DockingManager.GetInstance().GetOverlappedForms(aPaletteContainer.Handle);
			for (int i = 0, n = forms.Count; i < n; i++)
			{
				// we consider that all containers in PlayerArranger are considered as player containers
				Form form = (Form)forms[i];
				if (playerAdmin.IsPlayerContainer(form))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Registers the window with the docking manager together with its arranging and bounding
		/// rules. It then disables fading, so the window starts without a fade until visibility
		/// logic enables it. It also subscribes the handlers that
		/// UninitializePaletteContainerWindow removes.
		/// </summary>
		private void InitializePaletteContainerWindow(PaletteContainerWindow aPaletteContainerWindow, string aPaletteContainerId, DockingType aDockingType, KeepDockedTakingOwnerSizeArrangingRule.ArrangingStyle anArrangingStyle, BaseKeepDockedBoundingRule.DockingStyle aDefaultDockingStyle, BaseKeepDockedBoundingRule.DockingStyle aMaximizedDockingStyle)
		{
			IArrangingRule arrangingRule = new KeepDockedTakingOwnerSizeArrangingRule(anArrangingStyle);
			IBoundingRule boundingRule = new KeepDockedTakingOwnerSizeBoundingRule(aDefaultDockingStyle, aMaximizedDockingStyle);			
			DockingManager.GetInstance().AddPaletteForm(aPaletteContainerWindow, aPaletteContainerId, aDockingType, arrangingRule, boundingRule);			
			
			aPaletteContainerWindow.FadingEnabled = false;
			aPaletteContainerWindow.MinWidthChanged += new EventHandler(OnMinWidthChanged);
			aPaletteContainerWindow.KeyDown += new KeyEventHandler(OnKeyDown);
		}

		private void UninitializePaletteContainerWindow(PaletteContainerWindow aPaletteContainerWindow)
		{
			// Accepts null so Dispose works when a container was never created.
			if (aPaletteContainerWindow != null)
			{
				aPaletteContainerWindow.MinWidthChanged -= new EventHandler(OnMinWidthChanged);								
				aPaletteContainerWindow.KeyDown -= new KeyEventHandler(OnKeyDown);
				aPaletteContainerWindow.Close();
				aPaletteContainerWindow = null;
			}
		}		

		private DockingType GetUpperContainerDockingType()
		{
			return DockingType.Top | DockingType.Owner;
		}

		private DockingType GetPlayerContainerDockingType()
		{
      // No docking at all when the main form is too narrow for the palettes.
      if(!mainForm.PalettesFitTheWindowWidth())
      {
        return DockingType.None;
      }
			return DockingType.Bottom | DockingType.Owner;
		}

		private void OnMinWidthChanged(object sender, EventArgs e)
		{
			// The main form's minimum width becomes the larger of the two containers' minimums; a
			// container not created yet counts as 0. Example: upper 300 and player 420 give 420.
			int minWidth = 0;
			if (upperContainerWindow != null)
			{
				minWidth = upperContainerWindow.MinWidth;
			}
			
			if (playerContainerWindow != null)
			{
				minWidth = Math.Max(minWidth, playerContainerWindow.MinWidth);
			}

			mainForm.SetMinWidthWithPaletts(minWidth);
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// After Dispose clears mainForm, keys pressed in a palette window are dropped instead
			// of forwarded.
			if (mainForm == null) 
			{
				return;
			}
			
			// Forwards keys from palette windows so main-form shortcuts keep working while a
			// palette has focus.
			mainForm.DispatchKeyDown(e);
		}

		private void OnDockedStateChanged(Form aForm, DockingState aDockingState)
		{
			// Only the player container's docked state is tracked; events for other forms are
			// ignored.
			if (this.playerContainerWindow != aForm)
			{
				return;
			}

			this.isPlayerContainerDocked = aDockingState.IsDocked;
		}		

		private void OnFormStateRestoring(Form aForm, string aFormId, FormState aFormState)
		{
			// The Tag type check ignores saved states that hold nothing or another type. A
			// restored upper state replaces BasePalette.GlobalState, and the upper palette is
			// rebuilt to apply it.
			if (upperContainerWindow == aForm && aFormState.Tag is PaletteState)
			{					
				PaletteState savedGlobalState = (PaletteState)aFormState.Tag;

				BasePalette.GlobalState = savedGlobalState;
				
				// reinitialize UpperPalette
				ReinitializeUpperPalette();
			}

			if (playerContainerWindow == aForm && aFormState.Tag is PlayerPaletteState)
			{
				PlayerPaletteState playerPaletteSavedGlobalState = (PlayerPaletteState)aFormState.Tag;

				PlayerPalette.GlobalPlayerState = playerPaletteSavedGlobalState;
			}
		}

		private void OnFormStateSaving(Form aForm, string aFormId, FormState aFormState)
		{
			// The two checks store the matching global state in the Tag: BasePalette.GlobalState
			// for the upper container, PlayerPalette.GlobalPlayerState for the player container.
			if (upperContainerWindow == aForm)
			{
				aFormState.Tag = BasePalette.GlobalState;
			}

			if (playerContainerWindow == aForm)
			{
				aFormState.Tag = PlayerPalette.GlobalPlayerState;
			}
		}

		private void OnMouseIdle()
		{
			ShowPalettes(false);
		}
		
		private void OnMouseActivity()
		{
			ShowPalettes(true);
		}

		private void ReinitializeUpperPalette()
		{
			UpperPalette upperPalette = PaletteManager.GetInstance().GetUpperPalette();
			
			// The old palette is removed before the upper palette is reinitialized. The container
			// is then resized to the new panel height, and the panel is reparented to fill it.
			upperContainerWindow.RemovePalette();					
			
			upperPalette.Initialize();
			upperContainerWindow.Height = upperPalette.GetPanel().Height;
			System.Windows.Forms.Control upperPalettePanel = upperPalette.GetPanel();
			upperPalettePanel.Parent = upperContainerWindow;
			upperPalettePanel.Dock = DockStyle.Fill;
			upperPalettePanel.Refresh();
		}

		private static void PreloadPlayerPalette(Type type)
		{
			PlayerPalette playerPalette = PaletteManager.GetInstance().GetPlayerPalette(type);
			// Switching to Closed and then Open makes the palette build its state before it is
			// first shown.
			playerPalette.SetGlobalMode(PlayerPaletteMode.Closed);
			
			playerPalette.SetGlobalMode(PlayerPaletteMode.Open);			
		}
		#endregion
	}	
}
