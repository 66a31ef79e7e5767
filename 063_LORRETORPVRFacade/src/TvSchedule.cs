/*
 * Holds a copy of one programme-guide entry: channel, genre, times, descriptions and title. The
 * internal constructor fills it from an EPGEntry and converts the start and end times to local
 * time. The public constructor leaves every field at its default for callers to set.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.PVR.Facade
{	
	public class TvSchedule
	{
		Channel			channel;
		IObjectID		channelID;
		TimeSpan		duration;
		DateTime		startTime;
		DateTime		endTime;
		string			description;
		Genre			genre;
		IObjectID		genreID;
		string			shortDescription;
		string			title;
		IObjectID		objectID;

		
		/// <summary>
		/// Most values go through the virtual setters, so a subclass override runs here, before the
		/// subclass constructor body. Duration is copied as given and is not derived from the two
		/// times.
		/// </summary>
		internal TvSchedule( EPGEntry anEPGEntry )
		{
			Channel					= anEPGEntry.Channel;
			ChannelID				= anEPGEntry.ChannelID;
			Duration				= anEPGEntry.Duration;
			// ToLocalTime converts UTC and unspecified-kind values and leaves local ones
			// unchanged. For example, a 20:00 UTC start in a UTC+1 zone is stored as 21:00.
			StartTime				= anEPGEntry.StartTime.ToLocalTime();
			EndTime					= anEPGEntry.EndTime.ToLocalTime();
			this.ExtendedDescription= anEPGEntry.ExtendedDescription;
			this.Genre				= anEPGEntry.Genre;
			this.GenreID			= anEPGEntry.GenreID;
			this.ShortDescription	= anEPGEntry.ShortDescription;
			this.Title				= anEPGEntry.Title;
			// This value is assigned to the field directly, so an override of the ObjectID setter
			// is not called for it.
			this.objectID			= anEPGEntry.ObjectID;
		}

		public TvSchedule()
		{
		}

		public virtual Channel Channel
		{
			get
			{
				return channel;
			}
			set
			{
				this.channel = value;
			}
		}

		public virtual IObjectID ChannelID
		{
			get
			{
				return channelID;
			}
			set
			{
				this.channelID = value;
			}
		}

		public virtual TimeSpan Duration
		{
			get
			{
				return duration;
			}
			set
			{
				this.duration = value;
			}
		}
		
		public virtual DateTime StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				this.startTime = value;
			}
		}
		
		public virtual DateTime EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				this.endTime = value;
			}
		}

		public virtual string ExtendedDescription
		{
			get
			{
				return description;
			}
			set
			{
				this.description = value;
			}
		}

		public virtual Genre Genre
		{
			get
			{
				return genre;
			}
			set
			{
				this.genre = value;
			}
		}

		public virtual IObjectID GenreID
		{
			get
			{
				return genreID;
			}
			set
			{
				this.genreID = value;
			}
		}

		public virtual string ShortDescription
		{
			get
			{
				return shortDescription;
			}
			set
			{
				this.shortDescription = value;
			}
		}

		public virtual string Title
		{
			get
			{
				return title;
			}
			set
			{
				this.title = value;
			}
		}
		
		public virtual IObjectID ObjectID
		{
			get
			{
				return objectID;
			}
			set
			{
				this.objectID = value;
			}
		}
	}
}
