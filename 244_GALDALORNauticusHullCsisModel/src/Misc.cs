using System;
using System.IO;
using System.Reflection;
using System.Data;
using System.Diagnostics;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	internal class Misc
	{
		internal static DataRow FindSingleRow(DataTable table, string colname, string oid)
		{
			// A null oid is searched as an empty string, and quotes are doubled for the Select
			// filter.
			DataRow[] rows = table.Select(colname + " = '" + (oid ?? "").Replace("'", "''") + "'");
			if (rows.Length == 0)
				return null;
			// Duplicates are reported but the first row is still returned.
			if (rows.Length > 1)
				Trace.Assert(false, "WARNING: There are " + rows.Length.ToString() + " rows in table '" + table.TableName + "' with '" + colname + "'='" + oid + "'.");
			return rows[0];
		}
		internal static DataRow FindSingleRow(DataTable table, string colname, string oid, out string warning)
		{
			warning = "";
			DataRow[] rows = table.Select(colname + " = '" + (oid ?? "").Replace("'", "''") + "'");
			if (rows.Length == 0)
				return null;
			if (rows.Length > 1)
				warning = "There are " + rows.Length.ToString() + " rows in table '" + table.TableName + "' with '" + colname + "'='" + oid + "'.";
			return rows[0];
		}

		#region Fingerprint
		public static void DefineDefaultValue(DataSet ds, string colName, Object defVal)
		{
			// Sets the default in every table that has the column; tables without it are skipped.
			foreach (DataTable dt in ds.Tables)
			{
				if (dt.Columns.Contains(colName))
					dt.Columns[colName].DefaultValue = defVal;
			}
		}
		public static void DefineDefaultValue(DataTable table, string colName, Object defVal)
		{
			if (table.Columns.Contains(colName))
				table.Columns[colName].DefaultValue = defVal;
		}
		/// <summary>
		/// Fingerprint s the "version number" of the DataSet. It is saved in a table by this name in all DataSets.
		/// </summary>
		/// <param name="fingerprint">The table 'Fingerprint' that will be updated.</param>
		/// <param name="_XSD_Version"></param>
		internal static void UpdateFingerprint(DataTable fingerprint, string _XSD_Version)
		{
			if (CsisShip.SkipWritingFingerprints)
				return;
			try
			{
				Assembly ass = Assembly.GetExecutingAssembly();
				string fullName = ass.GetName().Name + " Version:" + ass.GetName().Version.ToString();
				string osStr = "OS: \t"
					+ System.Environment.OSVersion.Platform.ToString() + " Ver: " + System.Environment.OSVersion.Version?.ToString();
				// Row 0 records creation and is written only once; row 1 is overwritten on every
				// later save.
				if (fingerprint.Rows.Count < 1)
					fingerprint.Rows.Add(new object[] { fullName, DateTime.UtcNow, _XSD_Version, Environment.UserName, osStr, Environment.MachineName, "Created" });

				DataRow row = null;
				if (fingerprint.Rows.Count < 2)
					row = fingerprint.Rows.Add(new object[] { "", DateTime.UtcNow, "", "", "", "", "" });
				else
					row = fingerprint.Rows[1];
				if (row != null)
				{
					row[0] = fullName;
					row[1] = DateTime.UtcNow;
					row[2] = _XSD_Version;
					row[3] = Environment.UserName;
					row[4] = osStr;
					row[5] = Environment.MachineName;
					row[6] = "Modified";
				}
			}
			catch (Exception ex)
			{
				// A failed fingerprint is only traced, so saving goes on without it.
				Trace.WriteLine("Can't make fingerprint on " + fingerprint.TableName + ". " + ex.Message);
			}
		}

		/// <summary>
		/// Schema version of the last save (the "Modified" row 1, else the "Created" row 0); "0.0" when
		/// the data was saved before fingerprints were written.
		/// </summary>
		internal static string FingerprintVersion(DataTable fingerprint)
		{
			int row = Math.Min(fingerprint.Rows.Count - 1, 1);
			if (row < 0 || fingerprint.Rows[row].IsNull(2))
				return "0.0";
			return (string)fingerprint.Rows[row][2];
		}

		internal static DateTime LastModifiedUTC(DataTable fingerprint)
		{
			if (fingerprint != null)
			{
				// Returns the time of the last change (row 1) when present, otherwise the creation
				// time, and DateTime ticks 0 for a missing or empty table.
				if (fingerprint.Rows.Count > 1)
					return (DateTime)fingerprint.Rows[1][1];    // When did we last modify the Ship?
				else if (fingerprint.Rows.Count == 1)
					return (DateTime)fingerprint.Rows[0][1];    // When did we last modify the Ship?
			}
			return new DateTime(0);
		}
		#endregion

		/// <summary>
		/// Open a special instance of DataSetViewer that tries to find items of interest automaticly. 
		/// Aimed at finding errors in models but can be used for any model.
		/// </summary>
		/// <param name="datasource"></param>
		/// <param name="waitOnExit"></param>
		internal static void DebugDS(DataSet datasource, bool waitOnExit)
		{
			try
			{
				string aFilename = @"C:\Program Files\GALDALOR\Products .net\Bin\DataSetViewer.dll";
				if (!System.IO.File.Exists(aFilename))
					return;
				// Using System.Reflection to dynamicly locate the DataSetViewer.dll and open then the form.
				Assembly downloadedAssembly = Assembly.LoadFrom(aFilename);
				Type formType = downloadedAssembly.GetType("GALDALOR.Nauticus.HullDev.DebugForm");
				// Any failure, including a missing type or member, is swallowed so debugging never
				// stops the caller.
				object classinstance = Activator.CreateInstance(formType);
				formType.GetProperty("DataSource").SetValue(classinstance, datasource, null);
				formType.GetProperty("ReadOnly").SetValue(classinstance, true, null);
				if (waitOnExit)
					formType.GetMethod("ShowDialog", new Type[] { }).Invoke(classinstance, null);
				else
					formType.GetMethod("Show").Invoke(classinstance, null);
			}
			catch (Exception ex)
			{
				string a = ex.Message;
			}
		}
	}
}
