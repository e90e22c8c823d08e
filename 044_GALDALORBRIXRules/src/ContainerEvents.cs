/*
 * Defines the event-argument classes raised for containers and for their items. Each holds the
 * object concerned, an event type and a message, set once by an internal constructor and exposed
 * through get-only properties.
 */
using System;

namespace GALDALOR.BRIX.Rules
{
	#region Event Argument Definitions


	/// <summary>
	/// Event arguments for all events for the container types.
	/// </summary>
	public class ContainerEventArgs<ContainerType,ItemType> : System.EventArgs
	{
		#region Fields

		private ContainerType _container;
		private ContainerEventTypes _eventType;
		private string _eventMessage;


		#endregion

		#region Constructor(s)


		/// <summary>
		/// Without a message argument, Message reads as an empty string rather than null.
		/// </summary>
		internal ContainerEventArgs(ContainerType container, ContainerEventTypes eventType) {
			_container		= container;
			_eventType		= eventType;
			_eventMessage	= "";
		}

		/// <summary>
		/// The given message is stored as it is, so passing null here makes Message null.
		/// </summary>
		internal ContainerEventArgs(ContainerType container, ContainerEventTypes eventType, string eventMessage) {
			_container		= container;
			_eventType		= eventType;
			_eventMessage	= "";
			_eventMessage	= eventMessage;
		}

		#endregion

		#region Properties

		public ContainerType Container
		{
			get { return _container; }
		}

		public ContainerEventTypes EventType
		{
			get { return _eventType; }
		}

		public string Message
		{
			get { return _eventMessage; }
		}

	}

	#endregion

    /// <summary>
	/// Event arguments for all events for the item types.
	/// </summary>
	public class ItemEventArgs<ItemType> : System.EventArgs
	{
		#region Fields

		private ItemType _item;
		private ItemEventTypes _eventType;
		private string _eventMessage;


		#endregion

		#region Constructor(s)


        /// <summary>
        /// As in the container case, this form leaves Message as an empty string rather than null.
        /// </summary>
        internal ItemEventArgs(ItemType item, ItemEventTypes eventType)
        {
			_item = item;
			_eventType = eventType;
			_eventMessage = "";
		}

		internal ItemEventArgs(ItemType item, ItemEventTypes eventType, string eventMessage)
		{
			_item = item;
			_eventType = eventType;
			_eventMessage = eventMessage;
		}

		#endregion

		#region Properties

		public ItemType Item
		{
			get { return _item; }
		}

		public ItemEventTypes EventType
		{
			get { return _eventType; }
		}

		public string Message
		{
			get { return _eventMessage; }
		}

	}
	#endregion

	#endregion
    
}
