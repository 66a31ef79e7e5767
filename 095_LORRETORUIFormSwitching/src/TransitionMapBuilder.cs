using System;
using System.IO;
using System.Xml;
using LORRETOR.UI.Crypt.IO;

namespace LORRETOR.UI.FormSwitching
{
	
	/// <summary>
	/// Build a transition map from an xml file.
	/// </summary>
	public class TransitionMapBuilder
	{
		//
		// Attributes
		//
		private const string SOURCE_ATTRIBUTE = "source";
		private const string DESTINATION_ATTRIBUTE = "destination";
		/// <summary>
		/// When true the destination is a 10ft form, which FormSwitchingController opens only with
		/// a licence.
		/// </summary>
		private const string DESTINATION_TYPE_ATTRIBUTE = "tenFt";
		private const string ACTION_ATTRIBUTE = "action";
		private const string DEFAULT_ACTION_ATTRIBUTE = "defaultAction";
		private const string STORED_ACTION_ATTRIBUTE = "storedAction";
		/// <summary>
		/// When true a reverse transition is also registered from destination back to source.
		/// </summary>
		private const string BACK_ATTRIBUTE = "back";
		private const string FORWARD_EFFECT_ATTRIBUTE = "forwardEffect";
		private const string BACKWARD_EFFECT_ATTRIBUTE = "backwardEffect";
		private const string FORWARD_ORIGIN_ID_ATTRIBUTE = "forwardOriginID";
		private const string BACKWARD_ORIGIN_ID_ATTRIBUTE = "backwardOriginID";
		private const string STATIC_PARAMETERS_ATTRIBUTE = "staticParameters";
		
		private string filename;
		private TransitionMap transitionMap;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="aFilename">The name of the file to load.</param>
		public TransitionMapBuilder(string aFilename)
		{
			filename = aFilename;
		}


		/// <summary>
		/// Build the map from the file.
		/// </summary>
		/// <returns>A transition map.</returns>
		public TransitionMap Build()
		{
			// Checked up front so a missing file gives a clear message rather than a failure
			// inside the decrypter.
			if (!File.Exists(filename))
			{
				string message = String.Format("Unable to find '{0}' file", filename);
				throw new FileNotFoundException(message);
			}
			transitionMap = new TransitionMap();
			FillTransitionMap();
			return transitionMap;
		}

		/// <summary>
		/// Fill the transition map from the xml file.
		/// </summary>
		private void FillTransitionMap()
		{
			FileDecrypter decrypter = new FileDecrypter(filename);
			StringReader stringReader = new StringReader(decrypter.Decrypt());
			
			XmlTextReader reader = new XmlTextReader(stringReader);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			// External entities and DTD references are not resolved while parsing the decrypted
			// text.
			reader.XmlResolver = null;
			try
			{
				while (reader.Read())
				{					
					ParseNode(reader);
				}
			}
			finally
			{
				reader.Close();
			}
		}

		/// <summary>
		/// Parse a node.
		/// </summary>
		/// <param name="aReader">The xml reader.</param>
		private void ParseNode(XmlTextReader aReader)
		{
			XmlNodeType type = aReader.NodeType;
			if (type != XmlNodeType.Element)
			{
				return;
			}
			string elementName = null;
			// Element names are matched case-insensitively; attribute names are not.
			elementName = aReader.Name.ToLower();
			//
			// Handle Transition tag
			//
			if (elementName == "transition")
			{			
				string source = GetAttribute(aReader, SOURCE_ATTRIBUTE, false);
				string destination = GetAttribute(aReader, DESTINATION_ATTRIBUTE, true);
				string action = GetAttribute(aReader, ACTION_ATTRIBUTE, true);
				string defaultAction = GetAttribute(aReader,  DEFAULT_ACTION_ATTRIBUTE, false);
				string storedAction = GetAttribute(aReader, STORED_ACTION_ATTRIBUTE, false);
				string forwardEffect = GetAttribute(aReader, FORWARD_EFFECT_ATTRIBUTE, false);
				string backwardEffect = GetAttribute(aReader, BACKWARD_EFFECT_ATTRIBUTE, false);
				string originID = GetAttribute(aReader, FORWARD_ORIGIN_ID_ATTRIBUTE, false);
				string backOriginID = GetAttribute(aReader, BACKWARD_ORIGIN_ID_ATTRIBUTE, false);
				string staticList = GetAttribute(aReader, STATIC_PARAMETERS_ATTRIBUTE, false);
				bool tenFt = GetAttributeAsBool(aReader, DESTINATION_TYPE_ATTRIBUTE, false);
				bool back = GetAttributeAsBool(aReader, BACK_ATTRIBUTE, false);
				DestinationType destinationType = tenFt 
					? DestinationType.TenFt : DestinationType.TwoFt;
				// Without forwardEffect no effect is built, even when origin ID or static list are
				// set.
				TransitionEffect effect = (forwardEffect == null) 
					? null
					: new TransitionEffect(forwardEffect, originID, staticList);
				transitionMap.AddTransition(source, destination, 
					destinationType, action, defaultAction,
					storedAction, effect);
				if (back)
				{
					// The back transition uses the backward effect only,
					// and selects the control of the forward action.
					effect = (backwardEffect == null)
						? null
						: new TransitionEffect(backwardEffect, backOriginID, staticList);
					// Source and destination are swapped, and the forward action becomes the
					// default action of the back destination. A missing source throws here, so
					// "back" needs a source.
					transitionMap.AddBackTransition(destination,
						source, destinationType, action, 
						storedAction, effect);
				}
			}
		}

		/// <summary>
		/// Get an attribute in an xml tag.
		/// </summary>
		/// <param name="aReader">The xml reader.</param>
		/// <param name="aName">The name of the attribute.</param>
		/// <param name="isRequired">
		///   true if it is a required attribute (of type string), false otherwise.
		///   If the attribute is required and it not found then an exception is thrown.
		/// </param>
		/// <returns>The attribute value or null.</returns>
		/// <exception cref="TransitionMapBuilderException">Thrown when isRequired is true but the attribute is not found.</exception>
		private string GetAttribute(XmlTextReader aReader, string aName, bool isRequired)
		{
			string value = aReader.GetAttribute(aName);
			if (value != null)
			{
				// Values are trimmed, so a whitespace-only attribute becomes an empty string, not
				// null.
				return value.Trim();
			}
			if (isRequired)
			{
				string message = String.Format("The required '{0}' attribute is missing.", aName);
				throw new TransitionMapBuilderException(message, aReader);
			}			
			return null;
		}

		/// <summary>
		/// Get an attribute in an xml tag.
		/// </summary>
		/// <param name="aReader">The xml reader.</param>
		/// <param name="aName">The name of the attribute.</param>
		/// <param name="isRequired">
		///   true if it is a required attribute (of type boolean), false otherwise.
		///   If the attribute is required and it not found then an exception is thrown.
		/// </param>
		/// <returns>The attribute value or false if the attribute doesn't exist.</returns>
		/// <exception cref="TransitionMapBuilderException">Thrown when isRequired is true but the attribute is not found.</exception>
		private bool GetAttributeAsBool(XmlTextReader aReader, string aName, bool isRequired)
		{
			string value = GetAttribute(aReader, aName, isRequired);
			if (value == null)
			{
				return false;
			}
			try
			{
				// Convert.ToBoolean accepts only "true" or "false" in any case, after trimming;
				// "1" or "yes" throws.
				return Convert.ToBoolean(value);
			}
			catch(FormatException)
			{
				string message = String.Format("The '{0}' attribute does not contains a valid boolean string '{1}'.", aName, value);
				throw new TransitionMapBuilderException(message, aReader);
			}
		}
	}
}
