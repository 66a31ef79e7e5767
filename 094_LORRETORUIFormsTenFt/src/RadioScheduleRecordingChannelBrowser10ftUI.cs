namespace LORRETOR.UI.Forms.TenFt
{
    using System.Windows.Forms;
    using BraviVia.Translation;
    using LORRETOR.Typedefs;

    /// <summary>
    /// Channel picker used while scheduling a radio recording. It keeps the caller's stored action
    /// so it can be restored when the user backs out.
    /// </summary>
    public class RadioScheduleRecordingChannelBrowser10ftUI : RadioChannelBrowser10ftUI
    {
        private string originalStoredAction;
        
        public override void Initialize()
        {
            base.Initialize();

            // Captured after base.Initialize, so CanClose can restore the stored action on back or
            // abandon.
            originalStoredAction = TransitionHelper.StoredAction;
        }

        public override void SetStoredAction(string aStoredAction)
        {
            TransitionHelper.StoredAction = aStoredAction;
        }
        
        public override bool CanClose()
        {
            // BACK closes without asking and restores the action that was stored on entry.
            if (TransitionHelper.LastReceivedAction == MappedAction.ACTION_BACK)
            {
                SetStoredAction(originalStoredAction);
                return true;
            }

            string msg = LanguageManager.GetInstance().GetString("ABANDON_CHANGES_QUESTION");
            MessageBoxResult ret = SkinedMessageBox.ShowYesNoDialog(GetPanel(), msg, MessageBoxIconType.Information);
            // The first button means the user abandons the changes: the stored action is restored
            // and the form closes.
            if (ret == MessageBoxResult.FirstButton)
            {
                SetStoredAction(originalStoredAction);
            }
            return (ret == MessageBoxResult.FirstButton);
        }
        
        protected override string GetSkinName()
        {
            // Uses the parent class name, so this form shares the radio channel browser's skin.
            return GetType().BaseType.Name;  // this way different skins can share the same image.
        }
        
        protected override void EnterPressed()
        {
            base.EnterPressed();
        }

        protected override void SetActiveChannelList()
        {
            // The channel control is already setup since it was the previous form.
        }
    }
}
