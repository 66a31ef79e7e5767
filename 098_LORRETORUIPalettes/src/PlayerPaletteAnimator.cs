/*
 * Animates a player palette's panel opening or closing inside a palette container, using a
 * DrawerFX effect. Each call disposes the previous effect before building a new one. It sets the
 * palette's global mode before the effect runs and turns the container's PurgeOn off while it
 * runs.
 */
using LORRETOR.UI.FX;
using System.Windows.Forms;

namespace LORRETOR.UI.Palettes
{
	public class PlayerPaletteAnimator
	{
		private PlayerPalette playerPalette;
		private IPaletteContainer container;
		/// <summary>
		/// The latest effect is kept so that the next AnimateMode call or Dispose can release it.
		/// </summary>
		private DrawerFX drawerFX;

		#region Construction

		///-----------------------------------------------------------------
		///   Namespace:      LORRETOR.UI.Palettes
		///   Class:          PlayerPaletteAnimator
		///   Date Created:   02/04/13
		///-----------------------------------------------------------------
		///   Summary description:
		///   Constructor
		///-----------------------------------------------------------------
		public PlayerPaletteAnimator( PlayerPalette aPlayerPalette, IPaletteContainer aContainer )
		{
			playerPalette = aPlayerPalette;
			container = aContainer;
		}

		#endregion

		#region Public Methods

		///-----------------------------------------------------------------
		///   Namespace:      LORRETOR.UI.Palettes
		///   Class:          PlayerPaletteAnimator
		///   Function:       Dispose
		///   Date Created:   02/04/13
		///-----------------------------------------------------------------
		///   Summary description:
		///   Dispoisition
		///-----------------------------------------------------------------
		public void Dispose()
		{
			// The field is nulled after disposal, so a second call does nothing.
			if( drawerFX != null )
			{
				drawerFX.Dispose();
				drawerFX = null;
			}
		}

		///-----------------------------------------------------------------
		///   Namespace:      LORRETOR.UI.Palettes
		///   Class:          PlayerPaletteAnimator
		///   Function:       AnimateMode
		///   Date Created:   02/04/13
		///-----------------------------------------------------------------
		///   Summary description:
		///   Animate the closure/expansion of the player palette
		///-----------------------------------------------------------------
		public void AnimateMode( bool isClosedMode )
		{
			Control panel = playerPalette.GetPanel();

			// PurgeOn stays false until the effect has finished. If any step throws, it is not
			// turned back on.
			container.PurgeOn = false;

			// Buttons are hidden only when opening; closing leaves their visibility unchanged.
			if( !isClosedMode )
			{
				playerPalette.ShowButtons( false );
			}

			if( drawerFX != null )
			{
				drawerFX.Dispose();
				drawerFX = null;
			}

			// The container must also be a Control, or this cast throws InvalidCastException.
			drawerFX = new DrawerFX( (System.Windows.Forms.Control)container, panel, isClosedMode );
			drawerFX.Setup( playerPalette.FixedHeight, playerPalette.AnimatedHeight );
			PlayerPaletteMode theMode = isClosedMode ? PlayerPaletteMode.Closed : PlayerPaletteMode.Open;
			// The mode is switched before PerformEffect, so the palette already reports the target
			// mode during the animation.
			playerPalette.SetGlobalMode( theMode );
			drawerFX.PerformEffect( 10 );

			container.PurgeOn = true;
		}

		#endregion
	}
}
