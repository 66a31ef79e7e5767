/*
 * Photo version of the media display. After the base shows the info set, it hides the playback
 * position control, so photo info shows no position bar.
 */
using System.Windows.Forms;
using LORRETOR.Typedefs;
using Elreno.Spezi.Controls;
// using Elreno.Spezi.UserInterface; (no such namespace)
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    public class PhotoOsdContainer : MediaOsdContainer
    {
        #region Overriden methods

        protected override void ShowInfo()
        {
            base.ShowInfo();

            HideControl(currentItemPositionControl);
        }

        #endregion Overriden methods
    }
}
