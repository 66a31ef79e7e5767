using System.Windows.Forms;

namespace XmlForms.Controls
{
  /// <summary>
  /// Normal is 0, so a default value means Normal.
  /// </summary>
  public enum eButtonState {Normal=0, Disabled, Over, Pressed, Checked, CheckedOver};


  // Repeat of the delegate in GraphicButtonStateEventArgs.cs, built once there.
  //public delegate void GraphicButtonStateChangedHandler(object sender, GraphicButtonStateEventArgs e);

  
}
