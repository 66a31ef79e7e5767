using System;

namespace BraviVia.BaseControls.XmlResource
{
    /// <summary>
    /// Element and attribute names used in the control XML.
    /// </summary>
    public sealed class Keywords
    {
        public const string ControlId = "ControlID";
        public const string Name = "Name";
        public const string Using = "Using";
        public const string UsingId = "UsingId";
        public const string Class = "Class";
        /// <summary>
        /// Lower-case, because it is the target of the mapping processing instruction and must be
        /// spelled exactly that way.
        /// </summary>
        public const string Mapping = "mapping";

        /// <summary>
        /// Attribute names describing an assembly.
        /// </summary>
        public sealed class Assembly
        {
            /// <summary>
            /// These attribute names differ in case, and XML attribute names are case-sensitive.
            /// </summary>
            public const string Name = "name";
            public const string Version = "version";
            public const string Culture = "culture";
            public const string PublicKeyToken = "PublicKeyToken";
        }//Assembly
    }//Keywords
}//namespace
