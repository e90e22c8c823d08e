using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GALDALOR.Common
{
	// Message Klasse ist selbst die Messagenachricht
	// Beispiel: m = Message.NewError("Text", "Beschreibung");
	// XMLIgnore und NonSerialized sind dafür da, um bestimmte Werten nicht mittels XML serializieren zu ermöglichen
	[Serializable]
	public class Message
	{
		/// <summary>
		/// NonSerialized only affects binary serialization; XmlSerializer needs the XmlIgnore on
		/// RelatedException as well, so the exception is lost on an XML round trip.
		/// </summary>
		[NonSerialized]
		private Exception _relatedException;

		/// <summary>
		/// Creates a new Information message.
		/// </summary>
		/// <param name="text">Short Message.</param>
		/// <param name="description">Longer detailed message.</param>
		/// <param name="exception">Related Exception.</param>
		/// <returns></returns>
		public static Message NewInformation(string text, string description = "", Exception exception = null)
		{
			return new Message(text, description, MessageType.Information, exception);
		}

		/// <summary>
		/// Creates a new Warning message.
		/// </summary>
		/// <param name="text">Short Message.</param>
		/// <param name="description">Longer detailed message.</param>
		/// <param name="exception">Related Exception.</param>
		/// <returns></returns>
		public static Message NewWarning(string text, string description = "", Exception exception = null)
		{
			return new Message(text, description, MessageType.Warning, exception);
		}

		/// <summary>
		/// Creates a new Error message.
		/// </summary>
		/// <param name="text">Short Message.</param>
		/// <param name="description">Longer detailed message.</param>
		/// <param name="exception">Related Exception.</param>
		/// <returns></returns>
		public static Message NewError(string text, string description = "", Exception exception = null)
		{
			return new Message(text, description, MessageType.Error, exception);
		}

		/// <summary>
		/// Creates a new message.
		/// </summary>
		/// <param name="text">Short Message.</param>
		/// <param name="description">Longer detailed message.</param>
		/// <param name="type">Type of message.</param>
		/// <param name="exception">Related Exception.</param>
		public Message(string text, string description = "", MessageType type = MessageType.Error, Exception exception = null) : this()
		{
			Type = type;
			Text = text;
			Description = description;
			RelatedException = exception;
		}

		/// <summary>
		/// Parses the type from text, so an unknown type string throws ArgumentException from
		/// StringToType.
		/// </summary>
		public Message(string text, string description, string type) : this(text, description, StringToType(type), null)
		{
		}

		/// <summary>
		/// Converts Message type strings to the MessageType enum.
		/// </summary>
		/// <param name="type">Type string.</param>
		/// <returns></returns>
		private static MessageType StringToType(string type)
		{
			switch (type)
			{
				case "Error":
					return MessageType.Error;
				// The misspelled "Errror" is accepted as Error, so strings written with that
				// spelling still parse.
				case "Errror":
					return MessageType.Error;
				case "Warning":
					return MessageType.Warning;
				case "Information":
					return MessageType.Information;

				// Any other string, including null or different casing such as "error", throws
				// rather than falling back to a default type.
				default:
					throw new ArgumentException("Valid types of messages are: Error, Warning and Information.");
			}
		}

		/// <summary>
		/// Creates a new message based on a given exception.
		/// </summary>
		/// <param name="exc">The related exception.</param>
		public Message(Exception exc)
			: this(exc.Message, "", MessageType.Error, exc)
		{
		}

		/// <summary>
		/// Creates a new empty message.
		/// </summary>
		public Message()
		{
			// Every constructor chains here, so Time is always set at creation in local time; the
			// XML deserializer also calls this, then overwrites Time with the stored value.
			Time = DateTime.Now;
		}

		/// <summary>
		/// Severity of the message.
		/// </summary>
		public MessageType Type { get; set; }

		/// <summary>
		/// Short message.
		/// </summary>
		public String Text { get; set; }

		/// <summary>
		/// Longer detailed message.
		/// </summary>
		public String Description { get; set; }

		/// <summary>
		/// Related exception.
		/// </summary>
		[XmlIgnore]
		public Exception RelatedException { get { return _relatedException; } set { _relatedException = value; } }

		/// <summary>
		/// Time when the message was created. A convenient way to sort 
		/// a list of messages.
		/// </summary>
		public DateTime Time { get; set; }

		/// <summary>
		/// Typed as object, so XmlSerializer can only write values of types it knows; other types
		/// make WriteXML fail.
		/// </summary>
		public object ReferenceObject { get; set; }

		/// <summary>
		/// Joins the outer message and every inner exception message, outermost first. Example: an
		/// outer "A" wrapping "B" gives "A\nB". Throws if e is null.
		/// </summary>
		public static string GetAllMessages(Exception e, string separator = "\n")
		{
			List<string> messages = new List<string>();
			messages.Add(e.Message);
			while (e.InnerException != null)
			{
				e = e.InnerException;
				messages.Add(e.Message);
			}

			string result = String.Join(separator, messages);

			return result;
		}
	}
}
