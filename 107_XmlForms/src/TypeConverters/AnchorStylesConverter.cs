/*
 * Parses combined AnchorStyles names, such as "Top, Left", into one flag value.
 */
using System.Windows.Forms;

namespace XmlForms.TypeConverters
{
	public class AnchorStylesConverter : CombinedEnumConverter
	{
		public AnchorStylesConverter() : base( typeof(AnchorStyles) )
		{
		}
	}
}
