/*
 * Wraps a PvrLanguageItem as a browser item that exposes its language and audio mode, and treats
 * two items as the same when both of these match.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
    public class LanguageItem : BaseItem
    {
        private PvrLanguageItem pvrLanguageItem;

        /// <summary>
        /// The argument must be non-null, since its ToString becomes the display name.
        /// </summary>
        public LanguageItem(PvrLanguageItem aPvrLanguageItem)
            : base(null, aPvrLanguageItem.ToString(), null)
        {
            pvrLanguageItem = aPvrLanguageItem;
        }

        public override bool IsEqual(IItem anItem)
        {
            // The other item must be a LanguageItem wrapping a non-null PvrLanguageItem; the
            // language string and the audio mode number are then compared, and the names are not.
            if (anItem == null || !(anItem is LanguageItem) || (anItem as LanguageItem).pvrLanguageItem == null)
            {
                return false;
            }

            return (anItem as LanguageItem).pvrLanguageItem.Language == LanguageName &&
                   (anItem as LanguageItem).pvrLanguageItem.AudioMode == AudioMode;
        }

        #region Properties

        public string LanguageName
        {
            get { return pvrLanguageItem.Language; }
        }

        public int AudioMode
        {
            get
            {
                return pvrLanguageItem.AudioMode;
            }
        }

        public string LanguageAsString
        {
            get
            {
                return pvrLanguageItem.GetLanguageString();
            }
        }

        public string AudioModeAsString
        {
            get
            {
                return pvrLanguageItem.GetAudioModeString();
            }
        }

        public PvrLanguageItem PvrLanguageItem
        {
            get { return pvrLanguageItem; }
        }

        #endregion

        /// <summary>
        /// An overload, not an override of object.Equals, so it applies only where the argument's
        /// static type is LanguageItem. It keeps the same rule as IsEqual but does not check the
        /// wrapped item.
        /// </summary>
        public bool Equals(LanguageItem anItem)
        {
            if (anItem == null)
            {
                return false;
            }

            return (AudioMode == anItem.AudioMode && LanguageName == anItem.LanguageName);
        }
    }
}
