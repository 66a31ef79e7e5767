/*
 * Offers the recorder contract for RSS channels. The logic lies in two acceptance checks: a
 * Channel is accepted when any of its descriptors is an RSSChannelDescriptor, and only
 * FileRecordingDeviceDestination targets are accepted. The lifecycle methods return without
 * acting, IsRecording is false, and Task, CurrentTask and GetRecordingResult return null. Event
 * handlers are stored under an instance lock.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
// IRecorder and its delegate stand in PMC base Record, FileRecordingDeviceDestination in LORRETOR base Record (026)
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;

namespace BraviVia.PMC.Plugins.Net.RSS
{
	/// <summary>
	/// Summary description for Recorder.
	/// </summary>
	public class Recorder : System.ComponentModel.Component, IRecorder
	{
		#region Private Members

		private RecordingResultEventHandler m_RecordingResultReadyEvents = null;
		private EventHandler m_RecordingInterruptedEvents = null;
		private EventHandler m_RecordingTickEvents = null;
		#endregion

		#region Public Members

		public Recorder()
		{
		}

		#region IRecorder

		public string Name
		{
			// Runtime type name, so "Recorder" unless subclassed.
			get { return GetType().Name; }
		}

		public SchedulerRecordTask Task
		{
			get { return null; }
		}

		public event RecordingResultEventHandler RecordingResultReady
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_RecordingResultReadyEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_RecordingResultReadyEvents -= value; }
		}

		public event EventHandler RecordingInterrupted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_RecordingInterruptedEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_RecordingInterruptedEvents -= value; }
		}

		public event EventHandler RecordingTick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_RecordingTickEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_RecordingTickEvents -= value; }
		}

		public void PrepareRecording(object obj, DateTime starttime, TimeSpan duration, SchedulerRecordTask task)
		{
		}
		
		public void StartRecording(object obj, DateTime starttime, TimeSpan duration, SchedulerRecordTask task)
		{
		}
		
		public object GetRecordingResult()
		{
			return null;
		}
		
		public void StopRecording()
		{
		}
		
		public bool IsRecording()
		{
			return false;
		}
		
		public bool CanAcceptForRecording(object obj)
		{
			// Non-Channel objects, and null, fail the cast and are rejected. Example: descriptors
			// [other, RSS] return true on the second entry.
			Channel c = obj as Channel;
			if (c != null)
			{
				foreach (object channelDescr in c.ChannelDescriptors)
				{
					if (channelDescr is RSSChannelDescriptor)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		public bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord)
		{
			// The type test also accepts subclasses; a null destination returns false.
			if (destination is FileRecordingDeviceDestination)
			{
				return true;
			}
			return false;
		}

		public void Unlock()
		{}
		
		public void Lock()
		{}
		
		public SchedulerRecordTask CurrentTask
		{
			get { return null; }
		}
		#endregion
		#endregion

	}
}
