using System;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Scheduler;
using BraviVia.PMC.Scheduler;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
  /// <summary>
  /// Holds the optional per-entry details that are kept apart from the entry itself and stored
  /// under the same id. Every setter raises a property change only when the value actually changes.
  /// </summary>
  public class GistEPGEntryDescription : EPGEntryDescription
  {
    public GistEPGEntryDescription() : base()
    {
    }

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
    /// Zero means no flags are set. The boolean properties below are views over single bits of this
    /// value.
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
          FirePropertyChange("Flags", old, value);
        }
      }
    }

    public bool PrimeTime
    {
      get
      {
        // Reads the field directly; the setter goes through Flags so that a change notification is
        // raised.
        return (_flags & EPGEntryDescriptionFlags.FlagPrimeTime) == EPGEntryDescriptionFlags.FlagPrimeTime;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagPrimeTime;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagPrimeTime;
      }
    }

    public bool BlackWhite
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.FlagBlackWhite) == EPGEntryDescriptionFlags.FlagBlackWhite;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagBlackWhite;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagBlackWhite;
      }
    }

    public bool Subtitles
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.FlagSubtitles) == EPGEntryDescriptionFlags.FlagSubtitles;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagSubtitles;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagSubtitles;
      }
    }

    public bool AudioDescription
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.FlagAudioDescription) == EPGEntryDescriptionFlags.FlagAudioDescription;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagAudioDescription;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagAudioDescription;
      }
    }

    public bool MultiLanguage
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.FlagMultiLanguage) == EPGEntryDescriptionFlags.FlagMultiLanguage;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagMultiLanguage;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagMultiLanguage;
      }
    }

    public bool LiveEvent
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.FlagLivePlay) == EPGEntryDescriptionFlags.FlagLivePlay;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagLivePlay;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagLivePlay;
      }
    }

    public bool FeaturedEvent
    {
      get
      {
        return (_flags & EPGEntryDescriptionFlags.FlagFeaturedPlay) == EPGEntryDescriptionFlags.FlagFeaturedPlay;
      }
      set
      {
        if (value == true)
          Flags = Flags | EPGEntryDescriptionFlags.FlagFeaturedPlay;
        else
          Flags = Flags &= ~EPGEntryDescriptionFlags.FlagFeaturedPlay;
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

    /// <summary>
    /// Every persisted property carries all three storage attributes, and a new field needs them
    /// too, or that store will not save it.
    /// </summary>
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

    /// <summary>
    /// These fields carry no persistence attributes and no properties, so they are never saved.
    /// </summary>
    private string _broadcastId;
    private string _tvshowId;
    private string _tvregionId;
  }
}
