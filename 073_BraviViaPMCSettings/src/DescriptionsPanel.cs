/*
 * Builds the settings descriptions page: the designer layout is created first, then the shared
 * language manager supplies control text and each of the eight group-box captions, looked up by
 * the panel's field name plus ".GroupBoxCaption".
 */
using System.ComponentModel;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;

namespace BraviVia.PMC.Settings
{
	public partial class DescriptionsPanel : SettingsPanel
	{
		/// <summary>
		/// InitializeComponent must run before the lookups, or its English captions would overwrite
		/// the translated ones.
		/// </summary>
		public DescriptionsPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			LanguageManager lm = Global.LM;
			lm.SetControlText(this);

			// For example, the Channels panel uses the key
			// "panelDescriptionsChannels.GroupBoxCaption".
			panelDescriptionsChannels.GroupBoxCaption = lm.GetString("panelDescriptionsChannels.GroupBoxCaption");
			panelDescriptionsDisplay.GroupBoxCaption = lm.GetString("panelDescriptionsDisplay.GroupBoxCaption");
			panelDescriptionsVideo.GroupBoxCaption = lm.GetString("panelDescriptionsVideo.GroupBoxCaption");
			panelDescriptionsAudio.GroupBoxCaption = lm.GetString("panelDescriptionsAudio.GroupBoxCaption");
			panelDescriptionsCapture.GroupBoxCaption = lm.GetString("panelDescriptionsCapture.GroupBoxCaption");
			panelDescriptionsTimeshifting.GroupBoxCaption = lm.GetString("panelDescriptionsTimeshifting.GroupBoxCaption");
			panelDescriptionsPlayback.GroupBoxCaption = lm.GetString("panelDescriptionsPlayback.GroupBoxCaption");
			panelDescriptionsGeneral.GroupBoxCaption = lm.GetString("panelDescriptionsGeneral.GroupBoxCaption");
		}
	}
}
