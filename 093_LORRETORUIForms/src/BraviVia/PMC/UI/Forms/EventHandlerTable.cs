using System;
using System.Collections;
using System.Windows.Forms;
using LORRETOR.Logging;
using BraviVia.PMC.UI.Forms;

namespace BraviVia.PMC.UI.Forms
{
	/// <summary>
	/// This class handles to event subscription and removals. It also assists in disabling of items
	/// when an event has no subscribers.
	/// </summary>
	public sealed class EventHandlerTable
	{
		/// <summary>
		/// Raises an event.
		/// </summary>
		/// <param name="keyEvent">the event object reference</param>
		/// <param name="args">the event's arguments</param>
		public void Invoke(Object keyEvent, params Object[] args)
		{
			Delegate eventHandler = this[keyEvent];

			try
			{
				if (eventHandler != null)
				{
					// DynamicInvoke wraps an exception thrown by a handler in
					// TargetInvocationException, and that wrapped exception is what gets logged.
					eventHandler.DynamicInvoke(args);
				}
			}
			catch (Exception e)
			{
				Logger.GetLogger().Error("An unhandled exception was raised in the event handler.", e);
				// Rethrowing this way resets the stack trace of the exception being thrown.
				throw e;
			}
		}

		/// <summary>
		/// Binds an event-handler and logic to the specified menu item's sub-menus.
		/// </summary>
		/// <param name="eventKey">reference to the event object</param>
		/// <param name="menuItem">the specified menu item</param>
		/// <param name="aDelegate">a delegate to the event-handler functionality</param>
		public void AddEventHandler(Object eventKey, MenuItem menuItem, Delegate aDelegate)
		{
			//double checking in case
			if (menuItem == null)
			{
				return;
			}

			//Make sure there is no redundancy
			//We don't want to have the same event-handler
			//double firing the same event
			RemoveHandler(eventKey, aDelegate);
				
			AddHandler(eventKey, aDelegate);

			//enable the sub items
			if (menuItem.MenuItems.Count > 0)
			{
				//do this to enable all sub-menus
				foreach (MenuItem subMenu in menuItem.MenuItems)
				{
					subMenu.Enabled = true;
				}
			}

			// Any subscription enables the item, overriding an earlier Enable property set to
			// false.
			menuItem.Enabled = true;
		}

		/// <summary>
		/// Unbinds an event-handler and logic to the specified menu item's sub-menus.
		/// </summary>
		/// <param name="eventKey">reference to the event object</param>
		/// <param name="menuItem">the specified menu item</param>
		/// <param name="aDelegate">a delegate to the event-handler functionality</param>
		public void RemoveEventHandler(Object eventKey, MenuItem menuItem, Delegate aDelegate)
		{
			//double checking in case
			if (menuItem == null)
			{
				return;
			}
			RemoveHandler(eventKey, aDelegate);

			// Only the last removal disables the item; sub-items are left enabled so they are
			// usable once a handler is added back.
			if (GetDelegatesCount(eventKey) == 0)
			{			
				// if there are no event-handlers left
				// then the parent menu gets disabled
				
				//enable the sub items
				if (menuItem.MenuItems.Count > 0)
				{
					//do this to enable all sub-menus
					foreach (MenuItem subMenu in menuItem.MenuItems)
					{
						subMenu.Enabled = true;
					}
				}

				//Then disable the parent menu when the event itself has no delegates
				menuItem.Enabled = false;
			}
		}

		/// <summary>
		/// A private indexed property that allows us to access the events table
		/// </summary>
		private Delegate this[object keyEvent]
		{
			get 
			{ 
				// Hashtable returns null for a missing key anyway; a stored null also reads as no
				// handlers.
				if ( eventsTable.Contains( keyEvent ) )
				{
					return ( (Delegate)eventsTable[keyEvent] );
				}
				return null;
			}
			set						
			{ 
				eventsTable[keyEvent] = value; 
			}
		}
		
		/// <summary>
		/// Creates and stores a delegate to the specified event-handler
		/// in our event handlers table. When the specified event is raised, the delegate will be used
		/// to call this event handler.
		/// </summary>
		/// <param name="keyEvent">the event reference</param>
		/// <param name="addDelegate">a delegate to the event handler</param>
		public void AddHandler(object keyEvent, Delegate addDelegate)
		{
            if (addDelegate == null)
            {
                return;
            }

			Delegate d = this[keyEvent];
			d = (d != null) ? Delegate.Combine( d, addDelegate ) : addDelegate;
			this[keyEvent] = d;
		}

		/// <summary>
		/// Unbinds an event-handler and event
		/// </summary>
		/// <param name="keyEvent">reference to the event object</param>
		/// <param name="removeDelegate">a delegate to the event-handler functionality</param>
		public void RemoveHandler(object keyEvent, Delegate removeDelegate)
		{
            if (removeDelegate == null)
            {
                return;
            }

            Delegate d = this[keyEvent];
			
			if (d != null)
			{
				// Delegate.Remove drops the last matching occurrence and returns null when nothing
				// is left, which GetDelegatesCount treats as zero.
				d = Delegate.Remove( d, removeDelegate );
			}
			this[keyEvent] = d;
		}

		/// <summary>
		/// return the number of event-handlers (delegates) to the specified event
		/// </summary>
		/// <param name="keyEvent">the event reference</param>
		/// <returns>the number of event-handlers (delegates) to the specified event</returns>
		public int GetDelegatesCount(object keyEvent)
		{
			Delegate eventHandler = this[keyEvent];

			if (eventHandler == null)
			{
				return (0);
			}			
			
			// Counts each combined handler; for example, two subscribers give 2.
			return (eventHandler.GetInvocationList().Length);
		}

		/// <summary>
		/// A Hashtable representing the event table
		/// </summary>
		private Hashtable eventsTable = new Hashtable();
	}
}
