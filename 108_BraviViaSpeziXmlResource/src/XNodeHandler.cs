using System.Xml;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Handler called for a node during a walk of an XML tree.
	/// </summary>
	public delegate void NodeHandler(XmlNode node);

	/// <summary>
	/// The handler receives the newly constructed object together with the element it was built
	/// from.
	/// </summary>
	public delegate void PostCreateObjectEventHandler(object objCreated, XmlNode node);
}
