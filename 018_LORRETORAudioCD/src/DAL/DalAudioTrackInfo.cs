/*
 * Persists audio tracks and loads all the tracks of one CD through stored procedures, using the
 * same connection string source as the CD data access class. Create fills the seven parameters
 * from an AudioTrackInfo, lets the procedure assign the track key, and copies that key back onto
 * the object. ReadByAudioCdId maps every returned row into an AudioTrackInfo, in the order the
 * procedure returns them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LORRETOR.AudioCD.CBE;
using System.Collections;

namespace LORRETOR.AudioCD.DAL
{
	public class DalAudioTrackInfo
	{
		const string PK_FIELD = "I_AUDIOTRACK";
		const string AUDIOCD_ID_FIELD = "I_AUDIOCD";
		const string ALBUM_FIELD = "C_ALBUM";
		const string ARTIST_FIELD = "C_ARTIST";
		const string NAME_FIELD = "C_NAME";
		const string TRACK_FIELD = "I_TRACK";
		const string FILENAME_FIELD = "C_FILENAME";

		const string ADD_SP = "AUDIO_TRACKS_ADD";
		const string GET_BY_AUDIOCD_ID_SP = "AUDIO_TRACKS_GET_BY_AUDIOCD_ID";

		public DalAudioTrackInfo()
		{
		}

		public void Create(AudioTrackInfo audioTrackInfo)
		{
			try
			{
				SqlParameter[] parameterArray = new SqlParameter[] 
					{	new SqlParameter("@I_AUDIOTRACK", SqlDbType.Int),
						new SqlParameter("@I_AUDIOCD", SqlDbType.Int),
						new SqlParameter("@C_ALBUM", SqlDbType.VarChar,256),
						new SqlParameter("@C_ARTIST", SqlDbType.VarChar,256),
						new SqlParameter("@C_NAME", SqlDbType.VarChar,256),		
						new SqlParameter("@I_TRACK", SqlDbType.Int),
						new SqlParameter("@C_FILENAME", SqlDbType.VarChar,256)};

				// Only the key is an output; parameters 1 to 6 follow the order of the array
				// above, so adding a column means changing both the array and these index
				// assignments.
				parameterArray[0].Direction = ParameterDirection.Output;
				
				parameterArray[1].Value = audioTrackInfo.AudioCdId;
				parameterArray[2].Value = audioTrackInfo.Album;
				parameterArray[3].Value = audioTrackInfo.Artist;
				parameterArray[4].Value = audioTrackInfo.Name;
				parameterArray[5].Value = audioTrackInfo.TrackNumber;
				parameterArray[6].Value = audioTrackInfo.Filename;
				
				SqlHelper.ExecuteNonQuery(DbSettings.ConnectionString, CommandType.StoredProcedure, ADD_SP, parameterArray);
				// The new key can only be read after the call completes, which is why it is copied
				// back here and not set earlier.
				audioTrackInfo.AudioTrackId = Convert.ToInt32(parameterArray[0].Value);
			} 
			catch (Exception ex) 
			{
				throw ex;        
			} 
		}

		//READ BY AUDIOCD_ID
		public ArrayList ReadByAudioCdId(int audioCdId)
		{
			try
			{
				SqlParameter[] parameterArray = new SqlParameter[] {	new SqlParameter("@I_AUDIOCD", SqlDbType.Int)};
				parameterArray[0].Value = audioCdId;

				// Only the first table of the returned data set is read.
				DataTable dataTable = SqlHelper.ExecuteDataset(DbSettings.ConnectionString, CommandType.StoredProcedure, GET_BY_AUDIOCD_ID_SP, parameterArray).Tables[0];
				ArrayList arrayList = new ArrayList();
				foreach(DataRow dataRow in dataTable.Rows) 
				{
					AudioTrackInfo audioTrackInfo = new AudioTrackInfo();
					audioTrackInfo.AudioTrackId = Convert.ToInt32(dataRow[PK_FIELD]);
					audioTrackInfo.AudioCdId = Convert.ToInt32(dataRow[AUDIOCD_ID_FIELD]);
					audioTrackInfo.Album = Convert.ToString(dataRow[ALBUM_FIELD]);
					audioTrackInfo.Artist = Convert.ToString(dataRow[ARTIST_FIELD]);
					audioTrackInfo.Name = Convert.ToString(dataRow[NAME_FIELD]);
					// Track number and CD id go through Convert.ToInt32, so a null column would
					// throw instead of mapping to zero.
					audioTrackInfo.TrackNumber = Convert.ToInt32(dataRow[TRACK_FIELD]);
					audioTrackInfo.Filename = Convert.ToString(dataRow[FILENAME_FIELD]);
					arrayList.Add(audioTrackInfo);
				}
				// An unknown CD id gives an empty list, not null, unlike the CD lookup by disc id.
				return arrayList;				
			} 
			catch (Exception ex) 
			{
				throw ex;        
			} 
		}
	}
}
