/*
 * Shared form for media areas, with shuffle, repeat and full-screen rows. Each subclass supplies
 * the three setting keys through the virtual properties, then adds its own rows and the OK and
 * Cancel buttons.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.Translation;

using LORRETOR.Controller.Settings;

namespace LORRETOR.UI.Forms
{
    public class MediaSettings10ftUI : BaseSettings10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public MediaSettings10ftUI()
        {
            InitializeComponent();

            AddTextControl("MediaSettingsShuffle", "2");
            AddTextControl("MediaSettingsRepeat", "3");
            AddTextControl("MediaSettingsFullScreen", "4");

            // These calls run inside this base constructor, so C# invokes the subclass key
            // overrides before the subclass constructor body runs. Those overrides must therefore
            // not rely on subclass instance state; the shown ones return controller constants.
            AddNavigatorControl(ShuffleKey, "Shuffle", "12");
            AddNavigatorControl(RepeatKey, "Repeat", "13");
            AddNavigatorControl(FullScreenKey, "FullScreen", "14");
        }

        #region Virtual Methods
        
        protected virtual string ShuffleKey
        {
            // An empty default; each concrete form overrides it with its controller's key.
            get { return string.Empty; }
        }

        protected virtual string RepeatKey
        {
            get { return string.Empty; }
        }

        protected virtual string FullScreenKey
        {
            get { return string.Empty; }
        }

	
	
        #endregion // Virtual Methods

        #region Dispose 

        protected override void Dispose( bool disposing )
		{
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
}
