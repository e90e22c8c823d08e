using System;

namespace GALDALOR.Common
{
	/// <summary>
	/// Provides messages to the message-window
	/// </summary>
	public interface IPluginWorkspaceMessageWindow
	{
		/// <summary>
		/// Adds a message to the message window
		/// </summary>
		/// <param name="type">The message type. Available values: Information, Warning, Error</param>
		/// <param name="category">The name of the message category. Can be null.</param>
		/// <param name="message">The actual message</param>
		/// <param name="relatedException">If related to an exception, optional.</param>
		/// <param name="referenceObject">Reference to another object. Optional</param>
		void AddMessage(MessageType type, string category, string message, Exception relatedException = null, object referenceObject = null);

		/// <summary>
		/// Clears all messages in a specific category
		/// </summary>
		/// <param name="category">The name of the message category</param>
		void ClearMessageCategory(string category);
	}

	/// <summary>
	/// Type of a message entry
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// Order matters if values are stored or compared as numbers, so add new types at the end
		/// rather than between existing ones.
		/// </summary>
		Information,
		Warning,
		Error,
		Critical
	}
}
