/*
 * Maps a PVR channel descriptor editor to the Windows Forms dialog that edits it, passing the
 * editor to that dialog's constructor.
 */
using System.Windows.Forms;

using BraviVia.PMC.Base.UI;

namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
    public class PvrChannelDescriptorEditorFactory : System.ComponentModel.Component, IUIComponentFactory
    {
        public System.Windows.Forms.Control CreateControl(object obj)
        {
            // Each branch hands the dialog the caller's own editor object, cast to the matched
            // type, so the dialog works on that instance.
            if (obj is AnalogPvrChannelDescriptorEditor)
            {
                return new PvrChannelDescriptorEditorDialog(obj as AnalogPvrChannelDescriptorEditor);
            }
            else if (obj is FMRadioPvrChannelDescriptorEditor)
            {
                return new FMRadioPvrChannelDescriptorEditorDialog(obj as FMRadioPvrChannelDescriptorEditor);
            }
            else if (obj is DVBTPvrChannelDescriptorEditor)
            {
                return new DVBTPvrChannelDescriptorEditorDialog(obj as DVBTPvrChannelDescriptorEditor);
            }
            else if (obj is DVBSPvrChannelDescriptorEditor)
            {
                return new DVBSPvrChannelDescriptorEditorDialog(obj as DVBSPvrChannelDescriptorEditor);
            }
            
            // Any other object, including null (for which every is test fails), gives null, so
            // callers must handle a null control.
            return null;
        }
    }
}
