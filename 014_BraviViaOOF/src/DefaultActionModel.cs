/*
 * An action whose work is a delegate supplied at construction, run when the action is executed
 * while enabled.
 */
namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for DefaultActionModel.
	/// </summary>
	public class DefaultActionModel : AbstractActionModel
	{
		private ActionModelExecuteMethod _method = null;

		public DefaultActionModel(string name, IBusinessProcess process, ActionModelExecuteMethod method) : base(name, process)
		{
			_method = method;
		}
		 
		protected override void ExecuteImplementation()
		{
			// A null delegate makes Execute do nothing.
			if (_method != null && Enabled)
			{
				_method.Invoke();
			}
		}
	}
}
