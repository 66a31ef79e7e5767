using System;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// A docking rule looks at the child's current bounds against its owner's bounds and may move
	/// or resize the child and set the docking flags; rules run one after another on one state.
	/// </summary>
	public interface IDockingRule 
	{
		void Apply(DockingState aDockingState);
	}
}
