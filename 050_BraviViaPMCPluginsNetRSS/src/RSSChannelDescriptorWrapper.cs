/*
 * Ties RSSChannelDescriptor and its GUID-based id type to the registry wrapper base. Dispose does
 * nothing, and Site always reads null and ignores assignments.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BraviVia.OOF;

using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.Net.RSS
{
	/// <summary>
	/// Summary description for RSSChannelDescriptorWrapper.
	/// </summary>
	public class RSSChannelDescriptorWrapper : BraviVia.OOF.BaseWrapperWinReg, System.ComponentModel.IComponent, System.IDisposable
	{
		#region Private Members

		private EventHandler m_DisposedEvents;
		#endregion

		/// <summary>
		/// The key path is relative to Registry.Users, so data lands under the .DEFAULT profile,
		/// not the current user's.
		/// </summary>
		public RSSChannelDescriptorWrapper() : base(typeof(RSSChannelDescriptor), typeof(RSSChannelDescriptorObjectID), @".DEFAULT\Software\Elreno Systems\PMC2", Registry.Users)
		{}

		#region IComponent Members

		public event EventHandler Disposed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_DisposedEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_DisposedEvents -= value; }
		}

		public ISite Site
		{
			get { return null; }
			set {}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{}

		#endregion
	}
}
