/*
 * Holds OSD child controls, decides which of them may be shown, and hides them again when a timer
 * elapses. Callers register controls in two lists: one hidden together on timeout, and one that
 * EnableHiddenRule keeps hidden. ShowControl and HideControl change a control's OsdVisible only
 * while OSD is enabled in settings, and they clear the control from the panel on each real change.
 * Showing a tracked control restarts the timer, and its tick hides the auto-hide list. Grouped
 * controls are redrawn or invalidated by group name, and ungrouped visible ones are refreshed
 * after an OSD manager is attached.
 */
namespace LORRETOR.UI.Forms
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;

	using Elreno.Spezi.Controls;

	using BraviVia.PMC;
	using BraviVia.PMC.PMCSettingsManager;

	using LORRETOR.Logging;

	/// <summary>
	/// Container for OSD views.
	/// </summary>
	public class BaseOsdContainer : GalrozaOSDPanel
	{
		#region Members

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Controls hidden together when the timer elapses, filled by AddControl; null is skipped
		/// but duplicates are kept.
		/// </summary>
		private ArrayList autoHideControls;
		/// <summary>
		/// Controls that ShowControl refuses while EnableHiddenRule is on, filled by
		/// AddHiddenControl.
		/// </summary>
		private ArrayList hiddenControls;

		private OsdTimer autoHideTimer;

		private bool enableHiddenControls;
		/// <summary>
		/// Assigned only in the constructor, so a later settings change does not affect this
		/// instance.
		/// </summary>
		private bool osdEnabled;
		private OsdContainerType osdContainerType;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public BaseOsdContainer()
		{
			InitializeComponent();

			PmcSettingsManager settings = PmcSettingsManager.GetInstance();

			// Keeps the OSD panel itself from taking focus.
			SetStyle( ControlStyles.Selectable, false );

			InitializeAutoHideTimer();

			autoHideControls = new ArrayList();
			hiddenControls = new ArrayList();

			enableHiddenControls = false;

			osdEnabled = settings.GetPropertyAsBool( "General.EnableOSD", false );
			// Selects the skin suffix used by GetSkinName, for example "OsdContainerHiRes" when
			// hi-resolution mode is on.
			osdContainerType = ( settings.GetPropertyAsBool( "OSD.HiResolutionMode", false ) ) ? OsdContainerType.HiRes : OsdContainerType.LowRes;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Turning the rule on hides every registered hidden control at once; turning it off only
		/// lets ShowControl show them again and shows none itself.
		/// </summary>
		public bool EnableHiddenRule
		{
			get { return enableHiddenControls; }
			set
			{
				enableHiddenControls = value;

				if ( enableHiddenControls )
				{
					HideControls( hiddenControls );
				}
			}
		}

		public bool OsdEnabled
		{
			get { return osdEnabled; }
		}

		#endregion

		#region Methods

		public void SetOsdManager( int osdManagerId, object osdManager )
		{
			base.AttachOsdManager( osdManagerId, osdManager );

			// The manager is attached either way; only the refresh depends on the setting.
			if ( OsdEnabled )
			{
				RefreshAllControls();
			}
			else
			{
				Logger.GetLogger().Debug( "The OSD is disabled from settings..." );
			}
		}

		public void AddControl( GalrozaControlBase aControl )
		{
			if ( aControl == null )
			{
				return;
			}

			autoHideControls.Add( aControl );
		}

		public void AddHiddenControl( GalrozaControlBase aControl )
		{
			if ( aControl == null )
			{
				return;
			}

			hiddenControls.Add( aControl );
		}

		public void ShowControl( GalrozaControlBase aControl )
		{
			ShowControl( aControl, true );
		}

		public void ShowControl( GalrozaControlBase aControl, bool resetTimer )
		{
			if ( !OsdEnabled )
			{
				return;
			}

			// Hidden-rule controls stay hidden even when asked for directly.
			if ( enableHiddenControls && hiddenControls.Contains( aControl ) )
			{
				return;
			}

			// OsdEnabled is known to be true here, so this always shows the control; an already
			// visible control is left as it is.
			SetControlVisibleState( aControl, OsdEnabled );

			// The timer restarts when a tracked auto-hide control is shown with resetTimer, and on
			// every show while AutoHide is false.
			if ( ( resetTimer && autoHideControls.Contains( aControl ) ) || !AutoHide )
			{
				autoHideTimer.Restart();
			}
		}

		/// <summary>
		/// Works on any control, listed or not, but does nothing while OSD is disabled.
		/// </summary>
		public void HideControl( GalrozaControlBase aControl )
		{
			if ( !OsdEnabled )
			{
				return;
			}

			SetControlVisibleState( aControl , false );
		}

		/// <summary>
		/// Draws the group's controls straight onto a graphics object clipped to the client area
		/// instead of waiting for a paint message, then calls OsdGroupPostPaint with the same group
		/// name.
		/// </summary>
		public void RepaintOsdGroup( string osdGroup )
		{
			try
			{
				Graphics g = CreateGraphics();
				Region rgn = new Region( ClientRectangle );
				g.Clip = rgn;
				// The foreach casts every child to GalrozaControlBase, so a child of any other
				// type throws and is caught below, which skips OsdGroupPostPaint.
				foreach ( GalrozaControlBase control in Controls )
				{
					if ( control.OsdGroup == osdGroup )
					{
						control.DrawControl( g );
					}
				}
				g.Dispose();
				rgn.Dispose();

				this.OsdGroupPostPaint( osdGroup );
			}
			catch( Exception ex )
			{
				Logger.GetLogger().Error( "RepaintOsdGroup failed", ex );
			}
		}

		public void InvalidateOsdGroup( string osdGroup )
		{
			// No exception is caught here, so a child of another type makes the cast throw to the
			// caller.
			foreach ( GalrozaControlBase control in Controls )
			{
				if ( control.OsdGroup == osdGroup )
				{
					control.Invalidate();
				}
			}
		}

		/// <summary>
		/// GetType returns the runtime type, so each derived container gets its own skin name.
		/// </summary>
		public virtual string GetSkinName()
		{
			return GetType().Name + osdContainerType.ToString();
		}

		public virtual void SetUp()
		{
			RescaleMode = false;
		}

		#endregion

		#region Protected Methods

		protected virtual bool AutoHide
		{
			get { return true; }
		}

		protected void ShowControls( ICollection aCollection )
		{
			foreach ( GalrozaControlBase control in aCollection )
			{
				ShowControl( control );
			}
		}

		protected void HideControls( ICollection aCollection )
		{
			foreach ( GalrozaControlBase control in aCollection )
			{
				HideControl( control );
			}
		}

		protected void RefreshAllControls()
		{
			foreach ( GalrozaControlBase control in Controls )
			{
				// Only ungrouped, visible controls are refreshed; grouped ones are left to the
				// group methods.
				if ( control.OsdVisible && control.OsdGroup == string.Empty )
				{
					control.Refresh();
				}
			}
		}

		protected void InitializeControls()
		{
			GalrozaControlBase pcb;

			foreach ( Control control in Controls )
			{
				// Uses as rather than a cast, so children of other types are skipped instead of
				// throwing.
				pcb = control as GalrozaControlBase;
				if ( pcb == null )
				{
					continue;
				}

				pcb.DoubleBuffer = false;
				pcb.DrawParentBackground = false;
				// Sets the flag directly, without ClearOsdControl, so every OSD control starts
				// hidden.
				pcb.OsdVisible = false;
			}
		}

		protected virtual void AutoHideTimeoutEllapsed()
		{
			// When AutoHide is false, the timer is not stopped here.
			if ( !AutoHide )
			{
				return;
			}

			autoHideTimer.Stop();
			HideControls( autoHideControls );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The timer is unhooked and disposed before the lists are set to null, so no tick
				// can reach HideControls with a null list.
				UninitializeAutoHideTimer();

				if( components != null )
				{
					components.Dispose();
				}

				if ( autoHideControls != null )
				{
					autoHideControls.Clear();
					autoHideControls = null;
				}

				if ( hiddenControls != null )
				{
					hiddenControls.Clear();
					hiddenControls = null;
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Private Methods

		private void SetControlVisibleState( GalrozaControlBase aControl, bool aVisibleState )
		{
			// Skipping equal states avoids clearing the control's OSD area on repeated show or
			// hide calls.
			if ( aControl.OsdVisible != aVisibleState )
			{
				aControl.OsdVisible = aVisibleState;
				base.ClearOsdControl( aControl );
			}
		}

		private void InitializeAutoHideTimer()
		{
			autoHideTimer = new OsdTimer();
			autoHideTimer.Tick += new EventHandler( OnAutoHideTimeoutEllapsed );
		}

		private void UninitializeAutoHideTimer()
		{
			if ( autoHideTimer == null )
			{
				return;
			}

			autoHideTimer.Tick -= new EventHandler( OnAutoHideTimeoutEllapsed );
			autoHideTimer.Dispose();
			autoHideTimer = null;
		}

		private void OnAutoHideTimeoutEllapsed( object sender, EventArgs e )
		{
			AutoHideTimeoutEllapsed();
		}

		#endregion

		#region Designer Methods

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			// 
			// BaseOsdContainer
			// 
			this.ControlID = "126";

		}
		#endregion
	}
}
