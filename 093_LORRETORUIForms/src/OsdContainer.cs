/*
 * Adds an info panel to the base OSD container. Info controls are kept in their own list and are
 * also registered as hidden controls, so the hidden rule suppresses them. While the panel is up,
 * the timeout leaves controls visible unless the MoreInfoAutoHide setting is on.
 */
namespace LORRETOR.UI.Forms
{
	using System.Collections;

	using Elreno.Spezi.Controls;

	using BraviVia.PMC.PMCSettingsManager;

	public class OsdContainer : BaseOsdContainer
	{
		#region Members

		private bool infoVisible;
		private ArrayList infoControls;

		#endregion
		
		#region Constructor
		
		public OsdContainer()
		{
			infoControls = new ArrayList();

			infoVisible = false;
		}
		
		#endregion

		#region Methods

		public void ToggleShowInfo()
		{
			// With the hidden rule on, the panel can only be switched off.
			if( !EnableHiddenRule )
			{
				infoVisible = !infoVisible;
			}
			else
			{
				infoVisible = false;
			}

			if ( infoVisible )
			{
				ShowInfo();
			}
			else
			{
				// infoVisible is false here, so AutoHide is true and the base timeout stops the
				// timer and hides the auto-hide controls.
				AutoHideTimeoutEllapsed();
				HideInfo();
			}
		}

		public void HideOSD()
		{
			EraseOsd();
		}

		#endregion

		#region Properties

		protected bool InfoVisible
		{
			get { return infoVisible; }
		}

		#endregion

		#region Protected Methods

		protected override bool AutoHide
		{
			get { return ( !infoVisible || PmcSettingsManager.GetInstance().GetPropertyAsBool( "General.MoreInfoAutoHide", false ) ); }
		}

		protected void AddInfoControl( GalrozaControlBase aControl )
		{
			infoControls.Add( aControl );
			AddHiddenControl( aControl );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( infoControls != null )
				{
					infoControls.Clear();
					infoControls = null;
				}
			}

			base.Dispose( disposing );
		}

		protected override void AutoHideTimeoutEllapsed()
		{
			base.AutoHideTimeoutEllapsed();

			if ( AutoHide )
			{
				// Clearing the flag after a real timeout makes the next toggle show the panel
				// again.
				infoVisible = false;
			}
		}

		protected virtual void ShowInfo()
		{
			ShowControls( infoControls );
		}

		protected virtual void HideInfo()
		{
			HideControls( infoControls );
		}

		#endregion
	}
}
