/*
 * Configures analog capture for sources named "PCTV 310e". It claims full support for that
 * device's analog input and adds a teletext renderer when the component's setting asks for one. It
 * reports teletext support and accepts only the MPEG-2 transport EPG mode.
 */
using System;

using BraviVia.PMC.Plugins.PVR;

namespace BraviVia.PMC.Plugins.PVR.Configuration.Generic
{
	public class ConfigurationAnalog310e : DefaultAnalog, IPvrConfiguration
	{
		#region IPvrConfiguration Members

		///////////////////////////////////////////////////////////////////////
		// BraviVia.PMC.Plugins.PVR.IPvrConfiguration.CanAccept()
		public PvrConfigurationAcceptType CanAccept(string sourceName, string tunerName)
		{
            tunerName = tunerName.ToLower();

            // Only the analog input of a source whose name contains the exact, case-sensitive text
            // "PCTV 310e" gets FullSupport, so it can rank above the generic analog set-up's
            // GenericSupport.
            if ((sourceName.IndexOf("PCTV 310e") >= 0) && tunerName.ToLower().StartsWith("analogtv"))
				return PvrConfigurationAcceptType.FullSupport;
			else
				return PvrConfigurationAcceptType.NotSupported;
		}
		#endregion

		#region ConfigurationBase Members

		/// <summary>
		/// Any exception while reading or parsing "TV.Teletext.EnableRenderer" for this component
		/// leaves enable false. If AddRenderer reports success, the inherited renderer set-up is
		/// skipped; otherwise it runs as a fallback.
		/// </summary>
		protected override void AddAVRenderer(BraviVia.PMC.Plugins.PVR.PvrHook pvrHook)
		{
			bool enable = false;
			try
			{
				enable = bool.Parse( SettingsHelper.GetValue("TV.Teletext.EnableRenderer", pvrHook.PvrComponent.FullName).ToString() );
			}
			catch{}
			if(enable && this.AddRenderer(pvrHook, "TeletextRenderer", true))
				return;

			base.AddAVRenderer(pvrHook);
		}
		#endregion

		public override bool CanSupportTeletext
		{
			get
			{
				return true;
			}
		}
		#region CommonConfiguration Members

		/// <summary>
		/// Every mode other than EPG_MODE_MPEG2_TRANSPORT returns false.
		/// </summary>
		public override bool CanAcceptEPGMode(BraviVia.PMC.Base.EPG.EPGDecoderMode mode)
		{
			if(mode == BraviVia.PMC.Base.EPG.EPGDecoderMode.EPG_MODE_MPEG2_TRANSPORT)
			{
				bool supported = false;
				try
				{
					supported = true;
				}
				catch{}
				if(supported)
					return true;
			}

			return false;
		}

		#endregion
	}
}
