namespace BraviVia.PMC.Settings.Controls{

using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using PlayerProcess = BraviVia.LORRETOR.Base.Player.PlayerProcess;
using BraviVia.PMC.Base.MediaItems;


/// <summary>
/// Settings panel that hosts the active player view and ranks the players able to take an item.
/// </summary>
public class PlayerControl : System.Windows.Forms.UserControl, IPlayerAllocator, IComparer
{
	private System.ComponentModel.Container components = null;

	private System.Windows.Forms.Control deactivatedControl = null;
    private bool _savedTimeshiftEnable;
    private Object _objectToBePlayed;

	public PlayerControl()
	{
		PTrace.D2( PTraceConfig.DefaultTraceModule, "Create new player control" );
		InitializeComponent();
		// The most recently constructed panel becomes the process-wide allocator.
		PlayerProcess.Instance.PlayerAllocator = this;
		PlayerProcess.Instance.PlayerActivated += new System.EventHandler( Instance_PlayerActivated );
        PlayerProcess.Instance.PlayerDeactivated += new EventHandler(Instance_PlayerDeactivated);
        PlayerProcess.Instance.PlayerClosed += new System.EventHandler(Instance_PlayerClosed);

		ChannelFinderProcess.Instance.CurrentChannelFinderChanged += new System.EventHandler(Instance_CurrentChannelFinderChanged);
	}

	protected override void Dispose( bool disposing )
	{
		PTrace.D2( PTraceConfig.DefaultTraceModule, "dispose player control" );

        // Removal with a new delegate works because delegates compare equal by target and method.
        PlayerProcess.Instance.PlayerActivated -= new EventHandler(Instance_PlayerActivated);
        PlayerProcess.Instance.PlayerDeactivated -= new EventHandler(Instance_PlayerDeactivated);
		PlayerProcess.Instance.PlayerClosed -= new EventHandler(Instance_PlayerClosed);

		ChannelFinderProcess.Instance.CurrentChannelFinderChanged -= new EventHandler(Instance_CurrentChannelFinderChanged);

		if( disposing )
		{
			if( components != null )
				components.Dispose();
		}
        base.Dispose(disposing);
	}

	#region Component Designer generated code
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

	#region IPlayerAllocator Members
	public IPlayer[] AllocatePlayer(Object o)
	{
		PTrace.D2( PTraceConfig.DefaultTraceModule, "Check for available players" ); 

        // Saves the user's timeshift setting and turns timeshift off while choosing.
        // The saved value is written back when no player accepts the object, or by
        // Instance_PlayerActivated once a player has been activated.
        _savedTimeshiftEnable = Global.SM.GetPropertyAsBool( "Timeshift.Enable", false );
        Global.SM.SetPropertyAsBool( "Timeshift.Enable", false );

		// check if any player control is able to play that video type
		ArrayList allPlayers = new ArrayList();
		ArrayList players = PluginManager.Instance.FindComponents( typeof(IPlayer) );
		if( players != null && players.Count > 0 )
		{
			foreach( IPlayer player in players )
                if(player.CanAccept( o ))
                    allPlayers.Add(player);
		}

		if( 0 < allPlayers.Count )
		{
			// if there are players left / still alive ... check them
            _objectToBePlayed = o;
            // Compare reads _objectToBePlayed, so the field must be set before sorting.
            allPlayers.Sort( this );

			PTrace.D2( PTraceConfig.DefaultTraceModule, string.Format("we have {0} players", allPlayers.Count) );
			return (IPlayer[])allPlayers.ToArray( typeof(IPlayer) );
		}
		else
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "no players" );
			Global.SM.SetPropertyAsBool( "Timeshift.Enable", _savedTimeshiftEnable );
			// Callers get null rather than an empty array when no player accepts the object.
			return null;
		}
	}
	#endregion

	/// <summary>
	/// determine if player supports better playback capabilities
	/// </summary>
    bool HasBetterCaps(IPlayer player, IPlayer preferredPlayer, Object objectToBePlayed)
    {
        // Capabilities are compared by their integer value, so a higher value counts as more
        // capable.
        if ((int)player.GetCapabilities(objectToBePlayed) > (int)preferredPlayer.GetCapabilities(objectToBePlayed))
            return true;
        else
            return false;
    }

	bool IsCurrentPlayer( IPlayer player )
	{
		// A player counts as current only while its control sits in this panel's Controls.
		return Controls.Contains( player as Control ) ;
	}

	#region PlayerProcess event handler
	private void Instance_PlayerDeactivated(object sender, EventArgs e)
	{
		PTrace.D2( PTraceConfig.DefaultTraceModule, "Deactivate Player" );

        IPlayer player = sender as IPlayer;

		// deactivation happens only by the current player control!
		if( IsCurrentPlayer( player ) )
			deactivatedControl = sender as Control;		// remeber last player control in case it will not immidiately be replaced (after closing)
	}

	private void Instance_PlayerActivated(object sender, EventArgs e)
	{
		PTrace.D2( PTraceConfig.DefaultTraceModule, "Activate Player" );

		// the new activated control is most likely the deactivated one again
		Control newControl = sender as Control;
		// Reactivating the control that was just deactivated keeps its view. The stored control is
		// only cleared.
		if( newControl == deactivatedControl )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "Skipped cause previously deactivated" );
			deactivatedControl = null;
			Global.SM.SetPropertyAsBool( "Timeshift.Enable", _savedTimeshiftEnable );
			return;
		}
		else if( IsCurrentPlayer( newControl as IPlayer ) )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "skipped cause already activated" );
			Global.SM.SetPropertyAsBool( "Timeshift.Enable", _savedTimeshiftEnable );
			return;
		}

		// find active player control
        IPlayer prevPlayer = null;
		// Removes the deactivated player's view. It is shut down below unless it is also the newly
		// activated control.
		if( deactivatedControl != null )
		{
			// remove the player that is deactivated
			deactivatedControl.MouseMove -= new MouseEventHandler(ctrl_MouseMove);
			Controls.Remove( deactivatedControl );
			prevPlayer = deactivatedControl as IPlayer;

			// if it is deactivated but kept open, then make sure not to close it again
			if ( prevPlayer == newControl )
				prevPlayer = null;
			deactivatedControl = null;
		}

		// add new player
		if( newControl != null && !Controls.Contains( newControl ) )
		{
			Controls.Add( newControl );
			// Child mouse moves are forwarded so handlers on this panel still receive them.
			newControl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
		}

		// close previous player
		if( prevPlayer != null )
		{
			// A failed shutdown is only logged, so the new player stays shown and timeshift is
			// still restored.
			try
			{
				prevPlayer.ShutdownPlayer();
			}
			catch (Exception ex)
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, ex.Message );
				PTrace.D2( PTraceConfig.DefaultTraceModule, ex.StackTrace );
			}
		}

		// re-enable timeshifting
	    Global.SM.SetPropertyAsBool( "Timeshift.Enable", _savedTimeshiftEnable ) ;
	}

	private void Instance_PlayerClosed(object sender, EventArgs e)
	{
		Control ctrl = sender as Control;
		if ( ctrl == null )
		{
			PTrace.DW( PTraceConfig.DefaultTraceModule, "Player closed that is no Control" );
			return;
		}

		// Forgets a closed control so a later activation neither removes it again nor shuts it
		// down.
		if ( ctrl == deactivatedControl )
			deactivatedControl = null;

		try
		{
			Controls.Remove ( ctrl );
			ctrl.MouseMove -= new MouseEventHandler(ctrl_MouseMove);
		}
		catch (Exception ex)
		{
			PTrace.DERR( PTraceConfig.DefaultTraceModule, ex.Message );
			PTrace.D2( PTraceConfig.DefaultTraceModule, ex.StackTrace );
		}

		DumpControls( this );
	}
	#endregion

	#region Utils
	bool HasPrimaryPlayer()
	{
		foreach( Control ctrl in Controls )
		{
			if( ctrl is IPlayer )
				return true;
		}
		return false;
	}

	void DumpControls( Control ctrl )
	{
		if( ctrl == null )
			return;

		PTrace.D2(PTraceConfig.DefaultTraceModule,"Control: "+ctrl.Name );
		PTrace.D2(PTraceConfig.DefaultTraceModule,"Subcontrols="+ctrl.Controls.Count );
		foreach( Control subCtrl in ctrl.Controls )
			PTrace.D2(PTraceConfig.DefaultTraceModule," * "+subCtrl.Name+"("+subCtrl.GetType().FullName+")" );
	}
	#endregion

	/// <summary>
	/// Send mouse move event to parent.
	/// This enables us to use the context menu of WmpAxOcxProxy because it contains
	/// the plugged... control instead of the plugged wmp control.
	/// </summary>
	private void ctrl_MouseMove(object sender, MouseEventArgs e)
	{
		this.OnMouseMove(e);
	}

	private delegate void ChannelFinderChangedMethod();

	private void Instance_CurrentChannelFinderChanged(object sender, EventArgs e)
	{
		// Runs on the UI thread because it touches playback from a finder event. Invoke blocks
		// until the call finishes.
		Invoke(new ChannelFinderChangedMethod(ChannelFinderChanged));
	}

	void ChannelFinderChanged()
	{
		try
		{
			// Playback starts only when no scan is running and an enabled channel finder exists.
			if(ChannelFinderProcess.Instance.ScanMode != ChannelFinderScanMode.Smart)
				return;
			if(ChannelFinderProcess.Instance.CurrentChannelFinder == null || ChannelFinderProcess.Instance.CurrentChannelFinder.Enabled == false)
				return;				

			PlayerProcess.Instance.AddPlaybackObject(ChannelFinderProcess.Instance.CurrentChannelFinder);
			PlayerProcess.Instance.StartPlayback();
		}
		catch(Exception ex)
		{	
			PTrace.DERR( PTraceConfig.DefaultTraceModule, ex.Message );
		}									
	}

	#region IComparer Member
	/// <summary>
	/// Rules are tried in order and the first match decides. First comes a player already holding
	/// the object, then the one hosted in this panel, then the one with more capabilities. A
	/// negative result sorts x ahead of y.
	/// </summary>
	public int Compare(Object x, Object y)
	{
		if (x == y)
            return 0;

		IPlayer playerX = (x as IPlayer);
        // prefer the currently playing object
        if (playerX.CurrentObject == _objectToBePlayed)
            return -1;
        
        IPlayer playerY = (y as IPlayer);
        // prefer the currently playing object
        if (playerY.CurrentObject == _objectToBePlayed)
            return 1;

        // assert: preferer active over non-active
		if( IsCurrentPlayer( playerX ) )
			return -1;
        if( IsCurrentPlayer( playerY ) )
			return 1;

        // assert: prefer better (= more capabilities) playback
        if (HasBetterCaps(playerX, playerY, _objectToBePlayed))
            return -1;
        if (HasBetterCaps(playerY, playerX, _objectToBePlayed))
            return 1;

        return 0;
	}
	#endregion
}
}
