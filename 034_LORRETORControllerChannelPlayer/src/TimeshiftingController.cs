/*
 * Drives timeshift playback through a ChannelPlayerFacade: seeking, pausing, skipping and stepped
 * fast playback in either direction. A one-second timer started in the constructor calls
 * TimeshiftingUpdate. A second timer exists only during fast play, and its presence is what
 * IsTimeshiftingFastPlay reports. Fast play pauses the facade and seeks a multiple of one second
 * on each tick, stopping at the live position or at zero. Every seek goes through SkipTo, and
 * tsState holds the status text for the current mode.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using LORRETOR.Logging;
using LORRETOR.Controller.Base;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.ChannelPlayer
{
	/// <summary>
	/// The timeshifting controller manages all timeshifting related tasks, details of handling are in facade
	/// </summary>
	public partial class TimeshiftingController : BaseController
	{
		#region events

		public event TimeshiftingStatusUpdateEventHandler TimeshiftingStatusUpdate;
		
		#endregion

		#region private members fields

		// one second; skip forward or backwards buttons skip 30 of these by default.
		private const int SEEK_STEP = 1000;
		
		private ChannelPlayerFacade facade = null;
		
		private System.Windows.Forms.Timer timeShiftingTimer;
		private System.Windows.Forms.Timer fastPlaybackTimer;
		/// <summary>
		/// Index into playSpeeds, where 0 means normal speed; StartFastPlay advances it before use,
		/// so the first fast-play request runs at 2x.
		/// </summary>
		private int speedIndex;

		// x times of normal seek offset
		private int[] playSpeeds = {1, 2, 4, 8, 16};

		private TimeSpan visibleTimeWindow;
		
		// indicates whether the playback should be forward or backward
		private bool playBackwards = false;
		/// <summary>
		/// Status text: "►" playing, "II" paused, or for example "4X ►►" or "◄◄ 4X" during fast
		/// play.
		/// </summary>
		private string tsState = "";

		private DateTime initialStartTime = DateTime.MinValue;
		private bool bInitialTime = false;

		#endregion

		#region public methods

		public TimeshiftingController(ChannelPlayerFacade aFacade)
		{
			facade = aFacade;
			speedIndex = 0;
			SetupUpdateTimer();
		}

		public void FastBackwardPlay()
		{
			// Changing direction restarts the speed cycle, so the first request in the new
			// direction runs at 2x instead of keeping the old speed.
			if (!playBackwards) 
			{
				speedIndex = 0;
			}
			playBackwards = true;
			StartFastPlay();
		}
		
		public void FastForwardPlay()
		{
			if (playBackwards) 
			{
				speedIndex = 0;
			}
			playBackwards = false;
			StartFastPlay();
		}

		/// <summary>
		/// paused is only written on the pausing branch; when resuming, the caller's value is left
		/// unchanged.
		/// </summary>
		public bool TogglePause( ref bool paused)
		{
			bool res = false;

			if (facade.IsPaused())
			{
				// need to disable fast playback timer, otherwise it jumps back
				if (IsTimeshiftingFastPlay)
				{
					StopFastPlayback();			
				}
				tsState = "►";
				res = facade.Play();
			}
			else
			{
				paused = Pause();
				res = paused;
			}
            
			return res;
		}

		public void SeekToBegin()
		{
			SkipTo((int) facade.GetTimeshiftingStartPos().TotalMilliseconds);
		}

		public void SeekToEnd()
		{
			// Seeks one second short of the live position, so live at 600000 ms seeks to 599000
			// ms.
			SkipTo((int) facade.GetTimeshiftingLivePosition().TotalMilliseconds - SEEK_STEP );
		}

		public void SeekTo(TimeSpan aTimeSpan)
		{
			// aTimeSpan is relative to the buffer start but is bounded by the live position
			// itself; for example, start 60000 ms plus 30 s seeks to 90000 ms.
			if (aTimeSpan.TotalMilliseconds >= 0 && aTimeSpan <= facade.GetTimeshiftingLivePosition())
			{
                TimeSpan adjustedTime = facade.GetTimeshiftingStartPos() + aTimeSpan;
				SkipTo((int)adjustedTime.TotalMilliseconds);
			}
		}

		/// <summary>
		/// Stops fast playback
		/// </summary>
		public void StopFastPlayback()
		{
			if ( fastPlaybackTimer != null )
			{
				fastPlaybackTimer.Stop();
				fastPlaybackTimer.Tick -= new EventHandler(FastPlayTimerTick);
				fastPlaybackTimer.Dispose();
				fastPlaybackTimer = null;
				speedIndex = 0;
			}
		}

		public bool Stop()
		{
			facade.Stop();
			return true;
		}

		public bool SkipForward()
		{
			// Play is called after the seek regardless of the earlier state, so a paused stream
			// resumes after a skip.
			facade.Pause();
			bool res = Skip(Displacement("Timeshift.SeekOffsetForward"));
			facade.Play();
			return res;
		}

		public bool SkipBackwards()
		{
			facade.Pause();		
			bool res = Skip(-Displacement("Timeshift.SeekOffsetBack"));
			facade.Play();
			return res;
		}

		public bool IsTimeshifting(Control aPlayer)
		{
			return facade.IsTimeshifting(aPlayer);
		}

		public bool IsTimeshiftingFastPlay
		{
			get
			{
				return ( null != fastPlaybackTimer );
			}
		}

		public bool HasTimeshifting
		{
			get
			{
				return facade.HasTimeshifting();
			}
		}
		#endregion

		#region private methods

		public override void Dispose()
		{
			//stop and dispose timers
			if (timeShiftingTimer != null)
			{
				timeShiftingTimer.Stop();
				timeShiftingTimer.Tick -= new EventHandler(TimeshiftingUpdate);
				timeShiftingTimer = null;
			}

			DisposeTimer(ref timeShiftingTimer);
			DisposeTimer(ref fastPlaybackTimer);

			base.Dispose ();
		}
		
		/// <summary>
		/// Takes the field by ref so that the caller's reference is cleared, and a null timer is
		/// ignored.
		/// </summary>
		private void DisposeTimer(ref Timer aTimer)
		{
			if (aTimer == null)
				return;

			aTimer.Stop();
			aTimer.Dispose();
			aTimer = null;
		}

		private void SetupUpdateTimer()
		{
			if (timeShiftingTimer != null)
			{
				DisposeTimer(ref timeShiftingTimer);
			}
			
			timeShiftingTimer = new Timer();
			timeShiftingTimer.Interval = SEEK_STEP;
			timeShiftingTimer.Tick +=new EventHandler(TimeshiftingUpdate);
			timeShiftingTimer.Start();
		}

		private void StartFastPlay()
		{
			// Repeated calls step 2x, 4x, 8x, 16x and then wrap to index 0; 1x forward ends fast
			// play, while 1x backward keeps rewinding.
			++speedIndex;
			if (speedIndex >= playSpeeds.GetLength(0))
			{
				speedIndex = 0;
			}
			if (playSpeeds[speedIndex] == 1 && playBackwards == false)
			{
				StopFastPlayback();
				return;
			}
			// The facade stays paused during fast play, so position changes come only from the
			// timer's seeks.
			facade.Pause();
			if (fastPlaybackTimer == null)
			{
				fastPlaybackTimer = new Timer();
				fastPlaybackTimer.Interval = SEEK_STEP;
				fastPlaybackTimer.Tick +=new EventHandler(FastPlayTimerTick);
			}
			// An existing timer is reused, so a speed change only alters the speedIndex read on
			// the next tick.
			fastPlaybackTimer.Start();
		}


		private bool Skip(int aDisplacement)
		{
			return SkipTo((int)facade.GetCurrentTimeshiftingPosition().TotalMilliseconds + aDisplacement);
		}

		/// <summary>
		/// Skips with the specified value - remember that it considers the initial timeshifting
		/// start time
		/// </summary>
		/// <param name="aPosition">Value in of milliseconds</param>
		/// <returns>true if success</returns>
		private bool SkipTo(int aPosition)
		{
			Logger.GetLogger().Info("Seeking to " + aPosition.ToString());
			bool res = facade.Seek(aPosition);
			if (facade.IsPlaying(null))
			{
				facade.Play();
				tsState = "►";
			}
			return res;
		}

		private int Displacement(string anOffsetType)
		{
			// The setting is in seconds with a default of 30, giving 30 * 1000 = 30000 ms.
			int timeOffset = PmcSettingsManager.GetInstance().GetPropertyAsInt(anOffsetType, 30);
			return timeOffset * SEEK_STEP;
		}

		private void FastPlayTimerTick(System.Object obj, EventArgs e)
		{
		    try
			{
				int livePos = (int)facade.GetTimeshiftingLivePosition().TotalMilliseconds;
				int currentPos = (int)facade.GetCurrentTimeshiftingPosition().TotalMilliseconds;
				
				int nextPos = currentPos;
				
				int displacement = playSpeeds[speedIndex] * SEEK_STEP;
				
				if (playBackwards)
				{
					// Backward moves one extra second per tick: at 2x the step is -2*1000 - 1000 =
					// -3000 ms.
					displacement = -displacement - SEEK_STEP;
				}
		                
				if (displacement > 0)
				{
					// Overshooting the live position clamps to it and returns to normal playback.
					if ((currentPos + displacement) > livePos)
					{
						nextPos = livePos;
						StopFastPlayback();
						facade.Play();
						tsState = "►";
					}
					else
					{
						nextPos = currentPos + displacement;
						tsState = playSpeeds[speedIndex] + "X ►►";
					}
				}
				else
				{
					// Going below zero clamps to 0 and ends fast play, leaving the facade paused.
					if ((currentPos + displacement) < 0)
					{
						nextPos = 0;
						StopFastPlayback();
						tsState = "II";
					}
					else
					{
						nextPos = currentPos + displacement;
						tsState =  "◄◄ " + playSpeeds[speedIndex] + "X"; 
					}
				}
				SkipTo(nextPos);
			}
			catch(Exception ex)
			{
				Logger.GetLogger().Error("Exception " + ex.GetType() + " in FastPlayTimerTick: " 
					+ ex.Message + ex.StackTrace);
			}
		}

		/// <summary>
		/// Pauses playback, or stops fast playback if it is active
		/// </summary>
		/// <returns>Pause success</returns>
		private bool Pause()
		{
			bool res = false;
		    
			// During fast play the facade is already paused, so only the timer is stopped and true
			// is returned without calling facade.Pause.
			if ( IsTimeshiftingFastPlay )
			{
				StopFastPlayback();
				Logger.GetLogger().Debug("Stopped fast playback.");
				tsState = "II";
				res = true;
			}
			else
			{
				tsState = "II";
				res = facade.Pause();
                Logger.GetLogger().Debug("Started timeshifting");
            }
			    
			return res;
		}
		#endregion
	}
}
