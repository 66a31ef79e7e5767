using System;
using System.Reflection;

namespace BraviVia.Translation 
{
	/// <remarks>
	/// The XmlSchemaVersion attribute is intended to be used when specifying an XML schema version that
	/// this assembly requires.
	/// </remarks>
    public class XmlSchemaVersion : Attribute
    {
        public XmlSchemaVersion(string aValue) {
            this.value = aValue;
        }

        public string Value 
        {
            get { return value; }
        }

		public static Version GetSchemaVersion()
		{
			Assembly current = Assembly.GetExecutingAssembly();
			// Reads the attribute on the assembly that holds this class, not on the caller.
			object[] attrs = current.GetCustomAttributes(typeof(XmlSchemaVersion), false);
			string sVersion = null;
			// we have only one attribute
			if (attrs.Length > 0) 
			{
				sVersion = ((XmlSchemaVersion)attrs[0]).Value;
			}

			// With no attribute the value is null and CreateVersion throws.
			return CreateVersion(sVersion);
		}

		public static Version CreateVersion(string aString)
		{
			try 
			{
				// The text needs two to four numeric parts, for example "2.0".
				return new Version(aString);
            }
            catch (Exception e) 
			{
				throw new ApplicationException("Invalid version format!" + e.Message);
			}
		}

		private string value;
	}
}
