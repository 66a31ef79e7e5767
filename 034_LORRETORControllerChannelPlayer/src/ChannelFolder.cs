/*
 * Builds the contents of a channel folder from a channel list that the subclass supplies. At the
 * root, when groups are defined, one child folder is created per group and each child gets this
 * folder's filter and recordable-only flag. Without groups, or when flat listing is forced, active
 * channels are listed directly. A child folder lists its assigned group's channels. Items must
 * pass the recordability check when it is requested and the filter. They are then sorted so video
 * inputs follow ordinary channels, each kind ordered by index.
 */
using System;
using System.Collections;
using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using LORRETOR.Logging;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.Controller.ChannelPlayer
{
  class ChannelItemComparer : IComparer
  {
    public int Compare ( object x, object y )
    {
      ChannelItem ci1	= x as ChannelItem;
      ChannelItem ci2	= y as ChannelItem;
      // Any pair that is not two ChannelItem instances compares as equal.
      if ( ci1 == null || ci2 == null )
        return 0;

      if ( TvFacade.IsVideoInput ( ci1.ItemChannel ) && !TvFacade.IsVideoInput ( ci2.ItemChannel ) )
        return 1;
      if ( TvFacade.IsVideoInput ( ci2.ItemChannel ) && !TvFacade.IsVideoInput ( ci1.ItemChannel ) )
        return -1;

      // Same kind orders by ascending Index; for indexes 5 and 2 this returns 3, so index 2 sorts
      // first.
      return ( ci1.Index - ci2.Index );
    }
  }

  /// <summary>
  /// Class representing a Tv or Radio channel folder.
  /// </summary>
  public abstract class ChannelFolder : FolderList
  {
    public static readonly string ITEM_SEPARATOR = " - ";

    protected ChannelList	channelList;
    private string			listName;
    private bool			onlyRecordableChannels;

    /// <summary>
    /// Abstract methods to be implemented by subclasses.
    /// </summary>
    protected abstract PmcChannelList GetChannelList();
    protected abstract bool CheckChannel ( Channel aChannel );
    protected abstract ChannelFolder CreateFolder ( string aName );
    protected abstract string GetGroupsDisplayName();
    protected bool forceFlat									= false;

    /// <summary>
    /// The display name is the translated device name, while listName keeps the untranslated name
    /// passed in.
    /// </summary>
    public ChannelFolder ( string aName ) : base ( null, ChannelPlayerController.TranslateDeviceName ( aName ), string.Empty )
    {
      listName = aName;
    }

    /// <summary>
    /// Linear search of Subitems for a channel item equal to the argument; null yields false.
    /// </summary>
    public bool LookForChannel ( IChannelItem aChannelItem )
    {
      if ( aChannelItem == null )
        return false;

      foreach ( IItem item in Subitems )
      {
        if ( item is IChannelItem )
        {
          if ( aChannelItem.IsEqual ( item as IChannelItem ) )
            return true;
        }
      }

      return false;
    }

    public static bool IsUS ()
    {
      return RegionalData.IsUS ();
    }


    #region IItem members
    public override bool IsPlayable
    {
			get
			{
				return true;
      }
    }

    #endregion

    public override bool IsValid ()
    {
      return true;
    }

    public bool IsRootLevel
    {
			get { return ( Parent == null ); }
    }

    public ChannelList ChannelList
    {
			get { return channelList; }
      set { channelList = value; }
    }

		public bool IsFlat
		{
			get
			{
				if ( forceFlat )
					return true;

				// Flat when the subclass returns no channel list or the list defines no groups.
				ArrayList definedLists = GetDefinedLists ();
				return ( definedLists == null || definedLists.Count == 0 );
			}
		}

		public virtual bool ForceFlat
		{
			set { forceFlat = value; }
		}

		public bool ShowOnlyRecordableChannels
    {
			get { return onlyRecordableChannels; }
			set { onlyRecordableChannels = value; }
    }

    public string ListName
    {
			get{ return listName; }
    }

    protected override void FillSubitems ()
    {
      // Forced flatness bypasses grouping at every level, root or child.
      if ( forceFlat )
      {
        FillFlatChannels ();
        return;
      }

      ArrayList definedLists = GetDefinedLists ();
      if ( IsRootLevel )
      {
        if ( definedLists == null || definedLists.Count == 0 )
        {
          FillFlatChannels ();
          return;
        }

        foreach ( ChannelList cl in definedLists )
        {
          ChannelFolder item			= CreateFolder ( cl.DisplayName );
          item.ChannelList				= cl;
          item.Filter						= Filter;
          item.ShowOnlyRecordableChannels	= ShowOnlyRecordableChannels;
          item.Parent						= this;

          // Subfolders rejected by the filter are dropped, and the folder is then renamed to the
          // subclass's groups name.
          if ( Filter == null || Filter.Check ( item ) )
            Add ( item );
        }

        DisplayName	= GetGroupsDisplayName ();
      }
      else
      {
        if ( ChannelList != null )
        {
          ArrayList tmpResult	= new ArrayList ();
          foreach ( int index in ChannelList.Channels.Keys )
          {
            // A failure on one index is logged and skipped so the remaining channels still load.
            try
            {
              Channel channel 	= ChannelList.Channels [ index ] as Channel;
              // Only CheckChannel screens channels on this path; there is no Active test as in the
              // flat listing.
              if ( CheckChannel ( channel ) )
              {
                ChannelItem item = new ChannelItem ( this, channel, index );
                if ( AcceptChannel ( item ) )
                {
                  if ( Filter == null || Filter.Check ( item ) )
                    tmpResult.Add ( item );
                }
              }
            }
            catch ( Exception e )
            {
              Logger.GetLogger ().Error ( "Failed to get channel from list: " + e.Message );
            }
          }

					tmpResult.Sort ( new ChannelItemComparer () );

          foreach ( ChannelItem it in tmpResult )
            Add ( it );
        }
      }
    }

    /// <summary>
    /// Returns null when the subclass supplies no channel list, which callers treat like an empty
    /// group set.
    /// </summary>
    private ArrayList GetDefinedLists ()
    {
      PmcChannelList pmcChannelList	= GetChannelList ();
      if ( pmcChannelList == null )
        return null;

      return pmcChannelList.GetChannelLists ();
    }

    /// <summary>
    /// Rejects items without a channel; when only recordable channels are wanted, RecordingFacade
    /// decides.
    /// </summary>
    private bool AcceptChannel ( ChannelItem aChannelItem )
    {
      if ( aChannelItem == null || aChannelItem.ItemChannel == null )
        return false;

      if ( !onlyRecordableChannels )
        return true;

      return RecordingFacade.CanRecordChannel ( aChannelItem.ItemChannel );
    }

    /// <summary>
    /// Loads every channel of the list and keeps active ones, indexed by their position from
    /// GetIndexOf.
    /// </summary>
    protected virtual void FillFlatChannels ()
    {
      PmcChannelList pmcChannelList	= GetChannelList ();
      if ( pmcChannelList == null )
        return;

      ArrayList channelsList			= new ArrayList ();
      pmcChannelList.LoadAll ( channelsList );

      ArrayList tmpResult				= new ArrayList ();
      foreach ( Channel channel in channelsList )
      {
        if ( channel.Active )
        {
          IItem item	= new ChannelItem ( this, channel, pmcChannelList.GetIndexOf ( channel ) );
          if ( AcceptChannel ( item as ChannelItem ) )
          {
            if ( Filter == null || Filter.Check ( item ) )
              tmpResult.Add ( item );
          }
        }
      }

	  tmpResult.Sort ( new ChannelItemComparer () );

      foreach ( ChannelItem item in tmpResult )
        Add ( item );

      // After filling, the folder takes the name of the list's active list.
      DisplayName	= pmcChannelList.ActiveListName;
    }
  }
}
