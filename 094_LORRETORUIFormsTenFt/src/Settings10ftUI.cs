/*
 * Builds the top-level settings menu as a BaseForm. It registers six entries, each pairing a
 * MappedAction for one settings area (general, TV, movie, capture, music, photos) with a label and
 * an identifier from "1" to "6". Unlike the per-area forms, it creates no settings controller and
 * adds no OK or Cancel buttons.
 */
#region Usings

using System.ComponentModel;
using System.Windows.Forms;

using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;

#endregion

namespace LORRETOR.UI.Forms.TenFt
{
    public class Settings10ftUI : BaseForm
    {
        #region Variables

        /// <summary>
        /// InitializeComponent assigns a new Container here, so the field is non-null once the
        /// constructor has run, and Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors

        public Settings10ftUI()
        {
            InitializeComponent();

            // Entries are registered in the order listed, one MappedAction per settings area.
            this.AddAction(MappedAction.ACTION_SETTINGS_GENERAL, "GENERAL", "1");
            this.AddAction(MappedAction.ACTION_SETTINGS_TV, "TV", "2");
            this.AddAction(MappedAction.ACTION_SETTINGS_MOVIE, "MOVIE", "3");
            this.AddAction(MappedAction.ACTION_SETTINGS_CAPTURE, "CAPTURE", "4");
            this.AddAction(MappedAction.ACTION_SETTINGS_MUSIC, "MUSIC", "5");
            this.AddAction(MappedAction.ACTION_SETTINGS_PHOTO, "PHOTOS", "6");
        }

        #endregion

        #region Methods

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

              /// <summary>
              /// Disposes the container created in InitializeComponent, then lets BaseForm release
              /// its resources.
              /// </summary>
              protected override void Dispose(bool disposing)
        {
          if (disposing && (components != null))
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

        #endregion
    }
}
