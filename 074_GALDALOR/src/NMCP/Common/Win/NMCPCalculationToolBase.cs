/*
 * Base user control for calculation tools that reads and writes a calculation's data through one
 * of two sources: an ICalculation object or, when none is set, an XmlElement whose OID attribute
 * names a .bin file under the user's application data folder. Where both sources could supply a
 * value, Calculation is checked first and the XML element is only the fallback. SaveToStorage and
 * LoadFromStorage form the storage round trip, and SetDefaultHeaderAndFooter fills the report
 * header, footer and logo for RTF or Word exports. Compare normalizes two XML files before a deep
 * equality check, and BeforeLeave passes IsDirty to ObjectContainer so derived classes report
 * edits by overriding IsDirty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Interface;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.Common.Win
{
    public class NMCPCalculationToolBase : NMCPToolBase, IStorageService, ICalculationToolTag
    {
        #region ICalculationToolTag Members

        /// <summary>
        /// Primary data source; while it is null, every accessor below falls back to the XML
        /// element, and some of them return empty values instead.
        /// </summary>
        public ICalculation Calculation { get; set; }
        private ILightCalculation _lightcalculation = null;
        /// <summary>
        /// Only written through the write-only XmlCalculation property; the attributes read from it
        /// are ReadOnly, OID, ProjectName and Name.
        /// </summary>
        private XmlElement _xmlcalculation;

        /// <summary>
        /// Both temp names are fixed when the instance is built, so they stay the same for the
        /// whole life of the control.
        /// </summary>
        protected readonly string originalFileName = FileVisitor.GetTempFileName();
        protected readonly string newFileName = FileVisitor.GetTempFileName();

        /// <summary>
        /// Loaded from ICalculation
        /// </summary>
        public Guid OID
        {
            get 
            {
                // The XML element's OID attribute is not consulted, so an XML-backed tool reports
                // Guid.Empty here.
                if (Calculation != null)
                    return Calculation.OID;
                else
                    return Guid.Empty;
            }
        }

        public XmlElement XmlCalculation
        {
            set { _xmlcalculation = value; }
        }

        /// <summary>
        /// Set by ICalculation or XmlElement
        /// </summary>
        protected bool ReadOnly
        {
            get
            {
                // With no source at all the tool counts as read-only; for XML only the exact,
                // case-sensitive value "Yes" makes it read-only, and a missing attribute gives ""
                // and therefore false.
                if (Calculation == null)
                {
                    if (_xmlcalculation == null)
                        return true;
                    else
                        return _xmlcalculation.GetAttribute("ReadOnly") == "Yes";
                }
                else
                    return Calculation.ReadOnly;
            }
        }

        /// <summary>
        /// The base never reports changes and ignores assignments, so BeforeLeave records false
        /// unless a derived class overrides this.
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        public virtual void Save(string fileName)
        {
        }

        /// <summary>
        /// Static, so one logo path is shared by every tool instance, and the %ProgramFiles%
        /// expansion below rewrites it for all of them.
        /// </summary>
        public static string LogoPath { get; set; } 

        /// <summary>
        /// An empty tool argument falls back to a fixed prefix plus the calculation program name,
        /// which is "" when Calculation is null; " (beta)" is then removed from either form, so
        /// "Solver (beta)" becomes "Solver".
        /// </summary>
        public void SetDefaultHeaderAndFooter(RTFBuilder rtf, string tool)
        {
            if (rtf != null)
            {
                //Originally the tool name was stored in the database, use the original procedure because some calculation have another layout
                string toolname = string.IsNullOrEmpty(tool) ? "Nauticus " + GetToolName() : tool;
                
                //These tools are already in beta, don't show it multiple times
                toolname = toolname.Replace(" (beta)", "");
                /*
                 First - CompanyName
                 Second - Tool Name
                 Third - Project Name
                 Fourth - Version Number
                 Fifth - Calculation name
                 Sixth - User Name
                 Seventh - Firm
                */
                rtf.SetHeader(Utility.GetCompanyName(), toolname, GetProjectName(), "Version " + VersionService.GetVersionInfo(), GetCalculationName(), "By MELVENIX");

                /* 
                 First - Save date, optional
                 Second - Page number and page count, optional
                 Third - Firm, optional
                 */
                rtf.SetFooter(DateTime.Now.ToString(), "<pagenumber>", "");
                

                // A missing or empty path, or a path to a file that does not exist, just leaves
                // the report without a logo.
                if (!string.IsNullOrEmpty(LogoPath))
                {
                    if (LogoPath.Contains("%ProgramFiles%"))
                    {
                        // The expanded path is stored back into the static property, so later
                        // calls skip the replacement; the Contains check is case-sensitive.
                        LogoPath = LogoPath.Replace("%ProgramFiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                    }
                    if (System.IO.File.Exists(LogoPath))
                    {
                        // The stream is closed as soon as AddLogo returns, so the logo data has to
                        // be read within that call.
                        using (FileStream fs = new FileStream(LogoPath, FileMode.Open, FileAccess.Read))
                        {
                            rtf.AddLogo(fs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the RTF overload, for a Word export; header text and logo handling need to
        /// stay the same in both.
        /// </summary>
        public void SetDefaultHeaderAndFooter(WordExport word, string tool)
        {
            if (word != null)
            {
                //Originally the tool name was stored in the database, use the original procedure because some calculation have another layout
                string toolname = string.IsNullOrEmpty(tool) ? "Nauticus " + GetToolName() : tool;

                //These tools are already in beta, don't show it multiple times
                toolname = toolname.Replace(" (beta)", "");

                word.SetHeader(Utility.GetCompanyName(), toolname, GetProjectName(), "Version " + VersionService.GetVersionInfo(), GetCalculationName(), "By MELVENIX");
                // The date is formatted with the current culture, and "<pagenumber>" is passed to
                // the export as a literal token.
                word.SetFooter(DateTime.Now.ToString(), "<pagenumber>", "");

                if (!string.IsNullOrEmpty(LogoPath))
                {
                    if (LogoPath.Contains("%ProgramFiles%"))
                    {
                        LogoPath = LogoPath.Replace("%ProgramFiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                    }
                    if (System.IO.File.Exists(LogoPath))
                    {
                        using (FileStream fs = new FileStream(LogoPath, FileMode.Open, FileAccess.Read))
                        {
                            word.AddLogo(fs);
                        }
                    }
                }
            }
        }
        #endregion // ICalculationToolTag Members


        #region ResultsService functions


        /// <summary>
        /// Returns true when the data was handed on for saving, and false when there is no source,
        /// the source is read-only, or the file write throws.
        /// </summary>
        public bool SaveToStorage(Stream stream)
        {
            if (Calculation != null && !Calculation.ReadOnly)
            {
                Calculation.SaveDataFromStream(stream);
                // Saving is queued on the background saver with the Edit type, and true is
                // returned without looking at the outcome of that save.
                Utility.BackgroundSaving.Save("SaveToStorage", Calculation, SavingType.Edit);
                
                UpdateStatusBar("Calculation is saved sucessfully. " + DateTime.Now.ToString());
                return true;
            }
            else if (_xmlcalculation != null && _xmlcalculation.GetAttribute("ReadOnly").ToLower() != "true" && !ReadOnly)
            {
                // Two read-only checks guard this branch: the attribute compared
                // case-insensitively with "true", and the ReadOnly property, which needs "Yes", so
                // either value blocks the write.
                try
                {
                    // The stream is rewound first, so the caller's current position does not
                    // matter, but the stream must support Length and Seek.
                    byte[] buffer = new byte[stream.Length];
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    stream.Read(buffer, 0, (int)stream.Length);
                    // FileMode.Create overwrites an existing file for the same OID; if the folder
                    // does not exist the constructor throws, which is logged and ends in false.
                    using (System.IO.FileStream fs = new System.IO.FileStream(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + _xmlcalculation.GetAttribute("OID") + ".bin"), System.IO.FileMode.Create))
                    {
                        fs.Write(buffer, 0, (int)stream.Length);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Errors are logged, not rethrown, and control falls through to return false.
                    GALDALOR.NMCP.Common.Logger.Logger logger = new GALDALOR.NMCP.Common.Logger.Logger();
                    logger.Error(typeof(NMCPCalculationToolBase), "Unable to save stream to database", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the whole stream to any path; failures are logged and shown in a message box, and
        /// the caller gets no result value.
        /// </summary>
        public void SaveToFile(Stream stream, string fileName)
        {
            try
            {
                byte[] buffer = new byte[stream.Length];
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                stream.Read(buffer, 0, (int)stream.Length);
                using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                {
                    fs.Write(buffer, 0, (int)stream.Length);
                }
            }
            catch (Exception ex)
            {
                GALDALOR.NMCP.Common.Logger.Logger logger = new GALDALOR.NMCP.Common.Logger.Logger();
                logger.Error(typeof(NMCPCalculationToolBase), "Unable to save stream to file", ex);

                //Some thing wrong, pop up error message
                System.Windows.MessageBox.Show(ex.Message, "Save to file");
            }
        }

        /// <summary>
        /// Returns false when either file is missing or cannot be parsed; files that differ only in
        /// comments, indentation, attribute order or the order of same-named sibling elements
        /// compare equal.
        /// </summary>
        public bool Compare(string file1, string file2)
        {
            if (!System.IO.File.Exists(file1) || !System.IO.File.Exists(file2))
                return false;

            try
            {
                XDocument u = XDocument.Load(file1, LoadOptions.PreserveWhitespace);
                XDocument v = XDocument.Load(file2, LoadOptions.PreserveWhitespace);

                // The document type is dropped so that a differing DTD declaration does not affect
                // the result.
                u.DocumentType?.Remove();
                v.DocumentType?.Remove();
                // this is the actual trick: removes white spaces etc.
                CleanupDocument(u);
                CleanupDocument(v);

                // this is just optional: sorts attributes and elements alphabetically
                SortElement(u.Root);
                SortElement(v.Root);

                return XNode.DeepEquals(u, v);
            }
            catch
            {
                return false;
            }
        }

        //from: http://stackoverflow.com/questions/6987070/does-linq-to-xml-have-an-equivalent-of-xmldocument-normalize-or-any-other-f
        private void CleanupDocument(XDocument doc)
        {
            // remove comments
            doc.DescendantNodes().OfType<XComment>().Remove();
            // remove whitespace
            foreach (XText item in doc.DescendantNodes().OfType<XText>())
                item.Value = item.Value.Trim();
            // sort attributes
            foreach (XElement el in doc.Descendants())
            {
                // Attributes are ordered by local name only, so the namespace plays no part in the
                // order.
                var sorted = el.Attributes().OrderBy(a => a.Name.LocalName).ToList();
                el.ReplaceAttributes(sorted);
            }
        }

        /// <summary>
        /// Reorders child elements recursively: same-named siblings are grouped in order of first
        /// appearance, and each group is removed and re-appended sorted by its unformatted XML
        /// text; for children b1, a, b2 the result is b, b, a.
        /// </summary>
        private void SortElement(XElement element)
        {
            // Guards against a document without a root element.
            if (element == null) return;

            // ToList takes a snapshot of the groups so that removing and re-adding children does
            // not disturb the enumeration.
            foreach (var group in element.Elements().GroupBy(e => e.Name.LocalName).ToList())
            {
                group.Remove();
                foreach (var child in group.OrderBy(e => e.ToString(SaveOptions.DisableFormatting)).ToList())
                {
                    element.Add(child);
                    SortElement(child);
                }
            }
        }

        public override void AfterLeave()
        {
            // Resets the status text to "Ready" before the base class's leave handling.
            UpdateStatusBar("Ready");
            base.AfterLeave();
        }

        public override bool BeforeLeave()
        {
            // Records the current dirty state against the calculation before the base decides
            // whether leaving is allowed; the base always allows it.
            ObjectContainer.SetDirtyFlag(Calculation, this.IsDirty);
            return base.BeforeLeave();
        }

        public void UpdateStatusBar(string text)
        {
        }

        /// <summary>
        /// An empty stream is closed and turned into null, so callers only need to check for null
        /// to detect missing data.
        /// </summary>
        public System.IO.Stream LoadFromStorage()
        {
            System.IO.Stream stream = LoadFromDatabaseImpl();
            if (null != stream && stream.Length <= 0)
            {
                stream.Close();
                stream = null;
            }
            return stream;
        }

        /// <summary>
        /// Reads from Calculation first, then from the OID-named file; a missing file or a failure
        /// gives null, and the caller owns any returned FileStream and must dispose it.
        /// </summary>
        private Stream LoadFromDatabaseImpl()
        {
            if (Calculation != null)
            {
                return Calculation.LoadDataToStream();
            }
            else if (_xmlcalculation != null)
            {
                try
                {
                    string filename = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + _xmlcalculation.GetAttribute("OID") + ".bin");
                    if (System.IO.File.Exists(filename))
                    {
                        return new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    }
                    else
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    GALDALOR.NMCP.Common.Logger.Logger logger = new GALDALOR.NMCP.Common.Logger.Logger();
                    logger.Error(typeof(NMCPCalculationToolBase), "Unable to load stream from database", ex);
                }
            }
            return null;
        }

        public bool IsLoadedFromStorage()
        {
            // True when either source is set, even if the XML element's file does not exist.
            return (Calculation != null || _xmlcalculation != null);
        }

        /// <summary>
        /// Returns "" when no parent project can be found.
        /// </summary>
        protected string GetProjectReference()
        {
            IProject project = GetProject();
            if (project == null)
                return "";
            return project.ProjectNumber;
        }
         
        /// <summary>
        /// Set by ICalculation or XmlElement
        /// </summary>
        protected string GetProjectName()
        {
            if (Calculation != null)
                return Calculation.ProjectName;
            else if (_xmlcalculation != null)
                return _xmlcalculation.GetAttribute("ProjectName");

            return "";
        }

        /// <summary>
        /// Trying to find the parent project
        /// </summary>
        /// <returns></returns>
        private IProject GetProject()
        {
            // Walks calculation to its parent component's scope, or to its parent function's scope
            // when there is no component, and then to the project; XML-backed tools never find a
            // project.
            IProject project = null;
            if (Calculation != null)
            {
                IComponent component = Calculation.ParentComponent;
                IMachineryFunction function = Calculation.ParentFunction;
                IScope scope = (component != null ? component.ParentScope : (function != null ? function.ParentScope : null));
                if (scope != null)
                    project = scope.ParentProject;
            }
            return project;
        }
        

        /// <summary>
        /// Gives the same company name that the report header uses.
        /// </summary>
        protected string GetManufacturer()
        {
            return Utility.GetCompanyName();
        }

        protected string GetProductName()
        {
            // Falls back to the XML element's Name attribute, and to "" when neither source is
            // set.
            if (Calculation == null)
            {
                if (_xmlcalculation == null)
                    return "";
                else
                    return _xmlcalculation.GetAttribute("Name");
            }
            else
                return Calculation.ProductName;
        }

        /// <summary>
        /// Set by ICalculation
        /// </summary>
        private string GetToolName()
        {
            // Only an ICalculation supplies a tool name; XML-backed tools get "".
            if (Calculation == null)
                return "";
            else
                return Calculation.CalculationProgram;
        }

        /// <summary>
        /// Set by ICalculation
        /// </summary>
        protected string GetCalculationName()
        {
            if (Calculation == null)
                return "";
            else
                return Calculation.CalculationName;
        }

        #endregion

        /// <summary>
        /// Virtual hooks with empty bodies that derived tools may override.
        /// </summary>
        public virtual void SwitchCalculation(bool active)
        {
        }

        public virtual void CloseChildWindow()
        {
        }
    }
}
