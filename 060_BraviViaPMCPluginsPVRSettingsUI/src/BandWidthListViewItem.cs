/*
 * Holds a bandwidth as a list row whose text is the raw number plus "kHz" (8000 shows as
 * "8000kHz"), while Value keeps the integer.
 */
using System.Windows.Forms;


namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
  public class BandWidthListViewItem : ListViewItem
  {
    private int _value;

    public BandWidthListViewItem(int value) : base()
    {
      _value = value;
      Text = value + "kHz";
    }


    public override string ToString()
    {
      return Text;
    }

    public int Value
    {
      get { return _value; }
    }
  }
}
