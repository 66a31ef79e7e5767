/*
 * Shows a floating dialog with three drop-down lists where the user picks the DVD audio, subtitle
 * and menu language of a MoviePlayerController. The constructor builds the controls. Initialize
 * later fills each list from the controller's language arrays and preselects the controller's
 * current index. Only after that does it attach the change handler, so the preselection is not
 * written back. Each later user choice goes straight into the controller. The subtitle list has an
 * extra leading "off" entry, so its positions are shifted by one in both directions.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.Movie;

namespace LORRETOR.UI.Forms
{
    ///<summary>
    ///Provide UI for an movie DVD languages view.
    ///</summary>
    public class MovieDvdLanguages2ftUI : BaseForm
    {
        /// <summary>
        /// Supplies the language arrays and current indices, and receives every selection; it is
        /// never null once the constructor returns.
        /// </summary>
        private MoviePlayerController movieController;
        private WinLabel audiosLabel;
        private WinComboBox audiosCombobox;
        private WinLabel subtitlesLabel;
        private WinComboBox subtitlesCombobox;
        private WinLabel menusLabel;
        private WinComboBox menusComboBox;

        public MovieDvdLanguages2ftUI(MoviePlayerController aMovieController)
            : base()
        {
            this.InitializeComponent();

            // The controls already exist when this check runs, because InitializeComponent is
            // called first.
            if (aMovieController == null)
            {
                throw new ArgumentNullException("aDvdController");
            }

            this.movieController = aMovieController;
        }

        public override void Initialize()
        {
            base.Initialize();

            this.audiosLabel.Text = "Audios";
            this.LoadAudioLanguages();

            this.subtitlesLabel.Text = "Subtitles";
            this.LoadSubtitlesLanguage();

            this.menusLabel.Text = "Menus";
            this.LoadMenuLanguages();

            // Menu language changes are allowed only while playback is not stopped; the audio and
            // subtitle lists stay enabled regardless.
            bool enable = !this.movieController.Playback.IsStopped;
            this.menusLabel.Enabled = enable;
            this.menusComboBox.Enabled = enable;
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
        }

        protected override LORRETOR.UI.Forms.BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        private void LoadAudioLanguages()
        {
            string[] languages = this.movieController.AudioLanguages;
            foreach (string lang in languages)
            {
                this.audiosCombobox.Items.Add(lang);
            }

            // The combo position equals the controller's audio index, since items are added in
            // array order with no extra entry.
            this.audiosCombobox.SelectIndex(this.movieController.CurrentAudioLanguage);
            this.audiosCombobox.SelectedIndexChanged += new EventHandler(this.OnAudioLanguagesSelectedIndexChanged);
        }

        private void OnAudioLanguagesSelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative selected index (nothing selected) is ignored rather than sent to the
            // controller.
            if (this.audiosCombobox.GetSelectedIndex() < 0) return;
            this.movieController.CurrentAudioLanguage = this.audiosCombobox.GetSelectedIndex();
        }

        private void LoadSubtitlesLanguage()
        {
            // add subtitle off textentry
            string strSubtitle = "Subtitle off";
            this.subtitlesCombobox.Items.Add(strSubtitle);

            // add entries for languages
            string[] languages = this.movieController.SubtitlesLanguages;
            foreach (string lang in languages)
            {
                this.subtitlesCombobox.Items.Add(lang);
            }

            this.subtitlesCombobox.SelectIndex(this.GetDvdCurrentSubtitle());
            this.subtitlesCombobox.SelectedIndexChanged += new EventHandler(this.OnSubtitlesViewSelectedIndexChanged);
        }

        /// <summary>
        /// Maps the controller's subtitle index to a combo position: INVALID_INDEX becomes 0 (the
        /// off entry), and language 2 becomes position 3.
        /// </summary>
        private int GetDvdCurrentSubtitle()
        {
            if (this.movieController.CurrentSubtitleLanguage == MoviePlayerController.INVALID_INDEX)
            {
                // off
                return 0;
            }
            else
            {
                return 1 + this.movieController.CurrentSubtitleLanguage;
            }
        }

        // returns INVALID_INDEX if it's off - 'off' has index 0
        private int GetViewSelectedSubtitle()
        {
            int index = this.subtitlesCombobox.GetSelectedIndex();
            // Both the off entry (0) and no selection (-1) mean subtitles off; position 3 maps
            // back to language 2.
            if (index <= 0)
            {
                return MoviePlayerController.INVALID_INDEX;
            }
            else
            {
                return index - 1;
            }
        }

        private void OnSubtitlesViewSelectedIndexChanged(object sender, EventArgs e)
        {
            this.movieController.CurrentSubtitleLanguage = this.GetViewSelectedSubtitle();
        }

        private void LoadMenuLanguages()
        {
            string[] languages = this.movieController.MenuLanguages;
            foreach (string lang in languages)
            {
                this.menusComboBox.Items.Add(lang);
            }

            this.menusComboBox.SelectIndex(this.movieController.CurrentMenuLanguage);
            this.menusComboBox.SelectedIndexChanged += new EventHandler(this.OnMenusViewSelectedIndexChanged);
        }

        private void OnMenusViewSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.menusComboBox.GetSelectedIndex() < 0) return;
            this.movieController.CurrentMenuLanguage = this.menusComboBox.GetSelectedIndex();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout; the label texts set here are overwritten in Initialize, for example
        /// "Audio languages" becomes "Audios".
        /// </summary>
        private void InitializeComponent()
        {
            this.audiosLabel = new WinLabel();
            this.audiosCombobox = new WinComboBox();
            this.subtitlesLabel = new WinLabel();
            this.subtitlesCombobox = new WinComboBox();
            this.menusLabel = new WinLabel();
            this.menusComboBox = new WinComboBox();
            this.panel.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.menusLabel);
            this.panel.Controls.Add(this.menusComboBox);
            this.panel.Controls.Add(this.subtitlesLabel);
            this.panel.Controls.Add(this.subtitlesCombobox);
            this.panel.Controls.Add(this.audiosLabel);
            this.panel.Controls.Add(this.audiosCombobox);
            this.panel.Location = new System.Drawing.Point(28, 24);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(441, 516);
            // 
            // audiosLabel
            // 
            this.audiosLabel.BackColor = System.Drawing.Color.Transparent;
            this.audiosLabel.ControlID = "20";
            this.audiosLabel.Location = new System.Drawing.Point(14, 48);
            this.audiosLabel.Name = "audiosLabel";
            this.audiosLabel.Size = new System.Drawing.Size(416, 24);
            this.audiosLabel.TabIndex = 4;
            this.audiosLabel.Text = "Audio languages";
            // 
            // audiosCombobox
            // 
            this.audiosCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.audiosCombobox.ControlID = "21";
            this.audiosCombobox.Location = new System.Drawing.Point(16, 72);
            this.audiosCombobox.Name = "audiosCombobox";
            this.audiosCombobox.Size = new System.Drawing.Size(416, 24);
            this.audiosCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.audiosCombobox.TabIndex = 3;
            // 
            // subtitlesLabel
            // 
            this.subtitlesLabel.BackColor = System.Drawing.Color.Transparent;
            this.subtitlesLabel.ControlID = "30";
            this.subtitlesLabel.Location = new System.Drawing.Point(11, 112);
            this.subtitlesLabel.Name = "subtitlesLabel";
            this.subtitlesLabel.Size = new System.Drawing.Size(416, 24);
            this.subtitlesLabel.TabIndex = 6;
            this.subtitlesLabel.Text = "Subtitles";
            // 
            // subtitlesCombobox
            // 
            this.subtitlesCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.subtitlesCombobox.ControlID = "31";
            this.subtitlesCombobox.Location = new System.Drawing.Point(13, 136);
            this.subtitlesCombobox.Name = "subtitlesCombobox";
            this.subtitlesCombobox.Size = new System.Drawing.Size(416, 24);
            this.subtitlesCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.subtitlesCombobox.TabIndex = 5;
            // 
            // menusLabel
            // 
            this.menusLabel.BackColor = System.Drawing.Color.Transparent;
            this.menusLabel.ControlID = "40";
            this.menusLabel.Location = new System.Drawing.Point(8, 168);
            this.menusLabel.Name = "menusLabel";
            this.menusLabel.Size = new System.Drawing.Size(416, 24);
            this.menusLabel.TabIndex = 8;
            this.menusLabel.Text = "Menus";
            // 
            // menusComboBox
            // 
            this.menusComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.menusComboBox.ControlID = "41";
            this.menusComboBox.Location = new System.Drawing.Point(16, 192);
            this.menusComboBox.Name = "menusComboBox";
            this.menusComboBox.Size = new System.Drawing.Size(416, 24);
            this.menusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menusComboBox.TabIndex = 7;
            //
            // MovieDvdLanguages2ftUI
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(496, 614);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MovieDvdLanguages2ftUI";
            this.panel.ResumeLayout(false);
        }

        #endregion
    }
}
