/*
 * Base user control for settings pages. Activation records the page's top level control in Global,
 * and the other hooks are empty for subclasses to override.
 */
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings
{
    public class SettingsPanel : System.Windows.Forms.UserControl
    {
        #region BasePanel Members

        public virtual void OnActivated()
        {
            // Subclasses that override this must call the base to keep the record, as
            // AudioIntroPanel does.
            BraviVia.PMC.Settings.Global.TopLevelControl = this.TopLevelControl;
        }

        public virtual void OnDeactivated()
        { }

        protected void AdjustTopLevelControl()
        {
            System.Windows.Forms.Form fm = (this.TopLevelControl as Form);
            if (fm != null)
            {
                // Applied only when the host is a Form: the width is held at 868, and the height
                // may range from 570 to 2000.
                fm.MinimumSize = new System.Drawing.Size(868, 570);
                fm.MaximumSize = new Size(868, 2000);
            }
        }

        public virtual void Apply()
        { }

        public virtual void Reset()
        { }

        public virtual void Cancel()
        { }
        #endregion
    }
}
