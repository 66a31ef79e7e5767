using System;
using System.Collections;
using System.Text;

namespace LORRETOR.UI.FormSwitching
{
	/// <summary>
	/// The enumeration of the possible destination forms.
	/// </summary>
	public enum DestinationType
	{
		/// <summary>
		/// A destination form designed for 2ft.
		/// </summary>
		TwoFt,
		/// <summary>
		/// A destination form designed for 10ft
		/// </summary>
		TenFt
	};

	/// <summary>
	/// Implements a transition map that can be used
	/// with the FormSwitchingController.
	/// This class is a mutable type that is use by the 
	/// TransitionMapBuilder.
	/// </summary>
	public class TransitionMap
	{
		/// <summary>
		/// The action to do a back transition
		/// </summary>		
		private const string ACTION_BACK = "Back";

		/// <summary>
		/// Keys are "source_action" strings mapped to Destination; one destination per key.
		/// </summary>
		private Hashtable transitionTable;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TransitionMap()
		{
			transitionTable = new Hashtable();
		}

		/// <summary>
		/// Add a transition in the transition map.
		/// </summary>
		/// <param name="aSource">The source form or null.</param>
		/// <param name="aDestination">A destination form.</param>
		/// <param name="aDestinationType">A destination form type.</param>
		/// <param name="anAction">The action used for the transition.</param>
		/// <param name="aDefaultAction">
		/// The default action to use when entering in the destination form.
		/// It can be null to use the form default.
		/// </param>
		/// <param name="aStoredAction">
		/// The default action to store when entering in the destination form.
		/// It can be null to use the default:
		///    aDefaultAction, if it is not null
		///    form's GetDefaultStoreAction() return value if it is not null
		///    form's GetDefaultAction()
		///    action
		/// </param>
		/// <param name="aTransition">
		/// A transition effect or null if there's no effect.
		/// </param>
		/// <exception cref="TransitionMapException">
		/// thrown when a transition already exists with the same aSource and anAction.
		/// </exception>
		public void AddTransition(string aSource, string aDestination, 
			DestinationType aDestinationType, string anAction, string aDefaultAction,
			string aStoredAction, TransitionEffect aTransition)
		{
			Destination destination = new Destination(aDestination, aDestinationType,
				aStoredAction, aDefaultAction, aTransition);
			// A duplicate source and action pair throws TransitionMapException, so the map rejects
			// conflicting entries instead of overwriting.
			AddTransition(aSource, destination, anAction);
		}

		/// <summary>
		/// Add a back action
		/// </summary>
		/// <param name="aSource">The source form.</param>
		/// <param name="aDestination">A destination form.</param>
		/// <param name="aDestinationType">A destination form type.</param>
		/// <param name="aDefaultAction">
		/// The default action to use when entering in the destination form.
		/// It can be null to use the form default.
		/// </param>
		/// <param name="aStoredAction">
		/// The default action to store when entering in the destination form.
		/// It can be null to use the default:
		///    aDefaultAction, if it is not null
		///    form's GetDefaultStoreAction() return value if it is not null
		///    form's GetDefaultAction()
		///    action
		/// </param>
		/// <param name="aTransition">
		/// A TransitionEffectDescrption or null if there's no effect.
		/// </param>	
		/// <exception cref="TransitionMapException">
		/// thrown when aSource is null.
		/// </exception>
		public void AddBackTransition(string aSource, 
			string aDestination, DestinationType aDestinationType, 
			string aDefaultAction, string aStoredAction,
			TransitionEffect aTransition)
		{
			// Back actions need a concrete source; with a null source the key would be a global
			// fallback.
			if (aSource == null)
			{
				string message = "Cannot have a back transition if source is null";
				throw new TransitionMapException(message);
			}
			Destination destination = new Destination(aDestination, aDestinationType, 
				aStoredAction, aDefaultAction, aTransition);
			// The action differs by stored action: "Back" alone, or "Back_Play" when the stored
			// action is "Play", so several back entries can share one source.
			string action = ConstructBackAction(aStoredAction);
			AddTransition(aSource, destination, action);
		}

		/// <summary>
		/// Get the destination from a source and an action.
		/// If there's no destination with the source an the action,
		/// the destination with a null source and the action will be
		/// returned if it exists and null if there's no match.
		/// </summary>
		/// <param name="aSource">The source form.</param>
		/// <param name="anAction">The action.</param>
		/// <returns>A Destination or null if it doesn't exist.</returns>
		public Destination GetDestination(string aSource, string anAction)
		{
			// A null source gives the key "_action" because StringBuilder appends nothing for
			// null; the fallback below looks up exactly that global entry.
			string key = ConstructKey(aSource, anAction);
			Destination destination = (Destination) transitionTable[key];
			if (destination == null)
			{
				// Source-specific entries win over the source-independent ones registered with a
				// null source.
				key = ConstructKey(null, anAction);
				destination = (Destination) transitionTable[key];;
			}
			return destination;
		}

		/// <summary>
		/// Add a transition into the map.
		/// </summary>
		/// <param name="aSource">Id of the source or null.</param>
		/// <param name="aDestination">A Destination class instance.</param>
		/// <param name="anAction">The action.</param>
		/// <exception cref="TransitionMapException">thrown if the transition already exists.</exception>
		private void AddTransition(string aSource, Destination aDestination, 
			string anAction)
		{
			string key = ConstructKey(aSource, anAction);
			if (transitionTable.ContainsKey(key))
			{
				// Keys are concatenations, so source "A_B" with action "C" collides with source
				// "A" and action "B_C"; names must avoid such overlaps.
				string message = String.Format("There is already a transition with <{0}> key in the transition table", key);
				throw new TransitionMapException(message);
			}
			transitionTable.Add(key, aDestination);
		}

		/// <summary>
		/// Construct a key for a transition.
		/// </summary>
		/// <param name="aSource">The source form name.</param>
		/// <param name="anAction">The action id.</param>
		/// <returns>A key string.</returns>
		private string ConstructKey(string aSource, string anAction)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(aSource);
			builder.Append('_');
			builder.Append(anAction);
			return builder.ToString();
		}

		/// <summary>
		/// Construct a back action
		/// </summary>
		/// <param name="aStoredAction">The stored action of the form to
		/// return, or null if no such action is stored.</param>
		/// <returns>A string containing a back action</returns>
		private string ConstructBackAction(string aStoredAction)
		{
			StringBuilder builder = new StringBuilder(ACTION_BACK);
			if (aStoredAction != null)
			{
				builder.Append('_');
				builder.Append(aStoredAction);
			}
			return builder.ToString();
		}

		/// <summary>
		/// A class that describe the destination of the transition.
		/// </summary>
		public class Destination
		{
			private string name;
			private DestinationType type;
			private string storedAction;
			private string defaultAction;
			private TransitionEffect pageTransition;

			/// <summary>
			/// Construct a destination.
			/// </summary>
			/// <param name="aName">The name of the destination form.</param>
			/// <param name="aType">The type of the destination form.</param>
			/// <param name="aStoredAction">
			/// The default action to store when entering in the destination form.
			/// It can be null to use the default:
			///    aDefaultAction, if it is not null.
			///    form's GetDefaultStoreAction() return value if it is not null.
			///    form's GetDefaultAction().
			///    action
			/// </param>
			/// <param name="aDefaultAction">
			/// The default action to use when entering in the destination form.
			/// It can be null to use the form default.
			/// </param>
			/// <param name="aPageTransition">The Description of page transition or null.</param>
			public Destination(string aName, DestinationType aType, 
				string aStoredAction, string aDefaultAction, 
				TransitionEffect aPageTransition)
			{
				name = aName;
				type = aType;
				storedAction = aStoredAction;
				defaultAction = aDefaultAction;
				pageTransition = aPageTransition;
			}

			/// <summary>
			/// Get the destination form name.
			/// </summary>
			public string Name
			{
				get
				{
					return name;
				}
			}
			
			/// <summary>
			/// Get the destination form type.
			/// </summary>
			public DestinationType Type
			{
				get 
				{
					return type;
				}
			}
			
			/// <summary>
			/// Get the stored action.
			/// </summary>
			public string StoredAction
			{
				get
				{
					return storedAction;
				}
			}

			/// <summary>
			/// Get the default action.
			/// </summary>
			public string DefaultAction
			{
				get
				{
					return defaultAction;
				}
			}

			/// <summary>
			/// Get the page transition or null.
			/// </summary>
			public TransitionEffect PageTransition
			{
				get
				{
					return pageTransition;
				}
			}
		}
	}
}
