/*
 * Marks what kind of text a string property holds, such as a filename or an email address.
 */
using System;

namespace BraviVia.PMC.Base.PropertyAttributes
{
    [ Serializable ]
	public enum StringContentType
	{
		Normal, Filename, Directory, Selection, EmailAddress
	}
}
