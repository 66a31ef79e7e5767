/*
 * Builds an integer from remote-control digit keys and raises NumberChanged when it is complete.
 * Start clears the number and starts a one-second timer that each digit restarts. Input ends
 * either when Count digits have arrived or when that timer runs out after at least one digit, and
 * both paths call Stop before raising the event. When RaiseEventOnChanges is set, a half-second
 * pause between digits also raises the event without ending the input.
 */
using System;

using BraviVia.OOF;


namespace BraviVia.PMC.Base.Remote {
	public class IRCNumericInput {
		public IRCNumericInput() {
			IRCManager.CreateIRCManager().IRCKeyPressed	+=	new IRCEventHandler( IRCNumericInput_IRCKeyPressed );
			timer										=	new System.Windows.Forms.Timer();
			timer.Interval								=	1000;
			timer.Tick									+=	new EventHandler( timer_Tick );
			raiseEventOnChangesTimer					=	new System.Windows.Forms.Timer();
			raiseEventOnChangesTimer.Interval			=	500;
			raiseEventOnChangesTimer.Tick				+=	new EventHandler( raiseEventOnChangesTimer_Tick );
		}

		public event EventHandler NumberChanged;

		// --- methods ---
		public void Start() {
			if (!bRunning ){
				number	=	-1;
				intcount=0;
				TimerStart();
			}
			bRunning	=	true;
		}

		public void Stop() {
			TimerStop();
			bRunning	=	false;
		}

		// --- properties ---
		public int Number {
			get { return number; }
		}
		public int Count {
			get { return count; }
			// A new Count raises at once if a number is in progress, ending input if exactly that
			// many digits are already in.
			set { if ( count != value ) { count = value; RaiseNumberChangedEvent(); } }
		}

		public bool RaiseEventOnChanges {
			get { return raiseEventOnChanges; }
			set {
				StopRaiseEventOnChangesTimer();
				raiseEventOnChanges	=	value;
				StartRaiseEventOnChangesTimer();
			}
		}

		// --- event handler ---
		private void IRCNumericInput_IRCKeyPressed( object sender, IRCEventArgs args) {
			// --- ignore everything if not started ---
			if ( !bRunning )
				return;

			switch ( args.Message ) {
				case IRCMessage.Num_0:
					AddNumber( 0 );
					break;
				case IRCMessage.Num_1:
					AddNumber( 1 );
					break;
				case IRCMessage.Num_2:
					AddNumber( 2 );
					break;
				case IRCMessage.Num_3:
					AddNumber( 3 );
					break;
				case IRCMessage.Num_4:
					AddNumber( 4 );
					break;
				case IRCMessage.Num_5:
					AddNumber( 5 );
					break;
				case IRCMessage.Num_6:
					AddNumber( 6 );
					break;
				case IRCMessage.Num_7:
					AddNumber( 7 );
					break;
				case IRCMessage.Num_8:
					AddNumber( 8 );
					break;
				case IRCMessage.Num_9:
					AddNumber( 9 );
					break;
			}
		}

		// --- local ---
		private	void AddNumber( int increment ) {
			// -1 marks that no digit has come yet; keys 4, 0, 7 give 4, 40, 407.
			if ( number == -1 ) {
				number = increment;
			} else {
				number = number * 10 + increment;
			}
			TimerReset();

			// wait till all numbers have been entered, and only then raise an event..
			intcount++;

			// Cancels an intermediate event still pending from the previous digit, so a completed
			// number raises only once.
			StopRaiseEventOnChangesTimer();
			if ( count == intcount ) {
				RaiseNumberChangedEvent();
			} else {
				if ( RaiseEventOnChanges ) {
					StartRaiseEventOnChangesTimer();
				}
			}
		}

		private void RaiseNumberChangedEvent() {
			RaiseNumberChangedEvent( false );
		}

		private void RaiseNumberChangedEvent( Boolean forceStop ) {
			if ( !bRunning )
				return;
			// With no digit entered nothing is raised and input stays running, so the timeout
			// timer keeps ticking.
			if ( number == -1 ) 
				return;
			// Stop runs before the handlers, so a handler sees the input finished and may call
			// Start to begin a fresh number.
			if ( forceStop || intcount == Count ) {
				Stop();
			}
			try {
				EventArgs args = new EventArgs();
				NumberChanged( this, args );
			}
			catch ( Exception ) {}
		}

		#region Timer
		// --- member variables ---
		private System.Windows.Forms.Timer	timer;
		private int							count = 3;
		private int							number = -1;
		private int							intcount=0;
		private	bool						bRunning	=	false;

		// --- Timer ---
		public bool TimerEnable {
			get { return timerEnable; }
			set { 
				// Stopping before the flag changes and starting after it means disabling halts a
				// running timer and enabling starts one.
				if ( timerEnable != value ) {
					TimerStop();
					timerEnable		=	value;
					TimerStart();
				}
			}
		}

		private void TimerStart() {
			if ( TimerEnable )	timer.Start();
		}

		private void TimerStop() {
			if ( TimerEnable ) timer.Stop();
		}

		private void TimerReset() {
			TimerStop();
			TimerStart();
		}

		private void timer_Tick( object sender, EventArgs e ) {
			RaiseNumberChangedEvent( true );
		}
		private bool timerEnable = true;
		#endregion

		#region Raise Event On Changes Timer
		private	void StartRaiseEventOnChangesTimer() {
			if (RaiseEventOnChanges) {
				raiseEventOnChangesTimer.Stop();
				raiseEventOnChangesTimer.Start();
			}
		}
		private void StopRaiseEventOnChangesTimer() {
				raiseEventOnChangesTimer.Stop();
		}

		/// <summary>
		/// Fires once per pause: it stops itself and raises without forcing a stop.
		/// </summary>
		private void raiseEventOnChangesTimer_Tick( object sender, EventArgs e ) {
			if (RaiseEventOnChanges) {
				StopRaiseEventOnChangesTimer();
				RaiseNumberChangedEvent();
			}
		}
		private bool					raiseEventOnChanges	=	false;
		private System.Windows.Forms.Timer raiseEventOnChangesTimer;
		#endregion
	}
}
