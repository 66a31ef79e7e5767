/*
 * Saves a channel snapshot image as a JPEG file and imports it into the media store as an image
 * item. The path joins a capture folder and a file name template, both read from the registry with
 * defaults. The path is computed once per helper, so saving and importing use the same file. The
 * capture time is fixed at construction and feeds both the name's time fields and the item's
 * recording date.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Win32;
using BraviVia.QUASL;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.Player
{
	public partial class SnapshotHelper
	{
		/// <summary>
		/// The snapshot of the channel, taken now.
		/// </summary>
		public SnapshotHelper(Image image, Channel channel)
		{
			_image = image;
			_channel = channel;
			_startTime = DateTime.Now;
		}

		public static void Save(Image image, Channel channel)
		{
			SnapshotHelper helper= new SnapshotHelper(image, channel);
			helper.Save();
		}
		
		public void Save()
		{
			// Through a stream, as libgdiplus would write the backslash-joined path as one name.
			using (FileStream file = File.Create(SnapshotFileName))
				_image.Save(file,ImageFormat.Jpeg);
			ImportResult(null, SnapshotFileName);
			}
 
	private DateTime	_startTime;
		private Channel		_channel;
		private Image			_image;
		
		private string		_SnapshotFileName = null;
 
		public string SnapshotFileName
		{
			get
			{
				// Built lazily and cached, since the name embeds the time and registry settings
				// and must stay the same between writing and importing.
				if (_SnapshotFileName == null)
				{
					_SnapshotFileName= GetNewSnapshotFile();
				}
				
				return _SnapshotFileName;
			}
		}
 
 
		public string GetCapturePath()
		{
			// The default is Capture\Snapshot under My Documents; a Capture.Path registry value
			// replaces the base and keeps the Snapshot subfolder, e.g. D:\Media gives
			// D:\Media\Snapshot.
			string result= Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), @"Capture\Snapshot");
			
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter");
			
			if(key != null)
			{
				object registryPath= key.GetValue("Capture.Path");				
				key.Close();					
				
				if(registryPath != null)
				{
					result= Path.Combine(registryPath.ToString(), @"Snapshot");
				}
			}
 
			if(result == null || result.Length == 0)
			{
				result= Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), @"Capture\Snapshot");
			}
			else
			{
				if(Directory.Exists(result) == false)
				{
					Directory.CreateDirectory(result);
				}
			}
 
 
			// The trailing separator lets GetNewSnapshotFile append the file name by plain
			// concatenation.
			if(result.EndsWith(@"\") ==  false)
			{
				result += @"\";
			}
 
			return result;
		}
		
		public string GetFileName()
		{
			string result;
			try
			{
				string year= _startTime.Year.ToString("0000");
				string month= _startTime.Month.ToString("00");
				string day= _startTime.Day.ToString("00");
				string hour= _startTime.Hour.ToString("00");
				string minute= _startTime.Minute.ToString("00");
				string second= _startTime.Second.ToString("00");
				string title = _channel.Name;
				string name = _channel.Name;
				string index = "";
				// Title and name both come from the channel name, so {channel}, {title} and {name}
				// all give the same text, and {index} always becomes empty.
				string fileName = (title != null && title.Length > 0) ? title : name;
				string template = SnapshotFilenameFormat;

				// Example: the template '{name} {hour}-{minute}' for channel News at 9:05 gives
				// 'News 09-05', and '.jpg' is then appended.
				template = template.Replace("{channel}", name);
				template = template.Replace("{title}", title);
				template = template.Replace("{name}", fileName);
				template = template.Replace("{year}", year);
				template = template.Replace("{month}", month);
				template = template.Replace("{day}", day);
				template = template.Replace("{hour}", hour);
				template = template.Replace("{minute}", minute);
				template = template.Replace("{second}", second);
				template = template.Replace("{index}", index);
				result = GetSafeString(template) + ".jpg";
			}
			catch
			{
				// Any failure, such as a missing channel, falls back to a fixed name.
				result= @"snapshot.bmp";
			}
 
			return result;
		}
 
 
		public string SnapshotFilenameFormat
		{
			get
			{
				object result = null;
				
				RegistryKey key = Registry.CurrentUser.OpenSubKey(
					@"Software\Elreno Systems\MediaCenter");
				
				// Reads the per-user key first and falls back to the machine-wide one, whereas
				// GetCapturePath reads only the per-user key.
				if (key == null)
					key = Registry.LocalMachine.OpenSubKey(
						@"Software\Elreno Systems\MediaCenter");
				
				if (key != null)
				{
					result= key.GetValue("Capture.FilenameFormat");
					key.Close();
				}
				
				if(result != null)
				{
					return result.ToString();
				}
				else
				{
					return "{name} {year}-{month}-{day} {hour}-{minute}-{second}h{index}";
				}
			}
		}
		
		public string GetNewSnapshotFile()
		{
			try
			{
				return GetCapturePath() + GetFileName();
			}
			catch
			{
				// Any failure while building the folder or the name yields a fixed path at the
				// drive root.
				return @"C:\snapshot.bmp";
			}
		}
		
		/// <summary>
		/// Replaces each character the platform rejects in paths, plus : / \ * ?, with '-', so a
		/// channel name such as A/B becomes A-B and cannot add a folder level.
		/// </summary>
		public string GetSafeString(string str)
		{		
			char[] invalids = Path.InvalidPathChars;		
			for(int i = 0; i < invalids.Length; i++)
			{
				str= str.Replace(invalids[i], '-');
			}
			str= str.Replace(":", "-");
			str= str.Replace("/", "-");
			str= str.Replace(@"\", "-");
			str= str.Replace("*", "-");
			str= str.Replace("?", "-");
			return str;
		}
		
		/// <summary>
		/// Creates a new image item whatever the argument holds, recording the path, a title from
		/// the file name, the channel as source subtype and the capture time. An empty title after
		/// the commit makes it delete the item, and any exception also returns null.
		/// </summary>
		public BaseMediaItem ImportResult(BaseMediaItem mediaResult, string filename)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Start import into PMS of file " + filename);
            try{
				mediaResult= new BaseMediaItem();
				mediaResult.MediaType= MediaItemType.Image;
				mediaResult.Create();
				// fill in other fields
				mediaResult.Title= Path.GetFileNameWithoutExtension(filename);
				mediaResult.StoragePath= filename;
				mediaResult.SourceType = "TV";
				mediaResult.SourceSubtype = _channel.Name;
				mediaResult.Description = "";
				mediaResult.RecordingDate= _startTime;
				mediaResult.StorageInProgress = false;
				mediaResult.UpdateFromFile = true;
				mediaResult.Commit();
                if(mediaResult.Title == null || mediaResult.Title == "")// update from file failed!
                {
                    mediaResult.Delete();
                    mediaResult.Commit();
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "update from failed");
                    return null;
                }
				PTrace.D2(PTraceConfig.DefaultTraceModule, "import done");
	            return mediaResult;
			}
            catch
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "import failed");
				return null;
			}
		}	}
}
