/*
 * Builds a PvrChannelDescriptorView when given a PvrChannelDescriptor or subclass; any other
 * object, including null, yields null instead of a control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using BraviVia.PMC.Base.UI;

namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
  public class PvrChannelDescriptorViewFactory: Component, IUIComponentFactory
  {
    public Control CreateControl(Object obj)
    {
      if(obj is PvrChannelDescriptor)
      {
        return new PvrChannelDescriptorView(obj as PvrChannelDescriptor);
      }
      else return null;
    }
  }
}
