/*
 * Wraps a tuner band as a list row that shows its translated name and copies the band's middle,
 * lower and upper frequencies, so the settings UI can test frequencies against the band without
 * keeping the band object.
 */
using System.Windows.Forms;


using Interop.TaldeVel;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Plugins.PVR.SettingsUI
{
  public class BandListViewItem : ListViewItem
  {
    private string _name;
    private int _midFrequency;
    private int _minFrequency;
    private int _maxFrequency;

    public BandListViewItem(IBand band) : base()
    {
      _name = band.Name;
      Text = Global.Translated(_name);

      // A band matching none of the three interfaces leaves all frequencies at zero, so IsInBand
      // then accepts only 0.
      if (band is IAnalogTvBand)
      {
        IAnalogTvBand atvBand = band as IAnalogTvBand;
        _midFrequency = atvBand.MidFrequency;
        _minFrequency = atvBand.LowerFrequency;
        _maxFrequency = atvBand.UpperFrequency;
      }
      else if (band is IFMRadioBand)
      {
        IFMRadioBand fmBand = band as IFMRadioBand;
        _midFrequency = fmBand.MidFrequency;
        _minFrequency = fmBand.LowerFrequency;
        _maxFrequency = fmBand.UpperFrequency;
      }
      else if (band is IDVBBand)
      {
        IDVBBand dvbBand = band as IDVBBand;
        _midFrequency = dvbBand.MidFrequency;
        _minFrequency = dvbBand.LowerFrequency;
        _maxFrequency = dvbBand.UpperFrequency;
      }
    }

    public override string ToString()
    {
      return Text;
    }

    public int MidFrequency
    {
      get { return _midFrequency; }
    }

    public int MinFrequency
    {
      get { return _minFrequency; }
    }

    public int MaxFrequency
    {
      get { return _maxFrequency; }
    }

    /// <summary>
    /// Both limits are inclusive: with limits 100 and 200, both 100 and 200 pass and 201 fails.
    /// </summary>
    public bool IsInBand(int frequency)
    {
      return _minFrequency <= frequency && frequency <= _maxFrequency;
    }
  }
}
