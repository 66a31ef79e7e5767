/*
 * Radio player that reports TwoFt mode instead of the inherited mode. Controller, topology, dialog
 * cleanup and key handling all come from RadioPlayerUI unchanged. Its designer code only sets the
 * name, caption text and a 560x373 client size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using LORRETOR.UI.Controls;
using LORRETOR.UI.Docking;
using LORRETOR.UI.Palettes;

using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Settings;

using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	public class RadioPlayer2ftUI : RadioPlayerUI
	{
        private System.ComponentModel.Container components = null;

        public RadioPlayer2ftUI()
        {
            InitializeComponent();
        }

        #region PmcForm overrides

        /// <summary>
        /// Overrides only the form mode; the rest of the form's setup is inherited.
        /// </summary>
        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        #endregion

        /// <summary>
        /// Frees the designer container when it has been created, then continues with base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Form Designer

        private void InitializeComponent()
        {
            // 
            // panel
            // 
            this.panel.Name = "panel";
            // 
            // RadioPlayer2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(560, 373);
            this.Name = "RadioPlayer2ftUI";
            this.Text = "RadioPlayer2ftUI";

        }
        #endregion

    }
}
