/*
 * Loads every calculation from the `NMWM_GetCalculations` procedure, then narrows the list with
 * the caller's filters. The first result set gives one row per calculation, and rows with the same
 * file name are folded together. Four further result sets, read in a fixed order, then add details
 * to the list: project folder names, scope folder names, library tool names and job statuses. Each
 * of these is matched to calculations by ID. All results are gathered before any filter runs, and
 * any exception is logged rather than thrown.
 */
using GALDALOR.BRIX.Basis;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using GALDALOR.BRIX.Workflow;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
	public class CalculationSearcher
	{
		private const string _tracePrefix = "GALDALOR.NMCP.WorkflowManager.BL.CalculationSearcher";
		private static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "CalculationSearcher");

		/// <summary>
		/// An empty string for `folder`, `status`, `tool`, `calcName` or `responsible` means no
		/// limit on that field. The two ignore flags switch off the date limits. If anything
		/// throws, the error is logged and the method returns whatever `result` holds at that
		/// point, normally an empty list.
		/// </summary>
		public BindingList<CalculationSearchResult> GetAllCalculations(string folder, string status, string tool,
			string calcName, DateTime from, DateTime to, string responsible, bool ignoreFromDate, bool ignoreToDate, bool includeHistoric)
		{
			// `calcs` holds every merged calculation row, and `result` holds only the rows that
			// pass the filters.
			var calcs = new BindingList<CalculationSearchResult>();
			var result = new BindingList<CalculationSearchResult>();

			try
			{
				DetailsBase dbJobDetails = new DetailsBase();
				DetailsBase dbToolDetails = new DetailsBase();

				BiznissTransaction transaction = new BiznissTransaction();
				IDbConnection tempConnection = transaction.UnitOfWork.MapperRegistry.GetDbConnection();
				// The procedure's result sets must come back in this order: calculations, project
				// folders, scope folders, library files, then statuses. Each `NextResult` below
				// moves one step along this sequence.
				IDataReader reader = transaction.UnitOfWork.GetReader(tempConnection, "NMWM_GetCalculations");

				bool read = reader.Read();
				// `i` counts the entries added to `calcs`, so `calcs[i - 1]` is always the last
				// calculation kept.
				int i = 0;
				while (read)
				{
					CalculationSearchResult calc = new CalculationSearchResult();
					// Columns 3 and 4 hold serialized job and tool detail strings. `DetailsBase`
					// parses them so that their fields can be read by index below.
					dbJobDetails.SetData(reader.GetString(3));
					dbToolDetails.SetData(reader.GetString(4));

					calc.ProjectOID = reader.GetGuid(0);
					calc.ScopeOID = reader.GetGuid(1);
					calc.Bytes = reader.GetInt32(8)/1024;
					calc.DateLastModified = reader.GetDateTime(7);
					calc.Name = reader.GetString(2);
					calc.Responsible = reader.GetString(6).ToUpper();
					calc.Status = dbJobDetails.GetString(0);
					calc.ToolType = dbToolDetails.GetString(3);
					// Only Library tools carry a file GUID in tool detail 4. If that text does not
					// parse as a GUID, `new Guid` throws and the whole search ends in the catch
					// block.
					calc.ToolOid = calc.ToolType == "Library" ? 
						new Guid(dbToolDetails.GetString(4)) : 
						Guid.Empty;

					// Library tools start with an empty name, which the library result set fills
					// in later. Other tools take the file-name part of the path held in the same
					// detail.
					calc.Tool = calc.ToolType == "Library" ? "" : Path.GetFileName(dbToolDetails.GetString(4));
					calc.ToolVersion = dbJobDetails.GetString(2);
					//Has to be done twice cause it is the name of the execution folder, not the file
					calc.FileName = Path.GetFileNameWithoutExtension(reader.GetString(5));
					// The second call strips a second extension, for example "a.b.c" becomes "a.b"
					// and then "a".
					calc.FileName = Path.GetFileNameWithoutExtension(calc.FileName);

					bool lookForDups = true;
					//If the new calc has same name as last calc it is the old version of the result, don't add it, only update the size
					if (i > 0)
					{
						// A row is compared only with the row kept just before it, so matching
						// file names must arrive next to each other to merge. Rows A (10 KB), A (4
						// KB) and B give A at 14 KB plus B. An empty file name never merges.
						lookForDups = !calcs[i - 1].FileName.Equals(calc.FileName) || String.IsNullOrEmpty(calc.FileName);
					}
					if (lookForDups)
					{
						calcs.Add(calc);
						i++;
					}
					else
					{
						// The merged entry keeps every field of the first row and adds only this
						// row's size.
						calcs[i-1].Bytes += calc.Bytes;
					}

					read = reader.Read();
				}

				reader.NextResult();
				read = reader.Read();
				while (read)
				{
					string projectFolder = reader.GetString(0);
					Guid projOid = reader.GetGuid(1);
					// Every calculation in the project gets the folder name. If the set holds
					// several rows for the same project, the last one wins.
					foreach (CalculationSearchResult calc in calcs)
					{
						if (calc.ProjectOID == projOid)
						{
							calc.ProjectFolder = projectFolder;
						}
					}
					read = reader.Read();
				}

				reader.NextResult();
				read = reader.Read();
				while (read)
				{
					string scopeFolder = reader.GetString(0);
					Guid scopeOid = reader.GetGuid(1);
					foreach (CalculationSearchResult calc in calcs)
					{
						if (calc.ScopeOID == scopeOid)
						{
							calc.ProjectScope = scopeFolder;
						}
					}
					read = reader.Read();
				}

				reader.NextResult();
				read = reader.Read();
				while (read)
				{
					string libraryName = reader.GetString(0);
					Guid fileGuid = reader.GetGuid(1);
					foreach (CalculationSearchResult calc in calcs)
					{
						// Only Library tools that are still unnamed and whose `ToolOid` matches
						// this file are named. Once `Tool` is no longer empty, later rows for the
						// same GUID are skipped.
						if (calc.ToolType != "Library" || calc.Tool != "" || calc.ToolOid != fileGuid)
						{
							continue;
						}

						calc.Tool = libraryName;
					}
					read = reader.Read();
				}

				reader.NextResult();
				read = reader.Read();
				while (read)
				{
					Guid statusFolderID = reader.GetGuid(0);
					string statusFolder = reader.GetString(1);
					foreach (CalculationSearchResult calc in calcs)
					{
						if (calc.ProjectOID != statusFolderID)
						{
							continue;
						}

						// The status row is matched on `ProjectOID`. Only the names of the
						// Completed and Cancelled states mark a calculation as historic.
						if (statusFolder != ExecutionStateEnum.Completed.ToString() &&
							statusFolder != ExecutionStateEnum.Cancelled.ToString())
						{
							continue;
						}

						calc.RelatedJobIsHistoric = true;
					}
					read = reader.Read();
				}
				reader.Close();

				//Filter with added constraints, to narrow the output a bit more
				foreach (CalculationSearchResult calc in calcs)
				{
					bool addToResults = true;

					// Folder and name filters are case-insensitive substring matches. Status and
					// tool need exact, case-sensitive equality. Responsible is compared with the
					// upper-cased value set above, so a lower-case filter matches nothing.
					if (!(folder == "") && !calc.ProjectFolder.ToLower().Contains(folder.ToLower()))
					{
						addToResults = false;
					}
					if (!(status == "") && !(status == calc.Status))
					{
						addToResults = false;
					}
					if (!(tool == "") && !(tool == calc.Tool))
					{
						addToResults = false;
					}
					if (!(calcName == "") && !calc.Name.ToLower().Contains(calcName.ToLower()))
					{
						addToResults = false;
					}
					if (!(responsible == "") && !(responsible == calc.Responsible))
					{
						addToResults = false;
					}
					// Midnight of `from` is compared with the full timestamp, so anything modified
					// on the `from` day or later is kept.
					if (!ignoreFromDate && (from.Date.CompareTo(calc.DateLastModified) > 0))
					{
						addToResults = false;
					}
					// Both sides are reduced to dates, so everything modified during the `to` day
					// is still included.
					if (!ignoreToDate && (to.Date.CompareTo(calc.DateLastModified.Date) < 0))
					{
						addToResults = false;
					}
					if (!includeHistoric && calc.RelatedJobIsHistoric)
					{
						addToResults = false;
					}

					if (addToResults)
					{
						result.Add(calc);
					}
				}			
			}
			catch (Exception exception)
			{
				// The current Windows user name is logged along with the exception.
				BxLog.LogException(_tracePrefix, "Unable to create Workflow Explorer", exception,
					Environment.UserName, _traceSwitch, true);
			}

			return result;
		}
	}
}
