/*
 * Defines the "ImportExport" settings page, whose contents ImportExportPanel shows.
 */
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.ImportExport
{
	public class ImportExportSettingsImpl : SettingsImpl
	{
		public ImportExportSettingsImpl() : base( "ImportExport", typeof( ImportExportPanel ) )
		{
		}
	}
}
