/*
 * Static Show overloads that show a message in a MessageBoxWindow dialog. Each shorter overload
 * supplies one default (empty caption, OK button, no icon, first button as default) and passes the
 * call down the chain. The six-argument Show builds the window, turns the icon kind into a bitmap,
 * sets the buttons and shows it modally.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Controls
{
  public class MessageBox : Form
  {
    /// <summary>
    /// Overloads without an owner pass null, so the dialog gets no explicit owner window.
    /// </summary>
    public static DialogResult Show(string message)
    {
      return Show(null,message,"");
    }
    
    public static DialogResult Show(string message,string caption)
    {
      return Show(null,message,caption,MessageBoxButtons.OK);
    }

    public static DialogResult Show(string message,string caption,
      MessageBoxButtons buttons)
    {
      return Show(null,message,caption,buttons,MessageBoxIcon.None);
    }

    
    public static DialogResult Show(string message,string caption,
      MessageBoxButtons buttons,MessageBoxIcon icon)
    {
      return Show(null,message,caption,buttons,icon,
        MessageBoxDefaultButton.Button1);      
    }

    public static DialogResult Show(string message,string caption,
      MessageBoxButtons buttons,MessageBoxIcon icon, 
      MessageBoxDefaultButton defaultButton)
    {
      return Show(null,message,caption,buttons,icon,defaultButton);      
    }

    public static DialogResult Show(IWin32Window owner,string message)
    {
      return Show(owner,message,"");
    }

    public static DialogResult Show(IWin32Window owner,string message,string caption)
    {
      return Show(owner,message,caption,MessageBoxButtons.OK);
    }

    public static DialogResult Show(IWin32Window owner,string message, string caption,
      MessageBoxButtons buttons)
    {
      return Show(owner,message,caption,buttons,MessageBoxIcon.None);
    }

    public static DialogResult Show(IWin32Window owner,string message, string caption,
      MessageBoxButtons buttons,MessageBoxIcon icon)
    {
      return Show(owner,message,caption,buttons,icon,
        MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Every other overload ends here, so a change to how the window is set up applies to all of
    /// them.
    /// </summary>
    public static DialogResult Show(IWin32Window owner,string message, string caption,
      MessageBoxButtons buttons, MessageBoxIcon iconType, 
      MessageBoxDefaultButton defaultButton)
    {
      MessageBoxWindow box = new MessageBoxWindow();
      box.Message = message;
      box.Text = caption;
      Icon icon = null;
      // In the MessageBoxIcon enum, Hand and Stop share Error's value, Information shares
      // Asterisk's and Warning shares Exclamation's, so those cases also get an icon. None and any
      // undefined value leave icon null, and MessageIcon is then left unset.
      switch(iconType)
      {
        case MessageBoxIcon.None:
          break;
        case MessageBoxIcon.Asterisk:
          icon = SystemIcons.Asterisk;
          break;
        case MessageBoxIcon.Error://Hand
          icon = SystemIcons.Error;
          break;
        case MessageBoxIcon.Exclamation:
          icon = SystemIcons.Exclamation;
          break;
        case MessageBoxIcon.Question:
          icon = SystemIcons.Question;
          break;
        default:
          break;
      }
      if (icon != null)
      {
        box.MessageIcon = icon.ToBitmap();
      }
      box.SetButtons(buttons);
      box.SetDefaultButton(defaultButton);
      // Blocks until the dialog closes and returns the DialogResult it closed with.
      return box.ShowDialog(owner);
    }
  }
}
