/*
 * Saves, replaces and restores the configuration of a PVR device around a recording or timeshift
 * session. PvrStateManager.Set captures the audio settings plus the current compressor, buffer,
 * decompressor, destinations, tuner input and writable source parameters into a PvrStateBuffer. It
 * then hands the hook to a PvrState subclass, whose Set clears the device and lets InternalSet
 * configure it. If that fails, or when Restore is called later, the saved buffer clears the device
 * again, puts the saved components back and runs it. PvrHook.Lock and Unlock bracket each change
 * of the device graph.
 */
using System;
using System.Collections;
using BraviVia.QUASL;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrAudioState
	{
		private bool muted;
		private int volume;
		/// <summary>
		/// Set only when Save found an audio output; Restore does nothing while it is false.
		/// </summary>
		private bool valid = false;

		public void Save( PvrHook pvrHook )
		{
			try
			{
				if ( pvrHook.AudioController.AudioOut != null )
				{
					volume = pvrHook.AudioController.Volume;
					muted = pvrHook.AudioController.Mute;

					valid = true;
				}
				else
				{
					valid = false;
				}
			}
			catch ( Exception e )
			{
				// On failure, valid keeps its earlier value (false for a fresh instance), so
				// nothing is restored.
				PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
			}
		}

		public void Restore( PvrHook pvrHook )
		{
			if ( !valid )
				return;

			try
			{
				// restore audio state
				pvrHook.AudioController.Volume = volume;
				pvrHook.AudioController.Mute = muted;
			}
			catch ( Exception e )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
			}
		}
	}

	public class PvrStateBuffer
	{
		/// <summary>
		/// Destination objects copied from the PVR's 1-based collection, in their original order.
		/// </summary>
		private ArrayList destinations;
		private IDecompressor decompressor;
		private ICompressor compressor;
		private IBuffer buffer;
		/// <summary>
		/// Writable source parameter values keyed by parameter Id; read-only parameters are
		/// skipped.
		/// </summary>
		private Hashtable sourceParameters;
		private string tunerName;

		public bool EmptyState
		{
			get
			{
				// True until Save has found a compressor, and true again after Disconnect.
				return compressor == null;
			}
		}

		public void Save( PvrHook pvrHook )
		{
			IPvr pvr = pvrHook.Pvr;

			// Without a compressor nothing is saved and the fields keep their earlier values, so
			// EmptyState stays as it was.
			if ( pvr.Compressor != null )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: SaveState" );
				SaveAudioState();
				DumpValues( pvr, "save (" + pvrHook.PvrComponent.FullName + ")" );

				decompressor = pvr.Decompressor;
				buffer = pvr.Buffer;

				// save the current PVR state
				compressor = pvr.Compressor;

				destinations = new ArrayList();

				try
				{
					// Only set when the source is an IDeviceSource with a current input; otherwise
					// the exception is ignored and tunerName stays as before.
					tunerName = ( pvr.Source as IDeviceSource ).CurrentInput.Name;
				}
				catch { }

				IDestinations dests = pvr.Destinations;
				int count = dests.Count;
				// 1-based: for a Count of 2 this copies dests[1] and dests[2].
				for ( int i = 1; i <= count; i++ )
				{
					destinations.Add( dests[ i ] );
					PTrace.D2( PTraceConfig.DefaultTraceModule, "Destination: " + dests[ i ].Name );
				}

				// save the source parameters. there is a bug in the PVR that resets the parameter to its default value when you
				// remove it from the pvr.
				sourceParameters = new Hashtable();
				try
				{
					IParameters sourceParams = pvr.Source.Parameters;
					count = sourceParams.Count;
					for ( int i = 1; i <= count; i++ )
					{
						IParameter param = sourceParams[ i ];
						if ( !param.IsReadOnly )
							sourceParameters.Add( param.Id, param.Value );
					}
				}
				catch ( Exception e ) { Console.WriteLine( e.Message ); }

				PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: SaveState_done" );
			}
		}

		/// <summary>
		/// This stops the device and strips every component. If Destroy fails, it releases its
		/// lock on the hook and throws.
		/// </summary>
		public static void Clear( PvrHook pvrHook )
		{
			IPvr pvr = pvrHook.Pvr;

			PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: Clear" );
			PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: Clear" );

			// Clear takes its own lock even when called from Set or Restore, which already hold
			// one.
			pvrHook.Lock();

			// destroy the Pvr
			PTrace.D2( PTraceConfig.DefaultTraceModule, "destroy PVR" );
			if ( !pvrHook.Destroy() )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, "pvr.Destroy failed" );
				pvrHook.Unlock();
				throw new Exception( "PVR Destroy failed" );
			}

			PTrace.D2( PTraceConfig.DefaultTraceModule, "Remove Destinations" );

			// remove the destinations from the PVR
			while ( pvr.Destinations.Count > 0 )
			{
				// Always removes the first entry, so the loop ends once Count reaches 0.
				pvr.Destinations.Remove( pvr.Destinations[ 1 ] );
			}

			DumpValues( pvr, "Clear (before) (" + pvrHook.PvrComponent.FullName + ")" );

			// clear the decompressor
			if ( pvr.Decompressor != null )
				pvr.Decompressor = null;

			// clear the buffer
			if ( pvr.Buffer != null )
				pvr.Buffer = null;

			// clear the compressor
			if ( pvr.Compressor != null )
				pvr.Compressor = null;

			DumpValues( pvr, "Clear (after) (" + pvrHook.PvrComponent.FullName + ")" );

			pvrHook.Unlock();

			PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: Clear_done" );
		}

		public void Restore( PvrHook pvrHook )
		{
			IPvr pvr = pvrHook.Pvr;

			PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: Restore" );

			pvrHook.Lock();

			try
			{
			// Clear runs inside the try, so the outer lock is still released by finally when
			// Destroy fails and throws.
			Clear( pvrHook );

			DumpValues( pvr, "Restore (before) (" + pvrHook.PvrComponent.FullName + ")" );

			// restore the pvr state
			if ( compressor != null )
			{
				// The tuner input is selected before the components are reattached; if no input of
				// that name is found, the error is ignored and the current input is kept.
				if ( tunerName != null )
				{
					try
					{
						IDeviceSource devSrc = pvr.Source as IDeviceSource;
						devSrc.SetInput( devSrc.Inputs[ tunerName ] );
					}
					catch
					{ }
				}

				// Components go back in compressor, buffer, decompressor order, the reverse of the
				// order Clear removes them, followed by the destinations.
				pvr.Compressor = compressor;
				pvr.Buffer = buffer;
				pvr.Decompressor = decompressor;

				foreach ( IDestination dest in destinations )
				{
					pvr.Destinations.Add( dest );
				}

				// Reapplies the saved writable source parameter values once the graph is rebuilt.
				ApplySourceParameters( pvrHook );

				DumpValues( pvr, "Restore (after) (" + pvrHook.PvrComponent.FullName + ")" );

				RestoreAudioState();

				// Run's result is only traced, so a device that doesn't start doesn't make Restore
				// fail.
				bool v = pvrHook.Run();

				PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR:Running=" + v );
			}
			}
			finally
			{
				pvrHook.Unlock();
			}

			PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: done" );
		}

		protected static void DumpValues( IPvr pvr, string title )
		{
			// Shown when the source has no current input or isn't an IDeviceSource.
			string ct = "unknown";
			try
			{
				ct = ( pvr.Source as IDeviceSource ).CurrentInput.Name;
			}
			catch { }

			PTrace.D2( PTraceConfig.DefaultTraceModule, (title != null ? title + "\n" : "") +
				"Decompressor: " + ( pvr.Decompressor != null ? pvr.Decompressor.Name : "null" ) +
				"\nCompressor  : " + ( pvr.Compressor != null ? pvr.Compressor.Name : "null" ) +
				"\nBuffer      : " + ( pvr.Buffer != null ? pvr.Buffer.Name : "null" ) +
				"\nCurrentTuner: " + ct
				);
		}

		public virtual void Disconnect()
		{
			// Forgets the saved components so EmptyState becomes true; tunerName and
			// sourceParameters are kept.
			compressor = null;
			decompressor = null;
			buffer = null;

			if ( destinations != null )
			{
				destinations.Clear();
				destinations = null;
			}
		}

		public void ApplySourceParameters( PvrHook pvrHook )
		{
			if ( sourceParameters == null )
				return;

			IParameters pvrParams = pvrHook.Pvr.Source.Parameters;

			foreach ( string key in sourceParameters.Keys )
			{
				// Each key is cast to string and looked up in the live source parameters.
				pvrParams[ key ].Value = sourceParameters[ key ];
			}
		}

		private void SaveAudioState()
		{
		}

		private void RestoreAudioState()
		{
		}
	}

	/// <summary>
	/// Base for a PVR configuration. Set locks the hook, clears the device, configures the tuner
	/// for the component's tuner index, drops any timeshift controller and then calls the
	/// subclass's InternalSet.
	/// </summary>
	public abstract class PvrState : PvrStateBuffer
	{
		public void Set( PvrHook pvrHook )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: SetState" );
			PTrace.D2( PTraceConfig.DefaultTraceModule, "PvrState.Set(" + pvrHook.PvrComponent.FullName + ")" );

			// lock the PVR to prevent other parties to modify the PVR state
			pvrHook.Lock();

			try
			{
				// Stored before InternalSet runs, so subclasses can reach the hook through PvrHook
				// and Pvr.
				_pvrHook = pvrHook;

				PvrStateBuffer.Clear( pvrHook );

				pvrHook.Configuration.ConfigureTuner( pvrHook, pvrHook.PvrComponent.TunerIndex );
				pvrHook.TimeshiftController = null;

				InternalSet();

				PvrStateBuffer.DumpValues( pvrHook.Pvr, "Set (after) (" + pvrHook.PvrComponent.FullName + ")" );

				pvrHook.Unlock();

				PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR: SetState_done" );
			}
			catch ( Exception e )
			{
				// Releases the lock before rethrowing, so a failed InternalSet leaves the hook
				// unlocked.
				pvrHook.Unlock();
				throw e;
			}
		}

		public override void Disconnect()
		{
			base.Disconnect();
			_pvrHook = null;
		}

		protected abstract void InternalSet();

		public IPvr Pvr
		{
			// Throws until Set has been called, and again after Disconnect, because the hook is
			// null then.
			get { return _pvrHook.Pvr; }
		}

		public PvrHook PvrHook
		{
			get { return _pvrHook; }
		}

		private PvrHook _pvrHook;
	}

	/// <summary>
	/// Holds the one active PvrState and the buffer saved before it, so the device can be returned
	/// to its earlier configuration.
	/// </summary>
	public class PvrStateManager : IDisposable
	{
		private PvrState currentState;
		private PvrStateBuffer previousState;

		private PvrHook _pvrHook;

		public PvrStateManager( PvrHook pvrHook )
		{
			_pvrHook = pvrHook;
		}

		public void Disconnect()
		{
			if ( currentState != null )
				currentState.Disconnect();

			if ( previousState != null )
				previousState.Disconnect();

			// previousState stays assigned, but its Disconnect emptied it, so HasPreviousState now
			// returns false.
			currentState = null;
			_pvrHook = null;
		}

		public void Dispose()
		{
			// Puts the saved configuration back before dropping the hook.
			Restore();
			_pvrHook = null;
		}

		protected IPvr Pvr
		{
			get { return _pvrHook.Pvr; }
		}

		public PvrState CurrentState
		{
			get { return currentState; }
		}

		public void Reset()
		{
			Restore();
		}

		public void Restore()
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "StateManager:Restore=" + ( currentState != null ) );

			// previousState is always assigned whenever currentState is set, because Set saves it
			// first.
			if ( currentState == null )
				return;
			
			previousState.Restore( _pvrHook );

			currentState = null;

			// Other components in the group are told the state changed once the device is back.
			_pvrHook.PvrComponent.Group.Send( new ComponentMessages.StateChangeNotification( _pvrHook.PvrComponent ) );
		}

		public void Set( PvrState state, IPvr pvr )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "PvrManager:Set(" + state.GetType().Name + ")" );
			PTrace.D2( PTraceConfig.DefaultTraceModule, "SetPvrState(" + state.GetType().Name + ")" );

			// Volume and mute are saved before the switch and reapplied after it, on success and
			// on failure alike.
			PvrAudioState audioState = new PvrAudioState();

			audioState.Save( _pvrHook );

			previousState = new PvrStateBuffer();
			// A fresh buffer replaces any earlier one; if the device has no compressor, the buffer
			// stays empty and a later Restore only clears the device.
			previousState.Save( _pvrHook );

			try
			{
				state.Set( _pvrHook );
				// Only set once state.Set has succeeded, so a failed switch leaves no current
				// state.
				currentState = state;

				audioState.Restore( _pvrHook );

				PTrace.D2( PTraceConfig.DefaultTraceModule, "PvrManager:Set_done=" + ( currentState != null ) );

				_pvrHook.PvrComponent.Group.Send( new ComponentMessages.StateChangeNotification( _pvrHook.PvrComponent ) );
			}
			catch ( Exception e )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "PVR SetState failed - doing Restore" );
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Error: " + e.Message );

				// restore the previous pvr state
				previousState.Restore( _pvrHook );

				audioState.Restore( _pvrHook );

				currentState = null;

				_pvrHook.PvrComponent.Group.Send( new ComponentMessages.StateChangeNotification( _pvrHook.PvrComponent ) );
				throw e;
			}
		}

		public bool HasPreviousState()
		{
			if ( previousState != null && !previousState.EmptyState )
				return true;

			return false;
		}
	}
}
