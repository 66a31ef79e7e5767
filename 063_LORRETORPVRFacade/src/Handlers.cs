/*
 * Delegate types for events about channel changes, failed playback, the active player and player
 * layout, scheduled recording changes and current-object changes. Handlers receive names,
 * controls, flags or IObjectID values, and only ChannelChangedExternallyHandler returns a value.
 */
using System.Collections;
using System.Windows.Forms;
using BraviVia.OOF;

namespace LORRETOR.PVR.Facade
{
	public delegate void ChannelChangedHandler(string aNewChannelName, bool realSwitch);
	public delegate bool ChannelChangedExternallyHandler(string aNewChannelName);
	public delegate void PlayFailedEventHandler(object aSender, string aMessage);
	public delegate void ActivePlayerChangedHandler(Control aPlayer);
	public delegate void LayoutPlayersHandler(Control aParent, ArrayList players);
	public delegate void ScheduledRecordingChangedEventHandler(IObjectID aTaskId, IObjectID anEpgEntryId);
	public delegate void RecordingSchedulesChangedHandler(IObjectID aTaskId);
	public delegate void CurrentObjectChangedHandler(bool realSwitch, bool externalSwitch);
}
