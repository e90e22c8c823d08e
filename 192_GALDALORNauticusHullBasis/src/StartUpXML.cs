using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.Basis
{
	/// <summary>
	/// The start-up file handed to external calculations: vessel, position, the commands to run,
	/// and the result and message log the calculation writes back.
	/// </summary>
	public class StartUpXML
	{
		public StartUpXML()
		{
		}

		public StartUpXML(string vesselId, string xPos)
		{
			VesselId = vesselId;
			XPos = xPos;
		}

		public string VesselId { get; set; } = "";
		public string XPos { get; set; } = "";
		public int ResultValue { get; set; }
		public string ResultDescription { get; set; } = "";
		public List<LMessage> MessageLog { get; set; } = new List<LMessage>();
		public AppCommand[] AppCommands { get; set; } = new AppCommand[0];

		/// <summary>
		/// Appends a command; commands keep the order they are added in.
		/// </summary>
		public void AddCommand(string command, string attribute)
		{
			var commands = new List<AppCommand>(AppCommands);
			commands.Add(new AppCommand(command, attribute));
			AppCommands = commands.ToArray();
		}

		public void WriteXML(string fileName)
		{
			using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				new XmlSerializer(typeof(StartUpXML)).Serialize(writer, this);
			}
		}

		/// <summary>
		/// Reads a start-up file; elements and attributes it does not know are skipped and named in
		/// errmsg.
		/// </summary>
		public static StartUpXML ReadXML(string fileName, out string errmsg)
		{
			var warnings = new StringBuilder();
			var serializer = new XmlSerializer(typeof(StartUpXML));
			serializer.UnknownNode += (sender, e) =>
				warnings.AppendLine("Unknown node '" + e.Name + "' at line " + e.LineNumber + ".");

			using (var reader = new StreamReader(fileName))
			{
				var xml = (StartUpXML)serializer.Deserialize(reader);
				errmsg = warnings.ToString();
				return xml;
			}
		}
	}

	/// <summary>
	/// One command of a start-up file, with its argument.
	/// </summary>
	public class AppCommand
	{
		public AppCommand()
		{
		}

		public AppCommand(string command, string attribute)
		{
			this.command = command;
			this.attribute = attribute;
		}

		[XmlAttribute]
		public string command = "";

		[XmlAttribute]
		public string attribute = "";
	}

	/// <summary>
	/// One entry of a start-up file's message log.
	/// </summary>
	public class LMessage
	{
		public LMessage()
		{
		}

		public LMessage(string message) : this(0, message, "")
		{
		}

		public LMessage(int type, string message) : this(type, message, "")
		{
		}

		public LMessage(int type, string message, string description)
		{
			Type = type;
			Message = message;
			Description = description;
		}

		public int Type { get; set; }
		public string Message { get; set; } = "";
		public string Description { get; set; } = "";
	}
}
