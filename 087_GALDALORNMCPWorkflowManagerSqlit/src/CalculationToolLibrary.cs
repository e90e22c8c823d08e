/*
 * Serves the tool library kept in a SQLite database. It loads the newest stored revision of every
 * library tool, lists all revisions of one tool, filters tools by type and name, builds a new tool
 * from a file on disk, and writes tool content back to files. LoadAllTools is the one loader
 * behind both ToolsFromLibrary and GetToolsFromLibrary: it reads Tool joined to ToolContent, then
 * fills each CalculationTool's revision date, version and responsible-unit data through further
 * queries keyed by the tool's OID. Built-in tools and CLR type names come from MachineryService
 * instead of the database, and DeleteTool leaves the database untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// When visualized in GUI, tools from this is the library tools
    /// </summary>
    public class CalculationToolLibrary : ICalculationToolLibrary
    {
        #region ICalculationTools properties

        /// <summary>
        /// Each read calls MachineryService again; this class keeps no copy of the result.
        /// </summary>
        public CalculationTools ToolsFromNauticus { get { return MachineryService.LoadNauticusTools<CalculationTool>(); } }

        /// <summary>
        /// Each read runs LoadAllTools again, so callers get new objects built from the current
        /// database rows every time.
        /// </summary>
        public CalculationTools ToolsFromLibrary { get { return this.LoadAllTools(); } }

        /// <summary>
        /// Passes straight through to MachineryService; embedInWorkflow is whatever that call
        /// reports.
        /// </summary>
        public string GetToolClrType(string name, string toolVer, out bool embedInWorkflow)
        {
            return MachineryService.GetToolClrType(name, toolVer, out embedInWorkflow);
        }

        #endregion ICalculationTools properties

        
        /// <summary>
        /// Both filters are optional. A null or whitespace toolType or toolName switches that
        /// filter off, so two empty arguments return every library tool.
        /// </summary>
        public BindingList<ICalculationTool> GetToolsFromLibrary(string toolType, string toolName)
        {
            var tools = new BindingList<ICalculationTool>();
            IEnumerable<ICalculationTool> toolsFromLibrary = LoadAllTools();

            // The type must match whole, ignoring letter case.
            if (!string.IsNullOrWhiteSpace(toolType))
                toolsFromLibrary = toolsFromLibrary.Where(x => x.ToolTypeDescription.Equals(toolType, StringComparison.OrdinalIgnoreCase));

            // Name matching is a substring test with both sides upper-cased, so "calc" matches
            // "MyCalcTool".
            if (!string.IsNullOrWhiteSpace(toolName))
                toolsFromLibrary = toolsFromLibrary.Where(x => x.Name.ToUpper().Contains(toolName.ToUpper()));

            // The Where filters are deferred LINQ and run here while items are copied into the
            // BindingList, which a GUI can bind to.
            foreach (var tool in toolsFromLibrary)
                tools.Add(tool);

            return tools;
        }

        /// <summary>
        /// Add a new library tool
        /// </summary>
        /// <param name="originalPath">The original file path where from the tool was created.</param>
        /// <param name="toolName">The new tool's name.</param>
        /// <param name="revisionDescription">The new tools first revision description.</param>
        /// <remarks>The tools enviroment variable path must be set in order to be able to save the tool</remarks>
        public ICalculationTool AddTool(string originalPath, string toolName, string revisionDescription)
        {
            // The parameterless constructor gives a new random id and Version 1. Switching the
            // type to User makes OID return that id instead of Guid.Empty.
            var calculationTool = new CalculationTool();
            calculationTool.CalculationToolType = ToolType.User;
            calculationTool.OriginalPath = originalPath;
            calculationTool.Name = toolName;
            // Only the file name part is kept, e.g. C:\tools\calc.xlsx gives calc.xlsx.
            calculationTool.FullName = Path.GetFileName(originalPath);
            calculationTool.RevisionDescription = revisionDescription;

            try
            {
                // A missing file raises no error: the tool is still returned, with ByteArray left
                // unset.
                if (File.Exists(originalPath))
                    calculationTool.ByteArray = File.ReadAllBytes(originalPath);
            }
            catch (IOException)
            {
                // IOException covers a file held open by another program. On either failure the
                // user is warned in a message box and the caller gets null.
                calculationTool = null;
                MessageBox.Show("The file is in use. Please close the file and add again, or add another file!", "Warning", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception)
            {
                calculationTool = null;
                MessageBox.Show("Unable to create tool", "Warning", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return calculationTool;
        }

        /// <summary>
        /// Get all versions of a specific tool.
        /// </summary>
        /// <param name="tool">
        /// The specific tool for which to get all versions.
        /// </param>
        /// <returns>
        /// A list of all versions of the tool.
        /// </returns>
        public List<ICalculationTool> GetVersions(ICalculationTool tool)
        {
            // Delegates to GetAllVersions, so the list is ordered newest version first.
            return GetAllVersions(tool); // needed for MasterWorkflow also
        }

        /// <summary>
        /// Delete a particular Calculation Tool from the tool repository.
        /// </summary>
        /// <param name="tool">
        /// The tool to delete.
        /// </param>
        public void DeleteTool(ICalculationTool tool)
        {
            // Intentionally left blank, we do NOT want to delete tools from the database!
        }

        /// <summary>
        /// Replaces any existing file. Attributes are reset to Normal first because File.Delete
        /// fails on a read-only file; FileVisitor then writes the bytes.
        /// </summary>
        public void Save(byte[] content, string filename)
        {
            // Save file.
            if (File.Exists(filename))
            {
                File.SetAttributes(filename, FileAttributes.Normal);
                File.Delete(filename);
            }

            FileVisitor.WriteAllBytes(filename, content);
        }

        public void Save(ICalculationTool calculation, string filename)
        {
            // Writes the tool's content as loaded by LoadAllTools or GetAllVersions, or as read
            // from disk by AddTool.
            Save(calculation.ByteArray, filename);
        }

        /// <summary>
        /// Splits the CLR type string at its first comma: the text before it is the user control
        /// type name, and the text after it is the assembly part. For "Ns.MyControl, MyAssembly"
        /// this gives userControlName "Ns.MyControl" and assemblyName " MyAssembly", with the
        /// leading space kept.
        /// </summary>
        public void GetToolAssemblyInformation(string toolName, string toolVer, out string assemblyName, out string userControlName)
        {
            bool embedInWorkflow;
            var userControl = GetToolClrType(toolName, toolVer, out embedInWorkflow);
            userControlName = userControl.Substring(0, userControl.IndexOf(",", StringComparison.OrdinalIgnoreCase));
            assemblyName = userControl.Substring(userControl.IndexOf(",", StringComparison.OrdinalIgnoreCase) + 1);
        }

        /// <summary>
        /// Sorts the tool's ToolContent rows by Version descending, and ExecuteScalar takes the
        /// first value, so the result is the date of the highest version. The lookup uses OID, so
        /// the tool must already have User type.
        /// </summary>
        private string GetLatestRevisionDate(ICalculationTool calculation)
        {
            var parameters = new Dictionary<string, object> { { "@ToolID", calculation.OID.ToString() } };
            return SqliteDataAccess.ExecuteScalar<string>(	@"SELECT RevisionDate FROM ToolContent WHERE ToolID = @ToolID ORDER BY Version DESC;",
                                                                                        null, parameters);
        }


        private CalculationTools LoadAllTools()
        {
            var tools = new CalculationTools();

            // Groups the rows per tool and keeps a group only where tc.Version equals
            // MAX(tc.Version). Each tool yields at most one row, and a tool with no ToolContent
            // row has a NULL version and drops out.
            using (var toolTable = SqliteDataAccess.ExecuteTable(
                    @"SELECT    t.ToolID AS ToolID,
		                        t.ToolType AS ToolType,
		                        t.ToolName AS ToolName,
		                        t.OriginalPath AS OriginalPath,
		                        t.CheckoutStatus AS CheckoutStatus,
		                        t.CheckoutResponsible AS CheckoutResponsible,
        		                t.RuleReference AS RuleReference,
		                        t.ToolDescription AS ToolDescription,
                                tc.RevisionDescription AS RevisionDescription,
                                tc.Content AS Content
                        FROM Tool AS t LEFT JOIN ToolContent AS tc
      	                ON t.ToolID = tc.ToolID
                        GROUP BY t.ToolID
                        HAVING tc.Version = MAX(tc.Version);"))
            {
                foreach (DataRow row in toolTable.Rows)
                {
                    // The id is parsed from the ToolID text. A value that is not a Guid string
                    // makes new Guid throw, which ends the whole load.
                    var ct = new CalculationTool(new Guid(row["ToolID"].ToString()))
                    {
                        // The type is set in the initializer, before any later line reads OID,
                        // because OID returns Guid.Empty for every other type.
                        CalculationToolType = ToolType.User,
                        OriginalPath = SqliteDataAccess.ReadData(row["OriginalPath"], string.Empty),
                        FullName = !string.IsNullOrWhiteSpace(SqliteDataAccess.ReadData(row["OriginalPath"], string.Empty)) ? Path.GetFileName(SqliteDataAccess.ReadData(row["OriginalPath"], string.Empty)) : string.Empty
                    };

                    // FullName, the file name taken from OriginalPath, is passed as the fallback
                    // for ToolName.
                    ct.Name = SqliteDataAccess.ReadData(row["ToolName"], ct.FullName);
                    ct.RuleReference = SqliteDataAccess.ReadData(row["RuleReference"], string.Empty);
                    ct.Description = SqliteDataAccess.ReadData(row["ToolDescription"], string.Empty);
                    ct.ToolTypeDescription = SqliteDataAccess.ReadData(row["ToolType"], "Unknown");
                    // CheckoutStatus is stored as an integer; only 1 counts as checked out.
                    ct.CheckOutStatus = SqliteDataAccess.ReadData(row["CheckoutStatus"], 0) == 1;
                    ct.CheckedOutResponsible = SqliteDataAccess.ReadData(row["CheckoutResponsible"], string.Empty);
                    // Runs one more query per tool to get the date of its highest version.
                    ct.RevisionDate = GetLatestRevisionDate(ct);
                    ct.RevisionDescription = SqliteDataAccess.ReadData(row["RevisionDescription"], string.Empty);
                    // VersionLatest queries Max(Version) for this OID on its first read and caches
                    // the result in the tool; a failed query yields 0.
                    ct.Version = ct.VersionLatest;
                    ct.ByteArray = (byte[])row["Content"];

                    tools.Add(ct);
                }
            }
            // Nauticus 7 extended tool description. Query gets latest version of tool description.
            foreach (var ct in tools)
            {

                // This is the same responsible-unit query that
                // CalculationTool.InitialMissingAttributes runs. Its rows are scanned for the one
                // whose ToolID equals this tool's OID.
                using (var responsibles = SqliteDataAccess.ExecuteTable(@"SELECT tr.ToolID as ToolID ,tr.ResponsibleUnit AS ResponsibleUnit, tr.RuleEdition AS RuleEdition
                                                                                                    FROM ToolResponsible AS tr
                                                                                                    LEFT JOIN ToolContent AS tc
                                                                                                    ON tr.ToolID = tc.ToolID
                                                                                                    GROUP BY tc.ToolID
                                                                                                    HAVING tc.Version = MAX(tc.Version);"))
                {
                    foreach (DataRow row in responsibles.Rows)
                    {
                        // Only the first matching row is used. A tool with no match keeps
                        // ResponsibleUnit and RuleEdition null.
                        if (new Guid(row["ToolID"].ToString()) != ct.OID) continue;
                        ct.ResponsibleUnit = SqliteDataAccess.ReadData(row["ResponsibleUnit"], string.Empty);
                        ct.RuleEdition = SqliteDataAccess.ReadData(row["RuleEdition"], string.Empty);
                        break;
                    }
                }
            }

            return tools;
        }

        /// <summary>
        /// Gets all stored versions of a library tool, newest first.
        /// </summary>
        /// <param name="calculation">
        /// The tool for which to get the versions
        /// </param>
        /// <returns>
        /// A list with one tool object per stored version
        /// </returns>
        private List<ICalculationTool> GetAllVersions(ICalculationTool calculation)
        {
            var calculationTools = new List<ICalculationTool>();

            // parameters
            var parameters = new Dictionary<string, object> { { "@ToolID", calculation.OID.ToString() } };

            // Reads every stored revision of the tool, one row per ToolContent entry with the
            // caller's OID.
            using (var true_table = SqliteDataAccess.ExecuteTable(
                        @"SELECT    ToolContentID,
                                    Version,
                                    RevisionDate,
                                    RevisionResponsible,
                                    RevisionDescription,
                                    Content
                         FROM ToolContent WHERE ToolID = @ToolID ORDER BY Version DESC;", null, parameters))
            {

                foreach (DataRow row in true_table.Rows)
                {
                    // Each revision becomes its own CalculationTool that shares the caller's OID.
                    // Name, paths and type description are copied from the caller because
                    // ToolContent rows hold only revision data.
                    var ct = new CalculationTool(calculation.OID) {CalculationToolType = ToolType.User};
                    ct.ByteArray = (byte[])row["Content"];
                    ct.RevisionResponsible = SqliteDataAccess.ReadData(row["RevisionResponsible"], string.Empty);
                    ct.RevisionDescription = SqliteDataAccess.ReadData(row["RevisionDescription"], string.Empty);
                    ct.ToolTypeDescription = calculation.ToolTypeDescription;
                    // The fallbacks passed to ReadData are Version 1 and, for RevisionDate, the
                    // current local time in the same format that RevisionDateSort writes.
                    ct.Version = SqliteDataAccess.ReadData(row["Version"], 1);
                    ct.RevisionDate = SqliteDataAccess.ReadData(row["RevisionDate"], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // Version 1 is marked Propose and every later version Update, e.g. versions 3,
                    // 2, 1 give Update, Update, Propose.
                    ct.RevisionAction = ct.Version == 1 ? ActionType.Propose : ActionType.Update;
                    ct.OriginalPath = calculation.OriginalPath;
                    ct.FullName = calculation.FullName;
                    ct.Name = calculation.Name;

                    calculationTools.Add(ct);
                }
            }

            // Sorts by Version descending, so the first entry is the newest revision.
            return calculationTools.OrderByDescending(x=>x.Version).ToList();
        }
    }
}
