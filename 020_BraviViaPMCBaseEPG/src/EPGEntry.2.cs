/*
 * Represents one persistent programme guide entry with a title, description, start and stop times,
 * a rating, flags and a link to its channel. Each simple setter stores the new value and calls
 * FirePropertyChange only when it differs, so assigning an unchanged value raises no event. The
 * channel link is held in a ChannelCAT that is created on the first non-null assignment and
 * registered through AddComplexAttribute. ChannelID and Channel both read and write that link.
 * GetDescriptionSummary returns the full description or a shortened prefix, depending on the
 * FullEPG feature.
 */
using System;
using System.ComponentModel;

using BraviVia.OOF;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Base.EPG
{
	public class EPGEntry : AbstractPersistentObject
	{
    string _title;
    string _description;

    /// <summary>
    /// Start defaults to MaxValue and stop to MinValue, so an entry whose times were never set has
    /// its stop before its start.
    /// </summary>
    DateTime _startTime = DateTime.MaxValue;
    DateTime _stopTime = DateTime.MinValue;

    EPGEntryRating        _rating = EPGEntryRating.None;
    EPGEntryDescriptionFlags   _flags;

    /// <summary>
    /// Stays null until a non-null channel or channel id is assigned; while it is null, both
    /// ChannelID and Channel return null.
    /// </summary>
    ChannelCAT _channelCAT = null;

    // Title
    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public string Title
    {
      get
      {
        return( _title );       
      }
      set
      {
        if( value != _title )
        {
          string oldValue = _title;
          _title = value;
          FirePropertyChange( nameof(Title), oldValue, value );
        }
      }
    }

    // Description
    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public string Description
    {
      get
      {
        return( _description );       
      }
      set
      {
        if( value != _description )
        {
          string oldValue = _description;
          _description = value;
          FirePropertyChange( nameof(Description), oldValue, value );
        }
      }
    }

    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public DateTime StartTime
    {
      get
      {
        return( _startTime );       
      }
      set
      {
        if( value != _startTime )
        {
          DateTime oldValue = _startTime;
          _startTime = value;
          FirePropertyChange( nameof(StartTime), oldValue, value );
        }
      }
    }

    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public DateTime StopTime
    {
      get
      {
        return( _stopTime );       
      }
      set
      {
        if( value != _stopTime )
        {
          DateTime oldValue = _stopTime;
          _stopTime = value;
          FirePropertyChange( nameof(StopTime), oldValue, value );
        }
      }
    }

    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public EPGEntryRating Rating
    {
      get
      {
        return( _rating );       
      }
      set
      {
        if( value != _rating )
        {
          EPGEntryRating oldValue = _rating;
          _rating = value;
          FirePropertyChange( nameof(Rating), oldValue, value );
        }
      }
    }

    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public EPGEntryDescriptionFlags Flags
    {
      get
      {
        return( _flags );       
      }
      set
      {
        if( value != _flags )
        {
          _flags = value;
          FirePropertyChange( nameof(Flags), null, value );
        }
      }
    }

    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]   
    public IObjectID ChannelID
    {
      get
      {
        return (_channelCAT == null) ? null : _channelCAT.ChildObjectID;
      }
      set
      {
        // The first non-null id creates the ChannelCAT; assigning null while no link exists does
        // nothing and raises no event.
        if ( _channelCAT == null )
        {
          if( value == null )
          {
            return;
          }

          _channelCAT = new ChannelCAT();
          AddComplexAttribute( _channelCAT );

          _channelCAT.ChildObjectID = value;
          // The event is reported under the name Channel, not ChannelID, so listeners see one
          // event name for both properties.
          FirePropertyChange( "Channel", null, value );
        }
        else
        {
          IObjectID oldID = _channelCAT.ChildObjectID;
          if( value != oldID )
          {
            // This check runs only when the id actually differs: once the object has an id and a
            // state other than StateNone or StateCreated, its channel link cannot be changed.
            if( ( ObjectID != null ) && 
              ( State != ObjectState.StateNone ) && 
              ( State != ObjectState.StateCreated ) )
            {
              throw new Exception ("Cannot change object id of managed object");
            }
            _channelCAT.ChildObjectID = value;
            FirePropertyChange( "Channel", oldID, value );
          }
        }
      }
    }

    [PersistentAttributeFile]
    [Category("Complex Attributes")]
    public virtual Channel Channel
    {
      get
      {
        return (_channelCAT == null) ? null : _channelCAT.GetChannel();
      }
      set
      {
        // Unlike in ChannelID, this check runs before any comparison, so assigning even the same
        // channel, or null, to such a managed object throws.
        if( ( ObjectID != null ) && 
          ( State != ObjectState.StateNone ) && 
          ( State != ObjectState.StateCreated ) )
        {
          throw new Exception ("Cannot change object id of managed object");
        }

        if ( _channelCAT == null )
        {
          if( value == null )
          {
            return;
          }

          _channelCAT = new ChannelCAT();
          AddComplexAttribute( _channelCAT );

          _channelCAT.ChildObject = value;
          FirePropertyChange( "Channel", null, value );
        }
        else
        {
          IObjectID oldID = _channelCAT.ChildObjectID;
          _channelCAT.ChildObject = value;
          // The id is read back from the ChannelCAT after the object is assigned, so the event
          // reports the id derived from the new channel.
          FirePropertyChange( "Channel", oldID, _channelCAT.ChildObjectID );
        }
      }
    }

    #region some helper

    /// <summary>
    /// Returns a summarized description of the entry or its full description
    /// </summary>
    /// <returns>a summarized description of the entry or its full description</returns>
    static readonly double summaryRatio = 0.4;
    /// <summary>
    /// Summaries take 40 percent of the description's length, capped at 200 characters.
    /// </summary>
    static readonly int summaryThreshold = 200;

    /// <summary>
    /// Returns an empty string when Description is null, so callers never get null.
    /// </summary>
    public string GetDescriptionSummary()
    {
      if( this.Description != null )
      {
        // FeatureChecker reports FullEPG when the licence says EPG is available; in that case the
        // text is not shortened.
        if (FeatureChecker.HasFeature(FeatureChecker.FeatureType.FullEPG))
        {
          return this.Description;
        }
        else
        {
          //Summary descriptions of the individual epg entries 
          //are displayed on the guide page (no more need for an EPG info page)
          int summaryLength = (int) (this.Description.Length * EPGEntry.summaryRatio);
          if (summaryLength <= summaryThreshold)
            return this.Description.Substring (0, summaryLength);
          else
            return this.Description.Substring (0, summaryThreshold);
        }
      }
      return "";
    }

    #endregion
	}
}
