namespace BraviVia.Translation
{
	/// <remarks>
	/// Common strings used in multiple files
	/// </remarks>
    public class Consts
    {
		// XML tags
		// schema version #1
        public static readonly string STRINGTABLE_ELEMENT	    = "stringtable";
        /// <summary>
        /// Element and attribute names are compared against lower-cased reader names, so each must
        /// stay all lower case to match.
        /// </summary>
        public static readonly string LANGUAGE_ATTRIBUTE	    = "language";
		// schema version #2
        public static readonly string REFERENCE_LANGUAGE_ATTRIBUTE= "reflanguage";
        public static readonly string VERSION_ATTRIBUTE		    = "version";
		// schema version #3
		public static readonly string LANGUAGE_NAME_ATTRIBUTE	= "languageName";
	    /// <summary>
	    /// The lower-case rule does not hold for this one: the reader looks it up with
	    /// GetAttribute, which matches case exactly.
	    /// </summary>
	    public static readonly string STRING_ELEMENT            = "string";
	}
}
