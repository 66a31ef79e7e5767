using System;

namespace BraviVia.OOF
{
	/// <summary>
	/// modifiers for property queries
	/// </summary>
	public enum PropertyQueryModifier
	{
		/// just "give me all values"
		All,
		/// the "distinct" modifier
		Unique,
		/// min value
		Min,
		/// max value
		Max,
		/// "give me all values in a range"
		Range,
		/// not supported yet
		Count
	}

	/// <summary>
	/// a property values query interface. used to fetch for instance
	/// all different values of a certain attribute/property/field
	/// or the min/max value range or 'all values in a range' 
	/// </summary>
	public interface IPropertyQuery : IQuery
	{
		/// <summary>
		/// the name of the property
		/// </summary>
		string PropertyName {get;set;}
		/// <summary>
		/// what to do...
		/// </summary>
		PropertyQueryModifier Modifier {get;set;}
	}
}
