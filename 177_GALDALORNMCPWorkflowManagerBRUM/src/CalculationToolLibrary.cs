/*
 * Manages calculation tools stored through a local file handler as files of type
 * "CalculationToolType", and reads the installed-tool catalogue from the
 * MachineryToolVersions.config XML file. The parameterless constructor registers that file type
 * and the tool attribute types unless the application is offline. The add, delete, search and
 * version methods all go through the same per-instance _fileHandlerFacade. Library listings search
 * only version 1 files and may filter them, while GetVersions gathers every revision that shares
 * an original file name. The catalogue members reload the XML from the system drive root on every
 * call and read its NMCP/Module elements, mostly matched by name, to build tool lists or to
 * resolve a CLR type, an assembly path or a profile.
 */
namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;

    using GALDALOR.NMCP.Common.Core;

    using ICSharpCode.SharpZipLib.GZip;
    using ICSharpCode.SharpZipLib.Tar;

    using File = GALDALOR.BRIX.FileHandler.File;

    /// <summary>
    /// The class representing library of calc tools.
    /// </summary>
    public class CalculationToolLibrary
    {
        /// <summary>
        /// Name used in trace switch.
        /// </summary>
        private static readonly TraceSwitch TraceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "CalculationToolLibrary");

        /// <summary>
        /// Trace information prefix. Used for debugging purpose.
        /// </summary>
        private const string TracePrefix = "GALDALOR.NMCP.WorkflowManager.BL.CalculationToolLibrary";

        /// <summary>
        /// File Handler.
        /// </summary>
        protected readonly IFileHandler _fileHandlerFacade = new FileHandlerCF(BFConnectionType.Local, BasisCommon.DefaultUserInfo);

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationToolLibrary"/> class.
        /// </summary>
        public CalculationToolLibrary()
        {
            // When offline, no file or attribute types are registered. The constructor taking a
            // bool never registers them, though both constructors still get a file handler from
            // the field initializer.
            if (!OfflineService.IsOffline)
            {
                // The file type registered here is the literal that DeleteTool,
                // GetToolsFromLibrary and GetVersions search on.
                BrumUtility.AddFileType("CalculationToolType", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolResponsibleUnit", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolRuleEdition", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolDescription", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolRuleReference", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolCategory", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolApplication", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolToolType", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolRevisionDescription", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolRevisionResponsible", _fileHandlerFacade);
                BrumUtility.AddAttributeType("CalculationToolRevisionAction", _fileHandlerFacade);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationToolLibrary" /> class.
        /// </summary>
        /// <param name="online">if set to <c>true</c> [online].</param>
        public CalculationToolLibrary(bool online)
        {
        }

        /// <summary>
        /// Adds the tool.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="newName">The new name.</param>
        /// <param name="revisionDescription">The revision description.</param>
        /// <returns>The added calculationtool</returns>
        public CalculationTool AddTool(string file, string newName, string revisionDescription)
        {
            // CalculationTool's constructor reports through this ref flag. The tool is returned
            // only when the flag stays false and the name is not empty; otherwise the caller gets
            // null.
            bool fileWasNull = false;
            CalculationTool calc = new CalculationTool(file, _fileHandlerFacade, newName, revisionDescription, ref fileWasNull);
            return calc.Name == string.Empty || fileWasNull ? null : calc;
        }

        /// <summary>
        /// Deletes the specified calculation tool.
        /// </summary>
        /// <param name="tool">The tool.</param>
        public void DeleteTool(CalculationTool tool)
        {
            try
            {
                FileSearch fileSearch = new FileSearch();
                fileSearch.types = new[] { "CalculationToolType" };
                fileSearch.name = tool.Name;
                // Limiting the search to version number 1 yields the first-version files whose
                // name equals the tool's name, and their group ids are then used to remove every
                // revision.
                fileSearch.versionNumberFrom = fileSearch.versionNumberTo = 1;
                File[] files = _fileHandlerFacade.SearchFiles(fileSearch);
                foreach (File file in files)
                {
                    //deleting files not by revisions, because cm could create file with the same revision and different group
                    Guid groupId = file.group;
                    // Each matched file triggers a delete of the tool's own OID, followed by
                    // removal of all revisions in that file's group. The group id is read from the
                    // search result before either call.
                    _fileHandlerFacade.DeleteFile(tool.OID);
                    _fileHandlerFacade.DeleteAllFileRevisions(groupId);
                }
            }
            catch (Exception err)
            {
                // Failures are logged and swallowed, so the caller cannot tell whether anything
                // was deleted.
                BxLog.LogException(TracePrefix, "Unable to delete tool", err, Environment.UserName, TraceSwitch, true);
            }
        }

        /// <summary>
        /// The property of the tools from library.
        /// </summary>
        public CalculationToolsFromLibrary ToolsFromLibrary
        {
            get
            {
                // Two empty filters make GetToolsFromLibrary return every version 1 tool
                // unfiltered.
                return this.GetToolsFromLibrary(string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Builds one CalculationTool per version 1 file of the tool type and keeps those that pass
        /// the filters. For example, toolType "" and toolName "fat" keeps a tool named "Shaft
        /// Fatigue", since only the name filter is active and it matches case-insensitively.
        /// </summary>
        public CalculationToolsFromLibrary GetToolsFromLibrary(string toolType, string toolName)
        {
            FileSearch fileSearch = new FileSearch();
            fileSearch.types = new[] { "CalculationToolType" };
            fileSearch.versionNumberFrom = fileSearch.versionNumberTo = 1;
            File[] files = _fileHandlerFacade.SearchFiles(fileSearch);

            List<CalculationTool> allTools = new List<CalculationTool>();
            foreach (File file in files)
            {
                allTools.Add(new CalculationTool(file, _fileHandlerFacade));
            }

            CalculationToolsFromLibrary returnList = new CalculationToolsFromLibrary();

            foreach (CalculationTool calc in allTools)
            {
                // When both filters are empty the check is skipped; otherwise CriteriaFulfilled
                // applies whichever filters are non-empty.
                if (toolType == string.Empty && toolName == string.Empty)
                {
                    returnList.Add(calc);
                }
                else
                {
                    if (CriteriaFulfilled(calc, toolType, toolName))
                    {
                        returnList.Add(calc);
                    }
                }
            }

            return returnList;
        }

        /// <summary>
        /// Each non-empty criterion must hold. The type must equal ToolTypeDescription exactly and
        /// case-sensitively, while the name only needs to contain toolName after both are
        /// lower-cased. So toolType "X" fails against a tool of type "x" even when the name
        /// matches.
        /// </summary>
        private bool CriteriaFulfilled(CalculationTool tool, string toolType, string toolName)
        {
            bool fulFilled = true;

            if (toolType != string.Empty)
            {
                if (tool.ToolTypeDescription != toolType)
                {
                    fulFilled = false;
                }
            }

            if (toolName != string.Empty)
            {
                if (!tool.Name.ToLower().Contains(toolName.ToLower()))
                {
                    fulFilled = false;
                }
            }

            return fulFilled;
        }

        /// <summary>
        /// The property of the tools from Nauticus.
        /// </summary>
        public CalculationToolsFromLibrary ToolsFromNauticus
        {
            get
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                CalculationToolsFromLibrary nauticusTools = new CalculationToolsFromLibrary();

                try
                {
                    // Here the light profile comes from Utilities.IsLightProfile, whereas
                    // GetToolClrType derives it from a tool version.
                    bool isLightProfile = Utilities.IsLightProfile();

                    var rootPath = Path.GetPathRoot(Environment.SystemDirectory);
                    // The config is looked up under the root of the system drive, for example C:\
                    // joined with DataPath and the file name. The same path is rebuilt in every
                    // catalogue member.
                    string path = Path.Combine(rootPath, VersionService.DataPath + "\\" + "MachineryToolVersions.config");
                    xmlDoc.Load(path);

                    System.Xml.XmlNodeList toolNodeList = xmlDoc.SelectNodes("NMCP/Module");
                    if (toolNodeList != null)
                    {
                        foreach (System.Xml.XmlElement toolNode in toolNodeList)
                        {
                            string fileName = toolNode.GetAttribute("Name");
                            // The catalogue's "Shaft Vibration" module is listed under the name
                            // "Shaft Fatigue".
                            if (fileName == "Shaft Vibration")
                            {
                                fileName = "Shaft Fatigue";
                            }

                            // The rule reference joins two attributes with a space, so
                            // RuleReference "R1" and RuleVersion "2" give "R1 2". The rule edition
                            // comes from VersionService and is the same for every module.
                            string ruleRef = toolNode.GetAttribute("RuleReference") + " " + toolNode.GetAttribute("RuleVersion");
                            string ruleEdition = VersionService.GetVersionInfo();

                            string toolType = toolNode.GetAttribute("ToolType");
                            string description = toolNode.GetAttribute("Description");
                            CalculationTool nauticusTool = new CalculationTool(fileName, ruleRef, ruleEdition, toolType, description);

                            bool hasOcx = false;
                            System.Xml.XmlNodeList subNodeList2 = toolNode.SelectNodes("File");
                            if (subNodeList2 != null)
                            {
                                foreach (System.Xml.XmlElement fileElem in subNodeList2)
                                {
                                    string name = fileElem.GetAttribute("Name");
                                    if (name.EndsWith(".ocx"))
                                    {
                                        hasOcx = true;
                                    }

                                    // int.Parse throws when Size is missing or not numeric. The
                                    // catch below then ends the loop, so modules read before that
                                    // point are still returned and the rest are dropped.
                                    int size = int.Parse(fileElem.GetAttribute("Size"));
                                    string md5 = fileElem.GetAttribute("MD5");
                                    nauticusTool.AddFile(name, size, md5);
                                }
                            }

                            // In a light profile, a module that ships any .ocx file is left out;
                            // otherwise every module is listed.
                            if (!isLightProfile || !hasOcx)
                            {
                                nauticusTools.Add(nauticusTool);
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // A missing or unreadable config is only logged, which leaves the returned
                    // list empty or partial.
                    BxLog.LogException(TracePrefix, "Unable to find tool versions file", err, Environment.UserName, TraceSwitch, true);
                }

                return nauticusTools;
            }
        }

        /// <summary>
        /// Gets the type of the tool CLR.
        /// </summary>
        /// <param name="toolVer">The tool version.</param>
        /// <param name="embedInWorkflow">if set to <c>true</c> [embed in workflow].</param>
        public string GetToolClrType(string name, string toolVer, out bool embedInWorkflow)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            embedInWorkflow = false;
            string retVal = string.Empty;

            // A version counts as light profile when it is given and its main version is 7 or
            // above: "7.2" gives true, while "6.9" or an empty string gives false.
            bool isLightProfile = !(string.IsNullOrEmpty(toolVer) || VersionService.GetMainVersion(toolVer) < 7) ? true : false;

            try
            {
                var rootPath = Path.GetPathRoot(Environment.SystemDirectory);
                string path = Path.Combine(rootPath, VersionService.DataPath + "\\" + "MachineryToolVersions.config");
                xmlDoc.Load(path);
                // The tool name is pasted into the XPath literal. A name containing a single quote
                // therefore yields an invalid expression, which the catch below logs.
                System.Xml.XmlNodeList policyNodeList = xmlDoc.SelectNodes("NMCP/Module[@Name='" + name + "']");
                if (policyNodeList != null)
                {
                    foreach (System.Xml.XmlElement policyNode in policyNodeList)
                    {
                        retVal = policyNode.GetAttribute("CLRType");

                        // & binds before ||, so for version 7 or above the loop stops at the first
                        // module with a CLR type, and otherwise at the first module without one.
                        // If nothing stops it, retVal holds the last module's value, or stays
                        // empty when no module matched.
                        if (!string.IsNullOrEmpty(retVal) & isLightProfile || string.IsNullOrEmpty(retVal) && !isLightProfile)
                        {
                            break;
                        }
                    }
                }

                // The fallback strips the last seven characters, the length of " (beta)", so
                // "Shaft Fatigue (beta)" becomes "Shaft Fatigue". A name containing "beta" but
                // shorter than seven characters makes Substring throw, and that is logged.
                if (retVal == string.Empty && name.Contains("beta"))
                {
                    // try to search tool version like 'tool name' instead of 'tool name (beta)' in MachineryToolVersions.config
                    policyNodeList = xmlDoc.SelectNodes("NMCP/Module[@Name='" + name.Substring(0, name.Length - " (beta)".Length) + "']");
                    if (policyNodeList != null)
                    {
                        foreach (System.Xml.XmlElement policyNode in policyNodeList)
                        {
                            retVal = policyNode.GetAttribute("CLRType");

                            if (!string.IsNullOrEmpty(retVal) & isLightProfile || string.IsNullOrEmpty(retVal) && !isLightProfile)
                            {
                                break;
                            }
                        }
                    }
                }

                // Embedding is reported only when a CLR type was found for version 7 or above.
                if (retVal != string.Empty & isLightProfile)
                {
                    embedInWorkflow = true;
                }
            }
            catch (Exception err)
            {
                BxLog.LogException(TracePrefix, "Unable to find tool versions file", err, Environment.UserName, TraceSwitch, true);
            }

            // Before version 7, or with no version, the result is always empty whatever the config
            // holds.
            if (isLightProfile)
            {
                return retVal;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the path of the assembly for a given tool.
        /// </summary>
        /// <param name="toolName">Name of the tool.</param>
        /// <returns>Assembly path</returns>
        private static string GetNauticusToolAssemblyPath(string toolName)
        {
            // This method has no exception handling, so a missing config or a failed load reaches
            // the caller. It returns null when the module lists no dll or ocx file.
            string retVal = null;

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            string path = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), VersionService.DataPath + "\\" + "MachineryToolVersions.config");
            xmlDoc.Load(path);
            System.Xml.XmlNodeList policyNodeList = xmlDoc.SelectNodes("NMCP/Module[@Name='" + toolName + "']");
            if (policyNodeList != null)
            {
                foreach (System.Xml.XmlElement policyNode in policyNodeList)
                {
                    string name = policyNode.GetAttribute("Name");
                    if (name == toolName)
                    {
                        System.Xml.XmlNodeList nodeList = policyNode.SelectNodes("File");
                        if (nodeList != null)
                        {
                            foreach (System.Xml.XmlElement node in nodeList)
                            {
                                string fileName = node.GetAttribute("Name");
                                // Only the first File of the module whose name ends in dll or ocx
                                // is used.
                                if (fileName.EndsWith("dll") || fileName.EndsWith("ocx"))
                                {
                                    string target = node.GetAttribute("Target");
                                    // The first character of Target is dropped because a leading
                                    // backslash would make Path.Combine discard the Program Files
                                    // folder. Target "\Tools\Shaft" with Name "Shaft.dll" gives
                                    // "<Program Files>\Tools\Shaft\Shaft.dll".
                                    target = target.Substring(1);
                                    retVal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), target);
                                    retVal = Path.Combine(retVal, fileName);
                                    break;
                                }
                            }

                            // Once a path is found the outer loop stops too, so later modules with
                            // the same name are ignored.
                            if (!string.IsNullOrEmpty(retVal))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the version of the Nauticus tool assembly.
        /// </summary>
        /// <param name="toolName">Name of the tool.</param>
        /// <returns>Assembly version information</returns>
        public static FileVersionInfo GetNauticusToolVersionFromAssembly(string toolName)
        {
            // If no assembly path is found, null reaches FileVersionInfo.GetVersionInfo, which
            // throws ArgumentNullException.
            return FileVersionInfo.GetVersionInfo(GetNauticusToolAssemblyPath(toolName));
        }

        /// <summary>
        /// Gets the tool assembly information.
        /// </summary>
        /// <param name="toolName">Name of the tool.</param>
        /// <param name="toolVer">The tool version.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="userControlName">Name of the user control.</param>
        public void GetToolAssemblyInformation(string toolName, string toolVer, out string assemblyName, out string userControlName)
        {
            bool temp;
            // The embed flag is not needed here and is discarded.
            string clrType = GetToolClrType(toolName, toolVer, out temp);
            // The CLR type is split at its first comma, so "Ns.ShaftControl,ShaftTool" gives
            // userControlName "Ns.ShaftControl" and assemblyName "ShaftTool". An empty CLR type,
            // as returned for versions before 7, makes IndexOf return -1 and Substring throw.
            userControlName = clrType.Substring(0, clrType.IndexOf(","));
            assemblyName = clrType.Substring(clrType.IndexOf(",") + 1);
        }

        /// <summary>
        /// Saves the specified calc to the file specified by path.
        /// </summary>
        /// <param name="calc">The calc tool to save</param>
        /// <param name="fileName">path containing file name</param>
        public void Save(CalculationTool calc, string fileName)
        {
            // Reads the stored file by the tool's OID and hands its content bytes to the byte
            // overload.
            File f = _fileHandlerFacade.GetFile(calc.OID);
            this.Save(f.content, fileName);
        }

        /// <summary>
        /// Saves the specified contect to the file specified by path.
        /// </summary>
        /// <param name="content">The content to save in tar.gz format</param>
        /// <param name="fileName">path containing file name</param>
        public void Save(byte[] content, string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            // A file with the ReadOnly flag set, alone or together with other flags, is reset.
            if (fi.Exists && (fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Setting Normal clears every attribute, not only ReadOnly, so hidden or archive
                // flags are lost as well before the overwrite.
                fi.Attributes = FileAttributes.Normal;
            }

            Utilities.WriteAllBytes(fileName, content);
        }

        /// <summary>
        /// Gets the versions.
        /// </summary>
        /// <param name="calc">The calc.</param>
        /// <returns>List of supported versions</returns>
        public List<CalculationTool> GetVersions(CalculationTool calc)
        {
            List<CalculationTool> toolFiles = new List<CalculationTool>();

            List<CalculationTool> orderedTools = new List<CalculationTool>();

            try
            {
                List<int> versionNumbers = new List<int>();
                FileSearch fileSearch = new FileSearch();
                fileSearch.types = new[] { "CalculationToolType" };
                // The match is on the file name part of OriginalPath with no version range, so
                // every revision of the tool is returned, not only version 1.
                fileSearch.nameOriginal = System.IO.Path.GetFileName(calc.OriginalPath);
                File[] files = _fileHandlerFacade.SearchFiles(fileSearch);

                foreach (File file in files)
                {
                    versionNumbers.Add(file.versionNumber);
                    toolFiles.Add(new CalculationTool(file, _fileHandlerFacade));
                }

                // Sorting ascending and then reversing when the last value exceeds the first gives
                // descending order. Versions 2, 3, 1 become 3, 2, 1, so the newest revision comes
                // first; when all versions are equal the reverse is skipped and the order is
                // unchanged.
                versionNumbers.Sort();
                // With no files found this reads index -1 and throws. The catch logs it, and an
                // empty list is returned.
                if (versionNumbers[versionNumbers.Count - 1] > versionNumbers[0])
                {
                    versionNumbers.Reverse();
                }

                // Tools are emitted in the order of versionNumbers. A version number shared by two
                // files appears twice in that list, so each of those two tools is added twice.
                foreach (int versionNumber in versionNumbers)
                {
                    foreach (CalculationTool tool in toolFiles)
                    {
                        if (tool.Version == versionNumber)
                        {
                            orderedTools.Add(tool);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                BxLog.LogException(TracePrefix, "Unable to find revisions", err, Environment.UserName, TraceSwitch, true);
            }

            return orderedTools;
        }

        /// <summary>
        /// Gets the Nauticus profile.
        /// </summary>
        /// <param name="tool">Name of the tool</param>
        /// <returns>Tool profile</returns>
        public static string NauticusProfile(string tool)
        {
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                string path = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), VersionService.DataPath + "\\" + "MachineryToolVersions.config");
                xmlDoc.Load(path);
                // translate lower-cases only ASCII A to Z in the Name attribute, which is compared
                // with tool.ToLower(), so the lookup ignores case for plain letters. An apostrophe
                // in the tool name breaks the XPath.
                string xpath = "NMCP/Module[translate(@Name, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')='" + tool.ToLower() + "']";
                System.Xml.XmlElement member = (System.Xml.XmlElement)xmlDoc.SelectSingleNode(xpath);
                if (member != null)
                {
                    // GetAttribute gives an empty string when the module has no Profile attribute.
                    return member.GetAttribute("Profile");
                }
            }
            catch
            {
            }

            // A module that is not found and any exception, including a load failure or a null
            // tool name, both end here with an empty string.
            return string.Empty;
        }
    }

    /// <summary>
    /// The list of tools.
    /// </summary>
    public class CalculationToolsFromLibrary : BindingList<CalculationTool>
    {
    }
}
