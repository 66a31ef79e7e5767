/*
 * Holds the GIST-specific details of an EPG entry as a separately persisted object: genre and
 * category ids, an image tag list, flag bits, sequence id, recommended age, production data and
 * people. Each stored property raises FirePropertyChange with its old and new value, and only when
 * the value actually changes. The boolean properties are views over single bits of Flags and are
 * not stored themselves. GistEPGEntry creates this object lazily and forwards its own same-named
 * properties here.
 */
using System;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
  /// <summary>
  /// Created by GistEPGEntry.GetEPTEntryDescription with the entry's ObjectID, and persisted
  /// through its own direct wrapper that is keyed by GistEPGEntryObjectID.
  /// </summary>
  public class GistEPGEntryDescription : EPGEntryDescription
  {
    public GistEPGEntryDescription() : base()
    {
    }

    /// <summary>
    /// Unlike the entry's Id, this has no fallback: without an ObjectID it returns null.
    /// </summary>
    public string Id
    {
      get
      {
        if (ObjectID != null)
          return (this.ObjectID.IDToString());

        return null;
      }
    }
    
    private string _gistGenreId;

    /// <summary>
    /// Only properties carrying the three Persistent attributes are meant for storage; the boolean
    /// views below carry none, because their state lives in Flags.
    /// </summary>
    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string GistGenreId
    {
      get
      {
        return _gistGenreId;
      }
      set
      {
        // String != compares text, so writing the same text again, or null over null, fires no
        // change event.
        if (value != _gistGenreId)
        {
          string old = _gistGenreId;
          _gistGenreId = value;
          FirePropertyChange("GistGenreId", old, value);
        }
      }
    }

    private string _gistCategoryId;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string GistCategoryId
    {
      get
      {
        return _gistCategoryId;
      }
      set
      {
        if (value != _gistCategoryId)
        {
          string old = _gistCategoryId;
          _gistCategoryId = value;
          FirePropertyChange("GistCategoryId", old, value);
        }
      }
    }

    /// <summary>
    /// Starts with no bits set; 0 is also the value GistEPGEntry treats as nothing to store.
    /// </summary>
    private EPGEntryDescriptionFlags _flags = (EPGEntryDescriptionFlags)0x00;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public EPGEntryDescriptionFlags Flags
    {
      get
      {
        return _flags;
      }
      set
      {
        if (value != _flags)
        {
          EPGEntryDescriptionFlags old = _flags;
          _flags = value;
          // The event carries the whole old and new bit set, so listeners see one Flags change
          // even when a helper toggles a single bit.
          FirePropertyChange("Flags", old, value);
        }
      }
    }

    /// <summary>
    /// Getters test _flags directly, while setters go through Flags so that the change event is
    /// raised. Example: with only Subtitles set, setting PrimeTime to true stores
    /// Subtitles|PrimeTime and fires one change; setting it to true again fires nothing.
    /// </summary>
    public bool PrimeTime
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.PrimeTime) == EPGEntryDescriptionFlags.PrimeTime;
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
        return (_flags & EPGEntryDescriptionFlags.BlackWhite) == EPGEntryDescriptionFlags.BlackWhite;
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
        return (_flags & EPGEntryDescriptionFlags.Subtitles) == EPGEntryDescriptionFlags.Subtitles;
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
        return (_flags & EPGEntryDescriptionFlags.AudioDescription) == EPGEntryDescriptionFlags.AudioDescription;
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
        return (_flags & EPGEntryDescriptionFlags.MultiLanguage) == EPGEntryDescriptionFlags.MultiLanguage;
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
        return (_flags & EPGEntryDescriptionFlags.LiveEvent) == EPGEntryDescriptionFlags.LiveEvent;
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
        return (_flags & EPGEntryDescriptionFlags.FeaturedEvent) == EPGEntryDescriptionFlags.FeaturedEvent;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FeaturedEvent;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FeaturedEvent;
      }
    }

    private string _imageFilenames;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string ImageFilenames
    {
      get
      {
        return _imageFilenames;
      }
      set
      {
        if (value != _imageFilenames)
        {
          string old = _imageFilenames;
          _imageFilenames = value;
          FirePropertyChange("ImageFilenames", old, value);
        }
      }
    }

    private int _sequenceID;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public int SequenceID
    {
      get
      {
        return _sequenceID;
      }
      set
      {
        // Integers compare by value; 0 is the default here and also what the entry returns when no
        // description exists.
        if (value != _sequenceID)
        {
          int old = _sequenceID;
          _sequenceID = value;
          FirePropertyChange("SequenceID", old, value);
        }
      }
    }

    private int _recommendedAge;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public int RecommendedAge
    {
      get
      {
        return _recommendedAge;
      }
      set
      {
        if (value != _recommendedAge)
        {
          int old = _recommendedAge;
          _recommendedAge = value;
          FirePropertyChange("RecommendedAge", old, value);
        }
      }
    }

    private int _productionYear;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public int ProductionYear
    {
      get
      {
        return _productionYear;
      }
      set
      {
        if (value != _productionYear)
        {
          int old = _productionYear;
          _productionYear = value;
          FirePropertyChange("ProductionYear", old, value);
        }
      }
    }

    private string _productionCountry;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string ProductionCountry
    {
      get
      {
        return _productionCountry;
      }
      set
      {
        if (value != _productionCountry)
        {
          string old = _productionCountry;
          _productionCountry = value;
          FirePropertyChange("ProductionCountry", old, value);
        }
      }
    }

    private string _presenter;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string Presenter
    {
      get
      {
        return _presenter;
      }
      set
      {
        if (value != _presenter)
        {
          string old = _presenter;
          _presenter = value;
          FirePropertyChange("Presenter", old, value);
        }
      }
    }

    private string _director;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string Director
    {
      get
      {
        return _director;
      }
      set
      {
        if (value != _director)
        {
          string old = _director;
          _director = value;
          FirePropertyChange("Director", old, value);
        }
      }
    }

    private string _studioGuests;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string StudioGuests
    {
      get
      {
        return _studioGuests;
      }
      set
      {
        if (value != _studioGuests)
        {
          string old = _studioGuests;
          _studioGuests = value;
          FirePropertyChange("StudioGuests", old, value);
        }
      }
    }

    private string _actors;

    [PersistentAttributeADO]
    [PersistentAttributeFile]
    [PersistentAttributeWinReg]
    public string Actors
    {
      get
      {
        return _actors;
      }
      set
      {
        if (value != _actors)
        {
          string old = _actors;
          _actors = value;
          FirePropertyChange("Actors", old, value);
        }
      }
    }

    private string _broadcastId;
    private string _tvshowId;
    private string _tvregionId;
  }
}
