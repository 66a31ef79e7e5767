using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text.RegularExpressions;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Allows to edit and validate free text strings that represent a concret .net data type.
	/// </summary>
	public class PcleTypedTextBox : GalrozaTextBox
	{
		/// <summary>
		/// Delegate for the AutoComplete event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="Text">text that should be completed</param>
		/// <returns>Completed text if there is any else null</returns>
		public delegate string AutoCompleteEventHandler(object sender, string Text);

		/// <summary>
		/// Event that requests a completion of the entered text. Each time the user enters something, the 
		/// event is raised. The event holds the text so far entered. The result is used as new text.
		/// The result auto highlighted when it is longer than the text so far entered.
		/// </summary>
		public event AutoCompleteEventHandler AutoComplete; 
		
		#region Private members
		/// <summary>
		/// Stores the current BackColor, because the base class BackColor property is overridden.
		/// </summary>
		private Color m_BackColor = SystemColors.Window;
		/// <summary>
		/// alternative BackColor used when the entered text not matches the pattern.
		/// </summary>
		private Color m_BackColorInvalid = Color.Red;
		/// <summary>
		/// Determines if BackColorInvalid is used when the entered text is invalid.
		/// </summary>
		private bool m_EnableBackColorInvalid = false;
		/// <summary>
		/// Determines how the content of the control is validated.
		/// </summary>
		private PatternModes m_PatternMode = PatternModes.None;
		/// <summary>
		/// Set only by the constructor and the DataType setter; a null type leaves no converter, so
		/// Value would then throw.
		/// </summary>
		private System.Type m_DataType;
		private TypeConverter m_Converter;
		/// <summary>
		/// Last value accepted through the Value setter; returned by Value only while the text is
		/// unchanged since then.
		/// </summary>
		private object m_ValidValue;
		private string m_Pattern;
		/// <summary>
		/// Null when the built expression fails to parse; IsValidPattern then reports every text as
		/// invalid unless PatternMode is None.
		/// </summary>
		private Regex m_RegExPattern;
		private string m_KeyPattern;
		/// <summary>
		/// Null means no per-key filtering, so every printable key is accepted.
		/// </summary>
		private Regex m_RegExKeyPattern;
		/// <summary>
		/// Set by every text change, including the one caused by the Value setter itself, which is
		/// why that setter clears it again afterwards.
		/// </summary>
		private bool m_bTextChanged = false;
		/// <summary>
		/// to avoid endless auto completion;
		/// </summary>
		private bool m_bDoAutoCompleteUpdate = true;

		#endregion

		#region Patterns
		/// <summary>
		/// PatternModes determines the possible characters.
		/// </summary>
		[Flags]
		public enum PatternModes
		{
			/// <summary>
			/// no matter what the user enters.
			/// </summary>
			None			     = 0x00000000,
			/// <summary>
			/// small letters a...z
			/// </summary>
			LowerCaseLetters	 = 0x00000001,
			/// <summary>
			/// capital letters A...Z
			/// </summary>
			UpperCaseLetters	 = 0x00000002,
			/// <summary>
			/// digits 0...9
			/// </summary>
			Digits				 = 0x00000004,
			/// <summary>
			/// characters other than a...z,A...Z,0,...,9
			/// </summary>
			NonAlphaNumeric		 = 0x00000008,
			/// <summary>
			/// Character mask (like. *.zip, or *.xml)
			/// </summary>
			CharacterPattern	 = 0x00000010,
			/// <summary>
			/// DOS pattern works like the CharacterPattern, but without the need to enclose each pattern in []
			/// e.g: *.zip[^..], *22.jpg[^..]
			/// </summary>
			WildcardDOSPattern	 = 0x00000020,
			/// <summary>
			/// Arbitrary Regular Expression Pattern
			/// </summary>
			RegexPattern		 = 0x00000040,
			/// <summary>
			/// combination of all letters and digits.
			/// </summary>
			All					 = 0x0000000F,
			/// <summary>
			/// letters and digits
			/// </summary>
			AlphaNumeric		 = 0x00000007
		}

		#endregion

		#region Ctor
		/// <summary>
		/// default Constructor.
		/// </summary>
		public PcleTypedTextBox() :
			this(typeof(string), null)
		{
		}
		/// <summary>
		/// Constructor with explicit data type.
		/// </summary>
		/// <param name="DataType">Any data type that has a suitable TypeConverter implemented</param>
		public PcleTypedTextBox(System.Type DataType) :
			this(DataType, null)
		{
		}
		/// <summary>
		/// Constructs a PcleTypedTextBox with a given data type and its typecanver class
		/// </summary>
		/// <param name="DataType">Any type can be handled.</param>
		/// <param name="TypeConverter">The type converter</param>
		public PcleTypedTextBox(System.Type DataType, TypeConverter TypeConverter)
		{
			m_DataType = DataType;
			m_Converter = TypeConverter;

			// A converter passed in explicitly wins; otherwise the one registered for the data
			// type is used.
			if(m_Converter == null)
				m_Converter = TypeDescriptor.GetConverter(m_DataType);
		}
		#endregion

		#region Properties
		/// <summary>
		/// stores the color.
		/// </summary>
		public override Color BackColor
		{
			get{return m_BackColor;}
			set
			{
				m_BackColor = value;
				// The base colour is also changed here, while validation colouring only sets
				// base.BackColor, so BackColor keeps the normal colour to restore later.
				base.BackColor = value;
			}
		}
		/// <summary>
		/// The color used for the back if the validation failed.
		/// </summary>
		[ Description("The background color used if the entered text is invalid.")]
		[Category("Appearance")]
		public Color BackColorInvalid
		{
			get{return m_BackColorInvalid;}
			set{m_BackColorInvalid=value;}
		}
		/// <summary>
		/// Determines if BackColorInvalid is used when the entered text is invalid.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines if BackColorInvalid is used if the entered text is invalid.")]
		public bool EnableBackColorInvalid
		{
			get{return m_EnableBackColorInvalid;}
			set{m_EnableBackColorInvalid=value;}
		}

		/// <summary>
		/// Determines how the content of the control is validated.
		/// </summary>
		[Description("Determines if and how pattern matching is used.")]
		[Category("Pattern")]
		public PatternModes PatternMode
		{
			get{return m_PatternMode;}
			set
			{
				m_PatternMode = value;
				// Both expressions depend on the mode, so changing it rebuilds the text pattern
				// and the key pattern.
				UpdatePattern();
				UpdateKeyPattern();
			}
		}

		/// <summary>
		/// The custom pattern in use.
		/// </summary>
		[Category("Pattern")]
		[Description("The custom pattern that may be used by the PatternMode.")]
		public string Pattern
		{
			get{return m_Pattern;}
			set
			{
				m_Pattern=value;
				// The key pattern may derive from Pattern, so both are rebuilt.
				UpdatePattern();
				UpdateKeyPattern();
			}
		}

		/// <summary>
		/// The custom pattern in use.
		/// </summary>
		[Category("Pattern")]
		[Description("The pattern for allowed keys.")]
		public string KeyPattern
		{
			get{return m_KeyPattern;}
			set
			{
				m_KeyPattern=value;
				UpdateKeyPattern();
			}
		}

		/// <summary>
		/// Get or sets the data type if changed, when necessary the actual TypeConverter is changed too.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Type DataType
		{
			get{return m_DataType;}
			set
			{
				// Changing the type discards any converter assigned earlier, including one set
				// through TypeConverter.
				m_DataType = value;
				if(m_DataType != null)
					m_Converter = TypeDescriptor.GetConverter(m_DataType);
				else
					m_Converter = null;
			}
		}
		/// <summary>
		/// Gets or sets the TypeConverter. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TypeConverter TypeConverter
		{
			get{return m_Converter;}
			set{m_Converter = value;}
		}

		/// <summary>
		/// To compare with old text etc. Only working if ConversionMethods ha s been specifiec
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object Value
		{
			// After an edit the text is converted again on every read, so a text the converter
			// cannot parse makes this getter throw.
			get{return (!m_bTextChanged) ? m_ValidValue : m_Converter.ConvertFromString(Text);}
			set
			{
				// When not valid -> exception
				if(!m_Converter.IsValid(value)) 
					throw new ApplicationException("Invalid value for the current confguration.");

				// set value
				string StrVal = m_Converter.ConvertToString(value);
				// Assigning the same text again is skipped, so no extra TextChanged and
				// auto-complete pass is raised for it.
				if(StrVal != this.Text)
					Text = StrVal;
				
				m_ValidValue = value;
				// Cleared last because the Text assignment above set it again through
				// OnTextChanged.
				m_bTextChanged = false;
			}
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// If there is an AutoComplete event setup, it will raise the event.
		/// Checks the newly entered text for validity if EnableBackColorInvalid is true.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnTextChanged(System.EventArgs e)
		{
			// Work out the auto complete
			if(m_bDoAutoCompleteUpdate && Text.Length > 0)
			{
				string NewText = OnAutoComplete(Text);
				if(NewText != null)
				{
					string OrgText = Text.ToUpper();
					// The completion is used only if it starts with the typed text, compared
					// case-insensitively; for "ab" the completion "Abc" is accepted and "xAbc" is
					// not.
					if(NewText.ToUpper().IndexOf(OrgText) == 0)
					{
						// Blocks the nested TextChanged raised by the assignment below from
						// completing again and recursing.
						m_bDoAutoCompleteUpdate = false;
						this.Text = NewText;
						// Selects only the completed tail, so further typing replaces it; for "ab"
						// completed to "abcd" the selection starts at 2 with length 2.
						this.SelectionStart = OrgText.Length;
						SelectionLength = Text.Length - OrgText.Length;
						m_bDoAutoCompleteUpdate = true;
					}
				}
			}

			base.OnTextChanged(e);

			// Uses the BackColor property, which returns the stored normal colour, so valid text
			// restores it after a warning.
			if(m_EnableBackColorInvalid)
				base.BackColor = (IsValidPattern(Text)) ? BackColor : BackColorInvalid;
			// Set after every text change, even when the auto-complete run changed the text again.
			m_bTextChanged = true;
		}

		/// <summary>
		/// to avoid auto complete when backspace or delete is pressed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Key codes 8 and 46 are Backspace and Delete; auto-complete stays off until the
			// matching key-up so deleted characters are not completed back.
			if(e.KeyValue == 8 || e.KeyValue == 46)
			{
				m_bDoAutoCompleteUpdate = false;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// to avoid auto complete when backspace or delete is pressed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if(e.KeyValue == 8 || e.KeyValue == 46)
			{
				m_bDoAutoCompleteUpdate = true;
			}
			base.OnKeyUp(e);
		}
		/// <summary>
		/// Checks the entered character against the KeyPattern if it has been setup.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Control characters below space, such as Backspace, are never filtered by the key
			// pattern.
			if(e.KeyChar >= ' ')
				e.Handled = !IsValidKeyPattern(e.KeyChar.ToString());
		}

		/// <summary>
		/// not yet implemented.
		/// </summary>
		/// <param name="Text"></param>
		/// <param name="NewValue"></param>
		/// <returns></returns>
		protected virtual bool IsValid(string Text, out object NewValue)
		{
			NewValue = null;
			return true;
		}

		/// <summary>
		/// Executes the event handler associated with the event.
		/// </summary>
		/// <param name="Text">Text 'as is'</param>
		/// <returns>New text</returns>
		protected virtual string OnAutoComplete(string Text)
		{
			if (AutoComplete != null) 
				return AutoComplete(this, Text);
			return null;
		}

		/// <summary>
		/// Validates the given text against the regex pattern that is associated with the 
		/// PatternMode property.
		/// </summary>
		/// <param name="AText"></param>
		/// <returns></returns>
		protected virtual bool IsValidPattern(string AText)
		{
			if(PatternModes.None == PatternMode)
				return true;

			// A pattern that failed to compile rejects every text.
			if(m_RegExPattern == null)
				return false;
			return m_RegExPattern.IsMatch(AText);
		}
		
		/// <summary>
		/// Make sure the regex pattern is updated.
		/// </summary>
		protected virtual void UpdatePattern()
		{
			try{
				// A pattern that does not parse raises ArgumentException; it is caught so that
				// setting a property never throws from here.
				m_RegExPattern = new Regex(GetRegExPattern());
			}catch(ArgumentException)
			{
				m_RegExPattern = null;
			}
		}

		/// <summary>
		/// Validates the key against the key pattern.
		/// </summary>
		/// <param name="AText"></param>
		/// <returns></returns>
		protected virtual bool IsValidKeyPattern(string AText)
		{
			if(m_RegExKeyPattern == null) 
				return true;
			return m_RegExKeyPattern.IsMatch(AText);
		}

		/// <summary>
		/// Make sure the key pattern is updated.
		/// </summary>
		protected virtual void UpdateKeyPattern()
		{
			string sPattern=null;
			m_RegExKeyPattern=null;

			if(PatternMode == PatternModes.None) return;

			// In these modes the whole-text expression cannot test a single key, so only an
			// explicit KeyPattern is used and an empty one disables key filtering.
			if(PatternMode == PatternModes.WildcardDOSPattern || 
			   PatternMode == PatternModes.RegexPattern)
			{
				if(KeyPattern == null || KeyPattern.Length == 0) 
					return;
				else
					sPattern = KeyPattern;
			}
			else
				sPattern = GetRegExPattern();

			try
			{
				m_RegExKeyPattern = new Regex(sPattern);
			}
			catch(ArgumentException)
			{
				m_RegExKeyPattern = null;
			}
		}

		/// <summary>
		/// Gets the regex from the given pattern keywords (PatternMode) and optinal user defined patterns.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetRegExPattern()
		{
			string str = "";

			// Combined character flag values other than All, such as AlphaNumeric, are handled by
			// the default case.
			switch(PatternMode)
			{
				case PatternModes.None :
					// Anchored empty group; it matches only an empty text.
					str = "";
					str = FinishRegExString(str);
					break;
				case PatternModes.LowerCaseLetters:
					str = "[a-z]+";
					str = FinishRegExString(str);
					break;
				case PatternModes.UpperCaseLetters:
					str = "[A-Z]+";
					str = FinishRegExString(str);
					break;
				case PatternModes.Digits:
					str = "[0-9]+";
					str = FinishRegExString(str);
					break;
				case PatternModes.NonAlphaNumeric:
					str = "[^a-zA-Z0-9]+";
					str = FinishRegExString(str);
					break;
				case PatternModes.CharacterPattern :
					// A null Pattern is treated as an empty one.
					str = (Pattern == null) ? "" : Pattern;
					str = EscapeRegEx(str);
					str = AddCharacterCollectionMetacharacters(str);
					str = FinishRegExString(str);
					break;
				case PatternModes.WildcardDOSPattern :
					str = (Pattern == null) ? "" : Pattern;
					str = EscapeRegEx(str);
					str = ReplaceWildcardCharacters(str);
					str = FinishRegExString(str);
					break;
				case PatternModes.RegexPattern:
					str = Pattern;
					// Used as given, without anchors, so a match anywhere in the text is enough.
					break;
				case PatternModes.All :
					// All combines the four character flags, so any one or more characters match.
					str = ".+";
					str = FinishRegExString(str);
					break;
				default :
					// Combinations of the character flags accept any of the selected classes.
					if((PatternMode & ~PatternModes.All) == 0)
					{
						string cls = "";
						if((PatternMode & PatternModes.LowerCaseLetters) != 0) cls += "|[a-z]";
						if((PatternMode & PatternModes.UpperCaseLetters) != 0) cls += "|[A-Z]";
						if((PatternMode & PatternModes.Digits) != 0) cls += "|[0-9]";
						if((PatternMode & PatternModes.NonAlphaNumeric) != 0) cls += "|[^a-zA-Z0-9]";
						str = FinishRegExString("(" + cls.Substring(1) + ")+");
					}
					break;
			}	
			return str;
		}

		/// <summary>
		/// Escapes all RegEx metacharacters except: (,[,?,*,+ 
		/// (they will be unescaped elsewhere)
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		protected string EscapeRegEx(string str)
		{
			// The backslash must be escaped first; escaping it later would double the backslashes
			// added by the replacements that follow.
			str = str.Replace("\\","\\\\");
			str = str.Replace(".","\\.");
			str = str.Replace("^","\\^");
			str = str.Replace("$","\\$");
			str = str.Replace("+","\\+");
			str = str.Replace("|","\\|");
			str = str.Replace("{","\\{");
			str = str.Replace("}","\\}");
			str = str.Replace("[","\\[");
			str = str.Replace("]","\\]");
			str = str.Replace("(","\\(");
			str = str.Replace(")","\\)");
			
			// In DOS mode '*' and '?' stay unescaped so ReplaceWildcardCharacters can turn them
			// into groups later.
			if(PatternMode != PatternModes.WildcardDOSPattern)
			{
				str = str.Replace("*","\\*");
				str = str.Replace("?","\\?");
			}

			return str;
		}

		/// <summary>
		/// Replaces the DOS wildcards '*' and '?' to regex expressions.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		protected string ReplaceWildcardCharacters(string str)
		{
			// '*' matches sequence of any characters
			str = str.Replace("*", "(.+)");
			// '?' matches one instance of any character
			str = str.Replace("?", "(.)");
			return str;
		}

		/// <summary>
		/// Encloses the string between ^( and )$
		/// No support for escape sequences yet.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		protected string FinishRegExString(string str)
		{
			// Anchoring forces the whole text to match, not only part of it; "[0-9]+" becomes
			// "^([0-9]+)$".
			return "^(" + str + ")$";
		}
		
		/// <summary>
		/// Encloses the string in [] metacharacters unless it is empty.
		/// </summary>
		protected string AddCharacterCollectionMetacharacters(string str)
		{
			// An empty pattern stays empty, since "[]" is not a valid character class.
			if(str.Length > 0)
				str = "[" + str + "]+";

			return str;
		}

		#endregion
	}
}
