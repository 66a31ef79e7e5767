using System;

namespace BraviVia.PMC.Base.PropertyAttributes
{
	/// <summary>
	/// Marks what a string property holds, so that StringPropertyEditorFactory picks its editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class StringContentAttribute : Attribute
	{
		private StringContentType _type;

		public StringContentAttribute(StringContentType type)
		{
			_type = type;
		}

		public StringContentType Type
		{
			get { return _type; }
		}
	}
}
