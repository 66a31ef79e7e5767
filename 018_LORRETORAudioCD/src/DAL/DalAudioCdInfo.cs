/*
 * Stores and looks up audio CD records through two stored procedures, and reads the connection
 * string from DbSettings on every call. Create sends the CDDB disc id and writes the key the
 * database generates back onto the object passed in, so callers can use its Id afterwards.
 * ReadByCDDBDiskID maps the first matching row back into an AudioCDInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LORRETOR.AudioCD.CBE;

namespace LORRETOR.AudioCD.DAL
{
	public class DalAudioCdInfo
	{
		const string PK_FIELD = "I_AUDIOCD";
		const string CDDB_DISK_ID_FIELD = "C_CDDB_DISK_ID";

		const string ADD_SP = "AUDIO_CDS_ADD";
		const string GET_BY_CDDBID_SP = "AUDIO_CDS_GET_BY_CDDBID";

		public DalAudioCdInfo()
		{
		}

		//CREATE
		public void Create(AudioCDInfo audioCd)
		{
			try
			{
				SqlParameter[] parameterArray = new SqlParameter[] 
					{	new SqlParameter("@I_AUDIOCD", SqlDbType.Int),
						new SqlParameter("@C_CDDB_DISK_ID", SqlDbType.VarChar,256)};

				// The key parameter is output-only: the procedure fills it, and the code reads it
				// back once ExecuteNonQuery returns.
				parameterArray[0].Direction = ParameterDirection.Output;
				parameterArray[1].Value = audioCd.CddbDiskId;

				SqlHelper.ExecuteNonQuery(DbSettings.ConnectionString, CommandType.StoredProcedure, ADD_SP, parameterArray);
				audioCd.Id = Convert.ToInt32(parameterArray[0].Value);
			} 
			catch (Exception ex) 
			{
				throw ex;        
			} 
		}

		//READ BY CDDB_DISK_ID
		public AudioCDInfo ReadByCDDBDiskID(string cddbDiskId)
		{
			try
			{
				SqlParameter[] parameterArray = new SqlParameter[] {new SqlParameter("@C_CDDB_DISK_ID", SqlDbType.VarChar,256)};
				parameterArray[0].Value=cddbDiskId;
				DataTable dataTable = SqlHelper.ExecuteDataset(DbSettings.ConnectionString, CommandType.StoredProcedure, GET_BY_CDDBID_SP,parameterArray).Tables[0];
				foreach(DataRow dataRow in dataTable.Rows) 
				{
					AudioCDInfo audioCd = new AudioCDInfo();
					audioCd.Id = Convert.ToInt32(dataRow[PK_FIELD]);
					audioCd.CddbDiskId = Convert.ToString(dataRow[CDDB_DISK_ID_FIELD]);
					// Returns on the first row, so any further rows are ignored; an empty result
					// falls through to null.
					return audioCd;
				}
				return null;
			} 
			catch (Exception ex) 
			{
				throw ex;        
			} 	}
	}
}
