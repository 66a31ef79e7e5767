/*
 * Collects a number typed digit by digit while started and announces it through NumberChanged.
 * HandleKeys feeds digit and Delete keys into number and intcount. The final event fires once
 * Count digits are typed or when the 1750 ms idle timer expires after the last digit, and either
 * case stops input. While RaiseEventOnChanges is set, a 50 ms timer also raises an interim event
 * after each digit with IsTempNumber true, leaving input running. Start must be called before keys
 * are accepted, and it clears any previous entry.
 */
using System;
using System.Windows.Forms;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
	public class NumericInput
	{
		#region Event Definitionen
		public event EventHandler NumberChanged;
		#endregion

		#region Felder
		Timer	timer;
		Timer	raiseEventOnChangesTimer;
		bool	bRunning;
		bool	timerEnable;
		bool	raiseEventOnChanges;

		bool	tempDigit;

		/// <summary>
		/// -1 means no digit entered yet; Number returns it as is, and RaiseNumberChangedEvent
		/// raises nothing while it holds.
		/// </summary>
		int		number;
		/// <summary>
		/// Digits typed since Start; compared with count to detect a complete entry.
		/// </summary>
		int		intcount=0; 
		int		count;
		#endregion

		#region Konstruktoren
		public NumericInput()
		{
			timer = new Timer();
			timer.Interval = 1750;
			timer.Tick += new EventHandler(timer_Tick);

			raiseEventOnChangesTimer = new Timer();
			raiseEventOnChangesTimer.Interval = 50;
			raiseEventOnChangesTimer.Tick += new EventHandler(raiseEventOnChangesTimer_Tick);

			bRunning = false;

			tempDigit = false;

			number = -1;
			intcount = 0;
			count = 3;

			timerEnable = true;
			raiseEventOnChanges = true;
		} //end NumericInput
		#endregion

		#region öffentliche Methoden
		public void HandleKeys( KeyEventArgs e )
		{
			if (!bRunning)
			{
				return;
			}
			// KeyCode ignores modifiers, so Shift+5 or Control+5 is taken as the digit 5; keys not
			// listed leave Handled false for other handlers.
			switch (e.KeyCode)
			{
				case Keys.D0:
				case Keys.NumPad0:
					AddNumber(0);
					e.Handled = true;
					break;
				case Keys.D1:
				case Keys.NumPad1:
					AddNumber(1);
					e.Handled = true;
					break;
				case Keys.D2:
				case Keys.NumPad2:
					AddNumber(2);
					e.Handled = true;
					break;
				case Keys.D3:
				case Keys.NumPad3:
					AddNumber(3);
					e.Handled = true;
					break;
				case Keys.D4:
				case Keys.NumPad4:
					AddNumber(4);
					e.Handled = true;
					break;
				case Keys.D5:
				case Keys.NumPad5:
					AddNumber(5);
					e.Handled = true;
					break;
				case Keys.D6:
				case Keys.NumPad6:
					AddNumber(6);
					e.Handled = true;
					break;
				case Keys.D7:
				case Keys.NumPad7:
					AddNumber(7);
					e.Handled = true;
					break;
				case Keys.D8:
				case Keys.NumPad8:
					AddNumber(8);
					e.Handled = true;
					break;
				case Keys.D9:
				case Keys.NumPad9:
					AddNumber(9);
					e.Handled = true;
					break;
				case Keys.Delete:
					DelNumber();
					e.Handled = true;
					break;
			}
		} //end HandleKeys


		public void Start()
		{
			// Calling Start while already running keeps the entry in progress instead of clearing
			// it.
			if (!bRunning)
			{
				//reset number and intcount
				number = -1;
				intcount = 0;
				tempDigit = false;
				// start timer
				TimerStart();
			}
			bRunning = true;
		}

		public void Stop()
		{
			TimerStop();

			bRunning = false;
		}
		#endregion

		#region Properties
		public int Number
		{
			get
			{
				return number;
			}
		}

		public bool IsTempNumber
		{
			get
			{
				return tempDigit;
			}
		}

		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				// Setting the same value does nothing; a new value raises the event at once, which
				// stops input if it equals the number of digits already typed.
				if(count!=value)
				{
					count = value;
					RaiseNumberChangedEvent();
				}
			}
		}

		public bool RaiseEventOnChanges
		{
			get
			{
				return raiseEventOnChanges;
			}
			set
			{
				// Restarting with the new value means enabling it starts a 50 ms tick even without
				// a new digit; that tick raises nothing until a digit exists.
				StopRaiseEventOnChangesTimer();

				raiseEventOnChanges = value;

				StartRaiseEventOnChangesTimer();
			}
		}
		#endregion

		#region private Methoden
		private void DelNumber()
		{
			// Does nothing before the first digit, so number stays -1.
			if(number != -1)
			{
				// Drops the last digit, e.g. 123 becomes 12; one digit becomes 0, not -1, and
				// intcount is lowered by one.
				number /=10;
				if (intcount > 0)
				{
					intcount--;
				}
			}
		} //end DelNumber()

		private void AddNumber(int increment)
		{
			if(number == -1)
			{
				number = increment;
			}
			else
			{
				number = number *10 + increment;
			}
				
			// Each digit restarts the 1750 ms idle period.
			TimerReset();
			intcount++;

			StopRaiseEventOnChangesTimer();
			
			// Example with Count 3: keys 1, 2, 3 give number 1, 12, 123 and intcount 3, so the
			// event fires at the third key and input stops. Because equality is tested, if Count
			// is lowered below intcount, only the timers end the entry.
			if(count == intcount)
			{
				RaiseNumberChangedEvent();
			}
			else
			{
				if (RaiseEventOnChanges)
				{
					StartRaiseEventOnChangesTimer();
				}
			}
		} //end AddNumber

		private void RaiseNumberChangedEvent()
		{
			RaiseNumberChangedEvent(false);
		}

		private void RaiseNumberChangedEvent(bool forceStop)
		{
			if (!bRunning)
			{
				return;
			}
			if (number==-1)
			{
				return;
			}

			// Stop runs before the handlers, so inside NumberChanged input is already stopped and
			// further keys are ignored.
			if (forceStop || intcount == Count)
			{
				Stop();
			}

			try
			{
				EventArgs e = new EventArgs();
				NumberChanged(this, e);
			}
			catch(Exception except)
			{
				// Handler exceptions are logged with their message only and not rethrown.
				Logger.GetLogger().Error("RaiseNumberChangedEvent failed", except.Message);
			}
		}
		#endregion

		#region Properties
		public bool TimerEnable
		{
			get
			{
				return timerEnable;
			}
			set
			{
				// The old value must still be in place when stopping, since TimerStop and
				// TimerStart act only while TimerEnable is true; switching off thus stops the
				// timer, and switching on starts it.
				if (timerEnable != value)
				{
					//stop timer for now, so all internal states will be restored
					TimerStop();

					//set new value for member
					timerEnable = value;

					//restart timer
					TimerStart();
				}
			}
		}
		#endregion

		#region timer functions
		void TimerStart()
		{
			if (TimerEnable)
			{
				timer.Start();
			}
		}
		void TimerStop()
		{
			if (TimerEnable)
			{
				timer.Stop();
			}
		}
		void TimerReset()
		{
			TimerStop();
			TimerStart();
		}
		private void timer_Tick(object sender, EventArgs e)
		{
			// forceStop ends the entry regardless of intcount; if no digit was typed,
			// RaiseNumberChangedEvent returns early and this repeating timer keeps ticking.
			RaiseNumberChangedEvent(true);
		}
		private void StartRaiseEventOnChangesTimer()
		{
			if (RaiseEventOnChanges)
			{
				//stop timer, so it will restart next time
				raiseEventOnChangesTimer.Stop();
				//start new timer session
				raiseEventOnChangesTimer.Start();
			}
		}
		private void StopRaiseEventOnChangesTimer()
		{
			raiseEventOnChangesTimer.Stop();
		}
		/// <summary>
		/// Stop does not stop this timer, but a tick after Stop raises nothing because
		/// RaiseNumberChangedEvent checks the running flag.
		/// </summary>
		private void raiseEventOnChangesTimer_Tick(object sender, EventArgs e)
		{
			if (RaiseEventOnChanges)
			{
				// Stopped first so the interim event fires once per digit instead of every 50 ms.
				StopRaiseEventOnChangesTimer();
				// Set only around the call so handlers read IsTempNumber as true during this
				// interim event.
				tempDigit = true;
				RaiseNumberChangedEvent();
				tempDigit = false;
			}
		}

		#endregion
	}
}
