/*
 * Fetches track information for an audio CD, trying three sources in turn. GetInfo opens the drive
 * through LoadCD and looks up stored tracks by the disc's CDDB ID. Failing that, it queries a
 * freedb server through FreedbHelper and stores a non-empty answer. Otherwise it builds numbered
 * placeholder tracks. LoadCD fills the drive fields that the later steps read, so it must succeed
 * before they run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LORRETOR.AudioCD.DAL;
using LORRETOR.AudioCD.CdInfo;
using LORRETOR.AudioCD.FreeDBAccess;
using LORRETOR.AudioCD.CBE;
using LORRETOR.Logging;
using BraviVia.Translation;

namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
    public class AudioCDDBInfo
    {
        /// <summary>
        /// Holds the lowercased first character of the last drive string passed to LoadCD; only
        /// element 0 is read.
        /// </summary>
        char[] cdDriveLetters;
        /// <summary>
        /// The drive opened by the last LoadCD, disposed by Close.
        /// </summary>
        CDDrive cdDrive;
        FreedbHelper freedbHelper;

        /// <summary>
        /// Sets the client identity and default site used by every later query and read.
        /// </summary>
        public AudioCDDBInfo()
        {
            freedbHelper = new FreedbHelper();
            freedbHelper.UserName = "test";

            freedbHelper.Hostname = "abc.company";
            freedbHelper.ClientName = "FreedbDemo";
            freedbHelper.Version = "1.0";
            freedbHelper.SetDefaultSiteAddress("us.freedb.org");
        }

        /// <summary>
        /// Disposes the open drive and clears the field, so a second call does nothing.
        /// </summary>
        public void Close()
        {
            if (cdDrive != null)
            {
                cdDrive.Dispose();
                cdDrive = null;
            }
        }

        /// <summary>
        /// This method gets the information about the disks. This will be from the Persisted data or from the FreeDB.org site.
        /// </summary>
        /// <param name="drive">The drive letter for the CD in the format of "X" or "X:"</param>
        public AudioTrackInfo[] GetInfo(string drive)
        {
            // Returns null only when the drive cannot be loaded. A stored result, even an empty
            // array, is returned before freedb is contacted.
            if (!LoadCD(drive))
            {
                return null;
            }

            string id = cdDrive.GetCDDBDiskID();
            AudioTrackInfo[] trackInfos = ReadPersistedTracks(id);
            if (trackInfos != null)
            {
                return trackInfos;
            }

            trackInfos = GetFreeDBInfo(drive);
            // GetCDTracks returns an empty array when the drive root has fewer than two entries,
            // so such a disc is neither stored nor returned here.
            if (trackInfos != null && trackInfos.Length > 0)
            {
                PersistTracks(id, trackInfos);
                return trackInfos;
            }

            //Try to Get CD information the traditional way.
            return GetRawTrackList();
        }

        /// <summary>
        /// Uses only the first character, lowercased, so "E:" and "e" both open drive e. An empty
        /// string returns false silently; other failures show a message box. Any previously open
        /// drive is closed first.
        /// </summary>
        private bool LoadCD(string drive)
        {
            if (drive.Length == 0)
            {
                return false;
            }

            try
            {
                cdDriveLetters = drive.Substring(0, 1).ToLower().ToCharArray();
            }
            catch {} // drive is not guaranteed to have a letter, and continues without a cd drivel letter.

            if (cdDriveLetters.Length < 1)
            {
                MessageBox.Show("No CD Drives exist");
                return false;
            }

            Close();
            cdDrive = new CDDrive();
            if (!cdDrive.Open(cdDriveLetters[0]))
            {
                MessageBox.Show("Unable to access CD Drive: " + cdDriveLetters[0]);
                return false;
            }

            if (!cdDrive.IsCDReady())
            {
                MessageBox.Show("CD Drive is not ready. Please check drive:  " + cdDriveLetters[0]);
                return false;
            }
            
            //Reading the CD Refreshes it.
            cdDrive.LockCD();
            // The finally block unlocks the disc even if Refresh throws, so a failed refresh does
            // not leave it locked.
            try
            {
                cdDrive.Refresh();
            }
            finally
            {
                cdDrive.UnLockCD();
            }
            return true;
        }

        /// <summary>
        /// Builds one placeholder per audio track. With three tracks, the names are the localized
        /// TRACK string, a space, and then 1, 2 and 3, and TrackNumber runs from 1 to 3. Returns
        /// null when no drive is open.
        /// </summary>
        private AudioTrackInfo[] GetRawTrackList()
        {
            if (cdDrive == null)
            {
                return null;
            }

            int NumTracks = cdDrive.GetNumAudioTracks();
            string trackLocalization = LanguageManager.GetInstance().GetString("TRACK") + " ";
            AudioTrackInfo[] tracks = new AudioTrackInfo[NumTracks];

            for (int i = 0; i < NumTracks; i++)
            {
                tracks[i] = new AudioTrackInfo();
                tracks[i].Name = string.Format("{0}{1}", trackLocalization, i + 1);
                tracks[i].TrackNumber = i + 1;
            }
            
            return tracks;
        }

        /// <summary>
        /// Opens the drive again, builds the CDDB query string and asks the helper for matches; an
        /// exception from either step is logged and yields null.
        /// </summary>
        private AudioTrackInfo[] GetFreeDBInfo(string drive)
        {
            CDEntry entry;

            if (!LoadCD(drive))
            {
                return null;
            }

            string query_str = String.Empty;
            try
            {
                query_str = cdDrive.GetCDDBQuery();
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("CD Drive is not ready or cannot read cd. Details", e);
                return null;
            }

            QueryResult qr; 
            QueryResultCollection qrc;

            string status = String.Empty;
            try
            {
                status = freedbHelper.Query(query_str, out qr, out qrc);
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Unable to retrieve CD Information.", e.Message);
                return null;
            }

            // For codes 210 and 211 the first entry of the collection is taken; for 200 the single
            // result in qr is used; any other code ends the lookup.
            if (status == "210" || status == "211")
                qr = qrc[0];
            else if (status != "200")
            {
                Logger.GetLogger().Debug("Query unsuccessful: " + status);
                return null;
            }

            status = freedbHelper.Read(qr, out entry);     
            if (status != "210")
            {
                Logger.GetLogger().Debug("Unable to retrieve cd entry. Code: " + status);
                return null;
            }

            // Track titles come from the entry, but the number of tracks comes from the entries in
            // the drive's root directory.
            return GetCDTracks(cdDriveLetters[0] + ":\\", entry);
        }

        /// <summary>
        /// Returns null both when no CD with this ID is stored and when the database read throws,
        /// so GetInfo goes on to freedb in either case.
        /// </summary>
        private AudioTrackInfo[] ReadPersistedTracks(string cddbDiskId)
        {
            DalAudioCdInfo dal = new DalAudioCdInfo();
            DalAudioTrackInfo dalTrack = new DalAudioTrackInfo();

            try
            {
                AudioCDInfo audioCd = dal.ReadByCDDBDiskID(cddbDiskId);
                if (audioCd != null)
                {
                    return (AudioTrackInfo[])dalTrack.ReadByAudioCdId(audioCd.Id).ToArray(typeof(AudioTrackInfo));
                }
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Error reading AudioCD data from DB.", e);
            }

            return null;
        }

        /// <summary>
        /// Creates the CD record first, then copies its Id into each track before creating that
        /// track, linking the tracks to the record; exceptions are logged, not rethrown.
        /// </summary>
        private void PersistTracks(string cddbDiskId, AudioTrackInfo[] tracks)
        {
            DalAudioCdInfo dal = new DalAudioCdInfo();
            DalAudioTrackInfo dalTrack = new DalAudioTrackInfo();

            try
            {
                AudioCDInfo audioCdInfo = new AudioCDInfo();
                audioCdInfo.CddbDiskId = cddbDiskId;

                dal.Create(audioCdInfo);

                foreach (AudioTrackInfo trackInfo in tracks)
                {
                    trackInfo.AudioCdId = audioCdInfo.Id;
                    dalTrack.Create(trackInfo);
                }
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Error persisting AudioCD data into DB.", e);
            }
        }

        /// <summary>
        /// Maps each sorted root entry to a track by position, so the third entry gets TrackNumber
        /// 3 and the title of Tracks[2]. A missing directory, or one with fewer than two entries,
        /// gives an empty array.
        /// </summary>
        private AudioTrackInfo[] GetCDTracks(string path, CDEntry cdEntry)
        {
            string [] worklist;
            System.Collections.ArrayList cdTrackInfo = new System.Collections.ArrayList();

            if (Directory.Exists(path))
            {                
                worklist = Directory.GetFileSystemEntries(path);
                Array.Sort(worklist); // in name order, as Windows lists a CD's root; Mono lists in directory order
                
                if(worklist.GetLength(0) > 1)
                {
                    int TrackNumber = 0;
                    foreach(string songPath in worklist)
                    {
                        AudioTrackInfo trackInfo = CreateAudioTrackinfo(songPath, TrackNumber, cdEntry);

                        cdTrackInfo.Add(trackInfo);

                        TrackNumber++;
                    }
                }
            }

            return (AudioTrackInfo[])cdTrackInfo.ToArray(typeof(AudioTrackInfo));
        }

        /// <summary>
        /// trackNumber is the zero-based index into cdEntry.Tracks; the stored TrackNumber is one
        /// higher, and Filename is the entry name without its directory.
        /// </summary>
        private AudioTrackInfo CreateAudioTrackinfo(string songPath, int trackNumber, CDEntry cdEntry)
        {
            string filename = Path.GetFileName(songPath);
            int nTrackNumber = trackNumber + 1;

            LORRETOR.AudioCD.FreeDBAccess.Track track = cdEntry.Tracks[trackNumber];
            AudioTrackInfo cdTrackInfo = new AudioTrackInfo();

            cdTrackInfo.Album = cdEntry.Title;
            cdTrackInfo.Artist = cdEntry.Artist;
            cdTrackInfo.Name = track.Title;
            cdTrackInfo.Filename = filename;
            cdTrackInfo.TrackNumber = nTrackNumber;

            return cdTrackInfo;
        }
    }
}
