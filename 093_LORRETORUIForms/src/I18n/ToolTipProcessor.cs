/*
 * Sets a control's tooltip from the translation table, keyed by the control's Name plus
 * ".ToolTip"; controls that do not implement IToolTipOwner are left unchanged.
 */
using BraviVia.Translation;
using Elreno.Spezi.Controls.ToolTip;


namespace LORRETOR.UI.Forms.I18n {

    public class ToolTipProcessor : ICustomI18nProcessor {
        private static readonly string TOOLTIP = ".ToolTip";

        public void Localize(System.Windows.Forms.Control ctrl) {
            IToolTipOwner toolTipOwner = ctrl as IToolTipOwner;
            if (toolTipOwner == null) {
                return;
            }
            string toolTip = LanguageManager.GetInstance().GetString(ctrl.Name + TOOLTIP);
            toolTipOwner.ToolTip = toolTip;
        }
    }
}
