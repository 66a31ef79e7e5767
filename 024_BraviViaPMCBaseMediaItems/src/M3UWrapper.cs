/*
 * Storage wrapper that reads Playlist objects from .m3u files on disk and cannot create or store
 * them. SelectAll and SelectWithQuery scan two fixed folders, while SelectWithObjectID reads a
 * single file whose path is the object ID. Each playlist is named after its file, gets the file
 * path as its PlaylistObjectIDM3U and is typed AudioPlaylist.
 */
using System;
using System.IO;
using System.Collections;

using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Base.MediaItems
{
	public class M3UWrapper : BaseWrapper
	{

		#region constructors
		public M3UWrapper() : base( typeof( Playlist ) )
		{
		}
		#endregion

		public bool ReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// An exact Playlist type is handled fully, a subclass only as a subclass, and anything
		/// else not at all.
		/// </summary>
		public override WrapperObjectHandleMethod CanHandleObjectType(Type objType)
		{
			if( objType == typeof( Playlist ) )
			{
				return WrapperObjectHandleMethod.Fully;
			}
			else if( objType.IsSubclassOf( typeof( Playlist ) ) )
			{
				return WrapperObjectHandleMethod.Subclass;
			}
			return WrapperObjectHandleMethod.None;
		}

		public override WrapperObjectHandleMethod CanHandleObject(IPersistentObject obj)
		{
			return CanHandleObjectType( obj.GetType() );
		}

		public override ArrayList SelectAll()
		{
			ArrayList result = new ArrayList();

			ScanFolder( result, System.Environment.GetFolderPath( System.Environment.SpecialFolder.MyMusic ) );
			// The second folder is a fixed path under Program Files; a missing folder yields no
			// playlists rather than an error.
			ScanFolder( result, System.Environment.GetFolderPath( System.Environment.SpecialFolder.ProgramFiles ) + "\\MUSICMATCH\\MUSICMATCH Jukebox\\Playlist\\Default");

			return result;
		}

		public override ArrayList SelectWithQuery(IQuery query)
		{
			MediaItemType type = GetMediaItemType( query as Query );

			// Every bit of AudioPlaylist must be set in the requested type; other query criteria
			// are ignored and all playlists are returned.
			if( (type & MediaItemType.AudioPlaylist) != MediaItemType.AudioPlaylist )
			{
				throw new Exception("Invalid media type");
			}

			return SelectAll();
		}

		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			if( id is PlaylistObjectIDM3U )
			{
				return ReadM3U( id.IDToString() );
			}

			return null;
		}

		#region helper
		private MediaItemType GetMediaItemType( Query query )
		{
			// Any IQuery that is not a Query arrives here as null and is rejected.
			if( query == null )
			{
				throw new Exception("unsupported query class");
			}
				
			BaseMediaItemQuery mq = query as BaseMediaItemQuery;
			
			if( mq != null )
			{
				return mq.MediaItemType;
			}
			IQueryExpression expr = query.Expression;

			// Only the first operand of a top-level And is inspected. It must compare MediaType,
			// and its text is parsed as a MediaItemType name, such as AudioPlaylist.
			if( expr is QueryExpressionAnd )
			{
				expr = ((QueryExpressionAnd)expr).Expression1;
			}

			if( expr is QueryExpressionEqual && 
				((QueryExpressionEqual)expr).Property=="MediaType")
			{
				return (MediaItemType) System.Enum.Parse(typeof(MediaItemType), ((QueryExpressionEqual)expr).CompareString);
			}			

			throw new Exception("invalid media type");
		}

		#endregion

		#region neneration - not suported

		public override IObjectID GetNewObjectID()
		{
			return null;
		}

		public override IObjectPersistencyWatcher GetWatcher()
		{
			return null;
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			return null;
		}
		#endregion

		#region helpers

		private void ScanFolder(ArrayList result, string path)
		{
			try
			{
				// Errors from listing the folder are swallowed, so a missing or unreadable folder
				// adds nothing.
				string[] files = System.IO.Directory.GetFiles(path, "*.m3u");

				Playlist playlist;
	
				foreach (string filename in files)
				{
					playlist = ReadM3U(filename);
					
					if( playlist != null)
					{
						// Marked persistent so the playlist is treated as already stored.
						playlist.State = ObjectState.StatePersistent;
						result.Add(playlist);
					}
				}
			}
			catch
			{
			}
		}

		private Playlist ReadM3U(string filename)
		{
			try
			{
				// Any failure opening or reading the file makes this return null.
				StreamReader reader = new StreamReader( filename );

				if( reader != null )
				{
					Playlist playlist = new Playlist();

					playlist.ObjectID = new PlaylistObjectIDM3U();

					playlist.ObjectID.IDFromString(filename);

					playlist.DisplayName = Path.GetFileNameWithoutExtension(filename);

					playlist.MediaType = MediaItemType.AudioPlaylist;

					string line;
					while ((line = reader.ReadLine()) != null )
					{
						line = line.Trim();
						if( !line.StartsWith("#") )
						{
							PTrace.D2( "PMC.Base.MediaItems", "add file " + line + " to playlist " + filename );
						}
					}

					reader.Close();

					return playlist;
				}
			}
			catch
			{
			}
			return null;
		}
		#endregion


		#region System.ComponentModel.IComponent
		public event EventHandler Disposed;

		public System.ComponentModel.ISite Site
		{
			set
			{
			}
			get
			{
				return null;
			}
		}

		public void Dispose()
		{
		}

		#endregion
	}
}
