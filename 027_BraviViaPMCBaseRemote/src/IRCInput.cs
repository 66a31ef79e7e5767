using System;
using System.Collections;

using System.Windows.Forms;

namespace BraviVia.PMC.Base.Remote
{
	/// <summary>
	/// simple class that provides input via remote control. Provides simple input using the number keys
	/// of a remote control. there also is an alpha-numerical mode, the mapping is as follows:
	/// 0 = 0
	/// 1 = 1. : /
	/// 2 = 2 A B C
	/// 3 = 3 D E F
	/// 4 = 4 G H I
	/// 5 = 5 J K L
	/// 6 = 6 M N O
	/// 7 = 7 P Q R S
	/// 8 = 8 T U V
	/// 9 = 9 W X Y Z
	/// </summary>
	public class IRCInput
	{
		/// <summary>
		/// The first character of each mapping is the digit itself, so in numeric mode a press
		/// always yields its digit.
		/// </summary>
		public IRCInput() {
			// --- add mappings ---
			_mappings.Add( new IRCMapping( IRCMessage.Num_0, "0" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_1, "1.:/" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_2, "2ABC" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_3, "3DEF" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_4, "4GHI" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_5, "5JKL" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_6, "6MNO" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_7, "7PQRS" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_8, "8TUV" ) );
			_mappings.Add( new IRCMapping( IRCMessage.Num_9, "9WXYZ" ) );
			// --- create timers ---
			_enterTimer						=	new Timer();
			// Timer for automatic entry: if it expires after 1000 ms without a key press, the
			// current value is entered.
			_enterTimer.Interval			=	_waitEnter;
			_enterTimer.Tick				+=	new EventHandler( _enterTimer_Tick );
			_nextCharTimer					=	new Timer();
			// Timer for multi-tap: if it expires after 500 ms, the current letter is committed and
			// the next press starts a new character.
			_nextCharTimer.Interval			=	_waitNextChar;
			_nextCharTimer.Tick				+=	new EventHandler( _nextCharTimer_Tick );

			// --- link to IRC ---
			IRCManager.Instance.IRCKeyPressed	+=	new IRCEventHandler( OnIRCKeyPressed );

		}

		// --- values ---
		public event IRCInputEventHandler ValueChanged;
		public event IRCInputEventHandler ValueEntered;
		public event IRCInputEventHandler NextChar;

		public string Value {
			get { return _value; }
		}

		public int Count {
			get { return _count; }
			set { _count = value; }
		}

		public bool AutoEnter {
			get { return _autoEnter; }
			set { _autoEnter = value; }
		}

		public bool AutoStart {
			get { return _autoStart; }
			set { _autoStart = value; }
		}
			
		public bool AlphaNumeric {
			get { return _alphaNumeric; }
			// Alphanumeric mode switches auto-enter off and numeric mode switches it on, so set
			// AutoEnter after AlphaNumeric if a different value is needed.
			set { _alphaNumeric = value; _autoEnter = !_alphaNumeric; }
		}

		/// <summary>
		/// start input mode
		/// </summary>
		public void Start() {
			_acceptInput		=	true;
			_value				=	"";
			// Clearing the last mapping makes sure the first press appends a character rather than
			// cycling one.
			UpdateLastMapping( null, -1 );
		}

		/// <summary>
		/// stop input mode
		/// </summary>
		public void Stop() {
			StopTimer();
			_acceptInput		=	false;
		}

		private void OnIRCKeyPressed( object sender, IRCEventArgs args ) {
			// --- only perform actions when input active ---
			if ( !_acceptInput )
				return;

			// --- Enter pressed --> enter value ---
			if ( args.Message == IRCMessage.Select ) {
				// Select enters the value right away, using the same path as the enter timeout.
				_enterTimer_Tick( null, null );
				return;
			}

			// --- delete last character ---
			if ( args.Message == IRCMessage.Left ) {
				DeleteLastChar();
				UpdateLastMapping( null, -1 );
				return;
			}

			// --- get mapping ---
			IRCMapping mapping	=	GetMapping( args.Message );
			// Any key that is not a digit ends the current multi-tap sequence.
			if ( mapping == null ) {
				UpdateLastMapping( null, -1 );
				return;
			}

			// --- pressed the same key as last time? ---
			if ( ( mapping == _lastMapping && _alphaNumeric ) ||
				( _value.Length == Count ) ) {
				// Cycling applies to a repeated key in alphanumeric mode, and also whenever the
				// value is already Count long, in which case the last character is overwritten
				// instead of the value growing. For example, pressing 2 three times gives "2",
				// then "A", then "B".
				int nextIndex			=	GetNextCharIndex( mapping, mapping == _lastMapping ? _lastCharIndex : -1 );
				ReplaceLastChar( mapping.characters.Substring( nextIndex, 1 ) );
				UpdateLastMapping( mapping, nextIndex );
				return;
			}
				
			// --- add character ---
			if ( AddChar( mapping.characters.Substring( 0, 1 ) ) ) {
				UpdateLastMapping( null, -1 );
			}
			else {
				// Remember the key and the index 0 so that pressing it again cycles from the
				// digit.
				UpdateLastMapping( mapping, 0 );
			}
		}

		/// <summary>
		/// adds a new character
		/// </summary>
		/// <param name="character">character to be added</param>
		/// <returns>true if new value has been entered</returns>
		private bool AddChar( string character ) {
			// --- stop timers! ---
			StopTimer();
			// --- add character ---
			_value		+=		character;
			// --- raise event ---
			RaiseValueChanged();
			// --- value complete ---
			if ( _value.Length == Count && !_alphaNumeric ) {
				// --- raise value entered ---
				RaiseValueEntered();
				// --- reset value ---
				_value		=	"";
				// In numeric mode a value of exactly Count digits is entered and cleared
				// immediately, so no timer is needed.
				return true;
			}
			// --- always start time after adding a new digit ---
			StartTimer();
			return false;
		}

		/// <summary>
		/// replaces last character with the specified character
		/// </summary>
		/// <param name="character"></param>
		private void ReplaceLastChar( string character ) {
			// --- stop timer! ---
			StopTimer();
			// --- replace character ---
			_value	=	_value.Substring( 0, _value.Length - 1 ) + character;
			// --- raise event ---
			RaiseValueChanged();
			// --- always start time after updating a character ---
			StartTimer();
		}

		/// <summary>
		/// delete last character
		/// </summary>
		private void DeleteLastChar() {
			// --- stop timer! ---
			StopTimer();
			// --- do nothing if the value is empty ---
			if ( _value == "" )
				return;
			// --- remove ---
			_value	=	_value.Substring( 0, _value.Length - 1 );
			// --- raise event ---
			RaiseValueChanged();
			// --- start timer again if needed ---
			if ( _value.Length > 0 )
				StartTimer();
		}

		/// <summary>
		/// updates local variables
		/// </summary>
		/// <param name="mapping"></param>
		/// <param name="lastCharIndex"></param>
		private void UpdateLastMapping( IRCMapping mapping, int lastCharIndex ) {
			_lastMapping			=	mapping;
			_lastCharIndex			=	lastCharIndex;
		}

		/// <summary>
		/// return index of the character which needs to be displayed when the last key is pressed again
		/// </summary>
		/// <param name="mapping"></param>
		/// <param name="lastIndex"></param>
		/// <returns></returns>
		private int GetNextCharIndex( IRCMapping mapping, int lastIndex ) {
			if ( _alphaNumeric ) {
				int newIndex		=	lastIndex + 1;
				// Wraps around, so for "2ABC" the sequence is 2, A, B, C, 2 and so on.
				if ( newIndex >= mapping.characters.Length )
					newIndex		=	0;
				return newIndex;
			} else {
				// In numeric mode a repeated press when the value is full overwrites the last
				// digit with the key's digit.
				return 0;
			}
		}

		/// <summary>
		/// returns the input mapping associated with the message
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		private IRCMapping GetMapping( IRCMessage message ) {
			// --- retrieve from list ---
			foreach ( IRCMapping mapping in _mappings ) {
				if ( mapping.message == message )
					return mapping;
			}
			return null;
		}

		/// <summary>
		/// start next char and enter timer
		/// </summary>
		private void StartTimer( bool startNextCharTimer ) {
			// Each timer only runs when its mode applies: auto-enter for the enter timer,
			// alphanumeric mode for the next-character timer.
			if ( _autoEnter )	_enterTimer.Start();
			if ( startNextCharTimer && _alphaNumeric )	_nextCharTimer.Start();
		}
		/// <summary>
		/// Default overload that also starts the next-character timer.
		/// </summary>
		private void StartTimer() {
			StartTimer( true );
		}

		/// <summary>
		/// stop timer
		/// </summary>
		private void StopTimer() {
			_enterTimer.Stop();
			_nextCharTimer.Stop();
		}

		/// <summary>
		/// event handler for enter timeout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _enterTimer_Tick( object sender, EventArgs e ) {
			// --- stop timer ---
			StopTimer();
			// --- reset mapping ---
			UpdateLastMapping( null, -1 );
			// --- enter value ---
			if ( Value.Length > 0 )
				RaiseValueEntered();
			// --- start input? ---
			if ( !AutoStart )
				return;
			// --- reset value ---
			_value					=	"";
		}

        /// <summary>
        /// event handler vor next character timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _nextCharTimer_Tick(object sender, EventArgs e) {
            // --- stop timer ---
            StopTimer();
            // --- enough digits? ---
            if (_value.Length == Count) {
                // --- don't enter if autoenter is off ---
                if (_alphaNumeric && !_autoEnter)
                    return;
                // --- reset mapping ---
                UpdateLastMapping(null, -1);
                // --- enter ---
                RaiseValueEntered();
                // --- reset value ---
                _value = "";
                // --- start input? ---
                if (!AutoStart)
                    return;
            }
            else {
                // --- reset mapping ---
                UpdateLastMapping(null, -1);
                // --- raise event ---
                RaiseNextChar();
                // --- restart timer if character has been entered correctly ---
                StartTimer(false);
            }
        }
		#region raise events

		/// <summary>
		/// raise value changed
		/// </summary>
		private void RaiseValueChanged() {
			// Listener exceptions are swallowed so that input handling continues.
			if ( ValueChanged != null )	{
				try {
					ValueChanged( this, new IRCInputEventArgs( _value ) );
				}
				catch {}
			}
		}

		/// <summary>
		/// raise value entered
		/// </summary>
		private void RaiseValueEntered() {
			if ( ValueEntered != null ) {
				try {
					ValueEntered( this, new IRCInputEventArgs( _value ) );
				}
				catch {}
			}
		}

		/// <summary>
		/// raise next char entered (alphaNumericMode)
		/// </summary>
		private void RaiseNextChar() {
			if ( NextChar != null ) {
				try {
					NextChar( this, new IRCInputEventArgs( _value ) );
				}
				catch {}
			}
		}
		#endregion
		#region private members

        /// <summary>
        /// class which maps single IR key presses to characters
        /// </summary>
        private class IRCMapping {
			public IRCMapping( IRCMessage message, string characters ) {
				this.message	=	message;
				this.characters	=	characters;
			}
			public	IRCMessage	message;
			public	string		characters;
		}

		/// <summary>
		/// Null until Start runs, and the key handler reads its length, so Start must be called
		/// before input is accepted.
		/// </summary>
		private string				_value;
		private ArrayList			_mappings		=	new ArrayList();
		private IRCMapping			_lastMapping;
		private int					_lastCharIndex	=	-1;
		private Timer				_enterTimer;
		private Timer				_nextCharTimer;
		private	bool				_acceptInput	=	false;
		private int					_waitNextChar	=	500;
		private int					_waitEnter		=	1000;
		private int					_count			=	4;
		private bool				_alphaNumeric	=	true;
		private bool				_autoStart		=	true;
		private bool				_autoEnter		=	true;
		#endregion
	}
}
