/*
 * Stores each persistent object as its own XML file in a folder named after the object type's full
 * name, and reports outside changes to that folder as object events. GetFilename maps an object id
 * to a path for reads, writes and deletes. Writes and deletes first claim the single
 * _fileInProgress slot with Interlocked.CompareExchange, sleep-polling until it is free, and the
 * watcher handlers skip events for the path held there. New ids come from a counter kept in
 * index.txt. Static tick and count totals, shared by all instances, are printed by DebugDumpStats
 * and zeroed by DebugResetStats.
 */
namespace BraviVia.OOF
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Collections;
	using System.Threading;

	/// <summary>
	/// File persistency. One file per object.
	/// </summary>
	public class BaseWrapperFileDirect : BaseWrapperFile, IObjectPersistencyWatcher
	{
		/// <summary>
		/// -1 means the counter has not yet been loaded from index.txt; after the first load it
		/// only advances in memory and is written back.
		/// </summary>
		private		long			_lastObjectIndex	= -1;
		private		string			_indexFileName;
		/// <summary>
		/// Null when no write or delete is running, String.Empty while one is being claimed, then
		/// the full path of the file being written or deleted.
		/// </summary>
		private		string			_fileInProgress		= null;
		private		FileSystemWatcher	_filesystemwatcher;
		/// <summary>
		/// Reference count behind Enable; the watcher raises events only while it is above zero.
		/// </summary>
		private		int				_enableCount		= 0;


		public static void DebugResetStats()
		{
			_timeWriteFile		= 0;
			_timeWriteWaitFile	= 0;
			_timeWriteIOFile	= 0;
			_timeWriteXMLFile	= 0;
			_timeWriteMiscFile	= 0;
			_countWriteFile		= 0;
			_errorsWriteFile	= 0;
			_timeReadFile	= 0;
			_timeReadOpenFile	= 0;
			_timeReadParseFile	= 0;
			_countReadFile		= 0;
			_errorsReadFile		= 0;
			_timeDeleteFile		= 0;
			_countDeleteFile		= 0;
			_errorsDeleteFile		= 0;
			_countWatcherEvent	= 0;
		}

		public static void DebugDumpStats()
		{
			Console.WriteLine("BaseWrapperFileDirect - status");
			Console.WriteLine("Write (count) :"+_countWriteFile);
			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds; 25000 ticks prints
			// as 2ms because of integer division.
			Console.WriteLine("Write (time)  :"+(_timeWriteFile/10000)+"ms");
			Console.WriteLine("WriteW(time)  :"+(_timeWriteWaitFile/10000)+"ms");
			Console.WriteLine("WriteI(time)  :"+(_timeWriteIOFile/10000)+"ms");
			Console.WriteLine("WriteX(time)  :"+(_timeWriteXMLFile/10000)+"ms");
			Console.WriteLine("WriteM(time)  :"+(_timeWriteMiscFile/10000)+"ms");
			if (_countWriteFile > 0)
			{
				// The float cast keeps fractions: 25000 ticks over 2 writes prints 1.25ms. The
				// count check above prevents division by zero.
				Console.WriteLine("Write (time/1):"+((float)_timeWriteFile/(10000*_countWriteFile))+"ms");
				Console.WriteLine("WriteW(time/1):"+((float)_timeWriteWaitFile/(10000*_countWriteFile))+"ms");
				Console.WriteLine("WriteI(time/1):"+((float)_timeWriteIOFile/(10000*_countWriteFile))+"ms");
				Console.WriteLine("WriteX(time/1):"+((float)_timeWriteXMLFile/(10000*_countWriteFile))+"ms");
				Console.WriteLine("WriteM(time/1):"+((float)_timeWriteMiscFile/(10000*_countWriteFile))+"ms");
			}
			Console.WriteLine("Write (errors):"+_errorsWriteFile);
			Console.WriteLine("Read (count) :"+_countReadFile);
			Console.WriteLine("Read (time)  :"+(_timeReadFile/10000)+"ms");
			Console.WriteLine("ReadO(time)  :"+(_timeReadOpenFile/10000)+"ms");
			Console.WriteLine("ReadP(time)  :"+(_timeReadParseFile/10000)+"ms");
			if (_countReadFile > 0)
			{
				Console.WriteLine("Read (time/1):"+((float)_timeReadFile/(10000*_countReadFile))+"ms");
				Console.WriteLine("ReadO (time/1):"+((float)_timeReadOpenFile/(10000*_countReadFile))+"ms");
				Console.WriteLine("ReadP (time/1):"+((float)_timeReadParseFile/(10000*_countReadFile))+"ms");
			}
			Console.WriteLine("Read (errors):"+_errorsReadFile);
			Console.WriteLine("Delete (count) :"+_countDeleteFile);
			Console.WriteLine("Delete (time)  :"+(_timeDeleteFile/10000)+"ms");
			if (_countDeleteFile > 0)
			{
				Console.WriteLine("Delete (time/1):"+((float)_timeDeleteFile/(10000*_countDeleteFile))+"ms");
			}
			Console.WriteLine("Delete (errors):"+_errorsDeleteFile);
			Console.WriteLine("Events (count) :"+_countWatcherEvent);
		}

		public BaseWrapperFileDirect( Type classType, string path ) : base( classType, path )
		{
			Path = path;
			// The type name is appended directly, so path needs a trailing backslash: "C:\data\"
			// with type "A.B" gives "C:\data\A.B\".
			Path = Path + ObjectType.FullName + @"\";
			_indexFileName = Path + "index.txt";
			GetAttributes();
		
			// The watcher is built here but raises no events until Enable is set true.
			Initialize();
		}

		public BaseWrapperFileDirect( Type classType,  Type oidType, string path) : base(classType, oidType,path)
		{
			Path = path;
			Path = Path + ObjectType.FullName + @"\";
			_indexFileName = Path + "index.txt";
			GetAttributes();
			
			Initialize();
		}

		private void Initialize()
		{
			_filesystemwatcher = new FileSystemWatcher();
			// Setting Path throws if the type folder does not exist yet. Subdirectories are not
			// watched by default, so files placed under hint subfolders raise no events.
			_filesystemwatcher.Path = this.Path;
			_filesystemwatcher.Created += new FileSystemEventHandler( _filesystemwatcher_Created );
			_filesystemwatcher.Changed += new FileSystemEventHandler( _watcher_Changed );
			_filesystemwatcher.Deleted += new FileSystemEventHandler( _watcher_Deleted );
		}

		private string GetFilename(IObjectID id)
		{
			string path = Path;
			// Ids that supply a SubDirectory get a nested folder: SubDirectory "archive" and id
			// "17" give Path + "archive\17.xml".
			if (id is IBaseWrapperFileHints)
			{
				string subPath = (id as IBaseWrapperFileHints).SubDirectory;
				if (subPath != null)
					path = path + subPath + @"\";
			}
			return path + id.IDToString() + ".xml";
		}

		protected override long GetNewObjectIndex()
		{
			// A missing file, unreadable stream or unparsable first line leaves the value at -1,
			// so the first index handed out is 0.
			if (_lastObjectIndex == -1)
			{
				StreamReader stream;
				try
				{
					stream = new StreamReader(_indexFileName);
				}
				catch 
				{	
					stream = null;
				}
				if (stream != null)
				{
					try
					{
						_lastObjectIndex = Int64.Parse(stream.ReadLine());
					}
					catch {}
					try
					{
						stream.Close();
					}
					catch {}
				}
			}
			_lastObjectIndex++;

			try
			{
				// Overwrites index.txt with the new value; a failed write is ignored and the
				// counter lives on only in memory.
				StreamWriter streamw = new StreamWriter(_indexFileName, false);
				streamw.WriteLine(_lastObjectIndex.ToString());
				streamw.Close();
			}
			catch
			{
			}

			return _lastObjectIndex;
		}

		/// <summary>
		/// Throws if the file is missing or invalid; the id passed in is set on the built object.
		/// </summary>
		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			//DEBUG count
			_countReadFile++;
			long time = DateTime.Now.Ticks;

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				doc.Load(GetFilename(id));
				IPersistentObject	obj;
				obj = CreateObjectFromXML(doc);
				obj.ObjectID = id;

				// Clears the document and forces a collection on every read, on both the success
				// and error paths.
				doc.RemoveAll();
				//MEMLEAK try to get the allocated memory restituted
				GC.Collect();

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeReadFile += time;
				return obj;
			}
			catch (Exception exc)
			{
				doc.RemoveAll();
				//MEMLEAK try to get the allocated memory restituted
				GC.Collect();

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeReadFile += time;
				throw exc;
			}
		}

		public override System.Collections.ArrayList SelectAll()
		{
			//DEBUG count
			_countReadFile++;
			long time = DateTime.Now.Ticks;

			// Only *.xml files directly in the type folder are listed, so index.txt and files in
			// hint subfolders are not loaded; the whole call counts as one read.
			string[] files = System.IO.Directory.GetFiles(Path, "*.xml");
			try
			{
				System.Collections.ArrayList objectArray = new System.Collections.ArrayList();;
				for (int index = 0; index < files.Length; index++)
				{
					IPersistentObject obj;
					obj = CreateFromFile(files[index]);
					// CreateFromFile returns null for a file that fails to load or parse, so such
					// files are skipped instead of failing the list.
					if (obj != null)
					{
						objectArray.Add( obj );
					}
				}

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeReadFile += time;
				return objectArray;
			}
			catch (Exception exc)
			{
				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeReadFile += time;
				throw exc;
			}
		}

		public override void Delete( IObjectID oid)
		{
			//DEBUG count
			_countDeleteFile++;
			long time = DateTime.Now.Ticks;

			// CompareExchange stores String.Empty only when the slot is null; a non-null result
			// means another write or delete holds it, so this waits 100 ms and retries.
			while (Interlocked.CompareExchange(ref _fileInProgress, String.Empty, null) != null)
			{
				Thread.Sleep(100);
			}
			try
			{
				// Replaces the empty marker with the real path so the watcher handlers can
				// recognize this deletion.
				_fileInProgress = GetFilename(oid);
				// A missing file is not an error here; any exception is only counted, never passed
				// on.
				if (File.Exists(_fileInProgress))
					File.Delete(_fileInProgress);
			}
			catch
			{
				_errorsDeleteFile++;
			}
			// Releases the slot for the next waiting write or delete.
			_fileInProgress = null;

			//DEBUG time
			time = DateTime.Now.Ticks-time;
			_timeDeleteFile += time;
		}

		public override void Update( IPersistentObject obj)
		{
			InternalUpdate(obj);
		}

		public override void Create( IPersistentObject obj)
		{
			// An id is assigned only when the object has none; an object with an existing id
			// overwrites its file.
			if (obj.ObjectID == null)
				obj.ObjectID = GetNewObjectID();
		
			Update(obj);	
		}

		private void InternalUpdate( IPersistentObject obj)
		{
			// Read-only wrappers return without writing or counting anything.
			if (this.ReadOnly) return;

			//DEBUG count
			_countWriteFile++;
			long timeOut	= DateTime.Now.Ticks;
			long time		= timeOut;

			// Same claim as in Delete; the time spent waiting is recorded separately in
			// _timeWriteWaitFile.
			while (Interlocked.CompareExchange(ref _fileInProgress, String.Empty, null) != null)
			{
				Thread.Sleep(100);
			}

			//DEBUG time
			time = DateTime.Now.Ticks - time;
			_timeWriteWaitFile += time;

			try
			{
				//DEBUG time
				time = DateTime.Now.Ticks;

				_fileInProgress =  GetFilename(obj.ObjectID);
				string path = System.IO.Path.GetDirectoryName(_fileInProgress);
				// Creates the folder on demand, including any hint subfolder.
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeWriteMiscFile += time;

				//DEBUG time
				time = DateTime.Now.Ticks;

				StreamWriter	stream = new StreamWriter(_fileInProgress);

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeWriteIOFile += time;

				//DEBUG time
				time = DateTime.Now.Ticks;

				ObjectToXML(stream, obj);

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeWriteXMLFile += time;

				//DEBUG time
				time = DateTime.Now.Ticks;

				stream.Close();

				//DEBUG time
				time = DateTime.Now.Ticks - time;
				_timeWriteIOFile += time;
			}
			catch
			{
				// Write errors are counted and passed on, so the caller's commit keeps the old
				// state.
				_errorsWriteFile++;
				// The slot is released before rethrowing so later writes and deletes do not wait
				// forever.
				_fileInProgress = null;
				throw;
			}
			_fileInProgress = null;

			//DEBUG time
			timeOut = DateTime.Now.Ticks - timeOut;
			_timeWriteFile += timeOut;
		}

		public override void Delete( IPersistentObject obj)
		{
			//DEBUG count
			_countDeleteFile++;
			long time = DateTime.Now.Ticks;

			while (Interlocked.CompareExchange(ref _fileInProgress, String.Empty, null) != null)
			{
				Thread.Sleep(100);
			}
			try
			{
				_fileInProgress = GetFilename(obj.ObjectID);
				// Unlike the id overload, no existence check precedes the delete; File.Delete does
				// not throw for a missing file.
				File.Delete(_fileInProgress);
			}
			catch
			{
				_errorsDeleteFile++;
			}
			_fileInProgress = null;

			//DEBUG time
			time = DateTime.Now.Ticks-time;
			_timeDeleteFile += time;
		}

		/// <summary>
		/// Returns this object as the watcher.
		/// </summary>
		public override IObjectPersistencyWatcher GetWatcher()
		{
			return this;
		}

		/// <summary>
		/// Returns null instead of throwing on any load or parse failure, logging the exception and
		/// counting a read error; the object's id is not set here.
		/// </summary>
		public virtual IPersistentObject CreateFromFile(string filename)
		{
			//DEBUG time
			long time = DateTime.Now.Ticks;

			XmlDocument doc = new XmlDocument();
			// A null resolver stops Load from fetching external resources such as DTDs.
			doc.XmlResolver = null;
			try
			{
				doc.Load(filename);

				//DEBUG time
				time = DateTime.Now.Ticks-time;
				_timeReadOpenFile += time;

				//DEBUG time
				time = DateTime.Now.Ticks;

				IPersistentObject obj;
				obj = CreateObjectFromXML(doc);

				//DEBUG time
				time = DateTime.Now.Ticks-time;
				_timeReadParseFile += time;

				doc.RemoveAll();
				//MEMLEAK try to get the allocated memory restituted
				GC.Collect();

				return obj;
			}
			catch (Exception oe)
			{
				doc.RemoveAll();
				//MEMLEAK try to get the allocated memory restituted
				GC.Collect();
				BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, oe);
				_errorsReadFile++;
				return null;
			}
		}

		public virtual IPersistentObject CreateObjectFromXML( XmlDocument doc )
		{
			// Passes the document's first child node to ObjectFromXML.
			return ObjectFromXML(doc.FirstChild);
		}

		/// <summary>
		/// Static totals shared across every instance; time values are in ticks.
		/// </summary>
		private static long _timeWriteFile	= 0;
		private static long _timeWriteWaitFile= 0;
		private static long _timeWriteIOFile	= 0;
		private static long _timeWriteXMLFile	= 0;
		private static long _timeWriteMiscFile= 0;
		private static long _countWriteFile	= 0;
		private static long _errorsWriteFile	= 0;
		private static long _timeReadFile	= 0;
		private static long _timeReadOpenFile	= 0;
		private static long _timeReadParseFile= 0;
		private static long _countReadFile	= 0;
		private static long _errorsReadFile	= 0;
		private static long _timeDeleteFile	= 0;
		private static long _countDeleteFile	= 0;
		private static long _errorsDeleteFile	= 0;
		private static long _countWatcherEvent= 0;

		public	IWrapper Wrapper		{ get { return this; } }



		public bool Enable
		{
			get
			{
				// Counted switch: setting true twice and false once leaves the count at 1, so
				// events keep flowing; extra false settings stop at zero.
				return (_enableCount > 0);
			}
			set
			{
				if (value)
				{
					_enableCount ++;
					if (_enableCount == 1)
					{
						_filesystemwatcher.EnableRaisingEvents = true;
					}
				}
				else
				{
					if (_enableCount > 0)
					{
						_enableCount--;
						if (_enableCount == 0)
						{
							_filesystemwatcher.EnableRaisingEvents = false;
						}
					}
				}
			}
		}

		public event ObjectPersistencyEventHandler ObjectCreateDetected;

		void RaiseObjectCreateDetected( IPersistentObject obj )
		{
			// Events go out only while enabled and subscribed; handler exceptions are swallowed so
			// the watcher thread keeps running.
			if (_enableCount > 0 && ObjectCreateDetected != null)
			{
				try
				{
					ObjectCreateDetected.Invoke( this, new ObjectPersistencyEventArgs( obj ) );
				}
				catch
				{
				}
			}
		}

		public event ObjectPersistencyEventHandler ObjectChangeDetected;

		void RaiseObjectChangeDetected( IPersistentObject obj )
		{
			if (_enableCount > 0 && ObjectChangeDetected != null)
			{
				try
				{
					ObjectChangeDetected.Invoke( this, new ObjectPersistencyEventArgs( obj ) );
				}
				catch
				{
				}
			}
		}

		public event ObjectPersistencyEventHandler ObjectDeleteDetected;

		void RaiseObjectDeleteDetected( IObjectID oid )
		{
			if (_enableCount > 0 && ObjectDeleteDetected != null)
			{
				try
				{
					ObjectDeleteDetected.Invoke( this, new ObjectPersistencyEventArgs( oid ) );
				}
				catch
				{
				}
			}
		}

		private void _filesystemwatcher_Created(object sender, FileSystemEventArgs e)
		{
			// Exact string match against the path currently held; only events for that file are
			// treated as this instance's own.
			if (e.FullPath == _fileInProgress)	// ignore own actions
				return;

			_countWatcherEvent ++;
			// The new file is read back; if it cannot be parsed no event is raised.
			IPersistentObject obj = CreateFromFile( e.FullPath );
			if (obj != null)
			{
				RaiseObjectCreateDetected( obj );
			}
		}

		private void _watcher_Changed(object sender, FileSystemEventArgs e)
		{
			if (e.FullPath == _fileInProgress)	// ignore own actions
				return;

			_countWatcherEvent ++;
			IPersistentObject obj = CreateFromFile( e.FullPath );
			if (obj != null)
			{
				RaiseObjectChangeDetected( obj );
			}
		}

		private void _watcher_Deleted(object sender, FileSystemEventArgs e)
		{
			if (e.FullPath == _fileInProgress)	// ignore own actions
				return;

			_countWatcherEvent ++;
			// The file no longer exists, so only the id is rebuilt from the file name: "17.xml"
			// gives IDFromString("17").
			IObjectID oid = CreateObjectID();
			oid.IDFromString( System.IO.Path.GetFileNameWithoutExtension( e.FullPath ) );
			RaiseObjectDeleteDetected( oid );
		}
	}
}
