using System;
using System.Reflection;

namespace BraviVia.OOF
{
	#region public enumerations
	/// <summary>
	/// Values follow declaration order and may be stored, so new members go at the end, before
	/// Unknown.
	/// </summary>
	public enum PersistentAttributeType   
	{ 
		ObjectID, 
		/// <summary>
		/// ObjectReference and Array are the kinds handled by IComplexAttribute.
		/// </summary>
		ObjectReference,
		String,                                                                                                                                                                          
		Integer,                                                
		LongInteger,                                            
		Float,  
		Double,                                
		Boolean,                                                
		DateTime,                                               
		TimeSpan,                                               
		Enum,                                                   
		Array,
		/// <summary>
		/// Unlike Array, an IndexedArray keeps positions.
		/// </summary>
		IndexedArray,
		/// <summary>
		/// Fallback for types that cannot be mapped.
		/// </summary>
		Unknown
	}
	#endregion public enumerations

	/// <summary>
	/// simple attribute interface 
	/// </summary>
	///<remark>
	/// the most simple pair is the attribute name 
	/// + attributevalue; both usually implementation specific
	/// 
	///	name and value attribute of a property
	///	PersistentAttribute contain's all necenssary information 
	///	to get to a model element value by the OOF framework.
	///</remark>
	public interface IPersistentAttribute
	{
		///<summary>
		/// currently attribute name and type are ignored;
		///</summary>
		string        Name { get; }
		/// <summary>
		/// PersistentAttributeType decides how a wrapper converts the value to and from storage.
		/// </summary>
		PersistentAttributeType Type { get; }

		/// return the 'proper' method, in that case its possible to call
		/// all necessary function on an attribute a connected with an ui
		/// element for instance
		MethodInfo GetGetter(object obj);
		/// <summary>
		/// The getter and setter are resolved against a given instance, so the same attribute works
		/// for subclasses.
		/// </summary>
		MethodInfo GetSetter(object obj);
	}
}
