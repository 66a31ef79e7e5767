// Stands in for the media server's folder watcher plugin (IPFolderWatchManager, a service of the
// media context) and its folder watches, the import folders: each watch is kept in the media
// server's settings, HKLM\Software\Elreno Systems\MediaManager\FolderWatches\<key> (values Name,
// Path, IncludeSubdirectories, Enabled), and running it indexes its folder into the media database.
// Nothing follows the file system meanwhile: a folder is indexed again when its watch runs.
using System;
using System.Collections;
using Microsoft.Win32;

namespace BraviVia.MediaServer
{
	public enum WorkflowStates
	{
		Stopped,
		Running
	}

	public interface IPWorkflow
	{
		WorkflowStates WorkflowState { get; }
		void Run();
		void Stop();
	}

	public interface IPMediaServerPlugin : IPWorkflow
	{
		string Name { get; }
		Guid Guid { get; }
	}

	public interface IPRecurrentTask
	{
		TimeSpan StartDelay { get; set; }
		TimeSpan LoopInterval { get; set; }
		void WakeUp();
	}

	public interface IPFolderWatch
	{
		string Name { get; set; }
		string Path { get; set; }
		bool IncludeSubdirectories { get; set; }
		bool Enabled { get; set; }
	}

	public interface IPFolderWatchManager : IPMediaServerPlugin
	{
		IPFolderWatch Find(string path);
		IPFolderWatch CreateFolderWatch();
		void Add(IPFolderWatch folderWatch);
		void Remove(IPFolderWatch folderWatch);
	}

	public class FolderWatch : IPFolderWatch, IPWorkflow
	{
		private MediaContext _context;
		private WorkflowStates _state = WorkflowStates.Stopped;
		private string _name = "";
		private string _path = "";
		private bool _includeSubdirectories = true;
		private bool _enabled = true;

		/// <summary>
		/// The settings key of the watch once it is added.
		/// </summary>
		internal string Key = null;

		public FolderWatch(IPMediaContext context)
		{
			_context = (MediaContext)context;
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		public bool IncludeSubdirectories
		{
			get { return _includeSubdirectories; }
			set { _includeSubdirectories = value; }
		}

		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public WorkflowStates WorkflowState
		{
			get { return _state; }
		}

		/// <summary>
		/// Indexes the folder now.
		/// </summary>
		public void Run()
		{
			_state = WorkflowStates.Running;
			_context.Database.Import(_path, _includeSubdirectories);
		}

		public void Stop()
		{
			_state = WorkflowStates.Stopped;
		}
	}

	/// <summary>
	/// A folder to import once: a folder watch that is not kept in the settings.
	/// </summary>
	public class FolderImporter : FolderWatch
	{
		public FolderImporter(IPMediaContext context) : base(context)
		{
		}
	}

	public class FolderWatchManager : IPFolderWatchManager
	{
		private const string WatchesKey = MediaContext.SettingsKey + "\\FolderWatches";

		private MediaContext _context;
		private ArrayList _watches = new ArrayList();
		private WorkflowStates _state = WorkflowStates.Stopped;

		/// <summary>
		/// Reads the folder watches from the settings.
		/// </summary>
		internal FolderWatchManager(MediaContext context)
		{
			_context = context;

			RegistryKey key = Registry.LocalMachine.OpenSubKey(WatchesKey);
			if (key == null)
			{
				return;
			}
			foreach (string name in key.GetSubKeyNames())
			{
				RegistryKey k = key.OpenSubKey(name);
				FolderWatch watch = new FolderWatch(context);
				watch.Key = name;
				watch.Name = (string)k.GetValue("Name", name);
				watch.Path = (string)k.GetValue("Path", "");
				watch.IncludeSubdirectories = Convert.ToInt32(k.GetValue("IncludeSubdirectories", 1)) != 0;
				watch.Enabled = Convert.ToInt32(k.GetValue("Enabled", 1)) != 0;
				_watches.Add(watch);
			}
		}

		public string Name
		{
			get { return "Folder Watcher"; }
		}

		public Guid Guid
		{
			get { return PluginTypes.FolderWatcher; }
		}

		public WorkflowStates WorkflowState
		{
			get { return _state; }
		}

		/// <summary>
		/// Runs every enabled watch, which indexes its folder.
		/// </summary>
		public void Run()
		{
			_state = WorkflowStates.Running;
			foreach (FolderWatch watch in _watches)
			{
				if (watch.Enabled)
				{
					watch.Run();
				}
			}
		}

		public void Stop()
		{
			_state = WorkflowStates.Stopped;
			foreach (FolderWatch watch in _watches)
			{
				watch.Stop();
			}
		}

		/// <summary>
		/// Paths are compared as Windows does, without regard to case or a closing separator.
		/// </summary>
		public IPFolderWatch Find(string path)
		{
			foreach (FolderWatch watch in _watches)
			{
				if (string.Compare(watch.Path.TrimEnd('\\', '/'), path.TrimEnd('\\', '/'), true) == 0)
				{
					return watch;
				}
			}
			return null;
		}

		public IPFolderWatch CreateFolderWatch()
		{
			return new FolderWatch(_context);
		}

		/// <summary>
		/// Keeps the watch in the settings; it indexes its folder when it runs.
		/// </summary>
		public void Add(IPFolderWatch folderWatch)
		{
			FolderWatch watch = (FolderWatch)folderWatch;
			watch.Key = Guid.NewGuid().ToString("N");

			RegistryKey k = Registry.LocalMachine.CreateSubKey(WatchesKey + "\\" + watch.Key);
			k.SetValue("Name", watch.Name);
			k.SetValue("Path", watch.Path);
			k.SetValue("IncludeSubdirectories", watch.IncludeSubdirectories ? 1 : 0);
			k.SetValue("Enabled", watch.Enabled ? 1 : 0);
			k.Close();

			_watches.Add(watch);
		}

		public void Remove(IPFolderWatch folderWatch)
		{
			FolderWatch watch = (FolderWatch)folderWatch;
			watch.Stop();
			Registry.LocalMachine.DeleteSubKeyTree(WatchesKey + "\\" + watch.Key);
			_watches.Remove(watch);
		}
	}
}
