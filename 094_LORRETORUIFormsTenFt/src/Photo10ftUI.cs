/*
 * Photo section menu of the 10-foot UI: seven actions are registered, each with a name and a digit
 * string from 1 to 7, and whichever action is chosen is passed on to
 * TransitionHelper.OnSwitchToPhoto.
 */
using System.ComponentModel;

using Elreno.Spezi.Controls;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms.TenFt
{
	public class Photo10ftUI:BaseForm
	{
		public Photo10ftUI()
		{
			InitializeComponent();

            AddAction(MappedAction.ACTION_NEW_PHOTOS, "NEW_PHOTOS", "1");
            AddAction(MappedAction.ACTION_SLIDESHOWS, "SLIDESHOWS", "2");
            AddAction(MappedAction.ACTION_PHOTO_ALBUMS, "PHOTO_ALBUMS","3");
            AddAction(MappedAction.ACTION_PHOTO_BY_DATE, "BY_DATE", "4");
            AddAction(MappedAction.ACTION_PHOTO_BY_NAME, "BY_NAME", "5");
            AddAction(MappedAction.ACTION_BROWSE, "BROWSE", "6");
            AddAction(MappedAction.ACTION_CDDVD, "CD_DVD", "7");

		}

        public override void SetStoredAction(string aStoredAction)
        {
            // The argument is discarded and the base always receives null, so no stored action
            // carries into this form.
            base.SetStoredAction(null);
        }

        protected override void OnAction(string anAction)
        {
            TransitionHelper.OnSwitchToPhoto(anAction);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
		{
        }
        #endregion
    }
}
