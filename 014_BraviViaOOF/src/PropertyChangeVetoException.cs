/*
 * Its only constructor is private, so no code outside this class can create an instance.
 */
using System;

namespace BraviVia.OOF
{
    internal class PropertyChangeVetoException : Exception
    {
	    private PropertyChangeVetoException() : base("property change permitted!")
	    {
	    }
    }
}
