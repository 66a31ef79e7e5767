/*
 * Holds one country entry read from an XML node: its name, its numeric code, and optionally a
 * default analog video standard and tuning strategy. The static lookup by code goes through the
 * shared CountryCodeTable.
 */
using System;
using System.Xml;
using Interop.TaldeVel;


namespace BraviVia.PMC.Plugins.PVR.Properties
{

public class CountryCode
{
	private int _code;
	private string _name;
	private tagAnalogVideoStandard _defaultStandard;
	private tagTuningStrategy _defaultTuningStrategy = default(tagTuningStrategy);

	public static CountryCode GetCountyCodeFromCode(int code)
	{
		return CountryCodeTable.Instance.GetByCode(code);
	}

	public CountryCode(XmlNode node)
	{
		// Name and CountryCode are required: a missing attribute or a non-numeric code makes the
		// constructor throw.
		_name = node.Attributes["Name"].Value;
		_code = int.Parse(node.Attributes["CountryCode"].Value);

		try
		{
			// The attribute is prefixed with "AnalogVideo_" and parsed case-insensitively; a
			// missing or unknown value leaves the enum's zero value.
			string defaultStandard = "AnalogVideo_" + node.Attributes["DefaultVideoStandard"].Value;
			this._defaultStandard = (tagAnalogVideoStandard)Enum.Parse(typeof(tagAnalogVideoStandard), defaultStandard, true);
		}
		catch
		{
		}
		
		try
		{
			string defaultTuningStrategy = node.Attributes["DefaultTuningStrategy"].Value;
			this._defaultTuningStrategy = (tagTuningStrategy)Enum.Parse(typeof(tagTuningStrategy), defaultTuningStrategy, true);
		}
		catch{}
	}

	public string Name{get{return _name;}}
	public int Code{get{return _code;}}

	public tagAnalogVideoStandard DefaultVideoStandard{get{return _defaultStandard;}}

	public tagTuningStrategy DefaultTuningStrategy{get{return _defaultTuningStrategy;}}

}
}
