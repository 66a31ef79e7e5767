/*
 * Entry keyed by a string Id whose new Value property stores and casts a System.Drawing.Font.
 */
namespace XmlForms.Collections
{
	public class Font : CDictionaryEntry
	{
		public string Id
		{
			get { return (string)Key; }
			set { Key = value; }
		}

		public new System.Drawing.Font Value
		{	
			get { return (System.Drawing.Font)base.Value; }
			set { base.Value = value; }
		}
	}
}
