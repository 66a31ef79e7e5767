/*
 * Entry that stores a string Id as the key and a string File as the value.
 */
using System.Drawing;

namespace XmlForms.Collections
{
	public class Bitmap : CDictionaryEntry
	{
		public string Id
		{
			get { return (string)Key; }
			set { Key = value; }
		}

		public string File
		{	
			get { return (string)Value; }
			set { Value = value; }
		}
	}
}
