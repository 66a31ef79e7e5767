/*
 * A persistent rule that matches guide entries by a substring of their title, optionally limited
 * to one channel. Title and Pattern raise change events only on real changes. The channel link
 * sits in a ChannelCAT created on the first non-null assignment and shared by ChannelID and
 * Channel, which lock it once the object is managed. IsMatching applies the rule to one EPGEntry.
 */
using System;
using System.ComponentModel;

using BraviVia.OOF;

using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
  public class EPGTaskPattern : AbstractPersistentObject
  {
    string _title;
    string _pattern;

    public EPGTaskPattern()
    {
    }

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

    // Pattern
    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]
    public string Pattern
    {
      get
      {
        return( _pattern );       
      }
      set
      {
        if( value != _pattern )
        {
          string oldValue = _pattern;
          _pattern = value;
          FirePropertyChange( nameof(Pattern), oldValue, value );
        }
      }
    }

    /// <summary>
    /// Stays null until a non-null channel or id is set; a null Channel means IsMatching accepts
    /// entries from any channel.
    /// </summary>
    ChannelCAT _channelCAT = null;

    [PersistentAttributeWinReg]
    [PersistentAttributeFile]
    [PersistentAttributeADO]   
    [Category("Complex Attributes")]
    public IObjectID ChannelID
    {
      get
      {
        return (_channelCAT == null) ? null : _channelCAT.ChildObjectID;
      }
      set
      {
        if ( _channelCAT == null )
        {
          if( value == null )
          {
            return;
          }

          _channelCAT = new ChannelCAT();
          AddComplexAttribute( _channelCAT );

          _channelCAT.ChildObjectID = value;
          FirePropertyChange( "Channel", null, value );
        }
        else
        {
          IObjectID oldID = _channelCAT.ChildObjectID;
          if( value != oldID )
          {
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

    /// <summary>
    /// Carries no persistence attributes, so the link is stored only through ChannelID.
    /// </summary>
    [Category("Complex Attributes")]
    public virtual Channel Channel
    {
      get
      {
        return (_channelCAT == null) ? null : _channelCAT.GetChannel();
      }
      set
      {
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
          FirePropertyChange( "Channel", oldID, _channelCAT.ChildObjectID );
        }
      }
    }

    /// <summary>
    /// Entries without a channel never match. With a channel set, the object ids must be equal, and
    /// then the title must contain Pattern, compared case-sensitively. For example, "News" matches
    /// "Evening News" but not "evening news", and an empty Pattern matches every title.
    /// </summary>
    public bool IsMatching( EPGEntry entry )
    {
      if( entry.Channel == null )
      {
        return( false );
      }

      if( (Channel != null) && (!Channel.ObjectID.IsEqual( entry.Channel.ObjectID )) )
      {
        return( false );
      }

      if( entry.Title.IndexOf( Pattern ) >= 0 )
      {
        return( true );
      }

      return( false );
    }
  }
}
