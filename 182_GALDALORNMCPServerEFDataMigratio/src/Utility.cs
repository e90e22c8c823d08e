/*
 * Builds per-project statistics from two sources, the BRUM adapter and the Entity Framework store,
 * and compares the two saved results. Each statistics property calls GetStatistics, which walks
 * every project's scope, recurses through nested functions with TryGet and sorts calculations by
 * tool type with TryGetCalculationsCountByType. It then overwrites the configured XML file and
 * returns a dictionary of totals. Differenciate reads those files back, regenerating a missing one
 * first, pairs the projects, and saves a report of projects found only in BRUM, only in EF, or
 * with differing counts. PrepareXMLFile creates or empties a file before these writes.
 */
using System.IO;
using System.Xml.Linq;
using GALDALOR.NMCP.Server.DataMigration;
using GALDALOR.NMCP.WorkflowManager.BRUM.Adapter;
using GALDALOR.NMCP.WorkflowManager.EntityFramework;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Linq;
using System.Collections.Generic;
using System;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    public static class Utility
    {
        #region constants
        private static string[] _projectAttributes = new string[] { _FUNCTIONS, _CALCULATIONS, _NAUTICUS_CALCULATIONS, _LIBRARY_CALCULATIONS, _ATTACHMENT_CALCULATIONS, _DRAWINGS, _ATTACHMENTS, _COMPONENTS };
        private const string _FUNCTIONS = "functions";
        private const string _CALCULATIONS = "calculations";
        private const string _NAUTICUS_CALCULATIONS = "nauticuscalculations";
        private const string _LIBRARY_CALCULATIONS = "librarycalculations";
        private const string _ATTACHMENT_CALCULATIONS = "attachmentcalculations";
        private const string _DRAWINGS = "drawings";
        private const string _ATTACHMENTS = "attachments";
        private const string _COMPONENTS = "components";

        #endregion

        #region Properties
        /// <summary>
        /// Reading any of these properties is not a cheap getter. It queries every project from its
        /// source, prints one console line per project and rewrites the statistics XML file on each
        /// access.
        /// </summary>
        public static Dictionary<string, string> BRUMStatistics
        {
            get { return GetStatistics(UtilityAdapter.FindAllProjectsProxy(), new AppSettings().BRUMStatisticsFile); }
        }
        public static Dictionary<string, string> BRUMFullStatistics
        {
            get { return GetStatistics(UtilityAdapter.FindAllProjectsProxy(), new AppSettings().BRUMStatisticsFile); }
        }
        public static Dictionary<string, string> EFStatistics
        {
            get { return GetStatistics(ProjectsEntity.GetAllProjects(), new AppSettings().EFStatisticsFile); }
        }
        public static Dictionary<string, string> EFFullStatistics
        {
            get { return GetStatistics(ProjectsEntity.GetAllProjects(), new AppSettings().EFStatisticsFile, full: true); }
        }
        #endregion


        #region Public
        /// <summary>
        /// Loads every EF project and tests for an exact, case-sensitive name match with string
        /// equality.
        /// </summary>
        public static bool HasDuplicatedName(string projectName)
        {
            var projects = ProjectsEntity.GetAllProjects();
            return projects.Any(p => p.ProjectName == projectName);
        }
        /// <summary>
        /// Writes its report to the configured diff result file. The dictionary it returns is
        /// created empty and nothing in this method fills it.
        /// </summary>
        public static Dictionary<string, string> Differenciate()
        {
            string brumXml = new AppSettings().BRUMStatisticsFile;
            string resultFile = new AppSettings().DiffResultFile;
            string efXml = new AppSettings().EFStatisticsFile;

            Dictionary<string, string> result = new Dictionary<string, string>();

            //Prepare Xml
            if (!File.Exists(path: brumXml))
            {
                PrepareXMLFile(brumXml);
                // The value is discarded; the property is read only so that GetStatistics writes
                // the BRUM statistics file that is loaded further down.
                var dummy = BRUMFullStatistics;
            }
            if (!File.Exists(path: efXml))
            {
                PrepareXMLFile(efXml);
                var dummy = EFFullStatistics;
            }
            // Creates or empties the report file. diffs.Save overwrites it later in any case.
            PrepareXMLFile(resultFile);

            // The report has a root "projects" element holding three child "projects" groups, told
            // apart by their "specific" attribute: BRUM-only, EF-only and differing projects.
            var diffs = new XDocument();
            diffs.Add(new XElement("projects"));
            var specificBRUM = new XElement("projects"); specificBRUM.Add(new XAttribute("specific", "exists in BRUM only"));
            var specificEF = new XElement("projects"); specificEF.Add(new XAttribute("specific", "exists in Entity Framework only"));
            var specificDifferences = new XElement("projects"); specificDifferences.Add(new XAttribute("specific", "difference occurs"));

            diffs.Root.Add(specificBRUM);
            diffs.Root.Add(specificEF);
            diffs.Root.Add(specificDifferences);

            var brumDocument = XDocument.Load(brumXml);
            var efDocument = XDocument.Load(efXml);

            //load Projects
            var brumProjects = ComparableProject.LoadProjects(brumDocument);
            var efProjects = ComparableProject.LoadProjects(efDocument);

            // Records EF projects that are already paired, so each EF project is matched with at
            // most one BRUM project. A later BRUM project that matches an already consumed EF
            // project is neither diffed nor listed as BRUM-only.
            List<ComparableProject> efConsumed = new List<ComparableProject>();
            foreach (var brumproject in brumProjects)
            {
                // Takes the first EF project for which IsTheSameProject returns true; any further
                // matches are ignored.
                var efproject = efProjects.FirstOrDefault(x => x.IsTheSameProject(brumproject));
                if (efproject == null)
                {
                    // can not found same project in EF database
                    specificBRUM.Add(brumproject.ToSimpleXElement());
                }
                else
                {
                    if (!efConsumedContains(ref efConsumed, efproject))
                    {
                        // newly asserted ef project
                        efConsumedAdd(ref efConsumed, efproject);
                        var dif = FindDifference(brumproject, efproject);
                        if (dif != null) specificDifferences.Add(dif);
                    }                    
                }
            }
            // Every EF project that no BRUM project claimed is listed as existing in EF only.
            foreach (var item in efProjects)
            {
                if (!efConsumedContains(ref efConsumed, item))
                {
                    specificEF.Add(item.ToSimpleXElement());
                }
            }
            
            diffs.Save(resultFile);
            return result;
        }

        
        #region efConsumedProject_functions
        /// <summary>
        /// Ignores null, so a null entry is never recorded as consumed.
        /// </summary>
        private static void efConsumedAdd(ref List<ComparableProject> efConsumed, ComparableProject x)
        {
            if (x == null) return;
            efConsumed.Add(x);
        }
        /// <summary>
        /// Uses the == operator, which is reference identity unless ComparableProject overloads it.
        /// A null argument returns false.
        /// </summary>
        private static bool efConsumedContains(ref List<ComparableProject> efConsumed, ComparableProject x)
        {
            if (x == null) return false;
            foreach (var item in efConsumed)
            {
                if (item == x) return true;
            }
            return false;
        }
        #endregion efConsumedProject_functions

        /// <summary>
        /// Returns null only when the two projects compare equal with ==. Otherwise it returns an
        /// element even if every count matches, and such an element carries no _BRUM/_EF
        /// attributes.
        /// </summary>
        private static XElement FindDifference(ComparableProject brumproject, ComparableProject efproject)
        {
            XElement result = null;

            if (brumproject == efproject) return result;
            result = brumproject.ToSimpleXElement();
            // BRUM functions and components are summed and compared with the EF function count.
            // For example, 10 functions plus 3 components in BRUM against 13 EF functions adds
            // nothing, while 12 EF functions adds functions_BRUM="13" and functions_EF="12".
            if (brumproject.Functions + brumproject.Components != efproject.Functions) { result.Add(new XAttribute("functions_BRUM", brumproject.Functions + brumproject.Components)); result.Add(new XAttribute("functions_EF", efproject.Functions)); }
            if (brumproject.Calculations != efproject.Calculations) { result.Add(new XAttribute("calculations_BRUM", brumproject.Calculations)); result.Add(new XAttribute("calcualtions_EF", efproject.Calculations)); }
            if (brumproject.Drawings != efproject.Drawings) { result.Add(new XAttribute("drawings_BRUM", brumproject.Drawings)); result.Add(new XAttribute("drawings_EF", efproject.Drawings)); }
            if (brumproject.Attachments != efproject.Attachments) { result.Add(new XAttribute("attachments_BRUM", brumproject.Attachments)); result.Add(new XAttribute("attachments_EF", efproject.Attachments)); }
            if (brumproject.NauticusCalculations != efproject.NauticusCalculations) { result.Add(new XAttribute("nauticuscalculations_BRUM", brumproject.NauticusCalculations)); result.Add(new XAttribute("nauticuscalcualtions_EF", efproject.NauticusCalculations)); }
            if (brumproject.LibraryCalculations != efproject.LibraryCalculations) { result.Add(new XAttribute("librarycalculations_BRUM", brumproject.LibraryCalculations)); result.Add(new XAttribute("librarycalcualtions_EF", efproject.LibraryCalculations)); }
            if (brumproject.AttachmentCalculations != efproject.AttachmentCalculations) { result.Add(new XAttribute("attachmentcalculations_BRUM", brumproject.AttachmentCalculations)); result.Add(new XAttribute("attachmentcalcualtions_EF", efproject.AttachmentCalculations)); }

            return result;
        }
        /// <summary>
        /// Each project becomes a "project" element holding drawings, calculations, attachments and
        /// functions children, in that order, followed by count attributes. The per-project counts
        /// are added to running totals, which become root attributes and the returned dictionary.
        /// </summary>
        private static Dictionary<string, string> GetStatistics(ILightProjectsProxy projects, string filename, bool full = false)
        {
            Console.WriteLine("Project Number | => | Functions | Calculations | ( (Nauticus) | (Library) | (Attachment) )  | Drawings | Attachments | Components <= (Project Name)\r\n");
            int projectNo = 0; int totalFunctions = 0; int totalNauticCalculations = 0; int totalLibraryCalculations = 0; int totalAttachmentCalculations = 0; int totalDrawings = 0; int totalAttachments = 0; int totalComponents = 0; int totalCalculations = 0;

            // A failure here is only logged, and the method goes on to build and save the document
            // anyway.
            try { PrepareXMLFile(filename); } catch (Exception ex) { Console.WriteLine("Cannot prepare xml file. please check the file " + filename); }
            var document = new XDocument();
            document.Add(new XElement("projects"));
            foreach (var item in projects)
            {
                var xProject = new XElement("project");
                xProject.Add(new XAttribute("name", item.ProjectName));
                xProject.Add(new XAttribute("responsible", item.Responsible ?? string.Empty));
                xProject.Add(new XAttribute("createddate", item.CreatedDate ?? string.Empty));
                // projectNo is incremented before the try block. The XML index is therefore
                // 0-based while the console prints the incremented value: the first project is
                // index 0 but is shown as "[1]". A project that throws still counts in "Total
                // Projects".
                xProject.Add(new XAttribute("index", projectNo)); projectNo++;
                var scope = item.RealLightProject.Scope;
                try
                {
                    int functionCount = 0; int nauticuscalculationCount = 0; int librarycalculationCount = 0; int attachmentcalculationCount = 0; int drawingsCount = 0; int attachmentCount = 0; int componentsCount = 0; int calculationsCount = 0;
                    // Starts from the top-level function and drawing counts. The TryGet results
                    // added below contribute only nested items, so nothing is counted twice. For
                    // example, 2 top-level functions, one of which has 3 subfunctions with no
                    // children, give a functionCount of 2 + 3 = 5.
                    functionCount += scope.Functions.Count; drawingsCount += scope.Drawings.Count;
                    var xDrawings = new XElement(_DRAWINGS); xProject.Add(xDrawings);
                    foreach (var drawing in scope.Drawings)
                    {
                        var xDrawing = new XElement("drawing");
                        xDrawing.Add(new XAttribute("name", drawing.DisplayName));
                        xDrawings.Add(xDrawing);
                    }

                    calculationsCount += scope.Calculations.Count;
                    // TryGetCalculationsCountByType always returns true, so the calculations
                    // element is always attached.
                    if (TryGetCalculationsCountByType(scope.Calculations, out int nc, out int lc, out int ac, out int o, out XElement xcalculations))
                    {
                        nauticuscalculationCount += nc; librarycalculationCount += lc; attachmentcalculationCount += ac;
                        xProject.Add(xcalculations);
                    };

                    attachmentCount += scope.Attachments.Count;
                    var xAttachments = new XElement(_ATTACHMENTS); xProject.Add(xAttachments);
                    foreach (var attachment in scope.Attachments)
                    {
                        var xAttachment = new XElement("attachment");
                        xAttachment.Add(new XAttribute("name", attachment.DisplayName));
                        xAttachments.Add(xAttachment);
                    }

                    var xFunctions = new XElement(_FUNCTIONS); xProject.Add(xFunctions);
                    foreach (var function in scope.Functions)
                    {
                        var xFunction = new XElement("function");
                        xFunction.Add(new XAttribute("name", (string.IsNullOrEmpty(function.ShortName) ? "" : function.ShortName + " ") + function.DisplayName));
                        // When TryGet fails, its counts are zero but any child elements it had
                        // already added stay on xFunction, and xFunction is still appended.
                        if (TryGet(function, xFunction, out int fu, out int ca, out int fnc, out int flc, out int fac, out int dr, out int at, out int co))
                        {
                            functionCount += fu; componentsCount += co; calculationsCount += ca; nauticuscalculationCount += fnc; librarycalculationCount += flc; attachmentcalculationCount += fac; drawingsCount += dr; attachmentCount += at;
                        }
                        xFunctions.Add(xFunction);
                    }
                    // Totals are updated only after the whole project has been processed. If an
                    // exception is raised earlier, this project adds nothing to the totals and its
                    // element is never added to the document.
                    totalCalculations += calculationsCount; totalDrawings += drawingsCount; totalAttachments += attachmentCount;
                    totalFunctions += functionCount; totalComponents += componentsCount; totalNauticCalculations += nauticuscalculationCount; totalLibraryCalculations += librarycalculationCount; totalAttachmentCalculations += attachmentcalculationCount;
                    xProject.Add(new XAttribute(_FUNCTIONS, functionCount));
                    xProject.Add(new XAttribute(_CALCULATIONS, calculationsCount));
                    xProject.Add(new XAttribute(_NAUTICUS_CALCULATIONS, nauticuscalculationCount));
                    xProject.Add(new XAttribute(_LIBRARY_CALCULATIONS, librarycalculationCount));
                    xProject.Add(new XAttribute(_ATTACHMENT_CALCULATIONS, attachmentcalculationCount));
                    xProject.Add(new XAttribute(_ATTACHMENTS, attachmentCount));
                    xProject.Add(new XAttribute(_DRAWINGS, drawingsCount));
                    xProject.Add(new XAttribute(_COMPONENTS, componentsCount));
                    document.Root.Add(xProject);

                    Console.WriteLine(string.Format("[{0}]\t=> F:{1} | C:{2} | ( NC:{3} | LC:{4} | AC:{5} ) | D:{6} | A:{7} | Com:{8}\t<=({9})", projectNo,
                                                                                              functionCount, calculationsCount, nauticuscalculationCount, librarycalculationCount, attachmentcalculationCount, drawingsCount, attachmentCount, componentsCount,
                                                                                              item.ProjectName));
                }
                catch (Exception ex) { Console.WriteLine(string.Format("[{0}] Project {1} is NOT counted due to unexpected exception.", projectNo, item.ProjectName)); }
            }
            // The dictionary has no attachments total; that figure appears only in the console
            // line and in the XML root attributes.
            var result = new Dictionary<string, string>();
            result.Add("Total Projects", projectNo.ToString()); result.Add("Total Functions", totalFunctions.ToString()); result.Add("Total Calculations", totalCalculations.ToString()); result.Add(" - Total Nauticus Calculations", totalNauticCalculations.ToString()); result.Add(" - Total Library Calculations", totalLibraryCalculations.ToString()); result.Add(" - Total Attachment Calculations", totalAttachmentCalculations.ToString()); result.Add("Total Drawings", totalDrawings.ToString()); result.Add("Total Components", totalComponents.ToString());
            Console.WriteLine(string.Format("Total \t=> F:{0} | C:{1} | ( NC:{2} | LC:{3} | AC:{4} ) | D:{5} | A:{6} | Com:{7}\t<=(total {8} projects)", totalFunctions, totalCalculations, totalNauticCalculations, totalLibraryCalculations, totalAttachmentCalculations, totalDrawings, totalAttachments, totalComponents, projectNo));

            document.Root.Add(new XAttribute("total", projectNo));
            document.Root.Add(new XAttribute(_FUNCTIONS, totalFunctions)); document.Root.Add(new XAttribute(_CALCULATIONS, totalCalculations)); document.Root.Add(new XAttribute(_NAUTICUS_CALCULATIONS, totalNauticCalculations));
            document.Root.Add(new XAttribute(_LIBRARY_CALCULATIONS, totalLibraryCalculations)); document.Root.Add(new XAttribute(_ATTACHMENT_CALCULATIONS, totalAttachmentCalculations));
            document.Root.Add(new XAttribute(_DRAWINGS, totalDrawings)); document.Root.Add(new XAttribute(_ATTACHMENTS, totalAttachments)); document.Root.Add(new XAttribute(_COMPONENTS, totalComponents));
            // Save replaces the file's contents, so the earlier PrepareXMLFile call matters only
            // for creating or clearing the file.
            document.Save(filename);
            return result;
        }

        /// <summary>
        /// Recursively records one function and its whole subtree into xfunction and returns counts
        /// covering the subtree below the function itself. funcs starts as the number of direct
        /// subfunctions, and each successful child adds its own subtree counts. Child elements are
        /// added in the order calculations, drawings, attachments, components, functions.
        /// </summary>
        private static bool TryGet(IMachineryFunction function, XElement xfunction, out int funcs, out int calcs, out int nauticuscalcs, out int librarycalcs, out int attachmentcalcs, out int draws, out int atts, out int coms)
        {
            try
            {
                funcs = function.Functions.Count;
                calcs = function.Calculations.Count;

                if (TryGetCalculationsCountByType(function.Calculations, out int nc, out int lc, out int ac, out int o, out XElement xfcalculations))
                {
                    nauticuscalcs = nc; librarycalcs = lc; attachmentcalcs = ac;
                    // Because TryGetCalculationsCountByType always returns true, the else branch
                    // below is never taken.
                    xfunction.Add(xfcalculations);
                }
                else
                {
                    nauticuscalcs = 0; librarycalcs = 0; attachmentcalcs = 0;
                    xfunction.Add(new XElement(_CALCULATIONS));
                }

                draws = function.Drawings.Count;
                var xdrawings = new XElement(_DRAWINGS);
                // Drawings, attachments, components and functions elements get a "number"
                // attribute only when non-empty. The calculations element always has one, even
                // when it is 0.
                if (draws > 0)
                {
                    xdrawings.Add(new XAttribute("number", draws));
                    foreach (var item in function.Drawings)
                    {
                        var draw = new XElement("drawing");
                        draw.Add(new XAttribute("name", item.DisplayName));
                        xdrawings.Add(draw);
                    }
                }
                xfunction.Add(xdrawings);

                atts = function.Attachments.Count;
                var xattachments = new XElement(_ATTACHMENTS);
                if (atts > 0)
                {
                    xattachments.Add(new XAttribute("number", atts));
                    foreach (var item in function.Attachments)
                    {
                        var draw = new XElement("attachment");
                        draw.Add(new XAttribute("name", item.DisplayName));
                        xattachments.Add(draw);
                    }
                }
                xfunction.Add(xattachments);

                coms = function.Components.Count;
                var xcomponents = new XElement(_COMPONENTS);
                if (coms > 0)
                {
                    xcomponents.Add(new XAttribute("number", coms));
                    foreach (var item in function.Components)
                    {
                        var com = new XElement("component");
                        // Uses the component's category as its name when ProductName is null.
                        com.Add(new XAttribute("name", (item.ProductName == null) ? item.Category : item.ProductName));
                        xcomponents.Add(com);
                    }
                }
                xfunction.Add(xcomponents);

                var xfunctions = new XElement(_FUNCTIONS);
                if (funcs > 0)
                {
                    xfunctions.Add(new XAttribute("number", funcs));
                    foreach (var item in function.Functions)
                    {
                        var fun = new XElement("function");
                        // Nested functions are named by DisplayName alone, whereas top-level
                        // functions in GetStatistics are prefixed with ShortName when one is
                        // present.
                        fun.Add(new XAttribute("name", item.DisplayName));
                        // A failed child adds zero to the counts, but its siblings are still
                        // processed and counted.
                        if (TryGet(item, fun, out int sfu, out int sca, out int snc, out int slc, out int sac, out int sdr, out int sat, out int sco))
                        {
                            funcs += sfu;
                            calcs += sca;
                            nauticuscalcs += snc;
                            librarycalcs += slc;
                            attachmentcalcs += sac;
                            draws += sdr;
                            atts += sat;
                            coms += sco;
                        }
                        xfunctions.Add(fun);
                    }
                }
                xfunction.Add(xfunctions);
                return true;
            }
            catch
            {
                funcs = 0; calcs = 0; draws = 0; atts = 0; coms = 0; nauticuscalcs = 0; librarycalcs = 0; attachmentcalcs = 0; return false;
            }
        }

        /// <summary>
        /// Sorts each calculation by ToolType into Nauticus, Library, Attachment or other, writes
        /// one "calculation" element per item and always returns true. For example, 2 Nauticus, 1
        /// Library and 1 other tool give nc=2, lc=1, ac=0 and others=1. The three typed totals can
        /// therefore sum to less than the calculation count.
        /// </summary>
        private static bool TryGetCalculationsCountByType(IList<ICalculation> calculations, out int nc, out int lc, out int ac, out int others, out XElement xcalculations)
        {
            nc = 0; lc = 0; ac = 0; others = 0;
            xcalculations = new XElement(_CALCULATIONS);
            xcalculations.Add(new XAttribute("number", calculations.Count));
            foreach (var calculation in calculations)
            {
                var xcalculation = new XElement("calculation");
                xcalculation.Add(new XAttribute("name", calculation.CalculationName));
                switch (calculation.ToolType)
                {
                    case ToolType.Nauticus: xcalculation.Add(new XAttribute("type", "Nauticus")); nc++; break;
                    case ToolType.Library: xcalculation.Add(new XAttribute("type", "Library")); lc++; break;
                    case ToolType.Attachment: xcalculation.Add(new XAttribute("type", "Attachment")); ac++; break;
                    default: xcalculation.Add(new XAttribute("type", "Other")); others++; break;
                }
                xcalculations.Add(xcalculation);
            }
            return true;
        }
        #endregion Public

        #region Private
        /// <summary>
        /// Creates the file if it is missing, or truncates it to empty if it exists.
        /// </summary>
        public static void PrepareXMLFile(string filepath)
        {
            // File.Create returns an open stream; closing it at once releases the handle so later
            // writes to the path are not blocked.
            if (!File.Exists(path: filepath)) { File.Create(filepath).Close(); }
            else { File.WriteAllText(filepath, ""); }
        }
        #endregion Private
    }

}
