/*
 * A channel browser used while scheduling a recording. It reuses the TV channel browser together
 * with its parent's skin, and it manages the stored action kept in TransitionHelper. Initialize
 * saves the current stored action. SetStoredAction overwrites the shared value directly, with no
 * local copy. CanClose writes the saved value back whenever the form is allowed to close.
 */
using System.Text;
using System.Windows.Forms;

using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.ChannelPlayer;

using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Elrivia.Controls;

using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms.TenFt
{
    public class ScheduleRecordingTvChannelBrowser10ftUI : TvChannelBrowser10ftUI
    {
        private string originalStoredAction;

        public override void Initialize()
        {
            base.Initialize ();
            
            // Saved once per Initialize, so any later SetStoredAction call on this form can be
            // undone when the form closes.
            originalStoredAction = TransitionHelper.StoredAction;
        }

        public override void SetStoredAction(string aStoredAction)
        {
            TransitionHelper.StoredAction = aStoredAction;
        }

        /// <summary>
        /// Back closes without asking and restores the stored action; any other exit asks first,
        /// and answering Yes restores it.
        /// </summary>
        public override bool CanClose()
        {
            if (TransitionHelper.LastReceivedAction == MappedAction.ACTION_BACK)
            {
                SetStoredAction (originalStoredAction);
                return true;
            }
            else
            {
                string yesNoString = LanguageManager.GetInstance ().GetString ("ABANDON_CHANGES_QUESTION");
                MessageBoxResult rslt = SkinedMessageBox.ShowYesNoDialog(GetPanel(), yesNoString, MessageBoxIconType.Information);
                if (rslt == MessageBoxResult.FirstButton)
                {
                    SetStoredAction (originalStoredAction);
                }
                return (rslt == MessageBoxResult.FirstButton);
            }
		}

		/// <summary>
		/// BaseType is TvChannelBrowser10ftUI, so this form loads that class's skin rather than one
		/// named after itself.
		/// </summary>
		protected override string GetSkinName()
		{
			return this.GetType().BaseType.Name;
		}
        protected override void EnterPressed()
        {
			base.EnterPressed();
        }

		/// <summary>
		/// The empty body means the base version of this step does not run for this form.
		/// </summary>
		protected override void SetActiveChannelList()
		{
		}
    }
}
