/*
 * Defines two settings entries that differ only in their Id prefix, each showing a
 * CalibrationPanel for the object it was given. The panel is built on first access of Page and
 * then reused. Id is derived from the name and Text is the name's translation; the setters for Id
 * and Text discard their values.
 */
using System;
using System.Windows.Forms;

using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
	/// <summary>
	/// Summary description for AntennaCalibrationSettingsImpl.
	/// </summary>
	public class AntennaCalibrationSettingsImpl : SettingsImpl
	{
		private object _objectToConfigure;
		private string _name;

		public AntennaCalibrationSettingsImpl(string name, object objectToConfigure)
      : base(name, typeof(CalibrationPanel))
    {
      _objectToConfigure = objectToConfigure;
      _name = name;
		}

		public override System.Windows.Forms.Control Page
		{
			get
			{
				if (m_Page==null)
				{
					m_Page = new CalibrationPanel(_objectToConfigure);
				}
				return m_Page;
			}
		}

		public override string Id
		{
      get
      {
        // Dots in the name become underscores after the prefix, so the name "A.B" gives
        // "Channels.Calibrate_NotSupported.A_B".
        return "Channels.Calibrate_NotSupported." + _name.Replace(".","_");
      }
			set
			{
			}
		}

		public override string Text
		{
			get
			{
        return Global.Translated(_name);
			}
			set
			{
			}
		}
	}

  public class WizardAntennaCalibrationSettingsImpl : SettingsImpl
	{
		private object _objectToConfigure;
		private string _name;

    public WizardAntennaCalibrationSettingsImpl(string name, object objectToConfigure)
      : base(name, typeof(CalibrationPanel))
    {
      _objectToConfigure = objectToConfigure;
      _name = name;
		}

		public override System.Windows.Forms.Control Page
		{
			get
			{
				// Because of lazy creation, the same panel, with whatever state it holds, is
				// returned on every later access.
				if (m_Page==null)
				{
					m_Page = new CalibrationPanel(_objectToConfigure);
				}
				return m_Page;
			}
		}

		public override string Id
		{
      get
      {
        return "Scan.Calibrate_NotSupported." + _name.Replace(".","_");
      }
			set
			{
			}
		}

		public override string Text
		{
			get
			{
        return Global.Translated(_name);
			}
			set
			{
			}
		}
	}
}
