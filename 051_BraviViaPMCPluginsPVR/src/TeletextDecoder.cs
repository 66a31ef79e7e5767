using System.ComponentModel;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Teletext decoder.
	/// </summary>
	public class TeletextDecoder : System.ComponentModel.Component, ITeletextDecoder
	{
		#region Member Variables

		private PvrComponent _pvrComponent;
		private Teletext.Teletext _teletextHook = null;
		private PvrHook _pvrHook = null;

		#endregion

		/// <summary>
		/// Construct the Teletext decoder.
		/// </summary>
		/// <param name="pvrComponent">The pvr recorder.</param>
		public TeletextDecoder(PvrComponent pvrComponent)
		{
			_pvrComponent = pvrComponent;
		}

		/// <summary>
		/// Get the PVR recorder.
		/// </summary>
		public PvrComponent PvrComponent
		{
			get{return _pvrComponent;}
		}

		/// <summary>
		/// Get the linked components.
		/// </summary>
		public IContainer LinkedComponents
		{
			// The owning PvrComponent serves as the container of linked components.
			get{return this.PvrComponent;}
		}

		/// <summary>
		/// Dispose of resources.
		/// </summary>
		/// <param name="disposing">True if disposing.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			_pvrComponent = null;
			// _teletextHook is not cleared here, so it keeps the Pvr it was built with.
			_pvrHook = null;
		}

		/// <summary>
		/// Disconnect.
		/// </summary>
		public void Disconnect()
		{
			// Only the hook is dropped. A later call builds a new one through PvrHook, but the
			// cached Teletext object remains.
			_pvrHook = null;
		}

		/// <summary>
		/// Get the page for the channel, pageNumber, and subpage number.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="pageNumber">The page number.</param>
		/// <param name="subpageNumber">The subpage number.</param>
		/// <returns>The Teletext page.</returns>
		public object GetPage(Channel channel, int pageNumber, int subpageNumber)
		{
			Teletext.Teletext decoder = TeletextHook;
			if(decoder == null)
				return null;

			// The hook is read through the PvrHook property, so it is built again when
			// Disconnect has dropped it while _teletextHook is still cached.
			decoder.Pvr = this.PvrHook.Pvr;
			decoder.Channel = PvrChannelManager.Instance.GetChannel( _pvrComponent, channel );
			// Pvr, channel and level are set again on every call, because the single cached
			// decoder is shared by all channels.
			decoder.Level = Level;

			return decoder.GetPage(pageNumber, subpageNumber);
		}
		/// <summary>
		/// Get the header for the channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <returns>The Teletext header.</returns>
		public object GetHeader(Channel channel)
		{
			Teletext.Teletext decoder = TeletextHook;
			if(decoder == null)
				return null;

			decoder.Pvr = this.PvrHook.Pvr;
			decoder.Channel = PvrChannelManager.Instance.GetChannel( _pvrComponent, channel );
			decoder.Level = Level;

			return decoder.GetHeader();
		}
		/// <summary>
		/// Get the table of contents for a channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <returns>The Teletext table of contents.</returns>
		public object GetTableOfContent(Channel channel)
		{
			Teletext.Teletext decoder = TeletextHook;
			if(decoder == null)
				return null;

			decoder.Pvr = this.PvrHook.Pvr;
			decoder.Channel = PvrChannelManager.Instance.GetChannel( _pvrComponent, channel );
			decoder.Level = Level;

			return decoder.GetTableOfContent();
		}
		/// <summary>
		/// Get the subpage count for the channel and page.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="pageNumber">The page number to test.</param>
		/// <returns>The subpage count.</returns>
		public int GetSubPageCount(Channel channel, int pageNumber)
		{
			Teletext.Teletext decoder = TeletextHook;
			if(decoder == null)
				return 0;

			decoder.Pvr = this.PvrHook.Pvr;
			decoder.Channel = PvrChannelManager.Instance.GetChannel( _pvrComponent, channel );
			decoder.Level = Level;

			return decoder.GetSubPageCount(pageNumber);
		}

		/// <summary>
		/// Get the last received sub page.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="pageNumber">The page number.</param>
		/// <returns>The last received sub page.</returns>
		public int GetLastReceivedSubPage(Channel channel, int pageNumber)
		{
			Teletext.Teletext decoder = TeletextHook;
			if(decoder == null)
				return 0;

			decoder.Pvr = this.PvrHook.Pvr;
			decoder.Channel = PvrChannelManager.Instance.GetChannel( _pvrComponent, channel );
			decoder.Level = Level;

			return decoder.GetLastReceivedSubPage(pageNumber);
		}

		/// <summary>
		/// Set the preferred code page.
		/// </summary>
		/// <param name="aLanguageCode">The language code for preferred code page.</param>
		public void SetPreferredCodePage( int aLanguageCode )
		{
			Teletext.Teletext decoder = TeletextHook;
			if(decoder == null)
				return;

			// Unlike the page calls, Pvr and channel are not refreshed before setting the code
			// page.
			decoder.SetPreferredCodePage(aLanguageCode);
		}

		private Teletext.TeletextParser.Level Level
		{
			get
			{
				// Any failure reading the setting, or a value other than "1", "1.5", "2.5" or
				// "3.5", gives Level25.
				try
				{
					string value = PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("Teletext.Level");
					if(value == "1")
						return Teletext.TeletextParser.Level.Level1;
					else if(value == "1.5")
						return Teletext.TeletextParser.Level.Level15;
					else if(value == "2.5")
						return Teletext.TeletextParser.Level.Level25;
					else if(value == "3.5")
						return Teletext.TeletextParser.Level.Level35;
				}
				catch
				{
				}

				return Teletext.TeletextParser.Level.Level25;
			}
		}

		private Teletext.Teletext TeletextHook
		{
			get
			{
				if( _teletextHook == null)
				{
					// The first access also creates the PvrHook, and the decoder is bound to that
					// hook's Pvr.
					_teletextHook = new Teletext.Teletext(this.PvrHook.Pvr);
				}

				return _teletextHook;
			}
		}

		private PvrHook PvrHook
		{
			get 
			{ 
				if(_pvrHook == null)
				{
					_pvrHook = this.PvrComponent.CreateHook();
				}

				return _pvrHook;
			}
		}
	}
}
