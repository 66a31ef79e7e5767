/*
 * Builds a dialog control for URL channel descriptor editors, passing the editor to the dialog as
 * an IChannelDescriptorEditor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.UI;

namespace BraviVia.PMC.Settings.Channel.Editor
{
    public class URLChannelDescriptorEditorFactory : System.ComponentModel.Component, BraviVia.PMC.Base.UI.IUIComponentFactory
    {
        public Control CreateControl(object editor)
        {
            if (editor is URLChannelDescriptorEditor)
                return new URLChannelDescriptorEditorDialog(editor as IChannelDescriptorEditor);
            // A null argument or any object that is not a URLChannelDescriptorEditor gets null
            // instead of a control.
            return null;
        }
    }
}
