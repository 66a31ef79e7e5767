/*
 * Entry keyed by a string Id; its new Value hides the base property and casts to
 * System.Drawing.Color.
 */
using System.Drawing;

namespace XmlForms.Collections
{
	public class Color : CDictionaryEntry
	{
		public string Id
		{
			get { return (string)Key; }
			set { Key = value; }
		}

		public new System.Drawing.Color Value
		{	
			get { return (System.Drawing.Color)base.Value; }
			set { base.Value = value; }
		}
	}
}
