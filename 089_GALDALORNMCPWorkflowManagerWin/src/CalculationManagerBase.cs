/*
 * Manages calculations for one project scope in a Windows Forms tool. It works in two parallel
 * ways: through ICalculation objects from the connected store, and through XmlElement nodes in the
 * offline XML document that OfflineService holds. Opening a calculation runs checks for locks,
 * opened-by and offline-by, then either starts a BackgroundWorker or runs the workflow activity
 * directly. The activated lists and the _oldBrixExplorerLaunched flag link activation requests,
 * the worker handlers and later checks. Taking a calculation offline writes its first attachment
 * to a per-OID ".bin" file under the roaming application-data folder; export and
 * ConvertOfflineData read that same file later. Subclasses supply the virtual hooks for
 * refreshing, version upgrades, licence checks and grid refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using ConnectionMode = GALDALOR.NMCP.WorkflowManager.BL.ConnectionMode;
using ILogger = GALDALOR.NMCP.Common.Logger.ILogger;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;
using Settings = GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Base control shared by the calculation tools; its virtual members (RefreshDatabase,
    /// UpdateVersion, CheckLicense, RefreshDgvAttaCalcs, CopyCalculation) default to no-ops or
    /// pass-through values until a subclass overrides them.
    /// </summary>
    public class CalculationManagerBase : NMCPToolBase, ICalculationManager
    {
        /// <summary>
        /// Used only in catch blocks to record failures that are otherwise shown to the user or
        /// swallowed.
        /// </summary>
        private ILogger log;

        /// <summary>
        /// The logger is created before GetOfflineProjects runs because that method logs from its
        /// catch block; reversing the two lines would hit a null logger on a load failure.
        /// </summary>
        protected CalculationManagerBase()
        {
            log = new Logger();

            GetOfflineProjects();

            NMCPCalculationToolBase.LogoPath = Settings.Default.LogoFile; // Needed to show logo on reports
        }

        /// <summary>
        /// Fills _offlineprojects with one ILightProject per Project element under the Offline
        /// root. It does nothing for a local server or in EntityFramework mode. The list is not
        /// cleared here, so each successful call appends; InitOfflineProjects only calls it after
        /// checking that the list is empty.
        /// </summary>
        private void GetOfflineProjects()
        {
            if (OfflineService.IsLocalServer || ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
                return;
            try
            {
                // Load runs before the XPath query so the nodes are read from the freshly loaded
                // document rather than from any earlier content.
                OfflineService.Load();
                // The path is relative to the document node, so it matches Project elements only
                // when the root element is named exactly "Offline".
                var projects = OfflineService.Offline.SelectNodes("Offline/Project");
                if (projects != null)
                    foreach (XmlElement element in projects)
                    {
                        // Each XmlElement is passed to the service container, which builds the
                        // light project from the element.
                        var lp = ServiceContainer.Current.GetObject<ILightProject>(element);
                        _offlineprojects.Add(lp);
                    }
            }
            catch (Exception ex)
            {
                log.Error(typeof(CalculationManagerBase), "Unable to load offline projects", ex);
                // On a load or parse failure that leaves no root, an "Offline" element is appended
                // so later "Offline/..." XPath queries have a root to search under.
                if (OfflineService.Offline.DocumentElement == null)
                    OfflineService.Offline.AppendChild(OfflineService.Offline.CreateElement("Offline"));
            }
        }

        /// <summary>
        /// Seeds the offline document with a single default project and scope when no offline
        /// project was loaded, then reloads the list. In EntityFramework mode the final
        /// GetOfflineProjects returns at once, so the seeded file is written but the list stays
        /// empty.
        /// </summary>
        protected void InitOfflineProjects()
        {
            if (OfflineService.IsLocalServer)
                return;

            // An existing offline project means the file already has content, and the seeding
            // below would erase it.
            if (_offlineprojects.Count > 0)
                return;

            var xmlProjects = OfflineService.Offline.CreateElement("Offline");
            var xmlProject = OfflineService.Offline.CreateElement("Project");
            xmlProject.SetAttribute("Folder", "Offline calculations");
            xmlProject.SetAttribute("ProjectNumber", "");
            xmlProject.SetAttribute("YardName", "");
            xmlProject.SetAttribute("YardNumber", "");
            // Fresh GUIDs on every seeding; GetXmlProject and GetXmlScope later find these nodes
            // by matching the OID attributes.
            xmlProject.SetAttribute("OID", Guid.NewGuid().ToString());
            var xmlScope = OfflineService.Offline.CreateElement("Scope");
            xmlScope.SetAttribute("JobTitle", "Offline calculations");
            xmlScope.SetAttribute("JobInformation", "");
            xmlScope.SetAttribute("IsHistoric", "False");
            xmlScope.SetAttribute("OID", Guid.NewGuid().ToString());
            xmlProject.AppendChild(xmlScope);
            xmlProjects.AppendChild(xmlProject);
            // An XmlDocument allows only one document element, so the old content is removed
            // before the new Offline root is appended; appending while a root exists would throw.
            OfflineService.Offline.RemoveAll();
            OfflineService.Offline.AppendChild(xmlProjects);
            // Saving comes before the reload because GetOfflineProjects begins with
            // OfflineService.Load before it reads the Project elements.
            OfflineService.SaveOffline();
            GetOfflineProjects();
        }

        /// <summary>
        /// Queues a background save of pending changes before the base class decides whether the
        /// tool may be left.
        /// </summary>
        public override bool BeforeLeave()
        {
            BackgroundSaving.Save("ManageCalculations-BeforeLeave");

            return base.BeforeLeave();
        }

        /// <summary>
        /// Registers a CalculationTag wrapping this instance with the explorer before the base
        /// enter logic runs.
        /// </summary>
        public override void EnterTool()
        {
            ExplorerService.SetCalculationTag(new CalculationTag(this));

            base.EnterTool();
        }

        protected void GetToolContextProperties()
        {
        }

        /// <summary>
        /// Hook run as the background-save callback from SetCalculationData, with the calculation's
        /// index in _calclist (-1 if absent) and a log text.
        /// </summary>
        protected virtual void RefreshDatabase(bool isCalculation, int currentCalcIndex, string logmessage)
        {
            // Override in inheriting child
        }

        /// <summary>
        /// Filled by GetOfflineProjects; its Count is the only test InitOfflineProjects uses to
        /// decide whether seeding is needed.
        /// </summary>
        protected readonly List<ILightProject> _offlineprojects = new List<ILightProject>();
        protected IScope _scope;
        protected IProject _project;
        /// <summary>
        /// A BindingList raises ListChanged on Add, so grids bound to it show added calculations
        /// without being reloaded by hand.
        /// </summary>
        protected readonly BindingList<ICalculation> _calclist = new BindingList<ICalculation>();
        /// <summary>
        /// Calculations activated through the object overload of ActivateCalculation; entries whose
        /// IsActive became false are pruned at the start of each activation.
        /// </summary>
        private readonly List<ICalculation> _activatedcalculations = new List<ICalculation>();
        /// <summary>
        /// Offline counterpart of the list above, keyed by the OID attribute; entries are pruned
        /// once their IsActive attribute is no longer "Yes".
        /// </summary>
        private readonly List<XmlElement> _activatedcalculationsoffline = new List<XmlElement>();

        /// <summary>
        /// Raised only in the HTML-tool path of the object ActivateCalculation:
        /// UpgradeVersionNeeded before UpdateVersion, VersionNotUpdated when it returns false, and
        /// CalculationActivated and LoadComponentsCompleted on either side of the workflow
        /// activity.
        /// </summary>
        internal event CalculationActivatedEventHandler CalculationActivatedEvent;
        internal event LoadComponentsCompletedEventHandler LoadComponentsCompletedEvent;
        internal event UpgradeVersionNeededEventHandler UpgradeVersionNeededEvent;
        internal event VersionNotUpdatedEventHandler VersionNotUpdatedEvent;

        /// <summary>
        /// True when the activated list holds an active entry with the same OID, even if it is a
        /// different instance; otherwise the result is the calculation's own IsActive. For example,
        /// a freshly loaded copy whose IsActive is false still counts as activated if an active
        /// instance with its OID is listed.
        /// </summary>
        protected bool IsCalculationActivated(ICalculation calc)
        {
            if (calc == null)
                return false;

            if (_activatedcalculations.Any(chkcalc => chkcalc.OID == calc.OID && chkcalc.IsActive))
                return true;

            return calc.IsActive;
        }

        /// <summary>
        /// Unlike the object overload, there is no fallback to the element's own flag: both the
        /// listed element and the one passed in must carry IsActive="Yes" and share an OID. An
        /// element marked "Yes" that is not in the list returns false.
        /// </summary>
        protected bool IsCalculationActivated(XmlElement xmlcalc)
        {
            if (xmlcalc == null)
                return false;

            bool isactive = false;
            foreach (XmlElement actcalc in _activatedcalculationsoffline)
            {
                if (actcalc.GetAttribute("OID") == xmlcalc.GetAttribute("OID"))
                {
                    if (actcalc.GetAttribute("IsActive") == "Yes" && xmlcalc.GetAttribute("IsActive") == "Yes")
                    {
                        isactive = true;
                        break;
                    }
                }
            }

            return isactive;
        }

        /// <summary>
        /// Copies the add/edit form into a calculation. With addtolist true it also copies the tool
        /// identity and adds the calculation to _calclist as an Add save; with false it acts as an
        /// edit. In both cases it ends by queuing a background save whose callback refreshes the
        /// database view.
        /// </summary>
        protected void SetCalculationData(ICalculation calc, frmAddCalculation fac, bool addtolist)
        {
            calc.ProductName = fac.CalculationProductName;
            // Only the empty string is replaced by "New calculation"; any other name, including
            // whitespace, is kept as entered.
            calc.CalculationName = fac.CalculationName == "" ? "New calculation" : fac.CalculationName;
            calc.RuleEdition = fac.CalculationDesignCode;
            calc.Comments = fac.CalculationComments;
            // Spaces are removed so display text maps to an enum member name. Enum.Parse throws on
            // any text that still does not match. The light overload below strips spaces as well.
            calc.Status = (CalculationStatus) Enum.Parse(typeof (CalculationStatus), fac.CalculationStatus.Replace(" ", ""));
            if (addtolist)
            {
                calc.ToolType = fac.CalculationToolType;
                calc.ToolVersion = fac.CalculationProgVersion;
                calc.ProgID = fac.CalculationProgID;
                calc.LastModified = fac.CalculationDate;
                // A COM tool stores its ProgID as an attachment, and a Brix tool stores the chosen
                // file; other tool types get neither.
                if (fac.CalculationToolType == ToolType.COM)
                    calc.SetAttachment(fac.CalculationProgID);
                else if (fac.CalculationToolType == ToolType.Brix)
                    calc.SetFileName(fac.FileName);
                // Added last, so a bound grid sees the item with all its fields already set.
                _calclist.Add(calc);
            }

            // In EntityFramework mode the item held in _calclist can be a different instance with
            // the same OID, so the five edited fields are mirrored onto it to keep the bound list
            // current.
            if(!addtolist && ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
            {
                var calcExist =
                    _calclist.FirstOrDefault(
                        x => x.OID == calc.OID);
                if (calcExist != null)
                {
                    calcExist.ProductName = calc.ProductName;
                    calcExist.CalculationName = calc.CalculationName;
                    calcExist.RuleEdition = calc.RuleEdition;
                    calcExist.Comments = calc.Comments;
                    calcExist.Status = calc.Status;
                }
            }

            // Only a dirty edit stamps the time; History is assigned one line of the form "<now> -
            // Properties Changed by <USER>", with the Windows user name upper-cased.
            if (!addtolist && fac.IsDirty)
            {
                calc.LastModified = DateTime.Now;
                calc.History = DateTime.Now.ToString() + " - Properties Changed by " + Environment.UserName.ToUpper();
            }

            // The callback is set before Save so it is in place when the save finishes. The lambda
            // calls IndexOfCalculation when it runs, not when it is created, so it reflects the
            // list at that moment.
            IBackgroundSaving backgroundSaving = BackgroundSaving;
            backgroundSaving.CallBack = () => RefreshDatabase(true, IndexOfCalculation(calc), "Edit Calculation");
            backgroundSaving.Save("Manage Calculations Tool - Set calculation data", calc, addtolist ? SavingType.Add : SavingType.Edit);
        }

        /// <summary>
        /// Linear scan by OID that returns the first match or -1. For list OIDs [A, B, C], looking
        /// up B returns 1.
        /// </summary>
        private int IndexOfCalculation(ICalculation calculation)
        {
            for (var i = 0; i < _calclist.Count; ++i)
                if (calculation.OID == _calclist[i].OID)
                    return i;
            return -1;
        }

        /// <summary>
        /// Light overload used for offline and light entries: it always takes LastModified from the
        /// form and sets a display Tool name, never touches _calclist or History, and always writes
        /// the offline file.
        /// </summary>
        protected void SetCalculationData(ILightCalculation lc, frmAddCalculation fac, bool addtolist)
        {
            lc.ProductName = fac.CalculationProductName;
            lc.Name = fac.CalculationName == "" ? "New calculation" : fac.CalculationName;
            lc.LastModified = fac.CalculationDate;
            lc.RuleEdition = fac.CalculationDesignCode;
            lc.Comments = fac.CalculationComments;
            lc.Status = (CalculationStatus)Enum.Parse(typeof(CalculationStatus), fac.CalculationStatus.Replace(" ", ""));
            if (addtolist)
            {
                lc.ToolType = fac.CalculationToolType;
                lc.ToolVersion = fac.CalculationProgVersion;
                lc.ProgID = fac.CalculationProgID;
                var name = string.Empty;
                // COM shows the file-name part of the ProgID, so "C:\tools\calc.dll" becomes
                // "calc.dll"; ToolType.Nauticus shows the ProgID itself; every other type gets an
                // empty name.
                if (lc.ToolType == ToolType.COM)
                    name = Path.GetFileName(lc.ProgID);
                else if(lc.ToolType == ToolType.Nauticus)
                    name = lc.ProgID;
                lc.Tool = name;
                if (fac.CalculationToolType == ToolType.COM)
                    lc.SetAttachment(fac.CalculationProgID);
                else if (fac.CalculationToolType == ToolType.Brix)
                    lc.SetFileName(fac.FileName);
            }

            // The store is saved only when online, but the offline XML is saved in both modes so
            // local edits persist either way.
            if (!OfflineService.IsOffline)
                BackgroundSaving.Save("Manage Calculations Tool - Set calculation data");
            OfflineService.SaveOffline();
        }

        /// <summary>
        /// Activates a stored calculation after checking tool type, locks and ownership, then
        /// either starts a background worker (non-HTML tools) or runs the workflow activity on this
        /// thread (HTML tools). Any exception along the way is shown in a message box.
        /// </summary>
        public void ActivateCalculation(ICalculation calc, bool isLightCalculationActivated = false)
        {
            try
            {
                // Remove calculations from active list when not active anymore.
                for (int i = _activatedcalculations.Count - 1; i >= 0; i--)
                {
                    if (!_activatedcalculations[i].IsActive)
                        _activatedcalculations.RemoveAt(i);
                }

                if (calc != null)
                {
                    // The body runs whenever isLightCalculationActivated is false, even for an
                    // already active calculation; the "already active" error appears only when the
                    // flag is true and IsCalculationActivated reports true.
                    if (!IsCalculationActivated(calc) || !isLightCalculationActivated)
                    {
                        // Refresh runs before ToolVersion and the OpenedBy, LockedBy and OfflineBy
                        // fields are read below.
                        calc.Refresh();
                        var calculationToolLibrary = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
                        bool isHtmlTool;
                        var currentVersion = calc.ToolVersion;
                        // Returns the workflow type name and reports through isHtmlTool which of
                        // the two activation branches below is taken.
                        var strTypeCalcProg = calculationToolLibrary.GetToolClrType(calc.ProgID, currentVersion, out isHtmlTool);

                        // A non-HTML tool of type Nauticus cannot be activated here; the user is
                        // sent to the Data Convert tool instead.
                        if (!isHtmlTool && calc.ToolType == ToolType.Nauticus)
                        {
                            var message = "Cannot activate calculation.\r\nPlease use Data Convert tool to convert the calculation first.";
                            MessageBox.Show(message, "Activate calculation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // Check if any other user has opened/locked the calculation
                        string openedby = calc.OpenedBy.ToUpper();
                        string lockedby = calc.LockedBy.ToUpper();
                        string currentuser = Environment.UserName.ToUpper();
                        string offlineby = calc.OfflineBy.ToUpper();

                        // Looked up once; IsToolAdmin lets the user bypass another user's lock and
                        // take over a calculation opened by someone else.
                        var currEmployee = ServiceContainer.Current.GetObject<IEmployee>(currentuser);

                        // A lock by another user makes the calculation read-only unless the
                        // current user is a tool admin; choosing Cancel stops the activation.
                        if (lockedby != "" && lockedby != currentuser && !currEmployee.IsToolAdmin)
                        {
                            calc.ReadOnly = true;
                            var emp = ServiceContainer.Current.GetObject<IEmployee>(lockedby);
                            if (
                                MessageBox.Show("This calculation is locked by " + emp + "\r\n\r\nChanges will not be saved",
                                    "Activate calculation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) ==
                                DialogResult.Cancel)
                                return;
                        }
                        // Being offline with another user forces read-only for admins as well,
                        // since IsToolAdmin is not checked here.
                        if (offlineby != "" && offlineby != currentuser)
                        {
                            calc.ReadOnly = true;
                            var emp = ServiceContainer.Current.GetObject<IEmployee>(offlineby);
                            if (
                                MessageBox.Show("This calculation is offline by " + emp + "\r\n\r\nChanges will not be saved",
                                    "Activate calculation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) ==
                                DialogResult.Cancel)
                                return;
                        }
                        // OpenedBy is claimed only while the calculation is still writable. If it
                        // is free, the user claims it. If another user has it open, an admin may
                        // take it over with Yes or go read-only with No. A non-admin becomes
                        // read-only after choosing OK.
                        if (!calc.ReadOnly)
                        {
                            if (openedby == "")
                                calc.OpenedBy = currentuser;
                            else if (openedby != currentuser)
                            {
                                var emp = ServiceContainer.Current.GetObject<IEmployee>(openedby);
                                if (currEmployee.IsToolAdmin)
                                {
                                    var result =
                                        MessageBox.Show(
                                            "This calculation is opened by " + emp +
                                            "\r\n\r\nDo you want to take control of it (otherwise, changes will not be saved)?",
                                            "Activate calculation", MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Warning);
                                    if (result == DialogResult.Cancel)
                                        return;
                                    if (result == DialogResult.Yes)
                                        calc.OpenedBy = currentuser;
                                    else
                                        calc.ReadOnly = true;
                                }
                                else
                                {
                                    if (
                                        MessageBox.Show("This calculation is opened by " + emp + "\r\n\r\nChanges will not be saved",
                                            "Activate calculation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) ==
                                        DialogResult.Cancel)
                                        return;
                                    calc.ReadOnly = true;
                                }
                            }
                        }


                        // Non-HTML path: the calculation is marked active and listed, then
                        // ActiveCalculation runs on a worker thread with the calculation as its
                        // argument.
                        if (!isHtmlTool)
                        {
                            bool showOldBrix = false;
                            if (calc.ToolType == ToolType.Nauticus)
                            {
                                var mainVersion = calc.ToolVersion == "" ? 0 : Convert.ToInt32(VersionService.GetMainVersion(calc.ToolVersion));
                                if (mainVersion < 6)
                                    showOldBrix = true;
                            }

                            if (showOldBrix && _oldBrixExplorerLaunched)
                            {
                                MessageBox.Show("Please close opened calculation tools before activating a new one.", @"Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            if (showOldBrix)
                                _oldBrixExplorerLaunched = true;

                            // The calculation is marked and listed before the worker starts, so a
                            // repeat request made during the run sees it as activated.
                            calc.IsActive = true;
                            _activatedcalculations.Add(calc);
                            var bw = new BackgroundWorker();
                            bw.DoWork += backgroundWorker_ActivateCalculation_DoWork;
                            bw.RunWorkerCompleted += backgroundWorker_ActivateCalculation_RunWorkerCompleted;
                            bw.ProgressChanged += backgroundWorker_ActivateCalculation_ProgressChanged;
                            bw.RunWorkerAsync(calc);
                        }
                        else
                        {
                            // HTML path: the CheckLicense hook (true by default) can stop
                            // activation before any state changes.
                            if (!CheckLicense(calc)) return;

                            // Upgrade is needed when the stored version is older than the running
                            // one. With a running version 5.2, a calculation at 4.9 or 5.1 needs
                            // an upgrade, while 5.2, 5.3 and 6.0 do not.
                            if (calc.MainVersion < VersionService.GetMainVersion() || 
                                calc.MainVersion == VersionService.GetMainVersion() && calc.MinVersion < VersionService.GetMinorVersion())
                            {
                                UpgradeVersionNeededEvent(); // Stop refresh until update is finished
                                // A true result from UpdateVersion ends activation here without
                                // raising VersionNotUpdatedEvent; the default false resumes
                                // refresh and continues with the current version.
                                if (UpdateVersion(calc))
                                    return;
                                VersionNotUpdatedEvent(); // Resume refresh
                            }
                            calc.IsActive = true;
                            _activatedcalculations.Add(calc);
                            // Call here to activate the calculation
                            // This is used to make IsCalcActive in Models.ICalculation to avoid LockedBy/OpenedBy after save
                            calc.ChangeCalculationActiviate();
                            // Subscribers are told about the activation before the workflow
                            // activity starts, and LoadComponentsCompleted follows once it has
                            // returned.
                            CalculationActivatedEvent(calc);
                            Workflow.ActivateCalculationActivity(strTypeCalcProg, calc);
                            LoadComponentsCompletedEvent();
                        }
                    }
                    else
                        MessageBox.Show("The calculation is already active and can be found in the 'activated calculations' task", "Activate calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Set on the UI thread when a tool below main version 6 is launched through a worker, and
        /// cleared in the worker's DoWork after the ActiveCalculation constructor returns; while it
        /// is set, further such launches are refused.
        /// </summary>
        private bool _oldBrixExplorerLaunched;

        /// <summary>
        /// Default does no upgrade and returns false, so activation carries on.
        /// </summary>
        protected virtual bool UpdateVersion(ICalculation calc)
        {
            return false;
        }

        /// <summary>
        /// Default allows every calculation; subclasses may refuse activation.
        /// </summary>
        protected virtual bool CheckLicense(ICalculation calc)
        {
            return true;
        }

        /// <summary>
        /// Offline counterpart of ActivateCalculation that reads tool data from the element's
        /// attributes. It has no lock or ownership checks, and the HTML branch raises no events and
        /// attempts no version upgrade.
        /// </summary>
        protected void ActivateCalculation(XmlElement xmlcalc)
        {
            try
            {
                // Remove calculations from active list when not active anymore.
                for (int i = _activatedcalculationsoffline.Count - 1; i >= 0; i--)
                {
                    if (_activatedcalculationsoffline[i].GetAttribute("IsActive") != "Yes")
                        _activatedcalculationsoffline.RemoveAt(i);
                }
                if (xmlcalc != null)
                {
                    if (!IsCalculationActivated(xmlcalc))
                    {
                        var calculationToolLibrary = ServiceContainer.Current.GetObject<ICalculationToolLibrary>(false);
                        bool isHtmlTool;
                        var currentVersion = xmlcalc.GetAttribute("ToolVersion");
                        var progId = xmlcalc.GetAttribute("ProgID");
                        var strTypeCalcProg = calculationToolLibrary.GetToolClrType(progId, currentVersion, out isHtmlTool);
                        // Enum.Parse throws on a missing or unknown ToolType attribute; the outer
                        // catch then shows the exception message.
                        var toolType = (ToolType)Enum.Parse(typeof(ToolType), xmlcalc.GetAttribute("ToolType"));
                        bool showOldBriX = false;

                        // Before a non-HTML Nauticus tool is launched offline, its explorer
                        // executable and profile must exist. An ".xml" profile selects the .NET
                        // explorer paths, and any other extension selects the COM paths.
                        if (!isHtmlTool && toolType == ToolType.Nauticus)
                        {
                            // Check for BriX Com registration
                            var fpath = FileVisitor.NauticusProfile(progId);
                            var explorerNetPath = Path.GetExtension(fpath) == ".xml" ? PathUtility.GetBrixExplorerNetPath() : PathUtility.GetBrixExplorerComPath();
                            var explorerNetProfilePath = Path.GetExtension(fpath) == ".xml" ? PathUtility.GetBrixExplorerNetProfilePath() : PathUtility.GetBrixExplorerComProfilePath();
                            // If the profile path from NauticusProfile is already absolute,
                            // Path.Combine returns it unchanged and the profile folder is ignored.
                            explorerNetProfilePath = Path.Combine(explorerNetProfilePath, fpath);

                            // Check for valid and correct paths
                            bool exefileexists = false;
                            // Any exception from FileInfo, such as an invalid path, leaves both
                            // flags false, so the "cannot find BriX Explorer" message is shown.
                            try
                            {
                                FileInfo ff = new FileInfo(explorerNetPath);
                                FileInfo fp = new FileInfo(explorerNetProfilePath);
                                exefileexists = ff.Exists;
                                // Here showOldBriX only records whether the profile file exists;
                                // the version-based gating below uses the separate oldBriX flag.
                                showOldBriX = fp.Exists;
                            }
                            catch
                            {
                            }
                            if (!exefileexists)
                            {
                                MessageBox.Show("Cannot find BriX Explorer for COM-tools!",
                                    "Activate calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            if (!showOldBriX)
                            {
                                MessageBox.Show("Cannot find the profile for the COM-tool!",
                                    "Activate calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                        }

                        if (!isHtmlTool)
                        {
                            bool oldBriX = false;
                            if (toolType == ToolType.Nauticus)
                            {
                                // Main version below 6 counts as the old explorer; an empty
                                // ToolVersion maps to 0 and so also counts as old. Only one such
                                // tool may be running at a time.
                                var mainVersion = currentVersion == "" ? 0 : Convert.ToInt32(VersionService.GetMainVersion(currentVersion));
                                if (mainVersion < 6)
                                    oldBriX = true;
                            }
                            if (oldBriX && _oldBrixExplorerLaunched)
                            {
                                MessageBox.Show("Please close opened calculation tools before activating a new one.", @"Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            if (oldBriX)
                                _oldBrixExplorerLaunched = true;
                            // The flag is written onto the element itself; when something later
                            // changes it from "Yes", the pruning loop at the top drops the element
                            // from the list.
                            xmlcalc.SetAttribute("IsActive", "Yes");
                            _activatedcalculationsoffline.Add(xmlcalc);
                            var bw = new BackgroundWorker();
                            bw.DoWork += backgroundWorker_ActivateCalculation_DoWork;
                            bw.RunWorkerCompleted += backgroundWorker_ActivateCalculation_RunWorkerCompleted;
                            bw.ProgressChanged += backgroundWorker_ActivateCalculation_ProgressChanged;
                            bw.RunWorkerAsync(xmlcalc);
                        }
                        else
                        {
                            // Offline HTML tools use the static Licence check rather than the
                            // overridable CheckLicense hook.
                            if (!Licence.CheckCalculationToolLicence(xmlcalc)) return;
                            xmlcalc.SetAttribute("IsActive", "Yes");
                            _activatedcalculationsoffline.Add(xmlcalc);
                            Workflow.ActivateCalculationActivity(strTypeCalcProg, xmlcalc);
                        }
                    }
                    else
                        MessageBox.Show("The calculation is already active and can be found in the 'activated calculations' task", "Activate calculation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Default copies nothing and returns null; subclasses that support copying override it.
        /// </summary>
        public virtual ICalculation CopyCalculation(ICalculation calc)
        {
            return null;
        }

        // worker functions
        protected void backgroundWorker_ActivateCalculation_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. An ICalculation argument is matched with "is", so derived
            // types qualify; an XmlElement must match its type exactly. Each path then clears the
            // launch flag for tools below main version 6.
            if (e.Argument != null)
            {
                if (e.Argument is ICalculation)
                {
                    var calc = (ICalculation)e.Argument;
                    // The instance is not kept; the ActiveCalculation constructor does the
                    // activation work.
                    new ActiveCalculation(calc);
                    if (calc.ToolType == ToolType.Nauticus)
                    {
                        var mainVersion = calc.ToolVersion == "" ? 0 : Convert.ToInt32(VersionService.GetMainVersion(calc.ToolVersion));
                        if (mainVersion < 6)
                            _oldBrixExplorerLaunched = false;
                    }
                }
                else if (e.Argument.GetType() == typeof(XmlElement))
                {
                    var xmlcalc = (XmlElement)e.Argument;
                    new ActiveCalculation(xmlcalc);
                    // The offline path compares the raw ToolType attribute with the text
                    // "Nauticus" instead of parsing it to the enum.
                    if (xmlcalc.GetAttribute("ToolType") == "Nauticus")
                    {
                        var mainVersion = xmlcalc.GetAttribute("ToolVersion") == "" ? 0 : Convert.ToInt32(VersionService.GetMainVersion(xmlcalc.GetAttribute("ToolVersion")));
                        if (mainVersion < 6)
                            _oldBrixExplorerLaunched = false;
                    }
                }
            }
        }

        protected void backgroundWorker_ActivateCalculation_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// When the worker was started from the UI thread, BackgroundWorker raises this event on
        /// that thread, so the refresh hook can touch controls.
        /// </summary>
        protected void backgroundWorker_ActivateCalculation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RefreshDgvAttaCalcs();
        }

        /// <summary>
        /// Default does nothing; subclasses refresh their grid of attached or activated
        /// calculations here.
        /// </summary>
        protected virtual void RefreshDgvAttaCalcs()
        {
            // Override this in the child class
        }

        /// <summary>
        /// Writes a stored calculation's data to a folder the user picks. Export is refused when
        /// there are no attachments or when any attachment has null Data.
        /// </summary>
        protected void ExportCalculation(ICalculation calc)
        {
            if (calc == null)
                return;

            var caption = "Export calculation";
            if (calc.Attachments == null || calc.Attachments.Count == 0 || (calc.Attachments.Count > 0 && calc.Attachments.Any(cal => cal.Data == null)))
            {
                MessageBox.Show("Calculation has no data to export.", caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string name = string.Empty;
            string ext = string.Empty;
            var filter = "XML files (*.xml)|*.xml";
            if (calc.ToolType == ToolType.Brix || calc.ToolType == ToolType.COM)
            {
                // For Brix and COM tools the suggested name and extension come from the first
                // attachment. A null file name passes through Path.GetFileName as null, which
                // leaves ext empty and keeps the XML filter.
                name = Path.GetFileName(calc.Attachments.FirstOrDefault()?.FileName);
                if (!string.IsNullOrEmpty(name))
                    ext = Path.GetExtension(name).Trim(new[] { ' ', '.' });
            }
            else
            {
                name = calc.CalculationName;
                ext = "xml";
            }
            // Any extension other than xml (case-insensitive) gets its own filter. For "run.dat"
            // the filter becomes "DAT files (*.dat)|*.dat|All files (*.*)|*.*".
            if (!string.IsNullOrEmpty(ext) && string.Compare(ext, "xml", true) != 0)
                filter = ext.ToUpper() + " files (*." + ext.ToLower() + ")|*." + ext.ToLower();
            filter += "|All files (*.*)|*.*";
            var sfd = new SaveFileDialog { FileName = name, Title = "Save calculation", DefaultExt = ext, Filter = filter };
            // Characters that are invalid in file names are replaced with spaces in the suggested
            // name, so "A/B" becomes "A B".
            foreach (var charToReplace in Path.GetInvalidFileNameChars())
            {
                if (sfd.FileName.IndexOf(charToReplace) != -1)
                {
                    sfd.FileName = sfd.FileName.Replace(charToReplace, ' ');
                }
            }
            if (sfd.ShowDialog() == DialogResult.Cancel)
                return;

            string foldername = Path.GetDirectoryName(sfd.FileName);

            // ExportToFolder receives both the folder and the chosen path; the out string holds
            // the written file names on success and the text shown as the error on failure.
            if (!calc.ExportToFolder(foldername, sfd.FileName, out var filenames))
            {
                MessageBox.Show(filenames, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageBox.Show("The following calculation file was exported:\r\n\r\n" + filenames, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Offline export copies the per-OID ".bin" file written by TakeCalculationOffline to the
        /// chosen path.
        /// </summary>
        protected void ExportCalculation(XmlElement xmlcalc)
        {
            if (xmlcalc == null)
                return;

            var caption = "Export calculation";
            // The source path is built from the roaming application-data folder, a fixed subfolder
            // and the element's OID attribute.
            var fsource = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + xmlcalc.GetAttribute("OID") + ".bin");
            if (!File.Exists(fsource))
            {
                MessageBox.Show("Calculation has no data to export.", caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var sfd = new SaveFileDialog { Title = "Save calculation", DefaultExt = "xml", Filter = "XML files (*.xml)|*.xml" };
            if (sfd.ShowDialog() == DialogResult.Cancel)
                return;

            try
            {
                // Overwrite is allowed; SaveFileDialog asks for confirmation of an existing file
                // by default.
                File.Copy(fsource, sfd.FileName, true);
                MessageBox.Show("The following calculation file was exported:\r\n\r\n" + sfd.FileName, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Failed to export calculation.", caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Error(typeof(CalculationManagerBase), "Unable to take attachment offline", ex);
            }
        }

        /// <summary>
        /// Opens an attachment on a background worker unless it is already open. Only exceptions
        /// raised while starting the worker reach this catch, where they are logged and shown.
        /// </summary>
        protected void OpenAttachment(IAttachment att)
        {
            try
            {
                if (att != null)
                {
                    if (!att.IsOpen)
                    {
                        var bw = new BackgroundWorker();
                        bw.DoWork += backgroundWorker_OpenAttachment_DoWork;
                        bw.RunWorkerCompleted += backgroundWorker_OpenAttachment_RunWorkerCompleted;
                        bw.ProgressChanged += backgroundWorker_OpenAttachment_ProgressChanged;
                        bw.RunWorkerAsync(att);
                    }
                    else
                        MessageBox.Show("This attachment is already open", "Open attachment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                log.Error(typeof(CalculationManagerBase), string.Format("Failed to open attachment {0}", att), ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Any IsOpen value other than "Yes", including a missing attribute, counts as closed and
        /// lets the open go ahead.
        /// </summary>
        protected void OpenAttachment(XmlElement xmlatt)
        {
            try
            {
                if (xmlatt != null)
                {
                    if (xmlatt.GetAttribute("IsOpen") != "Yes")
                    {
                        var bw = new BackgroundWorker();
                        bw.DoWork += backgroundWorker_OpenAttachment_DoWork;
                        bw.RunWorkerCompleted += backgroundWorker_OpenAttachment_RunWorkerCompleted;
                        bw.ProgressChanged += backgroundWorker_OpenAttachment_ProgressChanged;
                        bw.RunWorkerAsync(xmlatt);
                    }
                    else
                        MessageBox.Show("This attachment is already open", "Open attachment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                log.Error(typeof(CalculationManagerBase), "Failed to open attachment " + xmlatt?.Name, ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Chooses the OpenAttachment constructor by argument type: an exact XmlElement goes to the
        /// offline path, and anything else is cast to IAttachment.
        /// </summary>
        private void backgroundWorker_OpenAttachment_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.GetType() == typeof(XmlElement))
            {
                new OpenAttachment((XmlElement)e.Argument);
            }
            else
            {
                new OpenAttachment((IAttachment)e.Argument);
            }
        }

        private void backgroundWorker_OpenAttachment_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void backgroundWorker_OpenAttachment_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Takes this tool's scope off the job open list before the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_scope != null)
                _scope.RemoveMeFromJobOpenList();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Changes the description only when the properties dialog returns OK, then queues a save.
        /// </summary>
        protected void ModifyAttachment(IAttachment att)
        {
            if (att == null) return;
            var fap = new frmAttachmentProperties(att);
            if (fap.ShowDialog() != DialogResult.OK) return;
            att.Description = fap.Description;
            BackgroundSaving.Save("Edit attachment description");
        }

        /// <summary>
        /// Light-entry variant that does the same dialog round trip but skips the store save when
        /// offline.
        /// </summary>
        protected void ModifyAttachment(ILightCalculation lc)
        {
            if (lc == null) return;
            var fap = new frmAttachmentProperties(lc);
            if (fap.ShowDialog() != DialogResult.OK) return;
            lc.Description = fap.Description;
            if(!OfflineService.IsOffline)
                BackgroundSaving.Save("Edit attachment description");
        }

        /// <summary>
        /// Tries to lock each calculation for the current user and returns whether any lock was
        /// set. It does not save, so the caller must persist a true result. Every refusal is
        /// collected into one message box.
        /// </summary>
        protected bool LockCalculations(List<ICalculation> calcs)
        {
            var currentuser = Environment.UserName;
            var currEmp = ServiceContainer.Current.GetObject<IEmployee>(currentuser);

            string message = "";
            bool changed = false;
            foreach (var calc in calcs)
            {
                string lockedby = calc.LockedBy.ToUpper();
                string openedby = calc.OpenedBy.ToUpper();
                bool opened = IsCalculationActivated(calc);
                // An OpenedBy that names the current user but belongs to a calculation no longer
                // activated is treated as stale and ignored. OpenedBy "ABC" with user "abc" and
                // nothing active counts as free.
                if (openedby == currentuser.ToUpper() && opened == false)
                    openedby = "";

                // Check for valid users that has opened or are responsible
                if(openedby != "")
                {
                    var emp = ServiceContainer.Current.GetObject<IEmployee>(openedby);
                    message += "Calculation \"" + calc.CalculationName + "\" is in use by " + emp + "\r\n";
                }
                else if(lockedby == "")
                {
                    var respemp = calc.ModifiedBy;
                    if(!currEmp.IsToolAdmin && respemp.Signature != currEmp.Signature)
                        message += "Calculation \"" + calc.CalculationName + "\" is owned by " + respemp + "\r\n";
                    else
                    {
                        calc.LockedBy = currEmp.Signature;
                        
                        // The icon is refreshed because FixCalculationIcon gives locked
                        // calculations the admin icon.
                        FixCalculationIcon(calc);
                        changed = true;
                    }
                }
            }

            if (message != "")
                MessageBox.Show(message, "Lock calculations", MessageBoxButtons.OK, MessageBoxIcon.Information);

            return changed;
        }

        protected void btnLockCalculations_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears locks held on the given calculations, allowed only for the ModifiedBy owner or a
        /// tool admin, regardless of who set the lock or opened the calculation. Like
        /// LockCalculations, it returns whether anything changed and leaves saving to the caller.
        /// </summary>
        protected bool UnlockCalculations(List<ICalculation> calcs)
        {
            var currEmp = ServiceContainer.Current.GetObject<IEmployee>(Environment.UserName);

            string message = "";
            bool changed = false;
            foreach (var calc in calcs)
            {
                string lockedby = calc.LockedBy.ToUpper();
                if (lockedby != "")
                {
                    var respemp = calc.ModifiedBy;
                    if (!currEmp.IsToolAdmin && respemp.Signature != currEmp.Signature)
                        message += "Calculation \"" + calc.CalculationName + "\" is owned by " + respemp + "\r\n";
                    else
                    {
                        calc.LockedBy = "";
                        
                        FixCalculationIcon(calc);
                        changed = true;
                    }
                }
            }

            if (message != "")
                MessageBox.Show(message, "Unlock calculations", MessageBoxButtons.OK, MessageBoxIcon.Information);

            return changed;
        }

        protected void btnUnlockCalculations_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Chooses the list icon. Any lock takes priority. Then ToolType.Nauticus calculations are
        /// matched on their upper-cased Tool name, with "(BETA)" variants sharing the release icon,
        /// and everything else gets the generic calculation icon.
        /// </summary>
        protected void FixCalculationIcon(ICalculation calc)
        {
            if (calc.LockedBy != "")
                calc.CalculationIcon = Properties.Resources.AdminAccess;
            else if (calc.ToolType == ToolType.Nauticus)
            {
                string tooldata = calc.Tool.ToUpper();
                if (tooldata == "GEAR RATING" || tooldata == "GEAR RATING (BETA)")
                    calc.CalculationIcon = Properties.Resources.Gear_RT;
                else if (tooldata == "GEAR FACELOAD")
                    calc.CalculationIcon = Properties.Resources.Gear_FL;
                else if (tooldata == "SHAFT ALIGNMENT" || tooldata == "SHAFT ALIGNMENT (BETA)")
                    calc.CalculationIcon = Properties.Resources.Shaftalign;
                else if (tooldata == "SHAFT FATIGUE")
                    calc.CalculationIcon = Properties.Resources.Shafting;
                else if (tooldata == "CRANKSHAFT FATIGUE" || tooldata == "CRANKSHAFT FATIGUE (BETA)")
                    calc.CalculationIcon = Properties.Resources.Crankshaft;
                else if (tooldata == "TORSIONAL VIBRATIONS")
                    calc.CalculationIcon = Properties.Resources.TVC;
                else if (tooldata == "PROPELLER BLADE")
                    calc.CalculationIcon = new Icon(Properties.Resources.Propeller_256, new Size(16, 16));
                else if (tooldata == "CONTROLLABLE PITCH MECHANISM")
                    calc.CalculationIcon = new Icon(Properties.Resources.CP_mech_256, new Size(16, 16));
                else
                    calc.CalculationIcon = Properties.Resources.Calculation;
            }
            else
                calc.CalculationIcon = Properties.Resources.Calculation;
        }

        /// <summary>
        /// Shows a calculation's history as an RTF report; a null calculation or empty history
        /// returns without any message.
        /// </summary>
        protected void ShowCalculationHistory(ICalculation calc)
        {
            if (calc == null) return;

            var hist = calc.History;
            if (string.IsNullOrEmpty(hist)) return;

            var rtf = new RTFBuilder();
            rtf.AddHeadline("Calculation history\r\n");
            // Both CR and LF split the text, and empty pieces are dropped, so "a\r\n\r\nb" gives
            // the two lines "a" and "b".
            var historyParts = hist.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in historyParts)
                rtf.AddText(item);

            // The file name carries a month_day_year_hour_minute_second stamp on a 24-hour clock,
            // so reports created in different seconds do not overwrite each other.
            var path = Path.Combine(FileVisitor.GetTempPath(),
                string.Format("Report_WorkflowManagerCalculationHistory_{0}.rtf", DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss")));

            if (!rtf.Open(path))
            {
                MessageBox.Show("Failed to open the report: " + path, "Open report", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Finds the Project element whose OID attribute equals the light project's OID, or null
        /// when none matches.
        /// </summary>
        private XmlElement GetXmlProject(ILightProject lp)
        {
            return (XmlElement)OfflineService.Offline.SelectSingleNode("Offline/Project[@OID='" + lp.OID + "']");
        }

        /// <summary>
        /// Returns null when either the project or the scope named by lp.ScopeOID is missing from
        /// the offline document.
        /// </summary>
        protected XmlElement GetXmlScope(ILightProject lp)
        {
            XmlElement xmlscope = null;
            var xmlproject = GetXmlProject(lp);
            if (xmlproject != null)
                xmlscope = (XmlElement)xmlproject.SelectSingleNode("Scope[@OID='" + lp.ScopeOID + "']");

            return xmlscope;
        }

        /// <summary>
        /// Wrapper that logs any exception and returns null instead of throwing.
        /// </summary>
        protected XmlElement AddNewOfflineCalculation(ILightProject lp, string calcName)
        {
            XmlElement xmlcalc = null;

            try
            {
                var xmlscope = GetXmlScope(lp);
                xmlcalc = AddNewOfflineCalculation(xmlscope, calcName);
            }
            catch (Exception ex)
            {
                log.Error(typeof(CalculationManagerBase), "Unable to create offline calculation", ex);
            }

            return xmlcalc;
        }

        /// <summary>
        /// A null scope returns null. The new element holds only Name and a fresh OID and is not
        /// saved to disk here, so the caller must save the offline document.
        /// </summary>
        protected XmlElement AddNewOfflineCalculation(XmlElement xmlscope, string calcName)
        {
            XmlElement xmlcalc = null;

            if (xmlscope != null)
            {
                xmlcalc = OfflineService.Offline.CreateElement("Calculation");
                xmlcalc.SetAttribute("Name", calcName);
                xmlcalc.SetAttribute("OID", Guid.NewGuid().ToString());
                xmlscope.AppendChild(xmlcalc);
            }

            return xmlcalc;
        }

        /// <summary>
        /// Copies a stored calculation into the offline scope and marks it as offline. When an
        /// element with the same OID already exists, that element is returned without writing data
        /// or changing OfflineBy. Failures are logged and never thrown, and the offline XML itself
        /// is not saved here.
        /// </summary>
        protected XmlElement TakeCalculationOffline(XmlElement xmlscope, ICalculation calc)
        {
            XmlElement xmlcalc = null;

            try
            {
                if (xmlscope != null)
                {
                    xmlcalc = (XmlElement)xmlscope.SelectSingleNode("Calculation[@OID='" + calc.OID + "']");
                    if (xmlcalc == null)
                    {
                        xmlcalc = OfflineService.Offline.CreateElement("Calculation");
                        xmlcalc.SetAttribute("Name", calc.CalculationName);
                        // LastModified is written using the current culture; ConvertOfflineData
                        // parses it with DateTime.Parse, so reading it back relies on the same
                        // culture settings.
                        xmlcalc.SetAttribute("LastModified", calc.LastModified.ToString());
                        xmlcalc.SetAttribute("ProductName", calc.ProductName);
                        xmlcalc.SetAttribute("Comments", calc.Comments);
                        xmlcalc.SetAttribute("Status", calc.Status.ToString());
                        xmlcalc.SetAttribute("ToolVersion", calc.ToolVersion);
                        xmlcalc.SetAttribute("CalculationProgram", calc.CalculationProgram);
                        xmlcalc.SetAttribute("ProgID", calc.ProgID);
                        xmlcalc.SetAttribute("Tool", calc.Tool);
                        xmlcalc.SetAttribute("ToolType", calc.ToolType.ToString());
                        xmlcalc.SetAttribute("Description", calc.Description);
                        xmlcalc.SetAttribute("OID", calc.OID.ToString());
                        xmlscope.AppendChild(xmlcalc);

                        // Save attachments
                        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\");

                        var att = calc.Attachments;
                        if (att != null && att.Count > 0)
                        {
                            try
                            {
                                // Only the first attachment is saved; its bare file name is
                                // recorded so the file can be identified later.
                                FileVisitor.WriteAllBytes(folder + calc.OID + ".bin", att[0].Data);
                                xmlcalc.SetAttribute("FileName", Path.GetFileName(att[0].FileName));
                            }
                            catch (Exception ex)
                            {
                                log.Error(typeof (CalculationManagerBase), "Unable to write calculation to stream", ex);
                            }
                        }
                        // A Brix calculation with no attachments gets the tool's bytes for the
                        // version equal to VersionLatest; if no listed version matches, no file is
                        // written.
                        if (att != null && att.Count == 0 && calc.ToolType == ToolType.Brix)
                        {
                            var tool = ServiceContainer.Current.GetObject<ICalculationTool>(new Guid(calc.ProgID));

                            var clib = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
                            var vers = clib.GetVersions(tool);
                            if (vers.Count > 0)
                            {
                                var latest = tool.VersionLatest;
                                int i = 0;
                                ICalculationTool calctool = null;
                                for (; i < vers.Count; i++)
                                {
                                    if (vers[i].Version == latest)
                                    {
                                        calctool = vers[i];
                                        break;
                                    }
                                }

                                if (calctool != null)
                                {
                                    FileVisitor.WriteAllBytes(folder + calc.OID + ".bin", calctool.ByteArray);
                                    xmlcalc.SetAttribute("FileName", Path.GetFileName(calctool.OriginalPath));
                                }
                            }
                        }

                        // OfflineBy holds the user name as returned by the OS; ActivateCalculation
                        // upper-cases both sides, so case differences do not matter.
                        calc.OfflineBy = Environment.UserName;
                        BackgroundSaving.Save("Taking calculation offline");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(typeof(CalculationManagerBase), "Unable to take calculation offline", ex);
            }

            return xmlcalc;
        }

        protected XmlElement TakeCalculationOffline(ILightProject lp, ICalculation calc)
        {
            var xmlscope = GetXmlScope(lp);
            return TakeCalculationOffline(xmlscope, calc);
        }

        /// <summary>
        /// Brings an offline calculation back online by copying the element's attributes onto the
        /// stored calculation and loading its ".bin" file. It needs an element created by
        /// TakeCalculationOffline: one from AddNewOfflineCalculation has no LastModified or Status,
        /// and DateTime.Parse or Enum.Parse would throw.
        /// </summary>
        protected void ConvertOfflineData(XmlElement xmlcalc, ICalculation calc)
        {
            calc.CalculationName = xmlcalc.GetAttribute("Name");
            calc.LastModified = DateTime.Parse(xmlcalc.GetAttribute("LastModified"));
            calc.ProductName = xmlcalc.GetAttribute("ProductName");
            calc.Comments = xmlcalc.GetAttribute("Comments");
            calc.Status = (CalculationStatus)Enum.Parse(typeof(CalculationStatus), xmlcalc.GetAttribute("Status"));
            calc.ToolVersion = xmlcalc.GetAttribute("ToolVersion");
            calc.Description = xmlcalc.GetAttribute("Description");
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\");
            // The file replaces the first attachment when one exists, identified by its OID.
            calc.ReplaceFile(calc.Attachments?.Count > 0 ? calc.Attachments[0].OID : new Guid(), Path.Combine(folder, xmlcalc.GetAttribute("OID") + ".bin"));
            // Clearing OfflineBy removes the offline-by check that forces other users into
            // read-only mode.
            calc.OfflineBy = "";
            BackgroundSaving.Save("Taking calculation online");
        }

        protected bool DrawingIsOffline(XmlElement xmlscope, IDrawing draw)
        {
            if (xmlscope != null && draw != null)
            {
                // The drawing's OID is read through the IAttachment interface and matched against
                // Drawing children of the scope.
                var xmldrawing = (XmlElement)xmlscope.SelectSingleNode("Drawing[@OID='" + ((IAttachment)draw).OID + "']");
                return xmldrawing != null;
            }

            return false;
        }

        /// <summary>
        /// An attachment entry is checked first and returns at once; a calculation entry is checked
        /// next; an entry that is neither, or null input, gives false.
        /// </summary>
        protected bool LightCalculationIsOffline(XmlElement xmlscope, ILightCalculation lc)
        {
            if (xmlscope != null && lc != null)
            {
                if (lc.IsAttachment)
                {
                    var xmlatt = (XmlElement)xmlscope.SelectSingleNode("Attachment[@OID='" + lc.Attachment.OID + "']");
                    return xmlatt != null;
                }
                if (lc.IsCalculation)
                {
                    var xmlatt = (XmlElement)xmlscope.SelectSingleNode("Calculation[@OID='" + lc.Calculation.OID + "']");
                    return xmlatt != null;
                }
            }

            return false;
        }

        protected bool IsValidProject()
        {
            return true;
        }

        /// <summary>
        /// Enables the control when a current, non-historic project is loaded and returns true.
        /// Otherwise it disables the control, sets the parent form's title to a placeholder and
        /// returns false.
        /// </summary>
        protected bool UpdateProjectUI()
        {
            Enabled = true;
            if (_project == null || _project.IsHistoric)
            {
                Enabled = false;
                if (ParentForm != null)
                {
                    ParentForm.Text = "<no name> (<no id>)" + " - Machinery Calculations";
                }
                return false;
            }
            return true;
        }
    }
}
