/*
 * Presents a CountryCode as a list row labelled with its name, keeping the object for retrieval.
 */
using System.Windows.Forms;


using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
  public class CountryCodeListViewItem : ListViewItem
  {
    private CountryCode _countryCode;

    public CountryCodeListViewItem(CountryCode countryCode) : base()
    {
      _countryCode = countryCode;
      Text = countryCode.Name;
    }

    public override string ToString()
    {
      // Reads the name from the stored code rather than Text, so later edits to Text don't change
      // it.
      return _countryCode.Name;
    }

    public CountryCode CountryCode
    {
      get { return _countryCode; }
    }
  }
}
