/*
 * Builds rule listing and rule coverage reports as HTML pages and semicolon-separated CSV files.
 * Each public Generate method first loads the shared properties (all rulebases, executed
 * rulebases, detailed per-vessel sets, revision manager, name and directories) and then calls the
 * private writers. The writers read those properties rather than parameters, so the properties
 * must be set before a writer runs. In all-rules mode every Rulebase is listed with revision names
 * from the RevisionManager; in coverage mode the non-ignored rules of serializable rulebases are
 * listed with YES/NO executed marks and per-rulebase and total percentages. Executed-rule reports
 * also filter rulebases by applicable revision and write a .meta file before the HTML and CSV, and
 * detailed reports add one column per vessel/frame set.
 */
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common.Model.Revisions;
using GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.ShipRules.Common.Model.RulebaseReport
{
    /// <summary>
    /// Helper Class for generating Rulebase - Reports
    /// </summary>
    public class RulebaseReportHelper
    {
        /// <summary>
        /// Chooses the coverage heading: true prints project, vessel, frame and revision, false
        /// prints project and revision only. Only the two single-report methods set it to true; the
        /// aggregated methods keep whatever an earlier call on this instance left, which is false
        /// on a new instance.
        /// </summary>
        private bool _includeHeader;

        /// <summary>
        /// Source for all-rules mode; the dictionary keys are not printed, each rulebase's own Name
        /// is. The coverage methods set it to null.
        /// </summary>
        public IDictionary<string, Rulebase> AllRulebases { get; set; }

        /// <summary>
        /// Source for coverage mode; GenerateHtml and GenerateCsv read its Rulebases without a null
        /// check when allrules is false.
        /// </summary>
        public SerializableRulebases ExecutedRulebases { get; set; }

        /// <summary>
        /// Per-vessel/frame sets compared column by column in the detailed HTML table and the
        /// detailed CSV; only the extended aggregated method assigns it.
        /// </summary>
        public IEnumerable<SerializableRulebases> DetailedRulebases { get; set; }

        /// <summary>
        /// Supplies revision names for the all-rules output and the revision filter for executed
        /// rules, so it must be set whenever those paths run.
        /// </summary>
        public RevisionManager RevisionManager { get; private set; }

        public string Name { get; private set; }

        public string RootDirectory { get; private set; }

        /// <summary>
        /// User-chosen output file; after a CSV all-rules report it holds the path rewritten to
        /// .csv, which GetReportFilePath then returns.
        /// </summary>
        public string UserDirectory { get; set; }

        /// <summary>
        /// Writes one all-rules report, as HTML when pathToSave ends in ".html" and as CSV
        /// otherwise. ExecutedRulebases is reset so only AllRulebases feeds the output.
        /// </summary>
        public void GenerateReportWithAllRules(string name, string rootDirectory, string pathToSave, IDictionary<string, Rulebase> rulebases, RevisionManager manager)
        {
            _includeHeader = true;
            AllRulebases = rulebases;
            ExecutedRulebases = null;
            Name = name;
            RootDirectory = rootDirectory;
            UserDirectory = pathToSave;
            RevisionManager = manager;

            // The comparison is case sensitive, so ".HTML" or ".htm" takes the CSV branch; a null
            // pathToSave gives a null extension and also lands there.
            var extension = Path.GetExtension(pathToSave);
            if (extension != null && extension.Equals(".html"))
            {
                var jobPath = string.IsNullOrEmpty(UserDirectory) ? CreateReportFilePath(RootDirectory, Name, ".html") : UserDirectory;
                GenerateHtmlReport(jobPath, true, false);
            }
            else
            {
                // Example: "out/list.txt" becomes "out/list.csv" and that value is stored back
                // into UserDirectory; with an empty path the file is
                // RootDirectory/Name_RulebaseList.csv.
                var csvPath = !string.IsNullOrEmpty(UserDirectory) ? UserDirectory = Path.ChangeExtension(UserDirectory, ".csv") : CreateReportFilePath(RootDirectory, Name, ".csv");
                GenerateCsvReport(csvPath, true);
            }
        }

        /// <summary>
        /// Writes one coverage report for a vessel and frame: first a .meta file, then HTML and CSV
        /// named RuleRef_name_frame in reportDirectory. UserDirectory is not changed here.
        /// </summary>
        public void GenerateReportWithExecutedRules(string name, string reportDirectory, string vesselId, string frame, SerializableRulebases rulebases, RevisionManager manager)
        {
            _includeHeader = true;

            AllRulebases = null;
            Name = name;
            RootDirectory = reportDirectory;
            RevisionManager = manager;

            string metaFile;
            // When this environment variable names an existing directory, the .meta file goes into
            // a vesselId subfolder of it; otherwise it goes straight into reportDirectory.
            string metaPath = Environment.GetEnvironmentVariable("HullRuleCoverageOutPath");
            if (!string.IsNullOrWhiteSpace(metaPath) && Directory.Exists(metaPath))
            {
                // Example: metaPath "M", vessel "V", name "P", frame "12" and revision "R" give
                // M/V/RuleRef_P_12_R.meta.
                metaFile = CreateMetaDataForReport(metaPath, vesselId, name, frame, manager.GetCurrentRevisionItem().RevisionDescription);
            }
            else
            {
                metaFile = CreateMetaDataForReport(reportDirectory, name, frame, manager.GetCurrentRevisionItem().RevisionDescription);
            }

            // Filtering needs RevisionManager, assigned above, for the current revision and for
            // the per-rule revision names.
            ExecutedRulebases = FilterRulebases(rulebases);
            // Replaces the vessel and frame copied from the input with the call arguments, before
            // they are serialized into the .meta file and printed in the heading.
            ExecutedRulebases.VesselName = vesselId;
            ExecutedRulebases.FrameNumber = frame;

            // The metadata is written from the filtered set, so it holds only the rulebases and
            // rules that reach the report.
            SerializeMetaData(metaFile, ExecutedRulebases);

            var htmlPath = CreateReportFilePath(reportDirectory, name, frame, ".html");
            GenerateHtmlReport(htmlPath, false, false);
            var csvPath = CreateReportFilePath(reportDirectory, name, frame, ".csv");
            GenerateCsvReport(csvPath, false);
        }

        /// <summary>
        /// Writes a coverage report for a set that is already prepared; the set is used as given,
        /// without FilterRulebases, and Name and RootDirectory stay unchanged.
        /// </summary>
        public void GenerateReportWithAggregatedRules(string filePath, SerializableRulebases rulebases, bool createCsv = false)
        {
            AllRulebases = null;
            ExecutedRulebases = rulebases;

            GenerateHtmlReport(filePath, false, false);

            if (createCsv)
            {
                var extension = Path.GetExtension(filePath);
                if (!string.IsNullOrEmpty(extension))
                {
                    // The CSV name is filePath with its extension text replaced by ".csv"; a path
                    // without an extension gets no CSV.
                    GenerateCsvReport(filePath.Replace(extension, ".csv"), false);
                }
            }
        }

        /// <summary>
        /// Works like the aggregated report, but the HTML adds one column per detailed set, and the
        /// CSV uses the detailed layout and is written only when detailed sets exist.
        /// </summary>
        public void GenerateExtendedReportWithAggregatedRules(string filePath, SerializableRulebases aggegatedRulebases, IEnumerable<SerializableRulebases> detailedRulebases, bool createCsv = false)
        {
            AllRulebases = null;
            ExecutedRulebases = aggegatedRulebases;
            DetailedRulebases = detailedRulebases;

            // Passing true makes HtmlBodyCoverage build per-vessel tables when DetailedRulebases
            // has entries; detailedRulebases must not be null here because Any is called on it.
            GenerateHtmlReport(filePath, false, true);

            if (createCsv)
            {
                if (DetailedRulebases.Any())
                {
                    var extension = Path.GetExtension(filePath);
                    if (!string.IsNullOrEmpty(extension))
                    {
                        GenerateDetailedCsvReport(filePath.Replace(extension, ".csv"));
                    }
                }
            }
        }

        /// <summary>
        /// Delegates writing the rulebases to the given file to
        /// RulebaseSerializationHelper.SerializeDirectly.
        /// </summary>
        private static void SerializeMetaData(string file, SerializableRulebases rulebases)
        {
            var manualMergeHelper = new RulebaseSerializationHelper();
            manualMergeHelper.SerializeDirectly(file, rulebases);
        }

        /// <summary>
        /// An existing file is removed and recreated; the StreamWriter with Encoding.UTF8 starts
        /// the file with a UTF-8 byte order mark. When GenerateHtml returns an empty string, an
        /// empty file is still written.
        /// </summary>
        private void GenerateHtmlReport(string file, bool allrules, bool detailed)
        {
            if (File.Exists(file))
                File.Delete(file);
            using (FileStream fs = new FileStream(file, FileMode.Create))
            using (StreamWriter w = new StreamWriter(fs, Encoding.UTF8))
            {
                w.Write(GenerateHtml(allrules, detailed));
            }
        }

        /// <summary>
        /// Same write pattern as the HTML writer, with the content taken from GenerateCsv.
        /// </summary>
        private void GenerateCsvReport(string file, bool allrules)
        {
            if (File.Exists(file))
                File.Delete(file);
            using (FileStream fs = new FileStream(file, FileMode.Create))
            using (StreamWriter w = new StreamWriter(fs, Encoding.UTF8))
            {
                w.Write(GenerateCsv(allrules));
            }
        }

        /// <summary>
        /// Rows come from the aggregated ExecutedRulebases and the extra columns from
        /// DetailedRulebases.
        /// </summary>
        private void GenerateDetailedCsvReport(string file)
        {
            if (File.Exists(file))
                File.Delete(file);
            using (FileStream fs = new FileStream(file, FileMode.Create))
            using (StreamWriter w = new StreamWriter(fs, Encoding.UTF8))
            {
                w.Write(CreateDetailedCsv(ExecutedRulebases.Rulebases));
            }
        }

        /// <summary>
        /// Returns the user-chosen path when one is set, otherwise the default all-rules HTML path
        /// built from RootDirectory and Name; it does not check that a file exists there.
        /// </summary>
        public string GetReportFilePath()
        {
            if (!string.IsNullOrEmpty(UserDirectory))
            {
                return UserDirectory;
            }
            return CreateReportFilePath(RootDirectory, Name, ".html");
        }

        /// <summary>
        /// Builds head plus body for the chosen mode; an empty collection yields an empty string
        /// instead of a page. AllRulebases must not be null in all-rules mode, and
        /// ExecutedRulebases must not be null in coverage mode.
        /// </summary>
        private string GenerateHtml(bool allrules, bool detailed)
        {
            var result = string.Empty;
            if (allrules)
            {
                if (AllRulebases.Count > 0)
                {
                    var sb = new StringBuilder();
                    sb.Append(HtmlHead());
                    sb.Append(HtmlBodyAll());
                    result = sb.ToString();
                }
            }
            else
            {
                if (ExecutedRulebases.Rulebases.Count > 0)
                {
                    var sb = new StringBuilder();
                    sb.Append(HtmlHead());
                    sb.Append(HtmlBodyCoverage(detailed));
                    result = sb.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the CSV overload by mode; AllRulebases.Values becomes a List&lt;Rulebase&gt;,
        /// which selects the Rulebase overload. Empty input yields an empty string with no header
        /// line.
        /// </summary>
        private string GenerateCsv(bool allrules)
        {
            if (allrules)
            {
                if (AllRulebases.Count > 0)
                {
                    return CreateCsvFromCollection(AllRulebases.Values.ToList());
                }
            }
            else
            {
                if (ExecutedRulebases.Rulebases.Count > 0)
                {
                    return CreateCsvFromCollection(ExecutedRulebases.Rulebases);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Coverage CSV with one line per non-ignored rule, fields separated by "; " and YES or NO
        /// for Executed. Example: executed rule "r1" in rulebase "A" gives "A; src; r1; Rev; YES".
        /// </summary>
        private static string CreateCsvFromCollection(IEnumerable<SerializableRulebase> rulebases)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Rulebase Name; Source; Rule Name; Revision Name; Executed");

            foreach (var rulebase in rulebases)
            {
                foreach (var rule in rulebase.Rules)
                {
                    if (!rule.IsIngored())
                    {
                        StringBuilder sbRule = new StringBuilder();
                        sbRule.Append(rulebase.RulebaseName);
                        sbRule.Append("; ");
                        sbRule.Append(rule.Source);
                        sbRule.Append("; ");
                        sbRule.Append(rule.Name);
                        sbRule.Append("; ");
                        sbRule.Append(rule.GlobalRevisionName);
                        sbRule.Append("; ");
                        sbRule.Append(rule.Executed ? "YES" : "NO");
                        sb.AppendLine(sbRule.ToString());
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// All-rules CSV with one line for every rule of each Rulebase and no ignore filter. It
        /// includes the consequent text and a revision name looked up from RevisionManager by
        /// rulebase name and revision id, and it has no executed column.
        /// </summary>
        private string CreateCsvFromCollection(IEnumerable<Rulebase> rulebases)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Rulebase Name; Source; Rule Name; Consequent; Revision Name");

            foreach (var rulebase in rulebases)
            {
                foreach (var rule in rulebase.Rules)
                {
                    StringBuilder sbRule = new StringBuilder();
                    sbRule.Append(rulebase.Name);
                    sbRule.Append("; ");
                    sbRule.Append(rule.Source);
                    sbRule.Append("; ");
                    sbRule.Append(rule.Name);
                    sbRule.Append("; ");
                    sbRule.Append(rule.ConsequentDisplayString);
                    sbRule.Append("; ");
                    sbRule.Append(RevisionManager.GetGlobalRevisionName(rulebase.Name, rule.RevisionId));
                    sb.AppendLine(sbRule.ToString());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Detailed CSV: the aggregated columns followed by one column per detailed set, headed
        /// "VesselName FrameNumber". Example: the sets V1 12 and V2 14 give a header ending
        /// "Executed; V1 12; V2 14; ".
        /// </summary>
        private string CreateDetailedCsv(IEnumerable<SerializableRulebase> rulebases)
        {
            var sb = new StringBuilder();

            string firstLine = DetailedRulebases.Aggregate("Rulebase Name; Source; Rule Name; Revision Name; Executed; ",
                (current, rulebses) => current + rulebses.VesselName + " " + rulebses.FrameNumber + "; ");

            sb.AppendLine(firstLine);

            foreach (var rulebase in rulebases)
            {
                // Holds one entry per detailed set, in the same order as the header columns;
                // FirstOrDefault leaves null where a set has no rulebase of this name, which keeps
                // the column count.
                var detailedrulebases = new List<SerializableRulebase>();
                foreach (var detailedRulebase in DetailedRulebases)
                {
                    detailedrulebases.Add(detailedRulebase.Rulebases.FirstOrDefault(rulebse => rulebse.RulebaseName.Equals(rulebase.RulebaseName)));
                }

                foreach (var rule in rulebase.Rules)
                {
                    if (!rule.IsIngored())
                    {
                        StringBuilder sbRule = new StringBuilder();
                        sbRule.Append(rulebase.RulebaseName);
                        sbRule.Append("; ");
                        sbRule.Append(rule.Source);
                        sbRule.Append("; ");
                        sbRule.Append(rule.Name);
                        sbRule.Append("; ");
                        sbRule.Append(rule.GlobalRevisionName);
                        sbRule.Append("; ");
                        sbRule.Append(rule.Executed ? "YES" : "NO");
                        sbRule.Append("; ");

                        // A rule missing for one vessel leaves an empty field, so later columns
                        // stay under their own headers.
                        foreach (var detailedRulebase in detailedrulebases)
                        {
                            // Rules are matched by Name within the rulebase; when names repeat,
                            // the first match is used.
                            var found = detailedRulebase == null ? null : detailedRulebase.Rules.FirstOrDefault(r => r.Name.Equals(rule.Name));
                            if (found != null)
                            {
                                sbRule.Append(found.Executed ? "YES" : "NO");
                            }
                            // The separator is appended whether or not a value was found, so each
                            // row ends with "; " like the header.
                            sbRule.Append("; ");
                        }

                        sb.AppendLine(sbRule.ToString());
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Example: basePath "R", projectName "P" and ".html" give R/P_RulebaseList.html.
        /// </summary>
        private static string CreateReportFilePath(string basePath, string projectName, string extension)
        {
            return Path.Combine(basePath, projectName + "_RulebaseList" + extension);
        }

        /// <summary>
        /// Example: reportPath "R", projectName "P", frame "12" and ".csv" give R/RuleRef_P_12.csv.
        /// </summary>
        private static string CreateReportFilePath(string reportPath, string projectName, string frameNumber, string extension)
        {
            return Path.Combine(reportPath, "RuleRef_" + projectName + "_" + frameNumber + extension);
        }

        /// <summary>
        /// The metadata name extends the report name with the revision, so each revision gets its
        /// own .meta file for the same frame.
        /// </summary>
        private static string CreateMetaDataForReport(string metaPath, string metaName, string frameNumber, string revision)
        {
            return Path.Combine(metaPath, "RuleRef_" + metaName + "_" + frameNumber + "_" + revision + ".meta");
        }

        /// <summary>
        /// Same file name as the other overload, placed in a vesselId subfolder.
        /// </summary>
        private static string CreateMetaDataForReport(string metaPath, string vesselId, string metaName, string frameNumber, string revision)
        {
            return Path.Combine(metaPath, vesselId, "RuleRef_" + metaName + "_" + frameNumber + "_" + revision + ".meta");
        }

        #region All Rules

        /// <summary>
        /// Shared page head for both modes. The script collapses every nested ul under the element
        /// with id RuleList1 and toggles a branch's first nested ul on click, so both bodies must
        /// use that id and call addEvents on load. The CSS colours rows with class alt and marks
        /// the good and bad spans and the yes and no cells green and red.
        /// </summary>
        private static string HtmlHead()
        {
            return @"<?xml version=""1.0"" encoding=""UTF-8""?> 
            <!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">
            <!-- saved from url=(0014)about:internet -->
            <html xmlns=""http://www.w3.org/1999/xhtml"" xml:lang=""en"" lang=""en"">
            <head>
            <meta http-equiv=""content-type"" content=""text/html; charset=UTF-8"" />
            <title>Rulebase list</title>

            <style type=""text/css"">
            h3 { font-family:""Trebuchet MS"", Arial, Helvetica, sans-serif; font-size:1.1em; margin-left:20px;}
            ul.RuleList {list-style:none; display: block; font-family:""Trebuchet MS"", Arial, Helvetica, sans-serif; }
            ul.RuleList ul {margin:0px; padding:0px;}
            ul.RuleList li {margin-bottom:8px; font-family:""Trebuchet MS"", Arial, Helvetica, sans-serif; sans-serif;border-bottom:dashed 1px #aaa;}
            ul.RuleList li em { float:right;}
			li span.good{
				margin-right: 8px;
				font-size:20px;
				font-weight: bold;
				color: green;
			}
			li span.bad{    
				margin-right: 8px;
				font-size:20px;
				font-weight: bold;
				color: red;
			}
            .HandCursorStyle { cursor: pointer; cursor: hand; }  /* For IE */
            #rules
            {
            font-family:""Trebuchet MS"", Arial, Helvetica, sans-serif;
            width:100%;
            border-collapse:collapse;
            }
            #rules td, #rules th 
            {
            font-size:0.8em;
            border:1px solid gray;
            padding:3px 7px 2px 7px;
            }
			#rules td.no
			{
				color:red;
				font-weight:bold;
			}
			#rules td.yes
			{
				color:green;
				font-weight:bold;
			}
            #rules th 
            {
            font-size:1em;
            text-align:left;
            padding-top:5px;
            padding-bottom:4px;
            background-color:gray;
            color:#ffffff;
            }
            #rules tr.alt td 
            {
            background-color:Gainsboro;
            }
            </style>

            <script type=""text/JavaScript"">
            // Add this to the onload event of the BODY element
            function addEvents() {
                activateTree(document.getElementById(""RuleList1""));
            }

            // This function traverses the list and add links 
            // to nested list items
            function activateTree(oList) {
                // Collapse the tree
                for (var i=0; i < oList.getElementsByTagName(""ul"").length; i++) {
                oList.getElementsByTagName(""ul"")[i].style.display=""none"";            
                }                                                                  
                // Add the click-event handler to the list items
                if (oList.addEventListener) {
                oList.addEventListener(""click"", toggleBranch, false);
                } else if (oList.attachEvent) { // For IE
                oList.attachEvent(""onclick"", toggleBranch);
                }
                // Make the nested items look like links
                addLinksToBranches(oList);
            }

            // This is the click-event handler
            function toggleBranch(event) {
                var oBranch, cSubBranches;
                if (event.target) {
                oBranch = event.target;
                } else if (event.srcElement) { // For IE
                oBranch = event.srcElement;
                }
                cSubBranches = oBranch.getElementsByTagName(""ul"");
                if (cSubBranches.length > 0) {
                if (cSubBranches[0].style.display == ""block"") {
                    cSubBranches[0].style.display = ""none"";
                } else {
                    cSubBranches[0].style.display = ""block"";
                }
                }
            }

            // This function makes nested list items look like links
            function addLinksToBranches(oList) {
                var cBranches = oList.getElementsByTagName(""li"");
                var i, n, cSubBranches;
                if (cBranches.length > 0) {
                for (i=0, n = cBranches.length; i < n; i++) {
                    cSubBranches = cBranches[i].getElementsByTagName(""ul"");
                    if (cSubBranches.length > 0) {
                    addLinksToBranches(cSubBranches[0]);
                    cBranches[i].className = ""HandCursorStyle"";
                    cSubBranches[0].style.cursor = ""auto"";
                    }
                }
                }
            }
            </script>
            </head>";
        }

        /// <summary>
        /// Each rulebase becomes a collapsible list item holding a table of Source, Name,
        /// Consequent and Revision. Rows alternate: rows with an even count are plain, rows with an
        /// odd count get class alt.
        /// </summary>
        private string HtmlBodyAll()
        {
            var sb = new StringBuilder();
            sb.AppendLine(@"<body onload=""addEvents();"">");
            sb.AppendLine("<h3>Rulebases for: " + Name + "</h3>");
            sb.AppendLine(@"<ul id=""RuleList1"" class=""RuleList"">");

            foreach (var key in AllRulebases)
            {
                sb.AppendLine("<li>" + key.Value.Name);
                sb.AppendLine("<ul>");
                sb.AppendLine(@"<table id=""rules"">");

                sb.AppendLine(@"<tr><th>Source</th><th>Name</th><th>Consequent</th><th>Revision</th></tr>");
                var alt = 0;
                foreach (var rule in key.Value.Rules)
                {
                    sb.AppendLine(alt % 2 == 0 ? @"<tr>" : @"<tr class=""alt"">");
                    // Revision names are looked up per rule here, whereas coverage rows print the
                    // GlobalRevisionName stored by FilterRulebases.
                    var revisionName = RevisionManager.GetGlobalRevisionName(key.Value.Name, rule.RevisionId);
                    sb.AppendLine(@"<td>" + rule.Source + @"</td><td>" + rule.Name + @"</td><td>" + rule.ConsequentDisplayString + @"</td><td>" + revisionName + @"</td>");
                    sb.AppendLine("</tr>");
                    alt++;
                }
                sb.AppendLine(@"</table>");
                sb.AppendLine("</ul>");
                sb.AppendLine("</li>");
            }

            sb.AppendLine("</ul>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        #endregion

        #region Executed Rules

        /// <summary>
        /// Each rulebase item shows executed rules over non-ignored rules with a percentage, a
        /// green marker when all of them count and red otherwise, and a nested table; the totals
        /// line sums the counts over all rulebases.
        /// </summary>
        private string HtmlBodyCoverage(bool detailed)
        {
            var totalAmountRules = 0;
            var totalExecutedRules = 0;

            var sb = new StringBuilder();
            sb.AppendLine(@"<body onload=""addEvents();"">");
            if (_includeHeader)
            {
                sb.AppendLine("<h3>Rules Coverage Report for: " + ExecutedRulebases.ProjectName + ", Vessel: " + ExecutedRulebases.VesselName + ", frame: " + ExecutedRulebases.FrameNumber + " in revision: " + ExecutedRulebases.GlobalRevisionName + "</h3>");
            }
            else
            {
                sb.AppendLine("<h3>Rules Coverage Report for: " + ExecutedRulebases.ProjectName + " in revision: " + ExecutedRulebases.GlobalRevisionName + "</h3>");
            }
            sb.AppendLine(@"<ul id=""RuleList1"" class=""RuleList"">");

            foreach (var key in ExecutedRulebases.Rulebases)
            {
                // Ignored rules are left out of the denominator, while CountExecuted is taken from
                // the rulebase as it is.
                var nrOfRulesInRule = key.Rules.Count(current => !current.IsIngored());

                totalAmountRules += nrOfRulesInRule;
                totalExecutedRules += key.CountExecuted;

                var sbRuleReportLine = new StringBuilder();
                sbRuleReportLine.Append(key.RulebaseName);
                sbRuleReportLine.Append(" <em>");
                sbRuleReportLine.Append(key.CountExecuted);
                sbRuleReportLine.Append(" of ");
                sbRuleReportLine.Append(nrOfRulesInRule);
                sbRuleReportLine.Append(" executed ( ");
                // Rounded to two decimals, with midpoints away from zero. Example: 2 of 3 gives
                // 66.666..., shown as 66.67, and 3 of 4 gives 75.
                sbRuleReportLine.Append(Math.Round((key.CountExecuted / (double)nrOfRulesInRule * 100), 2, MidpointRounding.AwayFromZero));
                sbRuleReportLine.Append(" % )</em>");

                // The marker is green only when the executed count equals the non-ignored count
                // exactly.
                if (key.CountExecuted == nrOfRulesInRule)
                {
                    sb.AppendLine(@"<li><span class=""good"">■</span>" + sbRuleReportLine);
                }
                else
                {
                    sb.AppendLine(@"<li><span class=""bad"">■</span>" + sbRuleReportLine);
                }

                sb.AppendLine("<ul>");

                if (detailed && DetailedRulebases.Any())
                {
                    //specific for aggregated and detailed report
                    CreateTableDetailed(sb, key);
                }
                else
                {
                    CreateTable(sb, key);
                }

                sb.AppendLine("</ul>");
                sb.AppendLine("</li>");
            }

            // This is the ratio of the summed counts, not the mean of the per-rulebase
            // percentages. Example: 3 of 4 and 1 of 6 give 4 of 10, which is 40 %, whereas the
            // mean of 75 and 16.67 would be 45.83.
            sb.AppendLine("<li><em> Average Rule Coverage: " + totalExecutedRules.ToString() + " of " + totalAmountRules.ToString() + " executed ( " +
                Math.Round((totalExecutedRules / (double)totalAmountRules * 100), 2, MidpointRounding.AwayFromZero).ToString() + " % )</em></li>");

            sb.AppendLine("</ul>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        /// <summary>
        /// Table of non-ignored rules; the alt counter rises only for rows that are written, so the
        /// striping stays regular when rules are skipped.
        /// </summary>
        private void CreateTable(StringBuilder sb, SerializableRulebase rulebase)
        {
            sb.AppendLine(@"<table id=""rules"">");
            sb.AppendLine(@"<tr><th>Source</th><th>Name</th><th>Revision</th><th>Rule Executed</th></tr>");
            var alt = 0;
            foreach (var rule in rulebase.Rules)
            {
                if (!rule.IsIngored())
                {
                    sb.AppendLine(alt % 2 == 0 ? @"<tr>" : @"<tr class=""alt"">");
                    sb.AppendLine(@"<td>" + rule.Source + @"</td><td>" + rule.Name + @"</td><td>" + rule.GlobalRevisionName + @"</td>" + (rule.Executed ? @"<td class=""yes"">YES" : @"<td class=""no"">NO") + "</td>");
                    sb.AppendLine("</tr>");
                    alt++;
                }
            }
            sb.AppendLine(@"</table>");
        }

        /// <summary>
        /// Same rows as CreateTable plus one cell per detailed set, with the headers built in the
        /// order of DetailedRulebases.
        /// </summary>
        private void CreateTableDetailed(StringBuilder sb, SerializableRulebase rulebase)
        {
            sb.AppendLine(@"<table id=""rules"">");

            var firstLine = @"<tr>";
            firstLine += DetailedRulebases.Aggregate(@"<th>Source</th><th>Name</th><th>Revision</th><th>Rule Executed</th>",
                (current, rulebases) => current + ("<th>" + rulebases.VesselName + " " + rulebases.FrameNumber + "</th>"));
            sb.AppendLine(firstLine + "</tr>");

            //the same rulebase taken from each of the detailed rulebases (vessels)
            var detailedRulebases = new List<SerializableRulebase>();
            foreach (var rulebases in DetailedRulebases)
            {
                // Matched by RulebaseName; a set without this rulebase contributes null, which
                // later yields empty cells.
                detailedRulebases.Add(rulebases.Rulebases.FirstOrDefault(rulebse => rulebse.RulebaseName.Equals(rulebase.RulebaseName)));
            }

            var alt = 0;
            foreach (var rule in rulebase.Rules)
            {
                if (!rule.IsIngored())
                {
                    sb.AppendLine(alt % 2 == 0 ? @"<tr>" : @"<tr class=""alt"">");
                    var textlines = @"<td>" + rule.Source + @"</td><td>" + rule.Name + @"</td><td>" + rule.GlobalRevisionName + @"</td>" +
                                     (rule.Executed ? @"<td class=""yes"">YES" : @"<td class=""no"">NO") + "</td>";

                    // A vessel whose rulebase lacks this rule gets an empty cell, so the cells
                    // after it stay under their own header columns.
                    foreach (var detailedRulebase in detailedRulebases)
                    {
                        // Rules are matched by Name, and the first match wins.
                        var found = detailedRulebase == null ? null : detailedRulebase.Rules.FirstOrDefault(r => r.Name.Equals(rule.Name));
                        if (found != null)
                        {
                            textlines += (found.Executed ? @"<td class=""yes"">YES" : @"<td class=""no"">NO");
                        }
                        else
                        {
                            textlines += "<td></td>";
                        }
                    }

                    sb.AppendLine(textlines);
                    sb.AppendLine("</tr>");
                    alt++;
                }
            }

            sb.AppendLine(@"</table>");
        }

        #endregion

        /// <summary>
        /// Builds a new set that holds only reportable rulebases and is stamped with the current
        /// revision description. Rulebases for which IgnoreInReport with the ignore mark is true
        /// are dropped; for the rest, only the rules returned by FilterApplicableRevisions are
        /// kept.
        /// </summary>
        private SerializableRulebases FilterRulebases(SerializableRulebases rulebases)
        {
            var filteredRulebases = new SerializableRulebases
            {
                Rulebases = new List<SerializableRulebase>(),
                ProjectName = rulebases.ProjectName,
                VesselName = rulebases.VesselName,
                FrameNumber = rulebases.FrameNumber,
                GlobalRevisionName = RevisionManager.GetCurrentRevisionItem().RevisionDescription
            };

            foreach (var rulebase in rulebases.Rulebases)
            {
                if (!rulebase.IgnoreInReport(SerializableRule.IgnoreMark))
                {
                    var applicable = RevisionManager.FilterApplicableRevisions(rulebase);
                    foreach (var rule in applicable)
                    {
                        // Each kept rule gets its global revision name here, which the CSV and
                        // HTML rows print later.
                        rule.GlobalRevisionName = RevisionManager.GetGlobalRevisionName(rulebase.RulebaseName, rule.RuleRevisionId);
                    }

                    // A new rulebase object carries only the name and the filtered rules into the
                    // result.
                    filteredRulebases.Rulebases.Add(new SerializableRulebase
                    {
                        RulebaseName = rulebase.RulebaseName,
                        Rules = applicable
                    });
                }
            }
            return filteredRulebases;
        }
    }
}
