namespace BraviVia.PMC.Base.UI
{
	/// <summary>
	/// The user interface of a PMC application, made for the application it belongs to. The
	/// recorder shows none of its own: it leaves the "PMC.UI." plug-ins out.
	/// </summary>
	public class UIWrapper
	{
		private PMCApplication _application = null;

		public UIWrapper(PMCApplication application)
		{
			_application = application;
		}

		public PMCApplication Application
		{
			get { return _application; }
		}
	}
}
