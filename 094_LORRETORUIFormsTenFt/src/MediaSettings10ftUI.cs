/*
 * A media settings screen with shuffle, repeat and full-screen text/navigator pairs. The settings
 * keys come from the virtual ShuffleKey, RepeatKey and FullScreenKey properties, which return
 * empty strings here, so subclasses supply the real keys by overriding them.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System.Windows.Forms;
    using BraviVia.Translation;
    using LORRETOR.Controller.Settings;

    public class MediaSettings10ftUI : BaseSettings10ftUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public MediaSettings10ftUI() : base()
        {
            InitializeComponent();
            AddTextControl("MediaSettingsShuffle", "2");
            AddTextControl("MediaSettingsRepeat", "3");
            AddTextControl("MediaSettingsFullScreen", "4");


            // These virtual keys are read while the constructor runs, so overrides execute before
            // the subclass constructor body. The three keys must be distinct, because
            // navigatorTable.Add rejects a duplicate key.
            AddNavigatorControl(ShuffleKey, "Shuffle", "12");
            AddNavigatorControl(RepeatKey, "Repeat", "13");
            AddNavigatorControl(FullScreenKey, "FullScreen", "14");
        }

        protected virtual string ShuffleKey
        {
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

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
