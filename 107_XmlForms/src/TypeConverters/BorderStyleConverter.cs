/*
 * Parses BorderStyle names through the enum-name parsing of CombinedEnumConverter.
 */
using System.Windows.Forms;

namespace XmlForms.TypeConverters
{
	public class BorderStyleConverter : CombinedEnumConverter
	{
		public BorderStyleConverter() : base( typeof(BorderStyle) )
		{
		}
	}
}
