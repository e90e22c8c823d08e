using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GALDALOR.Common
{
	// dient als erweiterung von List<Message>
	[Serializable]
	public class MessageLog : List<Message>
	{
		/// <summary>
		/// Shortcut method to add a information message to the log.
		/// </summary>
		/// <param name="message">Short message.</param>
		/// <param name="description">Long description.</param>
		/// <param name="exception">Related Exception.</param>
		public void AddInformation(string message, string description = "", Exception exception = null)
		{
			Add(Message.NewInformation(message, description, exception));
		}

		/// <summary>
		/// Shortcut method to add a warning message to the log.
		/// </summary>
		/// <param name="message">Short message.</param>
		/// <param name="description">Long description.</param>
		/// <param name="exception">Related Exception.</param>
		public void AddWarning(string message, string description = "", Exception exception = null)
		{
			Add(Message.NewWarning(message, description, exception));
		}

		/// <summary>
		/// Shortcut method to add an error message to the log.
		/// </summary>
		/// <param name="message">Short message.</param>
		/// <param name="description">Long description.</param>
		/// <param name="exception">Related Exception.</param>
		public void AddError(string message, string description = "", Exception exception = null)
		{
			Add(Message.NewError(message, description, exception));
		}

		/// <summary>
		/// Gets the latest message of this log.
		/// </summary>
		/// <returns></returns>
		public Message GetLatestMessage()
		{
			Message message = null;
			DateTime latestTime = DateTime.MinValue;
			// Scans from the end, and the strict comparison keeps the first hit, so among messages
			// with equal Time the one added last wins.
			for (int idx = Count - 1; idx >= 0; idx--)
			{
				// A message whose Time is DateTime.MinValue is never picked, so such a log yields
				// null.
				if (this[idx].Time > latestTime)
				{
					message = this[idx];
					latestTime = this[idx].Time;
				}
			}

			// Null for an empty log; the latest is chosen by Time, not by list position.
			return message;
		}

		/// <summary>
		/// Returns the text of the latest message of this log.
		/// </summary>
		/// <returns></returns>
		public string GetLatestMessageText()
		{
			Message latestMessage = GetLatestMessage();
			if (latestMessage != null)
			{
				return latestMessage.Text;
			}
			// An empty log gives an empty string, not null; a found message can still return a
			// null Text.
			return "";
		}

		/// <summary>
		/// Returns true if no error happened.
		/// </summary>
		/// <returns></returns>
		public bool IsNoErrors()
		{
			// True for an empty log; warnings and information do not count as errors.
			foreach (var message in this)
			{
				if (message.Type == MessageType.Error)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the content of the log to an XML Wile
		/// </summary>
		/// <param name="file"></param>
		public void WriteXML(string file)
		{
			// http://stackoverflow.com/questions/8692781/notsupportedexception-cannot-serialize-member-xamlsw-fctrltbl-toolboxcontrol-t
			XmlSerializer serializer = new XmlSerializer(typeof(MessageLog));
			// StreamWriter overwrites an existing file and uses UTF-8; the using block closes it
			// even if serialization throws.
			using (TextWriter writer = new StreamWriter(file))
			{
				serializer.Serialize(writer, this);
			}
		}

		public static MessageLog ReadXML(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(MessageLog));
			MessageLog log;
			using (TextReader writer = new StreamReader(file))
			{
				// Deserialization runs the parameterless Message constructor and property setters,
				// so RelatedException is always null in the result.
				log = (MessageLog)serializer.Deserialize(writer);
			}
			return log;
		}
	}
}
