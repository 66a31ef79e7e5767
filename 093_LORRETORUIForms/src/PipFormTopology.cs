/*
 * Floating topology that turns on rescale mode and smooth resizing on the form's panel in SetUp
 * and, unlike its base, reports that palettes can be hidden.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public class PipFormTopology : FloatingFormTopology
    {
        #region Init & Dispose

        public PipFormTopology(BaseForm aBaseForm) : base(aBaseForm)
        {
        }

        public override void SetUp()
        {
            Elreno.Spezi.Controls.GalrozaPanel panel = BaseForm.GetPanel();
            panel.RescaleMode = true;
            panel.SmoothResize = true;
        }

        #endregion

        #region Properties

        public override bool CanHidePalettes()
        {
            return true;
        }

        #endregion
    }
}
