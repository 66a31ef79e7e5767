using System;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// Describes the method to instanciate a component. The default is none,
	/// the class library cannot instanciate the class.
	/// </summary>
	public class ComponentInstanciationMethod : Attribute
	{
		public ComponentInstanciationMethod(){}
		public ComponentInstanciationMethod(ComponentInstanciationAutomation method)
		{ 
			_method = method;
		}
		/// <summary>Type of instanciation <see cref="BraviVia.PMC.Base.ComponentInstanciationAutomation"/>.</summary>
		public ComponentInstanciationAutomation Automation { get { return _method; } }
		/// <summary>
		/// The default is None, as set by the parameterless constructor, so the attribute alone
		/// does not enable instantiation.
		/// </summary>
		private ComponentInstanciationAutomation _method = ComponentInstanciationAutomation.None;
	}
}
