/*
 * Represents one programme guide event from the GIST feed as a persistent EPG entry, built from an
 * XML event node whose children are named d0 to d40. The XML constructor fills times, title and
 * the GIST channel from that node, and in full mode also some description fields, and it rejects
 * the event when its channel is not in the supported-channel table. Description-level values are
 * not held on the entry itself. They are forwarded to a GistEPGEntryDescription that is created
 * lazily, and only when a non-empty value is written. The GIST channel is kept as a persisted
 * object id plus a cached object, which is resolved through a query on first read.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Collections;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;
using BraviVia.OOF;
using PTraceConfig = BraviVia.PMC.Base.EPG.PTraceConfig;
using System.Xml.Serialization;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
  /// <summary>
  /// Channels, Channel and ContentProvider are not stored on this entry: they are derived from its
  /// GIST channel and from the provider's static Instance.
  /// </summary>
  [ChannelIDQueryExpressionConverter]
  public class GistEPGEntry : EPGEntry
  {
    /// <summary>
    /// Leaves every field at its default; the XML constructor chains to it before parsing.
    /// </summary>
    public GistEPGEntry() : base()
    {
    }

    /// <summary>
    /// useDescription chooses ParseFull, which can also create the description object through the
    /// d10, d25 and d31 setters, or ParseQuick, which reads only channel, times and title.
    /// supportedChannels maps the d2 text to a GistChannel.
    /// </summary>
    public GistEPGEntry(XmlNode node, Hashtable supportedChannels,bool useDescription)
      : this()
    {
      
      
      if (useDescription)
        ParseFull(node, supportedChannels);
      else
        ParseQuick(node, supportedChannels);

      // The unsupported-channel exception thrown inside either parser is caught and logged by that
      // parser's per-node catch, so this check is what actually rejects the event. It also fires
      // when the node has no d2 child at all.
      if (GistChannel == null)
      {
        PTrace.DERR(PTraceConfig.DefaultTraceModule, "no gist channel");
        throw (new GistChannelNotSupportedException());
      }
    }

    /// <summary>
    /// Walks the direct children once, in document order; a later child with the same name
    /// overwrites the value taken from an earlier one.
    /// </summary>
    private void ParseFull(XmlNode node,Hashtable supportedChannels)
    {
      for (XmlNode n = node.FirstChild; n != null; n = n.NextSibling)
      {
        // Each child is handled in its own try, so one bad value, such as a d4 text that
        // DateTime.Parse cannot read, is logged and skipped while the remaining children still
        // load and that field keeps its default.
        try
        {
          // Only d2, d4, d5, d10, d19, d21, d23, d25 and d31 are stored: channel, UTC start and
          // end, category id, title, extended description, short description, genre id and image
          // tag list. Every other listed name is read and dropped, and unlisted names are ignored.
          // A time text without an offset is read as local time before the conversion to UTC.
          if (n.Name.Equals("d0"))
          {
            // the gist event id, it is not of 
            // great interest, we wiill create our own id when storing the event in the db
            string eventId = n.InnerText;
          }
          else if (n.Name.Equals("d1"))
          {
            // the corresponding quicktime file, not of interest
            string quicktimeFile = n.InnerText;
          }
          else if (n.Name.Equals("d2"))
          {
            // the SVC of the event

            string svc = n.InnerText;
            // The lookup uses the exact d2 text as the key, so any extra characters around the
            // value make the channel unsupported.
            if (!supportedChannels.ContainsKey(svc))
              throw (new GistChannelNotSupportedException());

            // The as cast yields null when the table holds something other than a GistChannel
            // under this key, and the constructor's null check then rejects the entry.
            GistChannel = supportedChannels[svc] as GistChannel;
          }
          else if (n.Name.Equals("d3"))
          {
            // the event instance id, not of great interest
            string eventInstanceId = n.InnerText;
          }
          else if (n.Name.Equals("d4"))
          {
            // event start time
            StartTime = DateTime.Parse(n.InnerText).ToUniversalTime();
          }
          else if (n.Name.Equals("d5"))
          {
            // event end time
            EndTime = DateTime.Parse(n.InnerText).ToUniversalTime();
          }
          else if (n.Name.Equals("d6"))
          {
            // start date

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d7"))
          {
            // end date

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d8"))
          {
            // first year

            string str = n.InnerText;
          }

          else if (n.Name.Equals("d9"))
          {
            // winner

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d10"))
          {
            // genre id
            GistCategoryId = n.InnerText;
          }
          else if (n.Name.Equals("d11"))
          {
            // movie : title id

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d12"))
          {
            // movie : production time

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d13"))
          {
            // movie : epgid

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d14"))
          {
            // service series is repetition serie?

            string str = n.InnerText;
          }

          else if (n.Name.Equals("d15"))
          {
            // key : start

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d16"))
          {
            // key: large id?

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d17"))
          {
            // key: svc

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d18"))
          {
            // content id

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d19"))
          {
            // Title
            Title = n.InnerText;
          }
          else if (n.Name.Equals("d20"))
          {
            // secondary part title

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d21"))
          {
            // summary
            ExtendedDescription = n.InnerText;

          }
          else if (n.Name.Equals("d22"))
          {
            // more
            string str = n.InnerText;
          }
          else if (n.Name.Equals("d23"))
          {
            // main actors
            ShortDescription = n.InnerText;
          }
          else if (n.Name.Equals("d24"))
          {
            // keyWord

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d25"))
          {
            // GenreId

            GistGenreId = n.InnerText;
          }
          else if (n.Name.Equals("d26"))
          {
            // program number

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d27"))
          {
            // total parts

            string str = n.InnerText;
          }

          else if (n.Name.Equals("d28"))
          {
            // group

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d29"))
          {
            // timewarning

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d30"))
          {
            // channel timeWarning

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d31"))
          {
            // taglist of images
            // images can be found at <code>server</code>/default_large.jpg 
            // or <code>server</code>/d31ex.jpg where ex comes from the dl_tagx field
            ImageFilenames = n.InnerText;
          }
          else if (n.Name.Equals("d32"))
          {
            // prime time

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d33"))
          {
            // black/white

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d34"))
          {
            // subtitles

            string str = n.InnerText;
          }

          else if (n.Name.Equals("d35"))
          {
            // PPA

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d36"))
          {
            // multi language

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d37"))
          {
            // live event

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d38"))
          {
            // ondemand event

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d39"))
          {
            // production_year

            string str = n.InnerText;
          }
          else if (n.Name.Equals("d40"))
          {
            // production_country

            string str = n.InnerText;
          }

        }
        catch (Exception exp)
        {
          // Logging here also swallows the unsupported-channel exception from the d2 branch; the
          // constructor detects that case because the channel is still null.
          PTrace.DERR(PTraceConfig.DefaultTraceModule, exp);
        }
      }
    }
    
    /// <summary>
    /// Reads only d2, d4, d5 and d19, so none of the GIST description setters is touched and no
    /// GistEPGEntryDescription is allocated by this parse.
    /// </summary>
    private void ParseQuick(XmlNode node,Hashtable supportedChannels)
    {
      // only non-description
      
      for (XmlNode n = node.FirstChild; n != null; n = n.NextSibling)
      {
        // Uses the same per-node error handling, channel lookup and UTC time rules as ParseFull.
        try
        {
          if (n.Name.Equals("d2"))
          {
            // the SVC of the event
            string svc = n.InnerText;

            if (!supportedChannels.ContainsKey(svc))
              throw (new GistChannelNotSupportedException());

            GistChannel = supportedChannels[svc] as GistChannel;
          }
          else if (n.Name.Equals("d4"))
          {
            // event start time
            StartTime = DateTime.Parse(n.InnerText).ToUniversalTime();
          }
          else if (n.Name.Equals("d5"))
          {
            // event end time
            EndTime = DateTime.Parse(n.InnerText).ToUniversalTime();
          }
          else if (n.Name.Equals("d19"))
          {
            // Title
            Title = n.InnerText;
          }
        }
        catch (Exception exp)
        {
          PTrace.DERR(PTraceConfig.DefaultTraceModule, exp);
        }
      }
    }

    /// <summary>
    /// With allocate false this never creates anything and may return null. With allocate true a
    /// missing description is created once. The new description takes the entry's ObjectID as it is
    /// at that moment, so an entry that has no id yet gives a description without one.
    /// </summary>
    protected override EPGEntryDescription GetEPTEntryDescription(bool allocate)
    {
      EPGEntryDescription description = EPGEntryDescription;

      if (description == null && allocate)
      {
        description = new GistEPGEntryDescription();
        description.ObjectID = ObjectID;
        // The new object is stored back through the EPGEntryDescription property, so later calls
        // return this same object instead of allocating another.
        EPGEntryDescription = description;
      }

      return description;
    }

    /// <summary>
    /// Returns null when the existing description is some other EPGEntryDescription type, and the
    /// forwarding properties below then behave as if there were no description at all.
    /// </summary>
    protected GistEPGEntryDescription GetGistEPTEntryDescription(bool allocate)
    {
      return GetEPTEntryDescription(allocate) as GistEPGEntryDescription;
    }


    /// <summary>
    /// Uses the persisted ObjectID text once there is one, otherwise the channel id, an underscore
    /// and the start ticks. Example: channel id 5 and a start of 1728000000000 ticks give
    /// "5_1728000000000", which GistEPGEntryObjectID splits into subdirectory 5\2, because a day is
    /// 864000000000 ticks. Without an ObjectID, GistChannel must be set.
    /// </summary>
    public string Id
    {
      get
      {
        if (ObjectID != null)
          return (this.ObjectID.IDToString());

        return this.GistChannel.Id + "_" + this.StartTime.Ticks.ToString();
      }
    }

    /// <summary>
    /// Cache of the object for _gistChannelID; the id is the persisted value, and this cache is
    /// cleared whenever the id changes.
    /// </summary>
    private GistChannel _gistChannel = null;
    private IObjectID _gistChannelID = null;

    /// <summary>
    /// The gist channelID
    /// </summary>
    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]

    [Category("Complex Attributes")]
    public IObjectID GistChannelID
    {
      get
      {
        return _gistChannelID;
      }
      set
      {
        // Changing the id drops the cached channel, so the next read resolves the new id. The
        // change is reported under the name GistChannel, not GistChannelID.
        if (_gistChannelID != value)
        {
          _gistChannel = null;

          IObjectID oldValue = _gistChannelID;
          _gistChannelID = value;

          FirePropertyChange("GistChannel", oldValue, value);
        }
      }
    }

    
    [Category("Complex Attributes")]
    public GistChannel GistChannel
    {
      get
      {
        if (_gistChannel != null)
          return _gistChannel;

        // Without an id there is nothing to look up, so an entry with no channel reads as null.
        if (_gistChannelID == null)
          return null;


        // The channel is fetched once and cached. A result that is not a GistChannel leaves the
        // cache null, so the query repeats on every read.
        _gistChannel = Query.GetSingleInstance(_gistChannelID) as GistChannel;

        return _gistChannel;
      }
      set
      {
        if (_gistChannel != value)
        {
          // Once the entry is managed, with an id and a state past None or Created, its channel
          // can no longer be swapped, since the channel id is the first part of the Id string the
          // entry is keyed by.
          if (ObjectID != null && State != ObjectState.StateNone && State != ObjectState.StateCreated)
            throw (new Exception("Cannot change object id of managed object"));

          _gistChannel = value;

          if (_gistChannel != null)
          {
            GistChannelID = _gistChannel.ObjectID;
          }
          else
          {
            GistChannelID = null;
          }

          // Restores the cache that the GistChannelID setter has just cleared; without this, the
          // next read would query the same object back by id.
          _gistChannel = value;
        }
      }
    }

    
    public override System.Collections.ICollection Channels
    {
      get
      {
        // Requires GistChannel: an entry with no resolvable channel throws a
        // NullReferenceException here instead of returning an empty collection.
        return this.GistChannel.Channels;
      }
    }

    /// <summary>
    /// The entry is stored with its gist channel only: its PMC channel is the one the gist
    /// channel is mapped to (the first, where several are), as Channels hands them on.
    /// </summary>
    public override Channel Channel
    {
      get
      {
        if (GistChannel != null && GistChannel.Channels != null)
        {
          foreach (Channel channel in GistChannel.Channels)
            return channel;
        }
        // Reached when there is no GIST channel, when its Channels is null, or when that
        // collection is empty.
        return base.Channel;
      }
    }

    /// <summary>
    /// Forwarding properties like this one read without allocating the description and return null
    /// or 0 when it is missing. On write they allocate it only for a non-null or non-zero value, so
    /// clearing a field never creates an empty description.
    /// </summary>
    public string GistGenreId
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.GistGenreId;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.GistGenreId = value;
      }
    }

    public string GistCategoryId
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.GistCategoryId;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.GistCategoryId = value;
      }
    }

    public string ImageFilenames
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.ImageFilenames;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.ImageFilenames = value;
      }
    }

    /// <summary>
    /// ParseFull fills none of SequenceID, RecommendedAge, Flags, ProductionYear,
    /// ProductionCountry, Presenter, Director, StudioGuests or Actors. After parsing, these stay at
    /// null or 0 unless they are set afterwards.
    /// </summary>
    public int SequenceID
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.SequenceID;

        return 0;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != 0);

        if (description == null)
          return;

        description.SequenceID = value;
      }
    }

    public int RecommendedAge
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.RecommendedAge;

        return 0;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != 0);

        if (description == null)
          return;

        description.RecommendedAge = value;
      }
    }

    /// <summary>
    /// Follows the same rule, with 0 as the empty value, which keeps the boolean helpers below from
    /// creating a description just to clear a bit.
    /// </summary>
    public EPGEntryDescriptionFlags Flags
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.Flags;

        return 0;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription((value != 0));

        if (description == null)
          return;

        description.Flags = value;
      }

    }

    /// <summary>
    /// These helpers read and write through Flags rather than through the description directly.
    /// Example: setting PrimeTime to false on an entry with no description reads Flags as 0, clears
    /// the bit to get 0 and passes 0 to the setter, so nothing is allocated. Setting it to true
    /// writes the PrimeTime bit and allocates the description.
    /// </summary>
    public bool PrimeTime
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.PrimeTime) == EPGEntryDescriptionFlags.PrimeTime;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.PrimeTime;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.PrimeTime;
      }
    }

    public bool BlackWhite
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.BlackWhite) == EPGEntryDescriptionFlags.BlackWhite;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.BlackWhite;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.BlackWhite;
      }
    }

    public bool Subtitles
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.Subtitles) == EPGEntryDescriptionFlags.Subtitles;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.Subtitles;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.Subtitles;
      }
    }

    public bool AudioDescription
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.AudioDescription) == EPGEntryDescriptionFlags.AudioDescription;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.AudioDescription;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.AudioDescription;
      }
    }

    public bool MultiLanguage
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.MultiLanguage) == EPGEntryDescriptionFlags.MultiLanguage;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.MultiLanguage;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.MultiLanguage;
      }
    }

    public bool LiveEvent
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.LiveEvent) == EPGEntryDescriptionFlags.LiveEvent;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.LiveEvent;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.LiveEvent;
      }
    }

    public bool FeaturedEvent
    {
      get
      {
        return (Flags & EPGEntryDescriptionFlags.FeaturedEvent) == EPGEntryDescriptionFlags.FeaturedEvent;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FeaturedEvent;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FeaturedEvent;
      }
    }

    public int ProductionYear
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.ProductionYear;

        return 0;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != 0);

        if (description == null)
          return;

        description.ProductionYear = value;
      }
    }

    public string ProductionCountry
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.ProductionCountry;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.ProductionCountry = value;
      }
    }

    public string Presenter
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.Presenter;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.Presenter = value;
      }
    }

    public string Director
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.Director;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.Director = value;
      }
    }

    public string StudioGuests
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.StudioGuests;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.StudioGuests = value;
      }
    }

    public string Actors
    {
      get
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(false);

        if (description != null)
          return description.Actors;

        return null;
      }
      set
      {
        GistEPGEntryDescription description = GetGistEPTEntryDescription(value != null);

        if (description == null)
          return;

        description.Actors = value;
      }
    }

    public override IEPGContentProvider ContentProvider
    {
      get
      {
        // Every entry returns the provider that GistEPGContentProvider.InitializeFeatures stored
        // in Instance; the value is null until that method has run.
        return GistEPGContentProvider.Instance;
      }
    }
  }
}
