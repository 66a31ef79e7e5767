/*
 * Presents the audio languages offered by a ChannelPlayerController as a playable folder of
 * LanguageItem entries.
 */
using System.Collections;
using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
    public class LanguageFolder : FolderList
    {
        private ChannelPlayerController controller;

        public LanguageFolder(string aName,
                              ChannelPlayerController aController)
            : base(null, aName, string.Empty)
        {
            controller = aController;
        }

        public override bool IsPlayable
        {
            get { return true; }
        }

        protected override void FillSubitems()
        {
            // Without a controller, or with a null or empty language list, the folder stays empty.
            if (controller == null)
            {
                return;
            }

            ArrayList pvrLanguageList = controller.GetAvailableLanguages();
            if (pvrLanguageList == null || pvrLanguageList.Count < 1)
            {
                return;
            }

            // One LanguageItem per element, in the returned order; the foreach casts each element,
            // so a non-PvrLanguageItem element throws InvalidCastException.
            foreach (PvrLanguageItem pvrLanguageItem in pvrLanguageList)
            {
                LanguageItem languageItem = new LanguageItem(pvrLanguageItem);
                Add(languageItem);
            }
        }
    }
}
