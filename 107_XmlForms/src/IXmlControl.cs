namespace XmlForms
{
	/// <summary>
	/// Marks the controls of XmlForms.Controls that are meant to be built from XML.
	/// </summary>
	public interface IXmlControl
	{
	}
}
