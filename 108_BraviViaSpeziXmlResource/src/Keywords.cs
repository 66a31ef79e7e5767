/*
 * Holds the literal names the XML resource code matches against elements, attributes and
 * processing-instruction targets; XML matching is case-sensitive, so the casing here matters.
 */
using System;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Summary description for Keywords.
	/// </summary>
	public sealed class Keywords
	{
		/// <summary>
		/// Attribute names of an assembly processing instruction.
		/// </summary>
		public sealed class Assembly
		{
			public const string Name = "name";
			public const string Version = "version";
			public const string Culture = "culture";
			public const string PublicKeyToken = "PublicKeyToken";
		}
		
		public const string ControlId = "ControlID";
		public const string Name = "Name";
		public const string Using = "Using";
		public const string UsingId = "UsingId";
		public const string Class = "Class";
		public const string Mapping = "mapping";
	}
}
