/*
 * Manages the calculation tool library: adding, deleting, listing and versioning tools, and
 * writing tool content to disk. Tools are stored as CalculationToolEntity records, and each has
 * ToolRevisionEntity revisions. Every method here creates fresh service objects per call rather
 * than holding a context. Nauticus tool data comes from MachineryService and from
 * MachineryToolVersions.config, which sits in VersionService.DataPath on the system drive's root.
 * Lookups in that XML use Module elements under an NMCP root, keyed by their Name attribute. Most
 * failures are logged and turned into empty results, though AddTool shows a warning dialog for
 * duplicates.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    /// <summary>
    /// Implement tools in library.
    /// </summary>
    public class CalculationToolLibrary : ICalculationToolLibrary
    {
        #region field

        /// <summary>
        /// One logger per library instance. The static members create their own Logger instead.
        /// </summary>
        private readonly ILogger log = new Logger();

        #endregion

        /// <summary>
        /// Gets the tools from Nauticus directory and update tool version on current machine.
        /// </summary>
        public CalculationTools ToolsFromNauticus
        {
            get
            {
                // Delegates to MachineryService and asks for the results as ToolRevisionEntity.
                return MachineryService.LoadNauticusTools<ToolRevisionEntity>();
            }
        }
        /// <summary>
        /// Gets the tools from library only (Latest version!)
        /// </summary>
        public CalculationTools ToolsFromLibrary
        {
            get
            {
                // Passes empty strings for both the type and the name filter. The result is copied
                // into a new CalculationTools collection, so changing it does not change the
                // BindingList.
                BindingList<ICalculationTool> toolsFromLib = this.GetToolsFromLibrary("", "");
                CalculationTools tools = new CalculationTools();
                foreach (ICalculationTool item in toolsFromLib)
                {
                    tools.Add(item);
                }
                return tools;
            }
        }

        /// <summary>
        /// Adds the new tool in library.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="toolName"></param>
        /// <param name="revisionDescription"></param>
        /// <returns></returns>
        public ICalculationTool AddTool(string file, string toolName, string revisionDescription)
        {
            bool exists = false;
            // The service sets exists through the ref parameter. When the tool was already
            // present, no new revision is created.
            CalculationToolEntity calc = new CalculationToolServices().CreateCalculationToolIfMissing(file, toolName, revisionDescription, ref exists);
            if (exists)//already exist!
            {
                // Shows a modal dialog, so this method must run on a thread that can show Windows
                // Forms UI.
                MessageBox.Show(string.Format("The tool \"{0}\" has already existed", toolName), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                log.Info(typeof(CalculationToolLibrary), "Calculation Tool Library: The tool \"" + toolName + "\" has already existed.");
                return null;
            }

            //create new revision entity;
            ToolRevisionEntity revision = new ToolRevisionServices().CreateRevision(file, toolName, revisionDescription);
            // The null-conditional keeps the log line from throwing if CreateRevision returns
            // null.
            log.Info(typeof(CalculationToolLibrary), "Calculation Tool Library: Calculation tool " + revision?.ToShortLog() + " is added.");
            // Returns null when the tool entity has a blank name, even though a revision may have
            // been created.
            return string.IsNullOrWhiteSpace(calc.Name)||exists ? null : revision;
        }
        /// <summary>
        /// Delete tool from library.
        /// </summary>
        /// <param name="tool"></param>
        public void DeleteTool(ICalculationTool tool)
        {
            // Only entity-backed revisions can be deleted. Any other ICalculationTool is ignored
            // silently.
            ToolRevisionEntity revision = tool as ToolRevisionEntity;
            if (revision == null) return;
            string toolname = tool.Name;
            CalculationToolEntity calculationTool = new CalculationToolServices().FindCalculationTool(revision.ToolID);
            // Every revision of the tool is removed first, and then the tool record that owns
            // them.
            new ToolRevisionServices().DeleteToolRevisions(calculationTool.OID);
            new CalculationToolServices().DeleteCalculationTool(calculationTool);
            log.Info(typeof(CalculationToolLibrary), "Calculation Tool Library: tool " + toolname + " is deleted.");
        }
        /// <summary>
        /// Get tool assembly information and ocx name. 
        /// 
        /// </summary>
        /// <param name="toolName"></param>
        /// <param name="toolVer">null will be the latest ones.</param>
        /// <param name="assemblyName"></param>
        /// <param name="userControlName"></param>
        public void GetToolAssemblyInformation(string toolName, string toolVer, out string assemblyName, out string userControlName)
        {
            bool embedinworkflow;
            // The CLR type string must contain a comma. Otherwise IndexOf returns -1 and
            // Substring(0, -1) throws ArgumentOutOfRangeException. For example, "Ns.Ctl, Asm"
            // gives userControlName "Ns.Ctl" and assemblyName " Asm", which keeps the leading
            // space.
            string fullname = GetToolClrType(toolName, toolVer, out embedinworkflow);
            userControlName = fullname.Substring(0, fullname.IndexOf(","));
            assemblyName = fullname.Substring(fullname.IndexOf(",") + 1);
        }
        public string GetToolClrType(string name, string toolVer, out bool embedInWorkflow)
        {
            return MachineryService.GetToolClrType(name, toolVer, out embedInWorkflow);
        }
        /// <summary>
        /// Gets the latest tools from library according to tool name.
        /// </summary>
        /// <param name="toolType">Could be empty string.</param>
        /// <param name="toolName"></param>
        /// <returns></returns>
        public BindingList<ICalculationTool> GetToolsFromLibrary(string toolType, string toolName)
        {
            try
            {
                // Finds the matching tools, takes their OIDs, and asks for only the latest
                // revision of each, so each tool contributes its newest revision.
                var tools = new CalculationToolServices().GetToolsBy(toolType, toolName);
                BindingList<ICalculationTool> revitions = new BindingList<ICalculationTool>();
                var toolIDs = tools.Select(tool => tool.OID);
                var revs = new ToolRevisionServices().FindLatestRevisions(toolIDs);
                foreach (var item in revs)
                {
                    revitions.Add(item);
                }
                return revitions;
            }
            catch (Exception e)
            {
                log.Error(typeof(CalculationToolLibrary), "Calculation Tool Library: Cannot get tool " + toolName + " from library. ", e);
                return new BindingList<ICalculationTool>();
            }
        }
        /// <summary>
        /// Saves as specific file.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filename"></param>
        public void Save(byte[] content, string filename)
        {
            FileInfo file = new FileInfo(filename);
            // Assigning FileAttributes.Normal clears every attribute on the file, not only the
            // read-only flag.
            if (file.Exists && (file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                //It would throws an exception that denied to access the file.
                file.Attributes = FileAttributes.Normal;
            }
            FileVisitor.WriteAllBytes(filename, content);
            // content?.Length keeps the log line working when content is null.
            log.Info(typeof(CalculationToolLibrary), string.Format("Calculation Tool Library: File content size ={0} is saved to file [{1}].", content?.Length, filename));
        }
        /// <summary>
        /// Saves the specific calculation to file.
        /// </summary>
        /// <param name="calculation"></param>
        /// <param name="filename"></param>
        public void Save(ICalculationTool calculation, string filename)
        {
            // Writes the tool's stored ByteArray through the byte overload, so the read-only
            // handling there also applies here.
            Save(calculation.ByteArray, filename);
        }
        /// <summary>
        /// Gets Nauticus tool profile.
        /// </summary>
        /// <param name="tool">Tool name.</param>
        /// <returns></returns>
        public static string NauticusProfile(string tool)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // Combines the root of the system directory's drive with DataPath and the config
                // file name.
                string path = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), VersionService.DataPath + "\\MachineryToolVersions.config");
                doc.Load(path);
                // translate() lowercases the Name attribute and the argument is lowercased too, so
                // the match ignores case. For example, tool "Shaft" matches Name="SHAFT". A null
                // tool throws here and is caught below.
                XmlElement node = doc.SelectSingleNode("NMCP/Module[translate(@Name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='" + tool.ToLower() + "']") as XmlElement;
                if (node != null)
                {
                    return node.GetAttribute("Profile");
                }
            }
            catch (Exception e)
            {
                new Logger().Error(typeof(CalculationToolLibrary), "Calculation Tool Library: Failed to open the Nauticus tool " + tool + ".", e);
            }
            // Returns an empty string both when no matching module exists and when loading or
            // querying fails.
            return "";
        }

        /// <summary>
        /// Gets the versions of the given tool.
        /// </summary>
        /// <param name="calc"></param>
        /// <returns></returns>
        public List<ICalculationTool> GetVersions(ICalculationTool calc)
        {
            try
            {
                ToolRevisionEntity revision = calc as ToolRevisionEntity;
                if (revision == null)
                {
                    const string NOTSUPPORTED = "Calculation Tool out of Entity Framework is not supported.";
                    NotSupportedException exp = new NotSupportedException(NOTSUPPORTED);
                    log.Error(typeof(CalculationToolLibrary), exp.Message, exp);
                    // This throw is inside the same try, so the catch below logs it a second time
                    // and the caller gets an empty list, not the exception.
                    throw exp;
                }
                // Sorted by Revision in descending order, so the newest revision is first.
                List<ToolRevisionEntity> revisions = new ToolRevisionServices().FindToolRevisions(revision.ToolID)
                    .OrderByDescending(r => r.Revision).ToList();
                log.Info(typeof(CalculationToolLibrary), string.Format("Calculation Tool Library: {0} with {1} versions is listed.", revision.Name, revisions.Count));
                return revisions.Cast<ICalculationTool>().ToList();
            }
            catch (Exception e)
            {
                log.Error(typeof(CalculationToolLibrary), "Calculation Tool Library: Unable to find revisions ", e);
                return new List<ICalculationTool>();

            }
        }
        /// <summary>
        /// Gets the complate path and name of the given tool.
        /// The tools not installed will be ignored.
        /// </summary>
        /// <param name="toolName"></param>
        /// <returns></returns>
        static string GetNauticusToolAssemblyPath(string toolName)
        {
            // Stays null if no module has a dll or ocx file, and then null is logged and returned.
            string path = null;
            XmlDocument doc = new XmlDocument();
            string dp = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), VersionService.DataPath + "\\MachineryToolVersions.config");
            // Load errors are not caught here and reach the caller.
            doc.Load(dp);
            // Unlike NauticusProfile, this XPath match is case-sensitive, and the Name check
            // inside the loop repeats it.
            XmlNodeList tools = doc.SelectNodes("NMCP/Module[@Name='" + toolName + "']");
            if (tools != null)
                foreach (XmlElement item in tools)
                {
                    if (item.GetAttribute("Name") == toolName)
                    {
                        XmlNodeList files = item.SelectNodes("File");
                        if (files != null)
                        {
                            foreach (XmlElement f in files)
                            {
                                string fileName = f.GetAttribute("Name");
                                // The extension check is case-sensitive. The first file ending in
                                // "dll" or "ocx" wins.
                                if (fileName.EndsWith("dll") || fileName.EndsWith("ocx"))
                                {
                                    string fileTarget = f.GetAttribute("Target");
                                    //here the fileTarget will be something like: "\NMCP\Nauticus Machinery\7.2-X64"

                                    fileTarget = fileTarget.Substring(1);
                                    // Removing the first character drops the leading backslash
                                    // shown in the example above. Path.Combine would otherwise
                                    // treat the target as rooted and ignore Program Files. The
                                    // result is Program Files, then the target, then the file
                                    // name.
                                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), fileTarget);
                                    path = Path.Combine(path, fileName);
                                    break;
                                }
                            }
                            // Stops at the first module that gave a path.
                            if (!string.IsNullOrEmpty(path)) break;
                        }

                    }

                }
            new Common.Logger.Logger().Info(typeof(CalculationToolLibrary), "Calculation Tool Library: Calculation tool " + toolName + "'s assembly " + path + " is found.");
            return path;
        }

    }
}
