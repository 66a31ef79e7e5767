using System;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
  /// <summary>
  /// ObjectID for gist EPG entry ID's
  /// </summary>
  public class GistEPGEntryObjectID : StringObjectID, IBaseWrapperFileHints
  {
    /// <summary>
    /// The type is registered with ObjectIDManager once per process, and only by the default
    /// constructor.
    /// </summary>
    static bool _registered = false;

    /// <summary>
    /// Ids that have no underscore keep this default folder.
    /// </summary>
    string _subdirectory = "nochannel";

    /// <summary>
    /// Default constructor
    /// </summary>
    public GistEPGEntryObjectID()
    {
      if (!_registered)
      {
        _registered = true;
        ObjectIDManager.Instance.AddType(this.GetType());
      }
    }

    /// <summary>
    /// Constructor that produces an objectid from a string
    /// </summary>
    /// <param name="id"></param>
    public GistEPGEntryObjectID(string id)
    {
      this.IDFromString(id);
    }

    /// <summary>
    /// See IIDRepresentation
    /// </summary>
    /// <param name="str"></param>
    public override void IDFromString(string str)
    {
      base.IDFromString(str);

      // For an id of the form "channel_ticks" the folder becomes "channel\day", with day = ticks /
      // TicksPerDay. For example, ticks 864000000000 * 3 + 5 gives day 3. A suffix that is not
      // numeric makes long.Parse throw.
      int index = str.IndexOf("_");

      if (index >= 0)
      {
        _subdirectory = str.Substring(0, index);
        long val = long.Parse(str.Substring(index + 1));
        long pos = val / TimeSpan.TicksPerDay;
        _subdirectory = _subdirectory + @"\" + pos;
      }

    }

    #region IBaseWrapperFileHints Members

    public string SubDirectory
    {
      get
      {
        return _subdirectory;
      }
    }
    #endregion
  }
}
