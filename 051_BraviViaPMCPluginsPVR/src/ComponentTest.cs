/*
 * Runs a registration health check over the plugin manager. Each type in a fixed list must have at
 * least one registered component, otherwise an error result names the first missing type. If those
 * pass but no PvrComponent is registered, a warning is returned. A mismatch between two
 * IGetSetParamDisp interface types is only traced and leaves the success result unchanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using BraviVia.PMC.Base;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class ComponentTest : Component, IComponentTest
	{
		/// <summary>
		/// Order matters: the check stops at the first type found missing, and that type is the one
		/// reported.
		/// </summary>
		private Type[] _registeredTypeCheckup = new Type[] { 	typeof( AnalogTVPvrChannelDescriptorObjectID ), 
																typeof( FMRadioPvrChannelDescriptorObjectID ), 
																typeof( DVBTPvrChannelDescriptorObjectID ), 
																typeof( DVBSPvrChannelDescriptorObjectID ), 
																typeof( PvrChannelDescriptorPersistenceManager ) };

		public ComponentTest()
		{}

		#region IComponentTest Members

		public ComponentTestResult VerifyComponent()
		{
			ArrayList componentList;
			
			foreach( Type type in _registeredTypeCheckup )
			{
				componentList = PluginManager.Instance.FindComponents( type );
				// A null list and an empty list both count as not registered.
				if ( componentList == null || componentList.Count == 0 )
				{
					PTrace.D2( PTraceConfig.DefaultTraceModule, "required type not registered: " + type.FullName );
					return( new ComponentTestResult( this, ComponentTestResultType.error, "required type " + type.FullName + " not registered" ) );
				}
			}

			PTrace.D2( PTraceConfig.DefaultTraceModule, "run component test" );
			componentList = PluginManager.Instance.FindComponents( typeof( PvrComponent ) );
			if ( componentList == null || componentList.Count == 0 )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "no pvr components found" );
				return( new ComponentTestResult( this, ComponentTestResultType.warning, "no PVR components registered" ) );
			}
			// Compares interface types from two namespaces; when they differ, only a trace line is
			// written.
			if ( typeof( Interop.TaldeVel.IGetSetParamDisp ) !=  typeof( CODEC.VRBox.IGetSetParamDisp ) )
			{
				PTrace.D2( PTraceConfig.DefaultTraceModule, "assembly conflict cause IGetSetParamDisp interfaces are not identic" );
			}

			return( new ComponentTestResult( this ) );
		}

		#endregion
	}
}
