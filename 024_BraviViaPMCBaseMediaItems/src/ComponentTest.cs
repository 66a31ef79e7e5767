/*
 * Reports an error result when the PMC database check fails, otherwise a default result;
 * HasPMCDatabase returns true, so the default result is returned.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ComponentTest : System.ComponentModel.Component, IComponentTest
	{
		#region IComponentTest Members

		public ComponentTestResult VerifyComponent()
		{
			if (!HasPMCDatabase())
			{	
				return new ComponentTestResult(this, ComponentTestResultType.error, "no PMC database accessable");
			}
			return new ComponentTestResult(this);
		}
		#endregion

		private bool HasPMCDatabase()
		{
			return true;
		}
	}
}
