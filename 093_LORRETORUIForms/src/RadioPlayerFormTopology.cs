/*
 * Radio form of the channel player topology. Its factory overrides supply the radio controller,
 * the RadioOsdContainer, the radio channel picker, and audioChannel as both the media type and the
 * recording-task folder type. When the base class finds no players, it shows a localized warning.
 * Play, mute, next and previous in the context menu are enabled only if the radio controller has
 * channels. On Uninitialize it closes the shared picker if this topology opened it.
 */
using System;
using System.Text;
using System.Windows.Forms;

using BraviVia.Translation;

using LORRETOR.Typedefs;
using BraviVia.PMC.Base;

using LORRETOR.Logging;

using LORRETOR.Controller;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.UI.Controls;
using LORRETOR.UI.Docking;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
    public class RadioPlayerFormTopology : ChannelPlayerFormTopology
    {
		public RadioPlayerFormTopology (BaseForm aBaseForm, Type aPlayerPaletteType)
			: base (aBaseForm, aPlayerPaletteType)
		{
		}
		
		public RadioPlayerFormTopology (BaseForm aBaseForm)
			: this (aBaseForm, null)
		{
		}

		public override void Uninitialize ()
		{
			// The picker is shared and keeps the tag passed as the fourth argument to PickItem,
			// which BrowseForChannel sets to this. The check makes sure only a picker opened by
			// this topology is closed, leaving one opened by another topology alone.
			if (RadioChannelBrowser2ftUI.CurrentTag == this)
				RadioChannelBrowser2ftUI.ClosePicker();
			
			base.Uninitialize ();
		}
		
		public override bool CheckForAvailablePlayers ()
		{
			// The dialog appears only when the check fails. The base result is returned unchanged
			// either way.
			bool playersAvailable = base.CheckForAvailablePlayers();
			
			if (playersAvailable == false) {
				string message = LanguageManager.GetInstance().GetString ("NO_RADIO_PLAYER_AVAILABLE");
				SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), message, MessageBoxIconType.Exclamation);
			}

			return playersAvailable;
		}

		protected override void InitializeContextMenu ()
		{
			base.InitializeContextMenu ();
			
			bool haveChannelItems = RadioController.HaveChannels();
			ContextMenu.EnablePlayPause = haveChannelItems;
			ContextMenu.EnableMute = haveChannelItems;
			ContextMenu.EnableNext = haveChannelItems;
			ContextMenu.EnablePrevious = haveChannelItems;
		}

		protected override void RadioUpperPaletteButtonClicked ()
		{
			// Outside ten-foot form mode, the click is ignored.
			if (IsTenFtFormMode ())
				base.RadioUpperPaletteButtonClicked ();
		}
		
		protected override ChannelPlayerController CreateChannelPlayerController ()
		{
			return LORRETOR.Controller.ControllerManager.GetInstance().CreateRadioController();
		}

		protected override ChannelPlayerOsdContainer CreateOsdContainer ()
		{
			return new RadioOsdContainer();
		}

		protected override void BrowseForChannel (IChannelItem aCurrentChannelItem, GetBrowseResultHandler aHandler)
		{
			RadioChannelBrowser2ftUI.PickItem (aCurrentChannelItem, aHandler, true, this, false);
		}
		
		protected override void ChannelSwitched (string aNewChannelName, bool realSwitch)
		{
			(this.OsdContainer as RadioOsdContainer).UpdateRadioSource("Internet");
			

			base.ChannelSwitched (aNewChannelName, realSwitch);
		}
		
		protected override bool OnChannelChangedExternally (string aNewChannelName)
		{
			// The base result is discarded, so an external change is always reported as handled.
			base.OnChannelChangedExternally (aNewChannelName);

			return true;
		}

		protected override PMCRecordingTaskFolder GetRecordingTasksFolder ()
		{
			return new PMCRecordingTaskFolder(ChannelMediaType.audioChannel);
		}

		protected override ChannelMediaType GetChannelMediaType ()
		{
			return ChannelMediaType.audioChannel;
		}
    }
}
