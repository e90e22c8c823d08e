/*
 * Keeps a plain text log of who has an item open. Each record is four "Name: value" lines in a
 * fixed order: user name, domain, full name and time. AppendRecord adds a record at the end of the
 * file. GetAllRecords reads the file back four lines at a time. RemoveRecord rebuilds the file
 * from those records without one user's entries, or deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	public class AccessRecord
	{
		private IUserInfo _userInfo;
		private DateTime _time;

		/// <summary>
		/// Starts with an empty UserInfo whose fields ReadRecord fills in, and DateTime.MinValue
		/// until a time is parsed.
		/// </summary>
		internal AccessRecord ()
		{
			_userInfo = new UserInfo ();
			_time = DateTime.MinValue;
		}

		public override string ToString ()
		{
			return string.Format ("{0} '{1}' {2}", base.ToString (), _userInfo.UserName, _time);
		}

		#region Properties
		public IUserInfo UserInfo
		{
			get
			{
				return _userInfo;
			}
		}

		public DateTime Time
		{
			get
			{
				return _time;
			}
			private set
			{
				_time = value;
			}
		}
		#endregion

		/// <summary>
		/// Consumes exactly one line and returns the text after the first colon, trimmed. For
		/// example, "FullName: A: B" gives "A: B", because the split is capped at two parts. A line
		/// with no colon gives an empty string.
		/// </summary>
		private static string ReadValue (StreamReader reader)
		{
			string fullValue = reader.ReadLine ();
			string [] splitted = fullValue.Split (new char [] { ':' }, 2);
			if (null != splitted && 2 == splitted.Length)
				return splitted [1].Trim ();
			else
				return string.Empty;
		}

		private static void WriteValue (string name, string val, StreamWriter writer)
		{
			writer.WriteLine ("{0}: {1}", name, val);
		}

		private static AccessRecord ReadRecord (StreamReader reader)
		{
			AccessRecord accessRecord = new AccessRecord ();
			accessRecord.UserInfo.UserName = ReadValue (reader);
			accessRecord.UserInfo.UserDomainName = ReadValue (reader);
			accessRecord.UserInfo.FullName = ReadValue (reader);
			// Both this Parse and the ToString in WriteRecord use the invariant culture, so the
			// file reads back the same on machines with different regional settings.
			accessRecord.Time = DateTime.Parse (ReadValue (reader), CultureInfo.InvariantCulture);
			return accessRecord;
		}

		private static void WriteRecord (IUserInfo userInfo, DateTime time, StreamWriter writer)
		{
			WriteValue ("UserName", userInfo.UserName, writer);
			WriteValue ("UserDomainName", userInfo.UserDomainName, writer);
			WriteValue ("FullName", userInfo.FullName, writer);
			// The field order here must match the four ReadValue calls in ReadRecord, since values
			// are matched by position and not by name.
			WriteValue ("Time", time.ToString (CultureInfo.InvariantCulture), writer);
		}

		internal static AccessRecord [] GetAllRecords (string fileName)
		{
			List<AccessRecord> list = new List<AccessRecord> ();
			using (StreamReader reader = File.OpenText (fileName))
			{
				// Assumes every record is complete. Each pass takes four lines, so a record that
				// is cut short would be mixed up with the next one.
				while (!reader.EndOfStream)
					list.Add (ReadRecord (reader));
			}
			return list.ToArray ();
		}

		internal static void AppendRecord (IUserInfo userInfo, DateTime time, string fileName)
		{
			// FileMode.Append creates the file if it is missing. FileShare.None stops anyone else
			// from opening it until the writer is disposed and flushed.
			using (FileStream target = File.Open (fileName, FileMode.Append, FileAccess.Write, FileShare.None))
			{
				using (StreamWriter writer = new StreamWriter (target))
				{
					WriteRecord (userInfo, time, writer);
				}
			}
		}

		internal static void RemoveRecord (IUserInfo userInfo, string fileName)
		{
			// get and filter out the records
			AccessRecord [] records = GetAllRecords (fileName);
			// If there are no records, or the only record belongs to this user, the file is
			// deleted rather than left empty.
			if (null == records ||
				0 == records.Length ||
				1 == records.Length && 0 == string.Compare (records [0].UserInfo.UserName, userInfo.UserName))
			{
				// clear the file
				if (File.Exists (fileName))
					File.Delete (fileName);
			}
			else
			{
				// we must open in Truncate or Create (we'll pick create, because file exists) mode
				using (FileStream target = File.Open (fileName, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					using (StreamWriter writer = new StreamWriter (target))
					{
						foreach (AccessRecord record in records)
						{
							// Drops every record with a matching UserName, not just the first one.
							// If all of them match, the file is left empty.
							if (0 != string.Compare (record.UserInfo.UserName, userInfo.UserName))
								WriteRecord (record.UserInfo, record.Time, writer);
						}
					}
				}
			}
		}
	}
}
