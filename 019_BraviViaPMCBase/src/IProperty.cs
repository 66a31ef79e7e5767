/*
 * Describes one property: name, category, description and type, plus current and default values,
 * allowed values or stepping, read-only, availability and enabled flags, and a ValueChanged event.
 */
using System;

namespace BraviVia.PMC.Base
{
	public interface IProperty
	{
		string Name{get;}
		string Category{get;}
		string Description{get;}
		Type ValueType{get;}

		object Value{get; set;}
		object Default{get;}

		object[] PossibleValues{get;}
		object ValueStepping{get;}

		bool ReadOnly {get;}
		bool Available {get;}
		bool Enabled {get;}

		event EventHandler ValueChanged;
	}
}
