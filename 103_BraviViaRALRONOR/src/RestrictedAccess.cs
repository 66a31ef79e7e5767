/*
 * Builds a page for a single numeric access PIN, stored in the media context for the browse and
 * search parental controls. CreatePage loads the PIN stored for the combined browse flags into a
 * text box that accepts only digits and control keys. Apply writes the box's text under both the
 * browse combination and the search flag. The title is localized on each read, and OnLocalize sets
 * the description once the page exists.
 */
using System.Text;
using System.Windows.Forms;

using BraviVia.Misc.Windows.Forms;
using BraviVia.MediaServer;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
    public class RestrictedAccess : SettingsBase
    {
        public RestrictedAccess()
        {
            this.Id = "MediaServer.RestrictedAccess";
            this.Text = "Restricted Access";

            MediaServer.UpdateMinSize(this, "Page.RestrictedAccess");
        }

        public override string Text
        {
            get
            {
                // The title is looked up on every read; the stored text is the fallback when no
                // translation exists.
                string text = base.m_LanguageManager.GetString(this.Id + ".Text");
                if (text == null)
                    return base.Text;
                return text;
            }
            set
            {
                base.Text = value;
            }
        }

        public override bool HasApply
        {
            get
            {
                return (true);
            }
        }

        public override bool HasCancel
        {
            get
            {
                return (true);
            }
        }

        /*
         * Public methods
         */

        public override void Apply()
        {
            // No page means m_PIN was never assigned, so Apply does nothing.
            if (this.m_Page == null)
                return;

            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return;

            // The same PIN is stored under two keys, but CreatePage reads it back only from the
            // browse combination.
            context.SetAccessPIN(ParentalControls.BrowseDirectChildren | ParentalControls.BrowseMetadata, m_PIN.Text);
            context.SetAccessPIN(ParentalControls.SearchDirectChildren, m_PIN.Text);
        }

        /*
         * Protected methods
         */
        protected override Control CreatePage()
        {
            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return null;

            string resource = this.GetResourceFilename();
            if (resource == null)
                return null;

            // Create page
            Control page = XmlResourceManager.GlobalInstance.CreateObject(resource, "Page.RestrictedAccess") as Control;

            // Fetch control
            m_Desc = XmlForms.Controls.Form.FindControl(page, "Description");
            m_PIN = XmlForms.Controls.Form.FindControl(page, "PIN");

            // The box shows the PIN stored under the same flag combination that Apply writes
            // first.
            m_PIN.Text = context.GetAccessPIN(ParentalControls.BrowseDirectChildren | ParentalControls.BrowseMetadata);
            m_PIN.KeyPress += new KeyPressEventHandler(m_PIN_KeyPress);

            return page;
        }

        protected override void OnLocalize()
        {
            // Localizing waits for the page, because m_Desc is only assigned in CreatePage.
            if (this.m_Page == null)
                return;

            base.OnLocalize();

            string text = base.m_LanguageManager.GetString(this.Id + ".Description");
            if (text != null)
                this.m_Desc.Text = text;
        }

        private void m_PIN_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace pass through. Any other non-digit key press is
            // marked handled and never reaches the box.
            if (char.IsDigit(e.KeyChar) == false && char.IsControl(e.KeyChar) == false)
                e.Handled = true;
        }

        //
        // Member variables
        //

        Control m_Desc;
        Control m_PIN;
    }
}
