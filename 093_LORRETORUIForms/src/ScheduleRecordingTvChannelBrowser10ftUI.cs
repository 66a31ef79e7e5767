/*
 * Channel browser that saves the stored action when it initializes and writes it back when the
 * form closes, either on Back or after the user agrees to abandon changes. It reuses its parent's
 * skin, and its overrides for switching channels and setting the active list are empty.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Elreno;
using Elreno.Spezi;
// using Elreno.Spezi.UI; (no such namespace)
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    public class ScheduleRecordingTvChannelBrowser10ftUI : TvChannelBrowser10ftUI
    {

        string originalStoredAction; 

        public override void Initialize()
        {
            base.Initialize();
            // Read after base initialization, so this is the action as the form starts; CanClose
            // writes it back when leaving.
            originalStoredAction = StoredAction; 
        }
        public override bool CanClose()
        {
            // Back closes at once, without a question, and drops any change to the stored action.
            if (LastActionReceived == MappedAction.ACTION_BACK)
            {
                SetStoredAction(originalStoredAction);
                return true;
            }
            String text = LanguageManager.GetInstance().GetString("ABANDON_CHANGES_QUESTION");

            MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(GetPanel(), text, MessageBoxIconType.None);

            // Only the first button restores; the form closes only on the first button, so a
            // restore also closes the form.
            if (result == MessageBoxResult.FirstButton)
            //Restore channel settings
            {
                SetStoredAction(originalStoredAction);
            }
            return (result == MessageBoxResult.FirstButton);
        }
        protected override string GetSkinName()
        {
            // Returns the parent class name, so this form is drawn with the skin of
            // TvChannelBrowser10ftUI rather than one of its own.
            return GetType().BaseType.Name;
        }

        protected override void EnterPressed()
        {
            base.EnterPressed();
            
        }

        /// <summary>
        /// Empty override: the base channel switch does not run from this form.
        /// </summary>
        protected override void SwitchChannel()
        {
        }

        protected override void SetActiveChannelList()
        {
        }

    }
}
