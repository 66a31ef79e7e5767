/*
 * Standard TextBox marked with IXmlControl; it adds no behaviour of its own.
 */
namespace XmlForms.Controls
{
	public class TextBox : System.Windows.Forms.TextBox, IXmlControl
	{
	}
}
