/*
 * Finds channels from URL descriptors already stored in the database, with user settings kept in
 * the registry. A scan clears the found list and queries all stored URL descriptors. It can try a
 * web request to each one, and it adds each descriptor that passes and raises ChannelFound.
 * Descriptors that fail can be deleted together in one transaction. ChannelFindingDone is raised
 * after every Start, whatever the mode.
 */
using System;
using Microsoft.Win32;
using BraviVia.OOF;
using BraviVia.PMC.Base.Processes;
using System.ComponentModel;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.Player
{
	/// <summary>
	/// Two flags stored as True/False strings in the per-user registry key; values that are missing
	/// or fail to parse keep the Reset defaults.
	/// </summary>
	public class URLChannelFinderSettings
	{
		// member data for properties
		private	bool					_autoRemove= true;
		private bool					_verify= true;

		// initialization
		public URLChannelFinderSettings()
		{
			// Restore begins with Reset, so the defaults are auto-remove on and verification off,
			// not the field initializers.
			Restore();
		}

		[Browsable(true)]
		public bool AutoRemoveInvalidChannels 
		{
			get{return _autoRemove;}
			set{ _autoRemove = value; }
		}

		[Browsable(true)]
		public bool VerifyConnection
		{
			get{return _verify;}
			set{_verify = value;}
		}

		
		// persistence methods
		
		// apply/reset/restore
		public void Apply()
		{
			// Opens the key writable; if the key does not exist, nothing is saved.
			RegistryKey key= Registry.CurrentUser.OpenSubKey(@"Elreno Systems\MediaCenter", true);
			if(key != null)
			{
				key.SetValue("URLChannelFinder.AutoRemove", _autoRemove.ToString());
				key.SetValue("URLChannelFinder.VerifyConnection", _verify.ToString());

				key.Close();
			}
		}
		
		public void Restore()
		{
			Reset();
			
			try
			{
				RegistryKey key= Registry.CurrentUser.OpenSubKey(@"Elreno Systems\MediaCenter");
				if(key != null)
				{
					Object result= key.GetValue("URLChannelFinder.AutoRemove");
					if(result != null)
					{
						try{ _autoRemove = bool.Parse(result.ToString()); }
						catch {}
					}
					
					result= key.GetValue("URLChannelFinder.VerifyConnection");
					if(result != null)
					{
						try{ _verify= bool.Parse(result.ToString()); }
						catch {}
					}

					key.Close();
				}
			}
			catch
			{}
		}
		
		public void Reset()
		{
			_autoRemove = true;
			_verify			= false;
		}	
	}
	
	public class URLChannelFinder: 
		System.ComponentModel.Component, 
		IChannelFinder
	{
		private System.Collections.ArrayList _channelDescriptors;
		private URLChannelFinderSettings _settings;
		private IProgress _progress;

		public URLChannelFinder() 
		{
			_channelDescriptors= new System.Collections.ArrayList();
		}

		[Category("Channel Scan"), Browsable(false)]
		public object Settings
		{
			get
			{
				// Loaded from the registry on first access; until then _settings stays null.
				if (_settings == null) 
				{
					_settings= new URLChannelFinderSettings();
					_settings.Restore();
				}
				return _settings; 
			}
		}

		public bool AllowUserConfiguration
		{
			get { return true; }
		}

		public IProgress Progress
		{
			get{return _progress;}
			set{_progress= value;}
		}
		
		public event ChannelFinderEventHandler ChannelFound;
		public event EventHandler ChannelFindingDone;
		public event EventHandler ChannelFindingInterrupted;
		public event ChannelFindingTickEventHandler ChannelFindingTick;
		
		public string Name
		{get{return @"URLChannelFinder";}}
		
		// Enabled
		
		private bool _enabled = true;
		
		public bool Enabled
		{
			get{return _enabled;}
			set{_enabled= value;}
		}
		
		public System.Collections.ArrayList ChannelDescriptors
		{
			get{return _channelDescriptors;}
		}
		
		/// <summary>
		/// Modes other than Full and Smart scan nothing but still clear the list and raise
		/// ChannelFindingDone.
		/// </summary>
		public void Start(ChannelFinderScanMode scanMode)
		{
			_channelDescriptors.Clear();
						
			switch(scanMode)
			{
				case ChannelFinderScanMode.Full:
					DoFullScan();
					break;
				
				case ChannelFinderScanMode.Smart:
					DoSmartScan();
					break;
			}
			
			if (ChannelFindingDone != null)
			{
				try{ChannelFindingDone(this, EventArgs.Empty);}
				catch {}
			}
		}
		
		public void Stop()
		{}
		
		public void Cleanup()
		{}
		
		public void UpdateChannel(Channel c)
		{
		}
		
		private void AddChannelDescriptor(IChannelDescriptor channelDescriptor)
		{
			_channelDescriptors.Add(channelDescriptor);

			if (this.ChannelFound != null)
			{
				try
				{
					ChannelFinderEventArgs args= new ChannelFinderEventArgs(channelDescriptor);
					ChannelFound(this, args);
				}
				catch{}
			}		
		}
		
		private void DoSmartScan()
		{
			// A smart scan lists the stored descriptors again without contacting them.
			UpdateExitingChannels(false);
		}
		
		private void DoFullScan()
		{			
			// A full scan contacts each URL only when VerifyConnection is set; this access also
			// creates the settings object that the catch below reads.
			UpdateExitingChannels((Settings as URLChannelFinderSettings).VerifyConnection);
		}
		
		private void UpdateExitingChannels(bool checkChannel)
		{			
			IQuery query= new Query( typeof(URLChannelDescriptor) );
			IQueryResult result= query.Execute();			
			if( result != null && result.Count > 0 )
			{
				TransactionContext ta= new TransactionContext();
				foreach( URLChannelDescriptor cd in result )
				{
					try
					{
						// A failure in the connection check skips AddChannelDescriptor, so an
						// unreachable channel is neither listed nor reported.
						if(checkChannel == true)
						{
							if(Progress is DefaultProgress)
							{
								(Progress as DefaultProgress).LargeDescription=
									"ChannelFinder.connecting@" + cd.Name;
							}

							Update(cd);								
						}
						AddChannelDescriptor(cd);
					}
					catch
					{
						// Deletions are gathered in one transaction and committed after the loop,
						// so all removals take effect together.
						if(_settings.AutoRemoveInvalidChannels == true)
						{
							cd.Delete();
							ta.Add(cd);
						}
					}

				}
				ta.Commit();
			}
		}
		
		/// <summary>
		/// Getting any response counts as reachable, and the response is closed at once; request
		/// errors surface as exceptions that the caller handles.
		/// </summary>
		private void Update(URLChannelDescriptor cd)
		{
			System.Net.WebRequest request= System.Net.WebRequest.Create(cd.URL);
			System.Net.WebResponse response= request.GetResponse();
			response.Close();
		}
	}
}
