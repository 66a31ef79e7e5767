/*
 * Runs VerifyComponent on each element of a collection that implements IComponentTest, skips all
 * other elements, and gathers the non-null results into one ComponentTestResultCollection.
 */
namespace BraviVia.PMC.Base
{
	using System;
	using System.Collections;
	using System.Diagnostics;

	public class ComponentTestHelper
	{
		public static IComponentTestResultCollection TestComponents(ICollection components)
		{
			ComponentTestResultCollection results = new ComponentTestResultCollection();
			foreach(object obj in components)
			{
				IComponentTest component = obj as IComponentTest;
				if (component != null)
				{
					try
					{
						ComponentTestResult result = component.VerifyComponent();
						if (result != null)results.Add(result);
					}
					catch(Exception ex)
					{
						// A test that throws becomes an error result holding the exception and the
						// stack trace taken here, so one failing component does not stop the
						// others being checked.
						results.Add(
							new ComponentTestResult(
							component, 
							ComponentTestResultType.error, 
							"component test threw an exception",
							ex, 
							new StackTrace().ToString()));
					}
				}
			}
			return results;
		}
	}
}
