/*
 * Form topology that does nothing in SetUp or on key down and reports that palettes cannot be
 * hidden; subclasses override these members to change that.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public class FloatingFormTopology : BaseFormTopology
    {
        #region Init & Dispose

        public FloatingFormTopology(BaseForm aBaseForm) : base(aBaseForm)
        {
        }

        public override void SetUp()
        {
        }

        #endregion

        #region Properties

        public override bool CanHidePalettes()
        {
            return false;
        }

        #endregion

        #region Operations

        public override void HandleKeyDown(KeyEventArgs e)
        {
        }

        #endregion
    }
}
