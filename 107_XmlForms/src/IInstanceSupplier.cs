using System.Xml;

namespace XmlForms
{
  /// <summary>
  /// This is the interface for the instance supplier that we use to create instances of
  /// the objects inside the resource.
  /// </summary>
  public interface IInstanceSupplier 
  {
    //!\brief Gains access on the namespaces used by the factory.
    NamespaceCollection Namespaces {get;set;}

    //!\brief Create an instance of the specified type.
    object GetObject(string typename, XmlElement node);
	  /// <summary>
	  /// Parent is null for the top object of a tree.
	  /// </summary>
	  void LinkObjects(object parent, object obj);
    /// <summary>
    /// Returns false when the property cannot be set; the builder then throws unless unknown
    /// attributes are ignored.
    /// </summary>
    bool SetProperty(object obj, string propname, string val);
  }
}
