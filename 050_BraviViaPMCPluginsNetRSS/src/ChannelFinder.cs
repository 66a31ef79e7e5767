/*
 * Gathers RSS channel descriptors for a channel scan and reports each one to listeners as it is
 * added. Start clears the shared list, runs a smart or full scan on the calling thread, then
 * raises ChannelFindingDone. Both scans first load every stored RSSChannelDescriptor; a full scan
 * also refetches each one and then adds the feeds listed in a comma-separated setting, or two
 * built-in addresses, skipping URLs already listed. Every descriptor passes through
 * AddChannelDescriptor, which appends it and raises ChannelFound. Settings and listener exceptions
 * are swallowed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using BraviVia.PMC.Base.MediaItems;

using BraviVia.OOF;

using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Plugins.Net.RSS
{
    /// <summary>
    /// Summary description for ChannelFinder.
    /// </summary>
    public class ChannelFinder : Component, IChannelFinder
	{
		#region Private Members

		/// <summary>
		/// Filled during a scan and handed out by reference through ChannelDescriptors, so a caller
		/// holding it sees it cleared by the next Start.
		/// </summary>
		private ArrayList _channelDescriptors;

		private ChannelFinderEventHandler m_ChannelFoundEvents = null;
		private EventHandler m_ChannelFindingDoneEvents = null;
		private EventHandler m_ChannelFindingInterruptedEvents = null;
		private ChannelFindingTickEventHandler m_ChannelFindingTickEvents = null;

		private bool _enabled = true;
		#endregion

		#region Public Members

		public ChannelFinder()
		{
			_channelDescriptors = new ArrayList();
			try
			{
				// The key uses the runtime type name, for example "ChannelFinder.Enabled". If
				// reading fails, the field keeps its initial true.
				_enabled = PmcSettingsManager.GetInstance().GetPropertyAsBool(GetType().Name + ".Enabled", true);
			}
			catch
			{
			}
		}
		#region IChannelFinder Members

		[CategoryAttribute("Channel Scan")]
		[Browsable(false)]
		public object Settings
		{
			get { return null; }
		}

		public bool AllowUserConfiguration
		{
			get { return true; }
		}

		public event ChannelFinderEventHandler ChannelFound
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ChannelFoundEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ChannelFoundEvents -= value; }
		}

		public event EventHandler ChannelFindingDone
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ChannelFindingDoneEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ChannelFindingDoneEvents -= value; }
		}

		public event EventHandler ChannelFindingInterrupted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ChannelFindingInterruptedEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ChannelFindingInterruptedEvents -= value; }
		}

		public event ChannelFindingTickEventHandler ChannelFindingTick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ChannelFindingTickEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ChannelFindingTickEvents -= value; }
		}

		public string Name
		{
			get { return "RSSChannelFinder"; }
		}

		public bool Enabled
		{
			get { return _enabled; }
			set 
			{ 
				try
				{
					// A failure to save is ignored, and the in-memory value still changes.
					PmcSettingsManager.GetInstance().SetPropertyAsBool(GetType().Name + ".Enabled", value);
				}
				catch
				{
				}
				_enabled = value; 
			}
		}

		public ArrayList ChannelDescriptors
		{
			get { return _channelDescriptors; }
		}

		public void Start(ChannelFinderScanMode scanMode)
		{
			// Any mode other than Full or Smart leaves the list empty but still raises
			// ChannelFindingDone.
			_channelDescriptors.Clear();
			switch (scanMode)
			{
				case ChannelFinderScanMode.Full:
					{
						DoFullScan();
						break;
					}

				case ChannelFinderScanMode.Smart:
					{
						DoSmartScan();
						break;
					}
			}
			// Notify the listeners.
			if (this.m_ChannelFindingDoneEvents != null)
			{
				try
				{
					this.m_ChannelFindingDoneEvents(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}

		public void Stop()
		{}

		public void Cleanup()
		{
		}

		public void UpdateChannel(Channel c)
		{
		}
		#endregion

		#endregion

		#region Private Members

		private void AddChannelDescriptor(IChannelDescriptor channelDescriptor)
		{
			// The descriptor is added before notifying, so handlers reading ChannelDescriptors
			// already see it. A handler that throws stops the later handlers in the chain.
			_channelDescriptors.Add(channelDescriptor);
			// Notify the listeners.
			if (m_ChannelFoundEvents != null)
			{
				try
				{
					ChannelFinderEventArgs args = new ChannelFinderEventArgs(channelDescriptor);
					m_ChannelFoundEvents(this, args);
				}
				catch
				{
				}
			}
		}

		private void DoSmartScan()
		{
			// Smart scan reloads stored descriptors without fetching their feeds.
			UpdateExitingChannels(false);
		}

		private void DoFullScan()
		{
			// Stored channels go in first so AddNewChannelDescriptor's URL check can skip them.
			UpdateExitingChannels(true);
			// The preset feeds are the setting <type name>.Feeds (comma separated) where one is stored.
			string feeds = null;
			try
			{
				feeds = PmcSettingsManager.GetInstance().GetProperty(GetType().Name + ".Feeds");
			}
			catch
			{
			}
			if (feeds == null)
			{
				feeds = "http://www.tagesschau.de/newsticker.rdf,http://www.heise.de/newsticker/heise.rdf";
			}
			// Split does not trim, so "a, b" yields " b", which no longer matches a stored URL
			// "b".
			foreach (string link in feeds.Split(','))
			{
				AddNewChannelDescriptor(link);
			}
		}

		#endregion

		#region Private Members

		private void UpdateExitingChannels(bool checkChannel)
		{
			IQuery query = new Query(typeof(RSSChannelDescriptor));
			IQueryResult qr = query.Execute();
			if (qr != null && qr.Count > 0)
			{
				foreach (RSSChannelDescriptor channel in qr)
				{
					// If Update throws, that channel alone is skipped and never added.
					try
					{
						if (checkChannel)
						{
							channel.Update();
						}
						AddChannelDescriptor(channel);
					}
					catch
					{
					}
				}
			}
		}

		private void AddNewChannelDescriptor(string link)
		{
			{
				// Exact, case-sensitive string match against every descriptor gathered so far in
				// this scan.
				foreach (RSSChannelDescriptor channel in _channelDescriptors)
				{
					if (channel.URL == link)
					{
						return;
					}
				}
			}
			try
			{
				RSSChannelDescriptor channelDescriptor = RSSChannelDescriptor.FromURL(link);
				AddChannelDescriptor(channelDescriptor);
				// The descriptor is already listed and announced before it is persisted, so if
				// Create or Commit throws it stays in the list.
				channelDescriptor.Create();
				channelDescriptor.Commit();
			}
			catch
			{
			}
		}
		#endregion
	}
}
