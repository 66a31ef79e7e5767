/*
 * Top-level settings menu in ten-foot mode. It registers one entry for each of six settings areas,
 * each tied to a MappedAction, and unlike the detail screens it creates no settings controller.
 */
using System.Windows.Forms;

// using BraviVia.XmlSkinEngine; (no such namespace)

using LORRETOR.Controller;

namespace LORRETOR.UI.Forms
{
    #region Definitions

    public class Settings10ftUI : BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        public Settings10ftUI()
        {
            InitializeComponent();

            // Entries are registered in this order with IDs 1 to 6, and each selects the
            // MappedAction that opens its settings screen.
            AddAction(MappedAction.ACTION_SETTINGS_GENERAL, "GENERAL", "1");
            AddAction(MappedAction.ACTION_SETTINGS_TV, "TV", "2");
            AddAction(MappedAction.ACTION_SETTINGS_MOVIE, "MOVIE", "3");
            AddAction(MappedAction.ACTION_SETTINGS_CAPTURE, "CAPTURE", "4");
            AddAction(MappedAction.ACTION_SETTINGS_MUSIC, "MUSIC", "5");
            AddAction(MappedAction.ACTION_SETTINGS_PHOTO, "PHOTOS", "6");
        }

        #region Overrides

        protected override FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        #endregion // Overrides

        #region Dispose 

        protected override void Dispose( bool disposing )
		{
            // Only the container created in InitializeComponent needs disposing here.
            if (disposing && components != null)
            {
				components.Dispose();
            }
            
            base.Dispose( disposing );

        }

        #endregion // Dispose

        #region Private Methods

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion // Private Methods
    }
    #endregion // Definitions
}
