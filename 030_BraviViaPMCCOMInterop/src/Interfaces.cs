/*
 * Declares the COM-visible contracts through which scripts reach channel lists, the channel
 * manager, tasks and the task manager. Each interface carries a fixed Guid and each member a
 * DispId, so late-bound callers find members by number rather than by name. The managers hand out
 * lists and tasks, while each list holds IChannel items and each task points at one channel.
 * Scripts can enumerate a collection by reading Count and then calling the matching int-taking
 * getter.
 */
using System;
using System.Runtime.InteropServices;

namespace BraviVia.PMC.COMInterop {
	/// <summary>
	/// IChannelList exposes elements of ChannelList that are useful to scripting.
	/// </summary>
	[Guid("968C6741-AC5C-485a-B266-CB1A85135A03")]
	public interface IChannelList {
		/// <summary>
		/// DispIds are counted from 1 within each interface, and changing one would break scripts
		/// that rely on that dispatch number.
		/// </summary>
		[DispId(1)]
		string Name { get; }

		[DispId(2)]
		bool Editable { get; }

		[DispId(3)]
		IChannel[] GetChannels();

		[DispId(4)]
		IChannel GetChannelByName(string name);

		[DispId(5)]
		void AddChannel(IChannel channel);

		[DispId(6)]
		void RemoveChannel(IChannel channel);

		[DispId(7)]
		IChannel GetChannelByIndex(int index);

		[DispId(8)]
		IChannel GetChannelById(string id);

		/// <summary>
		/// Count pairs with GetChannelByIndex and GetChannel, both taking an int, so a script can
		/// walk the list without using the array from GetChannels.
		/// </summary>
		[DispId(9)]
		int Count {
			get;
		}

		[DispId(10)]
		IChannel GetChannel(int c);

		[DispId(11)]
		string MediaType {
			get;
		}

		[DispId(12)]
		string ChannelType {
			get;
		}

		/// <summary>
		/// Sort takes its ordering as a string, so which values are accepted depends on the
		/// implementing class.
		/// </summary>
		[DispId(13)]
		void Sort(string sortType);

		[DispId(14)]
		string DisplayName {
			get;
		}
	} // interface IChannelList


	/// <summary>
	/// IChannelManager provides high level managment of ChannelLists.
	/// </summary>
	[Guid("59D6C2A0-235C-468d-B7BC-54CA716D26A5")]
	public interface IChannelManager {
		[DispId(1)]
		IChannelList GetChannelListByName(string name);

		[DispId(2)]
		IChannelList[] GetChannelLists();

		[DispId(3)]
		IChannel GetChannelByName(string name);

		[DispId(4)]
		IChannelList CreateChannelList(string name);

		[DispId(5)]
		void AddChannelList(IChannelList list);

		[DispId(6)]
		void RemoveChannelList(IChannelList list);

		[DispId(7)]
		IChannel GetChannelById(string id);
		
		/// <summary>
		/// Count and GetChannelList(int ci) give the same index-based walk over lists that
		/// IChannelList gives over channels.
		/// </summary>
		[DispId(8)]
		int Count {
			get;
		}

		[DispId(9)]
		IChannelList GetChannelList(int ci);

		[DispId(10)]
		void Sort(string sortType);

	} // interface IChannelManager


	/// <summary>
	/// ITask provides a script interface to a task.
	/// </summary>
	[Guid("29039878-3CF1-4a37-A9FF-9BC935D5D89F")]
	public interface ITask {
		/// <summary>
		/// A task's channel can be set either as an IChannel object or through the ChannelId
		/// string.
		/// </summary>
		[DispId(1)]
		IChannel Channel {
			get;
			set;
		}
		
		[DispId(2)]
		string StartTimeText {
			get;
			set;
		}

		[DispId(3)]
		string DurationText {
			get;
			set;
		}
		
		[DispId(4)]
		string LastRunTimeText {
			get;
		}

		[DispId(5)]
		string NextRunTimeText {
			get;
		}

		[DispId(6)]
		string Quality {
			get;
			set;
		}

		[DispId(7)]
		string Type {
			get;
			set;
		}

		[DispId(8)]
		string Title {
			get;
			set;
		}

		[DispId(9)]
		string Description {
			get;
			set;
		}

		[DispId(10)]
		string Filename {
			get;
			set;
		}

		[DispId(11)]
		string LastUsedFilename {
			get;
		}

		[DispId(12)]
		void Stop();

		[DispId(13)]
		void Resume();

		[DispId(14)]
		void Suspend();

		[DispId(15)]
		void Commit();

		[DispId(16)]
		void Delete();

		[DispId(17)]
		bool Verify();

		[DispId(18)]
		string CreateNewFilename();

		[DispId(19)]
		bool IsRunning();

		[DispId(20)]
		bool IsSuspended();

		[DispId(21)]
		string Id {
			get;
		}

		[DispId(22)]
		string ChannelId {
			get;
			set;
		}
		
		[DispId(23)]
		string StartTime {
			get;
			set;
		}

		[DispId(24)]
		string Duration {
			get;
			set;
		}

		[DispId(25)]
		string NextRunTime {
			get;
		}
		
		[DispId(26)]
		string LastRunTime {
			get;
		}
		
		[DispId(27)]
		ITask[] GetConflicts();

		/// <summary>
		/// DisplayName has no DispId attribute, so its dispatch number is assigned by the interop
		/// runtime rather than fixed here.
		/// </summary>
		string DisplayName {
			get;
		}


	} // interface ITask



	/// <summary>
	/// ITaskManager tracks all Tasks.
	/// </summary>
	[Guid("9AD3835C-4C5D-4da4-880F-A5F0C582A333")]
	public interface ITaskManager {
		[DispId(1)]
		ITask CreateTask();

		[DispId(2)]
		ITask[] GetTasks();

		/// <summary>
		/// Count and GetTask(int ci) allow index-based enumeration of tasks alongside GetTasks.
		/// </summary>
		[DispId(3)]
		int Count {
			get;
		}

		[DispId(4)]
		ITask GetTask(int ci);

	} // interface ITaskManager


}
