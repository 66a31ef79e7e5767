/*
 * Maps video items to and from the VideoItem table by returning SQL text fragments through
 * overrides of PMSDBItemWrapper. GetSelectStatement names 17 columns, and CreateObjectFromResult
 * reads a row in exactly that order into a new BaseMediaItem. GetUpdateStatement yields column
 * assignments for an existing row, while GetCreateAttributeStatement and GetCreateValueStatement
 * yield matching 66-entry column and value lists for a new row. Each free-text value passes
 * through EscapeSqlText and is then wrapped in single quotes.
 */
using System;
using System.Data;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.QUASL;

//using pms; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Base.MediaItems
{
	public class PMSDBVideoItemWrapper : PMSDBItemWrapper
	{
		protected override string GetTableName()
		{
			return "VideoItem";
		}

		public override MediaItemType GetMediaItemType()
		{
			return(MediaItemType.Video);
		}

		/// <summary>
		/// Doubles every single quote so the text stays inside the quotes it is wrapped in, e.g.
		/// Rock'n'Roll becomes Rock''n''Roll; a null value becomes an empty string, so the result
		/// is never null.
		/// </summary>
		private static string EscapeSqlText(string value)
		{
			return (value == null) ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Reads columns strictly by position, so it depends on the reader returning them in
		/// GetSelectStatement's order; reordering either side shifts every later field into the
		/// wrong property or type.
		/// </summary>
		protected override IPersistentObject CreateObjectFromResult(IDataReader reader)
		{
			try
			{
				BaseMediaItem newItem = new BaseMediaItem();

				// Each read increments this index after use, so the reads run from 0 to 16 against
				// the 17 selected columns. The Artist, Album, AlbumArtist and Genre strings become
				// Video-typed ID objects, the Info column at index 14 is read and dropped, and
				// DBLastModifiedDate is stored as DateTime ticks.
				int columnIndex = 0;
				//==================================================================
				// Get the unique id
				//==================================================================
				newItem.ObjectID = new BaseMediaItemObjectIDMS2(
					MediaItemType.Video, 
					reader.GetInt32(columnIndex++));
				//==================================================================
				// Get the storage path
				//==================================================================
				newItem.StoragePath = reader.GetString(columnIndex++);
				//==================================================================
				// Get the id of the artist
				//==================================================================
				newItem.ArtistID = new ArtistObjectIDMS2(MediaItemType.Video, reader.GetString(columnIndex++));
				//==================================================================
				// Get the id of the album
				//==================================================================
				newItem.AlbumID = new AlbumObjectIDMS2(
					MediaItemType.Video, 
					reader.GetString(columnIndex++));
				//==================================================================
				// Get the id of the album artist
				//==================================================================
				newItem.AlbumArtistID = new ArtistObjectIDMS2(
					MediaItemType.Video, 
					reader.GetString(columnIndex++));
				//==================================================================
				// Get the id of the genre
				//==================================================================
				newItem.GenreID = new GenreObjectIDMS2(
					MediaItemType.Video, 
					reader.GetString(columnIndex++));
				//==================================================================
				// Get the title
				//==================================================================
				newItem.Title = reader.GetString(columnIndex++);
				//==================================================================
				// Get the display name
				//==================================================================
				newItem.DisplayName = reader.GetString(columnIndex++);
				//==================================================================
				// Get the description
				//==================================================================
				newItem.Description = reader.GetString(columnIndex++);
				//==================================================================
				// Get the comment
				//==================================================================
				newItem.Comment = reader.GetString(columnIndex++);
                //==================================================================
                // Get the source type
                //==================================================================
                newItem.SourceType = reader.GetString(
                    columnIndex++);
                //==================================================================
                // Get the source subtype
                //==================================================================
                newItem.SourceSubtype = reader.GetString(
                    columnIndex++);
				//==================================================================
				// Get the play count
                //==================================================================
                newItem.PlayCount = reader.GetInt32(
                    columnIndex++);
                //==================================================================
                // Get the play date
                //==================================================================
                newItem.PlayDate = reader.GetDateTime(
                    columnIndex++);
				//==================================================================
				// Trash the unused info field
				//==================================================================
				reader.GetInt32(columnIndex++);
				//==================================================================
				// Get the last modified date
				//==================================================================
				newItem.ObjectUpdateTime = reader.GetDateTime(
					columnIndex++).Ticks;
                //==================================================================
                // Get the create date
                //==================================================================
                newItem.CreationDate = reader.GetDateTime(
                    columnIndex++);
				return(newItem);
			}
			catch(Exception e)
			{
				// Any exception from a Get call, such as a column whose type does not match the
				// call, is logged by message only and turned into a null result, so callers must
				// treat null as a failed row.
				PTrace.DERR(e.Message);
				return(null);
			}
		}

		/// <summary>
		/// Returns only the comma-separated column list, with no SELECT keyword or table name; its
		/// order is the positional contract that CreateObjectFromResult reads against.
		/// </summary>
		protected override string GetSelectStatement()
		{
			string columns = "";
			columns += "ID";
			columns += ",StoragePath";
			columns += ",Artist";
			columns += ",Album";
			columns += ",AlbumArtist";
			columns += ",Genre";
			columns += ",Title";
			columns += ",DisplayName";
			columns += ",Description";
			columns += ",Comment";
			columns += ",SourceType";
			columns += ",SourceSubtype";
			columns += ",PlayCount";
			columns += ",PlayDate";
			// Info is selected only to keep the following positions aligned; the reader consumes
			// it as an Int32 and discards it.
			columns += ",Info";
			columns += ",DBLastModifiedDate";
			columns += ",DBCreationDate";
			return(columns);
		}

		/// <summary>
		/// Builds comma-separated column=value pairs for an existing row; the ID and DBCreationDate
		/// columns are not included, so those columns are left unchanged.
		/// </summary>
		protected override string GetUpdateStatement(BaseMediaItem obj)
		{
			string updateInfo = "";

			updateInfo += "StoragePath='"+EscapeSqlText(obj.StoragePath)+"'";
			// The Artist, Album, AlbumArtist and Genre columns are written from the related
			// object's Name, falling back to an empty quoted string when the object is null, while
			// CreateObjectFromResult reads the same columns back into ID objects.
			updateInfo += ",Artist='"+
				((obj.Artist != null) ? EscapeSqlText(obj.Artist.Name) : "")+"'";
			updateInfo += ",Album='"+
				((obj.Album != null) ? EscapeSqlText(obj.Album.Name) : "")+"'";
			updateInfo += ",AlbumArtist='"+
				((obj.AlbumArtist != null) ? EscapeSqlText(obj.AlbumArtist.Name) : "")+"'";
			updateInfo += ",Genre='"+
				((obj.Genre != null) ? EscapeSqlText(obj.Genre.Name) : "")+"'";
			updateInfo += ",Title='"+EscapeSqlText(obj.Title)+"'";
			updateInfo += ",DisplayName='"+EscapeSqlText(obj.DisplayName)+"'";
			updateInfo += ",Description='"+EscapeSqlText(obj.Description)+"'";
			updateInfo += ",Comment='"+EscapeSqlText(obj.Comment)+"'";
			updateInfo += ",SourceType='"+EscapeSqlText(obj.SourceType)+"'";
			updateInfo += ",SourceSubtype='"+EscapeSqlText(obj.SourceSubtype)+"'";
			// PlayCount is numeric and is appended unquoted, e.g. a count of 3 gives
			// ",PlayCount=3".
			updateInfo += ",PlayCount="+
				obj.PlayCount;
			// DateTime.ToString() formats with the current culture, so the text written here
			// depends on the machine's locale settings.
			updateInfo += ",PlayDate='"+
				obj.PlayDate.ToString()+"'";
			// The modification stamp is always the current local time rather than any value on the
			// item.
			updateInfo += ",DBLastModifiedDate='"+
				DateTime.Now.ToString()+"'";

			// Info is always written as 0 on update.
			int infoValue = 0;

			updateInfo += ",Info=" + infoValue;

			return(updateInfo);
		}

		/// <summary>
		/// Lists the column names for a new row; the nth name must pair with the nth value from
		/// GetCreateValueStatement, and both currently hold 66 entries in the same order.
		/// </summary>
		protected override string GetCreateAttributeStatement(BaseMediaItem obj)
		{
			string sColAttributes = "";
			// Audio stream attributes, each given a zero or Guid.Empty default by the value
			// builder.
			sColAttributes += "AAverageLevel";
			sColAttributes += ",ABitsPerSample";
			sColAttributes += ",ABitRate";
			sColAttributes += ",ABeatsPerMinute";
			sColAttributes += ",AChannels";
			sColAttributes += ",ACompressionType";
			sColAttributes += ",ACompressionSubtype";
			sColAttributes += ",ADuration";
			sColAttributes += ",ALanguage";
			sColAttributes += ",APeakLevel";
			sColAttributes += ",APreferredCodec";
			sColAttributes += ",ASampleRate";
			sColAttributes += ",AStreamCount";
			sColAttributes += ",AStreamIndex";
			sColAttributes += ",AStreamSubtype";
			// Video stream attributes, likewise filled with zero or Guid.Empty defaults.
			sColAttributes += ",VAspectRatio";
			sColAttributes += ",VBitsPerPixel";
			sColAttributes += ",VBitRate";
			sColAttributes += ",VCompressionType";
			sColAttributes += ",VCompressionSubtype";
			sColAttributes += ",VDisplayMode";
			sColAttributes += ",VDuration";
			sColAttributes += ",VFrameRate";
			sColAttributes += ",VHeight";
			sColAttributes += ",VPreferredCodec";
			sColAttributes += ",VStreamCount";
			sColAttributes += ",VStreamIndex";
			sColAttributes += ",VStreamSubtype";
			sColAttributes += ",VWidth";

			// File and storage attributes; StoragePath is the only one filled from the item.
			sColAttributes += ",FileSize";
			sColAttributes += ",FileType";
			sColAttributes += ",FileSubtype";
			sColAttributes += ",FormatProfile";
			sColAttributes += ",Hash";
			sColAttributes += ",Info";
			sColAttributes += ",ProfileFlags";
			sColAttributes += ",StoragePath";
			sColAttributes += ",StorageType";
	
			// Descriptive metadata and date stamps; several are filled from the item and the three
			// DB dates all receive the current time.
			sColAttributes += ",Artist";
			sColAttributes += ",AlbumArtist";
			sColAttributes += ",Composer";
			sColAttributes += ",Album";
			sColAttributes += ",Genre";
			sColAttributes += ",Title";
			sColAttributes += ",Comment";
			sColAttributes += ",Description";
			sColAttributes += ",Grouping";
			sColAttributes += ",ContainerIndex";
			sColAttributes += ",ContainerCount";
			sColAttributes += ",SubContainerIndex";
			sColAttributes += ",SubContainerCount";
			sColAttributes += ",CreationDate";
			sColAttributes += ",SourceType";
			sColAttributes += ",SourceSubtype";
			sColAttributes += ",ParentalControl";
			sColAttributes += ",MediaRating";
			sColAttributes += ",DBCreationDate";
			sColAttributes += ",DBLastModifiedDate";
			sColAttributes += ",DBLastSyncedDate";

			sColAttributes += ",AddTransactionID";
			sColAttributes += ",PlayCount";
			sColAttributes += ",PlayDate";
			sColAttributes += ",SourceID";
			sColAttributes += ",CreationDateFormat";
			sColAttributes += ",DisplayName";
			sColAttributes += ",ProfileFlagsAll";

			return(sColAttributes);
		}
    
		/// <summary>
		/// Produces the value list matching GetCreateAttributeStatement position by position;
		/// inserting or removing a value without the same change there misaligns every later
		/// column.
		/// </summary>
		protected override string GetCreateValueStatement(BaseMediaItem obj)
		{
			string sColValues = "";
			int infoValue = 0;
			
			// Only the first entry lacks a leading comma; every later entry starts with one so the
			// pieces join into one list.
			sColValues += ""+0; // AAverage_Level
			sColValues += ","+0; // ABitsPerSample
			sColValues += ","+0; // ABitRate
			sColValues += ","+0; // ABeatsPerMinute
			sColValues += ","+0; // AChannels
			sColValues += ","+0; // ACompressionType
			sColValues += ","+0; // ACompressionSubtype
			sColValues += ","+0; // ADuration
			sColValues += ","+0; // ALanguage
			sColValues += ","+0; // APeekLevel
			// GUID-typed columns receive Guid.Empty as quoted text.
			sColValues += ",'"+Guid.Empty.ToString()+"'"; // APreferredCodec
			sColValues += ","+0; // ASampleRate
			sColValues += ","+0; // AStreamCount
			sColValues += ","+0; // AStreamIndex
			sColValues += ",'"+Guid.Empty.ToString()+"'"; // AStreamSubtype
			sColValues += ","+0; // VAspectRatio
			sColValues += ","+0; // VBitsPerPixel
			sColValues += ","+0; // VBitRate
			sColValues += ","+0; // VCompressionType
			sColValues += ","+0; // VCompressionSubtype
			sColValues += ","+0; // VDisplayMode
			sColValues += ","+0; // VDuration
			sColValues += ","+0; // VFrameRate
			sColValues += ","+0; // VHeight
			sColValues += ",'"+Guid.Empty.ToString()+"'"; // VPreferredCodec
			sColValues += ","+0; // VStreamCount
			sColValues += ","+0; // VStreamIndex
			sColValues += ",'"+Guid.Empty.ToString()+"'"; // VStreamSubtype
			sColValues += ","+0; // VWidth

			sColValues += ","+0; // FileSize
			sColValues += ",'"+Guid.Empty.ToString()+"'"; // FileType
			sColValues += ",'"+Guid.Empty.ToString()+"'"; // FileSubtype
			sColValues += ","+0; // FormatProfile
			// Hash is inserted as an empty quoted string.
			sColValues += ",''"; // Hash
			// Info is always 0, as in the update statement.
			sColValues += ","+infoValue; // Info
			sColValues += ","+0; // ProfileFlags
			// StoragePath is escaped like the other free-text values.
			sColValues += ",'"+EscapeSqlText(obj.StoragePath)+"'"; // StoragePath
			sColValues += ","+0; // StorageType

			sColValues += ",'"+
				((obj.Artist != null) ? EscapeSqlText(obj.Artist.Name) : "")+"'"; // Artist
			sColValues += ",'"+
				((obj.AlbumArtist != null) ? EscapeSqlText(obj.AlbumArtist.Name) : "")+"'"; // AlbumArtist
			sColValues += ",''"; // Composer
			sColValues += ",'"+
				((obj.Album != null) ? EscapeSqlText(obj.Album.Name) : "")+"'"; // Album
			sColValues += ",'"+
				((obj.Genre != null) ? EscapeSqlText(obj.Genre.Name) : "")+"'"; // Genre
			sColValues += ",'"+EscapeSqlText(obj.Title)+"'"; // Title
			sColValues += ",'"+EscapeSqlText(obj.Comment)+"'"; // Comment
			sColValues += ",'"+EscapeSqlText(obj.Description)+"'"; // Description
			sColValues += ",''"; // Grouping
			sColValues += ","+0; // ContainerIndex
			sColValues += ","+0; // ContainerCount
			sColValues += ","+0; // SubContainerIndex
			sColValues += ","+0; // SubContainerCount
			// CreationDate is stamped with the current time rather than taken from the item's
			// CreationDate.
			sColValues += ",'"+DateTime.Now.ToString()+"'"; // CreationDate
			sColValues += ",'"+EscapeSqlText(obj.SourceType)+"'"; // SourceType
			sColValues += ",'"+EscapeSqlText(obj.SourceSubtype)+"'"; // SourceSubtype
			sColValues += ","+0; // ParentalControl
			sColValues += ","+0; // MediaRating
			// Each of these three stamps calls DateTime.Now separately, so they can differ if the
			// calls straddle a second boundary.
			sColValues += ",'"+DateTime.Now.ToString()+"'"; // DBCreationDate
			sColValues += ",'"+DateTime.Now.ToString()+"'"; // DBLastModifiedDate
			sColValues += ",'"+DateTime.Now.ToString()+"'"; // DBLastSyncedDate

			sColValues += ",'"+Guid.Empty.ToString()+"'"; // AddTransactionID
			// PlayCount comes from the item and is unquoted.
			sColValues += ","+obj.PlayCount; // PlayCount
			// PlayDate, SourceID and CreationDateFormat are inserted as empty strings; the item's
			// PlayDate is not used here, unlike in the update statement.
			sColValues += ",''"; // PlayDate
			sColValues += ",''"; // SourceID
			sColValues += ",''"; // CreationDateFormat
			sColValues += ",'"+EscapeSqlText(obj.DisplayName)+"'"; // DisplayName
			sColValues += ","+0; // ProfileFlagsAll

			return(sColValues);
		}

	}
}
