namespace Elreno.Spezi.Controls
{
	public partial class GalrozaProgressBar
	{
		/// <summary>
		/// A bar with no images yet; ProgressLocation and ProgressMaxSize place the progress area.
		/// </summary>
		public GalrozaProgressBar()
		{
		}
	}
}
