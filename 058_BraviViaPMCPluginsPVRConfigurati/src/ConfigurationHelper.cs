/*
 * Pairs PVR components by source index: an odd index n marks the partner of the component at index
 * n-1, which is found by rewriting the index in the full name. From that pairing it derives a
 * shared device name, a master lookup, proxy channel finders for slaves, and proxy replacement of
 * settings properties. Lookup failures fall back to treating a component as its own master.
 */
namespace BraviVia.PMC.Plugins.PVR.Configuration.PCTVx010iX
{
	using System;
	using System.Collections;
	using BraviVia.QUASL;
	using BraviVia.PMC.Base;
	using Interop.TaldeVel;
	using BraviVia.PMC.Plugins.PVR;
	using PTraceConfig = BraviVia.PMC.Plugins.PVR.PTraceConfig;
	using BraviVia.PMC.Base.MediaItems;

	public class ConfigurationHelper
	{
		private class PropertyReplacement
		{
			private IPvrProperty _dest;
			private IPvrProperty _src;
			public PropertyReplacement( IPvrProperty dest, IPvrProperty src )
			{
				_dest = dest;
				_src = src;
			}
			public IPvrProperty Destination { get { return _dest; } }
			public IPvrProperty Source { get { return _src; } }
		}

		public static IChannelFinder CreateChannelFinder( PvrComponent pvrComponent, int antennaIndex )
		{
			try
			{
				PvrComponent master = ConfigurationHelper.GetMasterComponent( pvrComponent );
				if( master != pvrComponent )
				{
					// A slave gets a single proxy finder, for antenna 0; higher antenna indexes
					// return null, as the trace text notes a proxy already exists.
					if( antennaIndex > 0 )
					{
						PTrace.D2( PTraceConfig.DefaultTraceModule, "found -> but ignore because we already have a proxy" );
						return null;
					}
					PTrace.D2( PTraceConfig.DefaultTraceModule, "found -> create proxy" );
					return new ChannelFinderProxy( pvrComponent, master );
				}
			}
			catch( Exception Ex )
			{
				// Errors are logged, and control falls through to a plain channel finder for this
				// component.
				PTrace.DERR( PTraceConfig.DefaultTraceModule, Ex );
			}
			PTrace.D2( PTraceConfig.DefaultTraceModule, "not found -> create default channel finder" );
			return new ChannelFinder( pvrComponent, antennaIndex );
		}

		public static string GetDeviceName( PvrComponent pvrComponent )
		{
			int _index;
			string _name;
			try
			{
				_index = pvrComponent.SourceIndex;
				// Example: SourceIndex 3 with SourceName "Card.3" gives "Card.2", so both partners
				// report the same name; even indexes return the name unchanged.
				if( ( _index & 0x01 ) != 0 )
				{
					_name = pvrComponent.SourceName.Replace( "." + _index.ToString(), "." + ( _index - 1 ).ToString() );
				}
				else
					return pvrComponent.SourceName;
			}
			catch
			{
				return pvrComponent.SourceName;
			}
			return _name;
		}
		
		public static PvrComponent GetMasterComponent( PvrComponent pvrComponent )
		{
			int _index;
			string _name;
			PvrComponent _master;
			try
			{
				_index = pvrComponent.SourceIndex;
				PTrace.D2( PTraceConfig.DefaultTraceModule, "Indef of " + pvrComponent.FullName + " is " + _index );
				if( ( _index & 0x01 ) != 0 )
				{
					// The colon anchors the index within the full name, so index 1 turns ".1:"
					// into ".0:"; String.Replace rewrites every occurrence.
					_name = pvrComponent.FullName.Replace( "." + _index.ToString() + ":", "." + ( _index - 1 ).ToString() + ":" );
					PTrace.D2( PTraceConfig.DefaultTraceModule, "check for component " + _name );
					_master = PvrComponent.GetPvrComponent( _name );
					if( _master != null )
						return _master ;
				}
			}
			catch
			{
			}
			// Reached for even indexes, missing partners and exceptions, so callers compare the
			// result with the input to detect a slave.
			return pvrComponent;
		}

		public static void InitializeConfigurationProxy( PvrComponent dest, PvrComponent src )
		{
			// All four setting groups are handled alike; a group that is not a PropertyList on
			// either side becomes null and is skipped by the overload.
			InitializeConfigurationProxy( dest, dest.Configuration.ScanSettings as PropertyList, src.Configuration.ScanSettings as PropertyList );
			InitializeConfigurationProxy( dest, dest.Configuration.PlayerSettings as PropertyList, src.Configuration.PlayerSettings as PropertyList );
			InitializeConfigurationProxy( dest, dest.Configuration.RecorderSettings as PropertyList, src.Configuration.RecorderSettings as PropertyList );
			InitializeConfigurationProxy( dest, dest.Configuration.DeviceSettings as PropertyList, src.Configuration.DeviceSettings as PropertyList );
		}

		public static void InitializeConfigurationProxy( PvrComponent pvrComponent, PropertyList dest, PropertyList src )
		{
			if( dest == null || src == null )
				return ;
			// Replacements are gathered first and applied in a second loop, so dest is not changed
			// while it is being enumerated.
			ArrayList _replacements = new ArrayList();
			foreach( IProperty prop in dest )
			{
				if( prop is IPvrProperty )
				{
					// A property is proxied only when the master has exactly one full-name match
					// that is an IPvrProperty allowing proxies; otherwise it is logged with the
					// match count, or "-" when no list came back.
					PropertyList _matches = src.CreateList( prop.Name, PropertyList.CreateListMatchMode.FullMatch );
					if( _matches != null &&
						_matches.Count == 1 &&
						_matches[0] is IPvrProperty &&
						(_matches[0] as IPvrProperty).AllowProxyProperty )
					{
						_replacements.Add( new PropertyReplacement( prop as IPvrProperty, _matches[0] as IPvrProperty ) );
					}
					else
						PTrace.D2( PTraceConfig.DefaultTraceModule, "reject property " + prop.Name + "(" + pvrComponent.FullName + ") " + 
							( _matches != null ? _matches.Count.ToString() : "-" ) );
				}
			}
			foreach( PropertyReplacement repl in _replacements )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "replace property " + repl.Destination.Name + "(" + pvrComponent.FullName + ") with a proxy" );
				IProperty _newProperty = new PvrPropertyProxy( pvrComponent, repl.Source );
				dest.Remove( repl.Destination );
				dest.Add( _newProperty );
			}
		}
	}
}
