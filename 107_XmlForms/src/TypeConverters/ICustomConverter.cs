namespace XmlForms.TypeConverters
{
  /// <summary>
  /// Supplier for custom values
  /// </summary>
  public interface ICustomConverter
  {
    /// <summary>
    /// Converts a resource value string into the converter's object type.
    /// </summary>
    object FromString(string s);
  }
}
