/*
 * A channel finder that does no scanning of its own. Start rebuilds the target PVR component's
 * descriptor list by wrapping each descriptor of the source component in a
 * PvrChannelDescriptorProxy. It raises ChannelFound for each wrapped descriptor that passes the
 * scrambled filter, then raises ChannelFindingDone. Event add and remove accessors are
 * synchronized on the instance, and handler exceptions are swallowed so a failing subscriber does
 * not stop the copy. Stop, Cleanup and UpdateChannel do nothing.
 */
using System;
using System.ComponentModel;
using System.Collections;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	public class ChannelFinderProxy : Component, IChannelFinder, IComponentControl, IComponentProxy
	{
		PvrComponent _pvrComponent;
		PvrComponent _pvrComponentSource;

		public ChannelFinderProxy( PvrComponent pvrComponent, PvrComponent pvrComponentSource)
		{
			// Only the target component is checked; the source is stored as given.
			if ( pvrComponent == null )
				throw( new Exception( "invalid argument"));
			
			_pvrComponent = pvrComponent;
			_pvrComponentSource = pvrComponentSource;
		}
		
		/// tvcomponent for conversions
		public PvrComponent PvrComponent
		{
			get { return _pvrComponent; }
		}
		#region IPMCComponent Member
		public string Name
		{
			get { return _pvrComponent.FullName + "(Proxy for " + _pvrComponentSource.FullName + ")"; }
		}
		#endregion
		#region IComponentControl members
		[ BrowsableAttribute( true ) ]
		public bool Enabled
		{
			// Always reports enabled, and the setter ignores any assignment.
			get { return true; }
			set { }
		}
		public bool AllowUserConfiguration
		{
			get { return false; }
		}
		#endregion
		#region IChannelFinder Member
		public void Start( ChannelFinderScanMode scanMode )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "Start scan with scan mode " + scanMode );
			bool ignoreScrambled = false;
			// Copying happens only when at least one ChannelFound handler is attached. With none,
			// the target's descriptor list is left as it was and only the done event fires.
			if ( _channelFinding != null )
			{
				try
				{
					// If this lookup or the cast throws, the exception is swallowed and
					// ignoreScrambled stays false, so no channels are filtered.
					ignoreScrambled = (bool)PropertyHelper.GetValue( _pvrComponentSource.Configuration.ScanSettings, "IgnoreScrambled" );
				}
				catch
				{
				}
				
				// Clearing first keeps repeated Start calls from piling up duplicate entries.
				_pvrComponent.ChannelDescriptors.Clear();
				PvrChannelDescriptorProxy descriptor;
				foreach( PvrChannelDescriptor sourceDescriptor in _pvrComponentSource.ChannelDescriptors )
				{
					descriptor = new PvrChannelDescriptorProxy( _pvrComponent, sourceDescriptor );
					// Every descriptor is added, scrambled or not; the filter only suppresses the
					// event. For example, with IgnoreScrambled true and 10 source descriptors of
					// which 3 are scrambled, the list holds 10 but ChannelFound fires 7 times.
					_pvrComponent.ChannelDescriptors.Add( descriptor );

					if ( ignoreScrambled == false || descriptor.Scrambled == false )
					{
						try
						{
							// If a handler throws, the remaining handlers in the delegate list are
							// skipped for this descriptor, but the loop goes on with the next one.
							_channelFinding( this, new ChannelFinderEventArgs( descriptor ));
						}
						catch
						{}
					}
				}
			}

			PTrace.D2( PTraceConfig.DefaultTraceModule, "copied " + _pvrComponent.ChannelDescriptors.Count + " channel descriptors" );
			// Raised even when nothing was copied, so listeners always learn that Start finished.
			this.RaiseChannelFindingDone();
		}
		public void Stop()
		{;}

		public void Cleanup()
		{;}
		public void UpdateChannel( Channel channel )
		{;}
		public ArrayList ChannelDescriptors
		{
			// Returns the target component's live list, the same one Start clears and refills.
			get { return _pvrComponent.ChannelDescriptors; }
		}

		private EventHandler _channelFindingInterrupted;
		
		public event System.EventHandler ChannelFindingInterrupted
		{
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			add
			{
				_channelFindingInterrupted += value;
			}
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			remove
			{
				_channelFindingInterrupted -= value;
			}
		}
		
		private ChannelFindingTickEventHandler _channelFindingTick;
		
		public event ChannelFindingTickEventHandler ChannelFindingTick
		{
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			add
			{
				_channelFindingTick += value;
			}
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			remove
			{
				_channelFindingTick -= value;
			}
		}
		private EventHandler _channelFindingDone;

		public event System.EventHandler ChannelFindingDone
		{
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			add
			{
				_channelFindingDone += value;
			}
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized ) ]
			remove
			{
				_channelFindingDone -= value;
			}
		}
		void RaiseChannelFindingDone()
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "RaiseChannelFindingDone" );

			if ( _channelFindingDone != null )
			{
				try
				{
					_channelFindingDone( this, EventArgs.Empty );
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Backs ChannelFound; Start tests it to decide whether to copy at all.
		/// </summary>
		private ChannelFinderEventHandler _channelFinding;
		
		public event ChannelFinderEventHandler ChannelFound
		{
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add
			{
				_channelFinding += value;
			}
			[ System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove
			{
				_channelFinding -= value;
			}
		}
		#endregion
		#region IComponentProxy Member
		public void Deactivate()
		{
			_pvrComponent.Deactivate();
			// Also deactivates the shared channel manager instance, which Activate does not
			// reactivate.
			PvrChannelManager.DeactivateInstance();
		}

		public void Activate()
		{
			_pvrComponent.Activate();
		}

		public System.ComponentModel.IComponent ProxiedComponent
		{
			// Exposes the source's own channel finder rather than this proxy; yields null if that
			// object is not an IComponent.
			get { return _pvrComponentSource.ChannelFinder as IComponent; }
		}
		#endregion
	}
}
