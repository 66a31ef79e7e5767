using System.Windows.Forms;


namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
  /// <summary>
  /// Text box for the PIDs and ids of a channel: typing takes only digits (and editing keys), so
  /// the dialogs can parse its text back as a number.
  /// </summary>
  public class NumericTextBox : TextBox
  {
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
        e.Handled = true;
      base.OnKeyPress(e);
    }
  }
}
