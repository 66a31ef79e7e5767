// using Elreno.Spezi.Controls.Button; (no such namespace)
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;
using LORRETOR.Controller.Browser;
using System.Windows.Forms;
using LORRETOR.Controller.AutoPlay;


namespace LORRETOR.UI.Forms {
    /// <summary>
    /// Static helpers that build skinned MessageBox forms sized and layered to match the main form,
    /// show them either modally or as a non-blocking wait popup, and return the result of the
    /// pressed button.
    /// </summary>
    public class SkinedMessageBox {
        /// <summary>
        /// Refers to the box shown by ShowDialog only while its modal loop runs; popups from
        /// ShowPopup are never stored here, so IsShown stays false for them.
        /// </summary>
        private static MessageBox currentlyShownMessageBox = null;

        private static string skinDirectory;

        /// <summary>
        /// Lazily built and cached: when the field is null or empty it is rebuilt from the settings
        /// as SkinPath combined with CurrentSkin and the namespace of MessageBox, e.g. path "Skins"
        /// and skin "Dark" give "Skins\Dark\" followed by that namespace. Assigning null or an
        /// empty string makes the next read rebuild it.
        /// </summary>
        public static string SkinDirectory {
            get {
                if (skinDirectory == null || skinDirectory == string.Empty) {
                    string skinPath = PmcSettingsManager.GetInstance().GetProperty("General.SkinPath");
                    string skin = PmcSettingsManager.GetInstance().GetProperty("General.CurrentSkin");
                    string skinPathName = System.IO.Path.Combine(skinPath, skin);
                    skinDirectory = System.IO.Path.Combine(skinPathName, typeof (MessageBox).Namespace);
                }
                return skinDirectory;
            }
            set {
                skinDirectory = value;
            }
        }

        /// <summary>
        /// True only while a ShowDialog call is blocked in its modal loop.
        /// </summary>
        public static bool IsShown {
            get {
                return currentlyShownMessageBox != null;
            }
        }

        public static MessageBox ShowPleaseWaitDialog() {
            return ShowPopup(LanguageManager.GetInstance().GetString("MSG_PLEASE_WAIT"));
        }

        /// <summary>
        /// This and the next three helpers differ only in icon and button names; each uses
        /// horizontal mode with the first button as the default.
        /// </summary>
        public static MessageBoxResult ShowOkDialog(IWin32Window anOwner, string aMessage, MessageBoxIconType iconType) {
            return ShowDialog(anOwner, MessageBoxMode.Horizontal, iconType, aMessage, new string[] { "buttonOk" }, MessageBoxButtonType.FirstButton);
        }

        public static MessageBoxResult ShowYesNoDialog(IWin32Window anOwner, string aMessage, MessageBoxIconType iconType) {
            return ShowDialog(anOwner, MessageBoxMode.Horizontal, iconType, aMessage, new string[] { "buttonYes", "buttonNo" }, MessageBoxButtonType.FirstButton);
        }

        public static MessageBoxResult ShowOkCancelDialog(IWin32Window anOwner, string aMessage, MessageBoxIconType iconType) {
            return ShowDialog(anOwner, MessageBoxMode.Horizontal, iconType, aMessage, new string[] { "buttonOk", "buttonCancel" }, MessageBoxButtonType.FirstButton);
        }

        /// <summary>
        /// Always uses the exclamation icon, unlike the three helpers above.
        /// </summary>
        public static MessageBoxResult ShowYesNoCancelDialog(IWin32Window anOwner, string aMessage) {
            return ShowDialog(anOwner, MessageBoxMode.Horizontal, MessageBoxIconType.Exclamation, aMessage, new string[] { "buttonYes", "buttonNo", "buttonCancel" }, MessageBoxButtonType.FirstButton);
        }

        public static MessageBoxResult ShowPlayAudioCdDialog() {
            LanguageManager translationManager = LanguageManager.GetInstance();
            return ShowDialog(PmcForm.MainForm.GetContainer(), MessageBoxMode.Horizontal, MessageBoxIconType.Exclamation, translationManager.GetString("AN_AUDIO_CD_HAS_BEEN_INSERTED"), new string[] { "buttonPlayAudioCD", "buttonCancel" }, MessageBoxButtonType.FirstButton);
        }

        /// <summary>
        /// Only VCD, SVCD and DVD have their own message; any other item type shows the dialog with
        /// string.Empty as its text.
        /// </summary>
        public static MessageBoxResult ShowPlayDvdDialog(RemovableItemType anItemType) {
            LanguageManager translationManager = LanguageManager.GetInstance();
            string message = string.Empty;

            switch ( anItemType ) {
                    case RemovableItemType.itVCD:
                    message = translationManager.GetString("A_VCD_HAS_BEEN_INSERTED");
                    break;
                    case RemovableItemType.itSVCD:
                    message = translationManager.GetString("A_SVCD_HAS_BEEN_INSERTED");
                    break;
                    case RemovableItemType.itDVD:
                    message = translationManager.GetString("A_DVD_HAS_BEEN_INSERTED");
                    break;
            }

            return ShowDialog(PmcForm.MainForm.GetContainer(), MessageBoxMode.Horizontal, MessageBoxIconType.Exclamation, message,
                                new string[] { "buttonPlayDVD", "buttonCancel" }, MessageBoxButtonType.FirstButton);
        }

        public static MessageBoxResult ShowPlayMediaDialog(DiskContents contents) {
            LanguageManager translationManager = LanguageManager.GetInstance();
            string message = translationManager.GetString("A_DISK_CONTAINING_MEDIA_ITEMS_HAS_BEEN_INSERTED");
            string[] buttons ={ "buttonPlayMovie", "buttonPlayMusic", "buttonPlayPhotos", "buttonCancel" };

            // One flag per button, in button order: a media button is disabled when its bit is
            // missing from contents, and Cancel is never disabled. For example, contents = Movie |
            // Photo gives {false, true, false, false}, so only the Play Music button is disabled.
            bool[] disabled ={
                ! (( contents & DiskContents.Movie ) != 0),
                ! (( contents & DiskContents.Music ) != 0),
                ! (( contents & DiskContents.Photo ) != 0),
                false
            };

            return ShowDialog(PmcForm.MainForm.GetContainer(), MessageBoxMode.Horizontal, 
                                MessageBoxIconType.Exclamation, message,
                                buttons, 
                                MessageBoxButtonType.FirstButton, disabled);
        }

        /// <summary>
        /// Shows a button-less wait box without blocking. It is skinned, owned by the main form and
        /// kept at the same TopMost level; the caller keeps the returned box and passes it to
        /// HidePopup to remove it.
        /// </summary>
        public static MessageBox ShowPopup(string aMessage) {
            MessageBox popupBox = CreateMessageBox(MessageBoxMode.PleaseWait, aMessage, MessageBoxIconType.Wait);
            popupBox.Skin();
            if (PmcForm.MainForm != null) {
                popupBox.Owner = (System.Windows.Forms.Form)PmcForm.MainForm;
                popupBox.TopMost = PmcForm.MainForm.TopMost;
            }

            // Centers over the main form with integer division: an 800x600 main form at (100, 50)
            // and a 200x100 box give (100 + 300, 50 + 250) = (400, 300).
            System.Drawing.Point formLocation = PmcForm.MainForm.Location;
            System.Drawing.Size formSize = PmcForm.MainForm.Size;
            formLocation.X += (formSize.Width - popupBox.Width) / 2;
            formLocation.Y += (formSize.Height - popupBox.Height) / 2;

            popupBox.Show();
            popupBox.Location = formLocation;
            // Update paints the invalidated areas immediately, so the text is drawn before control
            // returns to the caller rather than on a later message loop pass.
            popupBox.Update();

            return popupBox;
        }

        /// <summary>
        /// A null box is ignored. After hiding, the main form is reactivated and, if a modal dialog
        /// is still open, focus is moved back to it.
        /// </summary>
        public static void HidePopup(MessageBox aMessageBox) {
            if (aMessageBox == null) {
                return;
            }
            aMessageBox.Hide();
            
            // Even if application has "Stay on top" enabled, the next call of form's Activate()
            // will temporarily set TopMost to false.
            // To avoid this we memorize the application's "stay on top" state and after call of
            // Activate() we restore state in TopMost.
            PmcForm.MainForm.TopMost = aMessageBox.IsApplicationStayOnTop;
            PmcForm.MainForm.Activate();

            if (currentlyShownMessageBox != null) {
                currentlyShownMessageBox.Focus();
            }
        }

        public static MessageBoxResult ShowDialogHorizontal(IWin32Window anOwner, MessageBoxIconType anIcon, string aMessage,
                                                     string[] aButtonNameArray, MessageBoxButtonType aDefaultButton) {
            return ShowDialog(anOwner, MessageBoxMode.Horizontal, anIcon, aMessage, aButtonNameArray, aDefaultButton);
        }

        /// <summary>
        /// Same as ShowDialogHorizontal except that the buttons are laid out in vertical mode.
        /// </summary>
        public static MessageBoxResult ShowDialogVertical(IWin32Window anOwner, MessageBoxIconType anIcon, string aMessage,
                                                     string[] aButtonNameArray, MessageBoxButtonType aDefaultButton) {
            return ShowDialog(anOwner, MessageBoxMode.Vertical, anIcon, aMessage, aButtonNameArray, aDefaultButton);
        }

        /// <summary>
        /// Ownerless variant: passes null, which makes the final overload call ShowDialog() without
        /// an owner.
        /// </summary>
        public static MessageBoxResult ShowDialog(MessageBoxMode aMode, MessageBoxIconType anIcon, string aMessage,
                                                     string[] aButtonNameArray, MessageBoxButtonType aDefaultButton) {
            return ShowDialog(null, aMode, anIcon, aMessage, aButtonNameArray, aDefaultButton);
        }


        /// <summary>
        /// Enables every button by passing an all-false flag array of the same length; a null
        /// button array throws NullReferenceException when its Length is read.
        /// </summary>
        public static MessageBoxResult ShowDialog(IWin32Window anOwner, MessageBoxMode aMode, MessageBoxIconType anIcon, string aMessage,
                                                string[] aButtonNameArray, MessageBoxButtonType aDefaultButton) {
            return ShowDialog(anOwner, aMode, anIcon, aMessage, aButtonNameArray, aDefaultButton, new bool[aButtonNameArray.Length]);
        }

        /// <summary>
        /// Blocks until the box is closed. The box copies the main form's TopMost, and
        /// currentlyShownMessageBox points at it so that HidePopup can refocus it. The result is
        /// read from the box after its modal loop ends.
        /// </summary>
        public static MessageBoxResult ShowDialog(IWin32Window anOwner, MessageBoxMode aMode, MessageBoxIconType anIcon,
                                                  string aMessage, string[] aButtonNameArray,
                                                  MessageBoxButtonType aDefaultButton, bool[] disabled) {
            MessageBox messageBox = CreateMessageBox(aMode, aMessage, anIcon, aButtonNameArray, aDefaultButton, disabled);

            if (PmcForm.MainForm != null) {
                messageBox.TopMost = PmcForm.MainForm.TopMost;
             }

            // Registered with the main form before the box is shown and removed only after
            // ShowDialog returns, so the main form holds it exactly as long as the dialog is open.
            var messageBoxVisibilitySemaphor = new DefaultPaletteVisibilitySemaphor();
            PmcForm.MainForm.AddPaletteVisibilitySemaphor(messageBoxVisibilitySemaphor);

            MessageBoxResult dialogResult = MessageBoxResult.None;
            currentlyShownMessageBox = messageBox;
            if (anOwner != null) {
                messageBox.ShowDialog(anOwner);
            } else {
                messageBox.ShowDialog();
            }

            currentlyShownMessageBox = null;
            PmcForm.MainForm.RemovePaletteVisibilitySemaphor(messageBoxVisibilitySemaphor);
            dialogResult = messageBox.Result;

            return dialogResult;
        }

        /// <summary>
        /// Builds a borderless, fully opaque box that uses the main form's scale factor; Type is
        /// TenFt only when the main form is in TenFt mode, and TwoFt otherwise.
        /// </summary>
        private static MessageBox CreateMessageBox(MessageBoxMode aMode, string aMessage, MessageBoxIconType anIcon, string[] aButtonNameArray,
                                       MessageBoxButtonType aDefaultButton, bool[] disabled) {
            MessageBox messageBox = new MessageBox(aMode);
            messageBox.FormBorderStyle = FormBorderStyle.None;
            messageBox.Opacity = 1;
            messageBox.Message = aMessage;
            messageBox.MessageIcon = anIcon;
            messageBox.ScaleFactor = PmcForm.MainForm.ScaleFactor;
            messageBox.Type = PmcForm.MainForm.Mode == FormMode.TenFt ? MessageBoxType.TenFt : MessageBoxType.TwoFt;

            // The box's own skin folder is the shared SkinDirectory combined with the skin name
            // the box reports.
            if (SkinDirectory != null) {
                messageBox.SkinDirectory = System.IO.Path.Combine(SkinDirectory, messageBox.GetSkinName());
            }
            // Buttons are added only when both arrays are given, and only then is the default
            // button set. The disabled array must be at least as long as the button names, or
            // indexing throws IndexOutOfRangeException.
            if (aButtonNameArray != null && disabled != null) {
                for (int i = 0; i < aButtonNameArray.Length; i++) {
                    string name = aButtonNameArray[i];
                    messageBox.AddButton(name, disabled[i]);
                }
                messageBox.SetDefaultButton(aDefaultButton);
            }
            // Runs last, once the message, icon and buttons are all set.
            messageBox.Localize();
            return messageBox;
        }

        /// <summary>
        /// Popup variant: it passes no buttons and no disabled flags, so the button loop and
        /// SetDefaultButton are skipped.
        /// </summary>
        private static MessageBox CreateMessageBox(MessageBoxMode aMode, string aMessage, MessageBoxIconType anIcon) {
            return CreateMessageBox(aMode, aMessage, anIcon, null, MessageBoxButtonType.FirstButton, null);
        }

    }
}
