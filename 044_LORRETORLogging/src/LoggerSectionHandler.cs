using System.Xml;
using System.Configuration;

namespace LORRETOR.Logging
{
	/// <summary>
	/// Logger configuration section handler for .Net.
	/// </summary>
	internal class LoggerSectionHandler : IConfigurationSectionHandler
	{
		/// <summary>
		/// Creates logger configurations section object.
		/// </summary>
		public object Create(object parent, object configContext, XmlNode section)
		{
			// The XML is kept unparsed and read on each property access, so nothing is validated
			// at load.
			return new LoggerSection(section);
		}
	}
}
