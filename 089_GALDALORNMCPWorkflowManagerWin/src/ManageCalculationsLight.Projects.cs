/*
 * Drives the project side of the light calculation manager: it finishes icon loading, keeps the
 * project filter combos and their backing value sets in step with the project list, and handles
 * creating, editing and completing projects, deleting calculations and dropping drawing files.
 * Project rows come from projectsBindingSource, whose current ILightProjectProxy wraps the
 * RealLightProject that edits and deletions change; proxy and real project are updated together so
 * the grid and the project agree. The dictionaries _projectCategories, _projectNames,
 * _responsibles and _units serve as sets of distinct values whose values stay 0, and they feed the
 * combos through FillProjectCombos and UpdateCombos. Persistence goes through the shared
 * Utility.BackgroundSaving, whose CallBack is assigned just before a Save call to refresh lists or
 * re-enable the UI. _allowSearch is cleared around programmatic combo changes and while a project
 * save runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.BRIX.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using static GALDALOR.NMCP.WorkflowManager.BL.ObjectContainer;
namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Manage Calculations Tool
    /// </summary>
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        #region Event Handlers
        /// <summary>
        /// Runs when the icon library worker ends. The fixed default and calculation-type icons are
        /// added first under their keys, then each library item that has an icon, all into the
        /// shared StaticIconMember.Icons list.
        /// </summary>
        private void LoadIconLibraryCompeleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // On a failed load nothing is added and _isLoadIconsCompleted stays unset, so this
            // handler does not enable the toolbar.
            if (e.Error != null)
            {
                return;
            }
            // e.Result is cast directly, so a worker result of any other type throws here.
            System.Collections.Generic.IList<GALDALOR.NMCP.WorkflowManager.Models.IIconLibraryItem> list = (System.Collections.Generic.IList<GALDALOR.NMCP.WorkflowManager.Models.IIconLibraryItem>)e.Result;
            StaticIconMember.Icons.Images.Add("DefaultFunction", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Function_in_NPS);
            StaticIconMember.Icons.Images.Add("DefaultProject", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Vessel);
            StaticIconMember.Icons.Images.Add("DefaultComponent", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Component);
            StaticIconMember.Icons.Images.Add("DefaultCalculation", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Calculation);
            StaticIconMember.Icons.Images.Add("__ATTACHMENT__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Attachment);
            StaticIconMember.Icons.Images.Add("__CALCULATION__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Calculation);
            StaticIconMember.Icons.Images.Add("__GEAR RATING__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Gear_RT);
            StaticIconMember.Icons.Images.Add("__GEAR RATING (BETA)__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Gear_RT);
            StaticIconMember.Icons.Images.Add("__GEAR FACELOAD__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Gear_FL);
            StaticIconMember.Icons.Images.Add("__TORSIONAL VIBRATIONS__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.TVC);
            StaticIconMember.Icons.Images.Add("__SHAFT ALIGNMENT__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Shaftalign);
            StaticIconMember.Icons.Images.Add("__SHAFT ALIGNMENT (BETA)__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Shaftalign);
            StaticIconMember.Icons.Images.Add("__SHAFT FATIGUE__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Shafting);
            StaticIconMember.Icons.Images.Add("__SHAFT VIBRATION__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Shafting);
            StaticIconMember.Icons.Images.Add("__CRANKSHAFT FATIGUE__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Crankshaft);
            // Icon(Icon, Size) takes the image nearest to 16x16 from the large multi-size icon
            // resource.
            StaticIconMember.Icons.Images.Add("__PROPELLER BLADE__", new Icon(GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Propeller_256, new Size(16, 16)));
            StaticIconMember.Icons.Images.Add("__CONTROLLABLE PITCH MECHANISM__", new Icon(GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.CP_mech_256, new Size(16, 16)));
            // Items without an icon are skipped, so their ImageKey gets no entry in the shared
            // list.
            foreach (GALDALOR.NMCP.WorkflowManager.Models.IIconLibraryItem item in list)
            {
                if (item.Icon != null)
                {
                    StaticIconMember.Icons.Images.Add(item.ImageKey, item.Icon);
                }
            }
            // The tree uses the shared static icon list, while its state image list is created
            // anew on each call with three keyed markers for functions and components with or
            // without calculations.
            tvFunctions.ImageList = StaticIconMember.Icons;
            tvFunctions.StateImageList = new System.Windows.Forms.ImageList();
            tvFunctions.StateImageList.Images.Add("__FUNCTIONWITHCALCULATION__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Calculation);
            tvFunctions.StateImageList.Images.Add("__COMPONENTWITHCALCULATION__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Calc_w_wheel_256);
            tvFunctions.StateImageList.Images.Add("__COMPONENTWITHOUTCALCULATION__", GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Component);
            // The toolbar is enabled here only when the project load flag has also been set.
            _isLoadIconsCompleted = true;
            if (_isLoadIconsCompleted && _isLoadProjectsCompleted)
            {
                SetToolbarStatus(true);
            }
        }

        /// <summary>
        /// Restores the last used filter values from settings, using DefaultFilter wherever a saved
        /// value is empty, then runs one search.
        /// </summary>
        private void SetSearchFilters()
        {
            // Searching is held off while the four texts change and allowed again before the
            // single explicit Search call.
            _allowSearch = false;
            comboProjectNameFilter.Text = String.IsNullOrEmpty(GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectName) ? ManageCalculationsLight.DefaultFilter : GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectName;
            comboResponsibleFilter.Text = String.IsNullOrEmpty(GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentResponsible) ? ManageCalculationsLight.DefaultFilter : GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentResponsible;
            comboUnitFilter.Text = String.IsNullOrEmpty(GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentUnit) ? ManageCalculationsLight.DefaultFilter : GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentUnit;
            comboStatusFilter.Text = String.IsNullOrEmpty(GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentStatus) ? ManageCalculationsLight.DefaultFilter : GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentStatus;
            _allowSearch = true;
            Search();
        }

        /// <summary>
        /// Shows the created date column through Localization with the short-date specifier "d";
        /// other columns and null values keep the grid's default formatting.
        /// </summary>
        public void dgvProjects_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value == null) return;
            if (e.ColumnIndex == createdDateDataGridViewColumn.Index)
            {
                // A value Localization cannot convert is left as it is, but FormattingApplied is
                // still set, so the grid shows the raw text without formatting it further.
                try
                {
                    e.Value = (new Localization()).DateTimeString(e.Value.ToString(), "d", null);
                }
                catch { }
                e.FormattingApplied = true;
            }
        }


        /// <summary>
        /// Returns true if any of the selected calculations has a status other than draft
        /// </summary>
        /// <returns></returns>
        private bool HasNonDraftStatusCalForCaldelioUser()
        {
            // Checks every calculation returned by GetCurrentLightCalculations, not only the
            // focused one; an empty selection yields false.
            return GetCurrentLightCalculations().Any(lc => Workflow.IsCalculationNonDraftStatus(lc.Calculation));
        }

        /// <summary>
        /// Deletes the selected calculations of the current project after confirmation, then saves
        /// each deletion in the background and refreshes once all saves have called back.
        /// </summary>
        private void DeleteCalculations()
        {
            // Nothing happens, and no message is shown, when no project is current, the project is
            // completed, or any selected calculation is past draft status.
            ILightProject project = (ILightProjectProxy)projectsBindingSource.Current != null ? ((ILightProjectProxy)projectsBindingSource.Current).RealLightProject : null;
            if (project == null || project.Completed || HasNonDraftStatusCalForCaldelioUser())
            {
                return;
            }
            IList<ILightCalculation> calcs = this.GetCurrentLightCalculations();
            if (calcs.Count == 0) return;

            // A single activated calculation blocks the whole batch before anything is removed.
            if (calcs.Any(lc => IsCalculationActivated(lc.Calculation)))
            {
                MessageBox.Show("Deleting calculations is not allowed because one of the selected calculations is activated.", "Delete calculation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter cancels.
            if (MessageBox.Show(@"Delete selected calculation(s)?", @"Delete calculation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) !=
                DialogResult.Yes)
            {
                return;
            }

            // isAllCalculation becomes false if any selected entry is not a calculation;
            // RefreshDatabase then skips the database refresh.
            bool isAllCalculation = true;
            int savingInProgress = 0;
            List<ILightCalculation> deleted = new List<ILightCalculation>();
            // The index of the first selected calculation is taken before the loop, since
            // DeleteCalculationImpl removes the entries from the lists; RefreshCalculationList
            // later receives it.
            int indexofDeletedCalc = IndexOfCalculation(calcs[0].Calculation);
            foreach (ILightCalculation lc in calcs)
            {
                if (!lc.IsCalculation)
                {
                    isAllCalculation = false;
                }
                // Only entries that DeleteCalculationImpl reports as removed are saved; entries
                // locked or opened by others stay and are skipped.
                if (DeleteCalculationImpl(lc))
                {
                    deleted.Add(lc);
                }
            }
            // Every closure shares the one savingInProgress counter, so the refresh runs on the
            // callback that brings it to deleted.Count; with three deletions, the third callback
            // refreshes. When nothing was deleted, no save and no refresh happen.
            foreach (ILightCalculation lc in deleted)
            {
                Action process = delegate
                {
                    if (++savingInProgress == deleted.Count)
                    {
                        RefreshDatabase(isAllCalculation, indexofDeletedCalc, "Delete Calculation");
                    }
                };
                // The shared BackgroundSaving instance gets its CallBack assigned right before
                // each Save.
                var backgroundsaving = Utility.BackgroundSaving;
                backgroundsaving.CallBack = process; backgroundsaving.Save("Manage Calculations Tool - Delete calculation", lc.Calculation, SavingType.Delete);
            }
        }

        /// <summary>
        /// Refreshes the current project's database data only in database mode and only when every
        /// deleted entry was a calculation, then reloads the calculation list at currentCalcIndex,
        /// updates the buttons and saves with the log message.
        /// </summary>
        protected override void RefreshDatabase(bool isCalculation, int currentCalcIndex, string logmessage)
        {
            if (CurrentMode == ConnectionMode.Database && isCalculation)
            {
                // Failures of the database refresh are ignored, so the list and buttons still
                // update.
                try
                {
                    ((ILightProjectProxy)projectsBindingSource.Current).RefreshDataBase();
                }
                catch { }
            }
            RefreshCalculationList(currentCalcIndex);
            UpdateCalculationButtonsUIStatus();
            Utility.BackgroundSaving.Save("Manage Calculations Tool - " + logmessage);
        }

        /// <summary>
        /// Returns false, and removes nothing, when the calculation may not be deleted.
        /// </summary>
        private bool DeleteCalculationImpl(ILightCalculation lc)
        {
            // A null entry, a null calculation, or a tree without a selected node that has a Tag
            // all end in false.
            if (lc == null) return false;

            ICalculation calc = lc.Calculation;
            if (calc != null && this.tvFunctions.SelectedNode != null && this.tvFunctions.SelectedNode.Tag != null)
            {
                // User names are compared upper-cased on both sides, so "abc" and "ABC" count as
                // the same user; tool admins pass both checks.
                string user = Environment.UserName.ToUpper();
                IEmployee currentEmployee = ServiceContainer.Current.GetObject<IEmployee>(user);
                string openedBy = calc.OpenedBy.ToUpper();
                string lockedBy = calc.LockedBy.ToUpper();
                // The lock check comes before the open check, so a calculation both locked and
                // opened by other users reports only the lock.
                if (lockedBy != "" && lockedBy != user && !currentEmployee.IsToolAdmin)
                {
                    MessageBox.Show("This calculation " + calc.CalculationName + " is locked by " + ServiceContainer.Current.GetObject<IEmployee>(lockedBy), "Delete calculation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                if (openedBy != "" && openedBy != user && !currentEmployee.IsToolAdmin)
                {
                    MessageBox.Show("This calculation " + calc.CalculationName + " is opened by " + ServiceContainer.Current.GetObject<IEmployee>(openedBy), "Delete calculation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // The calculation is removed from _calclist by OID, from _filteredcalclist by
                // reference, and from the owner's tree nodes and tree object, and then the counts
                // are updated.
                TreeNode owner = this.FindOwnerNode(this.tvFunctions.Nodes, calc.OID);
                // If no owner node holds the OID, none of these removals run, yet true is still
                // returned and the caller schedules the delete save.
                if (owner != null)
                {
                    ICalculation thecalc = _calclist.FirstOrDefault(c => c.OID == calc.OID);
                    if (thecalc != null)
                    {
                        _calclist.Remove(thecalc);
                    }
                    _filteredcalclist.Remove(lc);

                    TreeNode calcnode = FindCalculationNode(owner.Nodes, calc);
                    if (calcnode != null)
                    {
                        owner.Nodes.Remove(calcnode);
                    }
                    ((ITreeObject)owner.Tag).DeleteComponent(calc.OID);
                    UpdateCalculationCount();

                    // Both the grid proxy and the real project lose one calculation, so the shown
                    // NumberOfCalculations and the project's value stay equal; Invalidate repaints
                    // the grid.
                    ILightProjectProxy proxy = (ILightProjectProxy)projectsBindingSource.Current;
                    if (proxy != null)
                    {
                        proxy.NumberOfCalculations--;
                        proxy.RealLightProject.NumberOfCalculations--;
                        dgvProjects.Invalidate();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a dropped file as a drawing of the current project's scope; nothing happens offline
        /// or when no project is current.
        /// </summary>
        private void drawingHighlight_ImageDrop(object sender, DragEventArgs e)
        {
            ILightProjectProxy proxy = (ILightProjectProxy)projectsBindingSource.Current;
            ILightProject project = proxy != null ? proxy.RealLightProject : null;
            if (project != null && !OfflineService.IsOffline)
            {
                // "FileNameW" is the Unicode file-name drop format, which holds a string array;
                // only its first file is used.
                string[] names = (string[])e.Data.GetData("FileNameW");
                if (names != null && names.Length > 0)
                {
                    // The existing name check uses the file name without its extension and is
                    // case-sensitive: dropping "Plan.dwg" clashes with a drawing named "Plan" but
                    // not with one named "plan".
                    if (project.Scope.Drawings.Any(t => t.DrawingName == Path.GetFileNameWithoutExtension(names[0])))
                    {
                        MessageBox.Show("The drawing name is invalid since there is already one drawing has the same name in the same place.", "New Drawing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // When AddDrawing returns null, the highlight and combo stay unchanged and
                    // nothing is saved.
                    IDrawing drawing = project.Scope.AddDrawing(names[0]);
                    if (drawing != null)
                    {
                        this.drawingHighlight.Clear();
                        // Items.Add returns the new item's index, so the new drawing becomes the
                        // selected one.
                        cboDrawing.SelectedIndex = cboDrawing.Items.Add(drawing);
                        Utility.BackgroundSaving.Save("Manage Calculations Tool - Image drop", project.Scope, drawing, SavingType.Add);
                    }
                }
            }
        }
        #endregion Event Handlers

        #region Local Methods
        /// <summary>
        /// Refills the name, responsible and unit combos from the distinct-value sets; categories
        /// have no combo here.
        /// </summary>
        private void FillProjectCombos()
        {
            this.FillProjectCombos(this.comboProjectNameFilter, this._projectNames.Keys);
            this.FillProjectCombos(this.comboResponsibleFilter, this._responsibles.Keys);
            this.FillProjectCombos(this.comboUnitFilter, this._units.Keys);
        }

        private void FillProjectCombos(ToolStripComboBox combo, IEnumerable<string> data)
        {
            // DefaultFilter is always the first item, and offline it is the only one.
            combo.Items.Clear();
            combo.Items.Add(DefaultFilter);
            if (OfflineService.IsOffline)
            { //Reject any changes in combo
                return;
            }
            foreach (string name in data)
            {
                // Null or empty names are skipped.
                if (!String.IsNullOrEmpty(name))
                {
                    combo.Items.Add(name);
                }
            }
            // Index 0 is selected when nothing is selected, with searching held off during the
            // change.
            _allowSearch = false;
            if (combo.SelectedIndex == -1 && combo.Items.Count > 0)
            {
                combo.SelectedIndex = 0;
            }
            _allowSearch = true;
        }

        /// <summary>
        /// Records a new project's category, name, responsible and department in the sets, ignoring
        /// nulls and values already present, and then appends the three shown values to their
        /// combos.
        /// </summary>
        private void UpdateCombos(ILightProjectProxy proxy)
        {
            if (proxy == null) return;
            if (proxy.ProjectCategory != null && !_projectCategories.ContainsKey(proxy.ProjectCategory))
            {
                _projectCategories.Add(proxy.ProjectCategory, 0);
            }
            if (proxy.ProjectName != null && !_projectNames.ContainsKey(proxy.ProjectName))
            {
                _projectNames.Add(proxy.ProjectName, 0);
            }
            if (proxy.Responsible != null && !_responsibles.ContainsKey(proxy.Responsible))
            {
                _responsibles.Add(proxy.Responsible, 0);
            }
            if (proxy.Department != null && !_units.ContainsKey(proxy.Department))
            {
                _units.Add(proxy.Department, 0);
            }
            AddComboItem(comboProjectNameFilter, proxy.ProjectName);
            AddComboItem(comboResponsibleFilter, proxy.Responsible);
            AddComboItem(comboUnitFilter, proxy.Department);
        }

        /// <summary>
        /// Replaces old proxy values with new ones after an edit. The array must hold exactly the
        /// old category, name, responsible and department in that order, as SetProjectData builds
        /// it; a null array or any other length does nothing.
        /// </summary>
        private void UpdateCombos(ILightProjectProxy proxy, string[] toBeUpdatedInCombos)
        {
            if (proxy == null) return;
            if (toBeUpdatedInCombos == null || toBeUpdatedInCombos.Length != 4) return;

            // A set entry is swapped only when the old value is present and the new one is not.
            // For example, renaming "A" to "B" when "B" already exists removes nothing, so "A"
            // stays in the set.
            if (toBeUpdatedInCombos[0] != null && _projectCategories.ContainsKey(toBeUpdatedInCombos[0]) && proxy.ProjectCategory != null && !_projectCategories.ContainsKey(proxy.ProjectCategory))
            {
                _projectCategories.Remove(toBeUpdatedInCombos[0]);
                _projectCategories.Add(proxy.ProjectCategory, 0);
            }
            if (toBeUpdatedInCombos[1] != null && _projectNames.ContainsKey(toBeUpdatedInCombos[1]) && proxy.ProjectName != null && !_projectNames.ContainsKey(proxy.ProjectName))
            {
                _projectNames.Remove(toBeUpdatedInCombos[1]);
                _projectNames.Add(proxy.ProjectName, 0);
            }
            if (toBeUpdatedInCombos[2] != null && _responsibles.ContainsKey(toBeUpdatedInCombos[2]) && proxy.Responsible != null && !_responsibles.ContainsKey(proxy.Responsible))
            {
                _responsibles.Remove(toBeUpdatedInCombos[2]);
                _responsibles.Add(proxy.Responsible, 0);
            }
            if (toBeUpdatedInCombos[3] != null && _units.ContainsKey(toBeUpdatedInCombos[3]) && proxy.Department != null && !_units.ContainsKey(proxy.Department))
            {
                _units.Remove(toBeUpdatedInCombos[3]);
                _units.Add(proxy.Department, 0);
            }

            // Position 0, the category, has no combo, so only positions 1 to 3 reach the combos.
            UpdateComboItem(comboProjectNameFilter, toBeUpdatedInCombos[1], proxy.ProjectName);
            UpdateComboItem(comboResponsibleFilter, toBeUpdatedInCombos[2], proxy.Responsible);
            UpdateComboItem(comboUnitFilter, toBeUpdatedInCombos[3], proxy.Department);
        }

        /// <summary>
        /// Appends a value that is not already in the combo and makes sure an item is selected,
        /// holding off search while the selection changes.
        /// </summary>
        private void AddComboItem(ToolStripComboBox combo, string newValue)
        {
            if (combo.Items.Contains(newValue))
            {
                return;
            }
            combo.Items.Add(newValue);
            _allowSearch = false;
            if (combo.SelectedIndex == -1)
            {
                combo.SelectedIndex = 0;
            }
            _allowSearch = true;
        }

        /// <summary>
        /// Puts newValue where oldValue was, so the combo order is kept. Equal values under a
        /// case-sensitive String.Compare change nothing, and when oldValue is missing, newValue is
        /// appended instead.
        /// </summary>
        private void UpdateComboItem(ToolStripComboBox combo, string oldValue, string newValue)
        {
            if (String.Compare(oldValue, newValue) == 0)
            {
                return;
            }
            int indx = combo.Items.IndexOf(oldValue);
            if (indx == -1)
            {
                this.AddComboItem(combo, newValue);
                return;
            }
            // Remove takes out the first matching item, which is the one found at indx.
            combo.Items.Remove(oldValue);
            combo.Items.Insert(indx, newValue);
        }


        /// <summary>
        /// Offline, the project list comes from the service container; online,
        /// Utility.FindAllProjectsProxy supplies it. The distinct-value sets are rebuilt from it in
        /// both cases.
        /// </summary>
        private void GetProjectList()
        {
            _projects = (OfflineService.IsOffline
                            ? ServiceContainer.Current.GetObject<ILightProjectsProxy>()
                            : Utility.FindAllProjectsProxy());
            SetupAllOnLine();
        }

        /// <summary>
        /// Clears and rebuilds the four sets from _projects, so values of removed projects
        /// disappear; nulls and repeats are skipped.
        /// </summary>
        private void SetupAllOnLine()
        {
            _projectCategories.Clear();
            _projectNames.Clear();
            _responsibles.Clear();
            _units.Clear();
            foreach (ILightProjectProxy proxy in _projects)
            {
                if (proxy.ProjectCategory != null && !_projectCategories.ContainsKey(proxy.ProjectCategory))
                {
                    _projectCategories.Add(proxy.ProjectCategory, 0);
                }
                if (proxy.ProjectName != null && !_projectNames.ContainsKey(proxy.ProjectName))
                {
                    _projectNames.Add(proxy.ProjectName, 0);
                }
                if (proxy.Responsible != null && !_responsibles.ContainsKey(proxy.Responsible))
                {
                    _responsibles.Add(proxy.Responsible, 0);
                }
                if (proxy.Department != null && !_units.ContainsKey(proxy.Department))
                {
                    _units.Add(proxy.Department, 0);
                }
            }
        }
        /// <summary>
        /// Creating is ignored offline. After the dialog is accepted, the new name joins
        /// _projectNames, a new project from the service container is filled and added, and the
        /// grid moves to the last row.
        /// </summary>
        private void btnCreateProject_Click(object sender, EventArgs e)
        {
            if (!OfflineService.IsOffline)
            {
                frmProjectLight fpl = new frmProjectLight(null, this._projectCategories.Keys, this._projectNames.Keys);
                if (fpl.ShowDialog() == DialogResult.OK)
                {
                    // The name is added before SetProjectData runs; the later UpdateCombos(np)
                    // checks ContainsKey, so the name is not added twice.
                    this._projectNames.Add(fpl.ProjectName, 0);
                    ILightProject proj = ServiceContainer.Current.GetObject<ILightProject>();
                    this.SetProjectData(proj, null, fpl, true);
                    projectsBindingSource.Position = projectsBindingSource.Count - 1;
                    UpdateCalculationButtonsUIStatus();
                }
            }
        }

        /// <summary>
        /// Edits the current project in the dialog; nothing happens offline.
        /// </summary>
        private void btnEditProject_Click(object sender, EventArgs e)
        {
            if (!OfflineService.IsOffline)
            {
                ILightProjectProxy projProxy = (ILightProjectProxy)projectsBindingSource.Current;
                ILightProject proj = GetCurrentLightProject(true);
                frmProjectLight fpl = new frmProjectLight(proj, this._projectCategories.Keys, this._projectNames.Keys) { Text = @"Edit project" };
                // The old name is kept before the dialog changes the project, so its set entry can
                // be replaced afterwards.
                string oldName = proj != null ? proj.ProjectName : String.Empty;
                if (fpl.ShowDialog() == DialogResult.OK)
                {
                    // The comparison ignores case, so renaming "Abc" to "ABC" keeps the old key in
                    // _projectNames.
                    if (!fpl.ProjectName.Equals(oldName, StringComparison.OrdinalIgnoreCase))
                    {
                        this._projectNames.Remove(oldName);
                        this._projectNames.Add(fpl.ProjectName, 0);
                    }
                    SetProjectData(proj, projProxy, fpl, false);
                }
            }
        }

        /// <summary>
        /// Copies dialog values onto the project, mirrors them on the existing proxy or, when add
        /// is true, on a new one, refreshes the grid and saves the proxy in the background. Nothing
        /// happens when proj is null.
        /// </summary>
        private void SetProjectData(ILightProject proj, ILightProjectProxy projProxy, frmProjectLight fpl, bool add)
        {
            if (proj == null) return;
            proj.ProjectName = fpl.ProjectName.Trim();
            proj.ProjectReference = fpl.ProjectReference;
            proj.Manufacturer = fpl.Manufacturer;
            proj.ProjectCategory = fpl.Category;
            proj.Description = fpl.Description;
            proj.Completed = fpl.Completed;

            // When a CaldeLio user changes the responsible (compared case-insensitively),
            // department info for the new upper-cased signature is looked up and cached in
            // Utility.DepartmentInfos; a signature already cached is not looked up again.
            if (PrivanixFunctions.IsCaldeLioUser && String.Compare(proj.Responsible, fpl.Responsible, true, CultureInfo.InvariantCulture) != 0)
            {
                string sn = fpl.Responsible.ToUpper();
                string dep;
                string signatureInReport;
                if (!Utility.DepartmentInfos.ContainsKey(sn) && PrivanixFunctions.GetDepartmentBySignature(sn, out dep, out signatureInReport))
                {
                    Utility.DepartmentInfos.Add(sn, new DepartmentInfo(dep, signatureInReport));
                }
            }
            proj.Responsible = fpl.Responsible;

            if (projProxy != null)
            {
                // The old proxy values are taken before they are overwritten, so UpdateCombos can
                // swap them in the sets and combos; the order must stay category, name,
                // responsible, department.
                string[] toBeUpdatedInCombos = new string[] { projProxy.ProjectCategory, projProxy.ProjectName, projProxy.Responsible, projProxy.Department };
                projProxy.ProjectName = proj.ProjectName;
                projProxy.ProjectReference = proj.ProjectReference;
                projProxy.Manufacturer = proj.Manufacturer;
                projProxy.ProjectCategory = proj.ProjectCategory;
                projProxy.Description = proj.Description;
                projProxy.Completed = proj.Completed;
                projProxy.Status = proj.Status;
                projProxy.Responsible = proj.Responsible;
                projProxy.CompletedDate = proj.CompletedDate;
                projProxy.CreatedDate = proj.CreatedDate;
                // Department, status, dates and the calculation count come from the project, not
                // from the dialog.
                projProxy.Department = proj.Department;
                projProxy.NumberOfCalculations = proj.NumberOfCalculations;

                UpdateCombos(projProxy, toBeUpdatedInCombos);
            }

            if (add)
            {
                // The new proxy is obtained by the project's OID, filled from the project and
                // linked through RealLightProject, and then added to both the binding source and
                // _projects.
                ILightProjectProxy np = ServiceContainer.Current.GetObject<ILightProjectProxy>(proj.OID);
                np.Completed = proj.Completed;
                np.Status = proj.Status;
                np.Description = proj.Description;
                np.Manufacturer = proj.Manufacturer;
                np.ProjectCategory = proj.ProjectCategory;
                np.ProjectName = proj.ProjectName;
                np.ProjectReference = proj.ProjectReference;
                np.Responsible = proj.Responsible;
                np.Department = proj.Department;
                np.NumberOfCalculations = proj.NumberOfCalculations;
                np.CompletedDate = proj.CompletedDate;
                np.CreatedDate = proj.CreatedDate;
                np.RealLightProject = proj;
                projectsBindingSource.Add(np);
                _projects.Add(np);

                UpdateCombos(np);
                // projProxy now points at the new proxy, so the save below stores it.
                projProxy = np;
            }
            // The current-changed handler is run directly with null arguments, since the current
            // position itself has not moved.
            projectsBindingSource_CurrentChanged(null, null);
            dgvProjects.Refresh();

            SavingType type = add ? SavingType.Add : SavingType.Edit;
            var backgroundsaving = Utility.BackgroundSaving;
            // The callback is set before BackgroundSaveProjectStarted turns off refresh, search
            // and _allowSearch; BackgroundSaveProjectCompleted turns them back on.
            backgroundsaving.CallBack = BackgroundSaveProjectCompleted;
            BackgroundSaveProjectStarted();
            backgroundsaving.Save("Update Project", projProxy, type);
        }

        private void BackgroundSaveProjectCompleted()
        {
            BackgroundSaveProjectArgs(true);
        }

        private void BackgroundSaveProjectStarted()
        {
            BackgroundSaveProjectArgs(false);
        }

        /// <summary>
        /// Switches the refresh and search buttons and the _allowSearch flag together.
        /// </summary>
        private void BackgroundSaveProjectArgs(bool enableUI)
        {
            btnRefresh.Enabled = enableUI;
            btnStartSearch.Enabled = enableUI;
            _allowSearch = enableUI;
        }

        /// <summary>
        /// Toggles the current project between completed and open after confirmation; nothing
        /// happens offline.
        /// </summary>
        private void btnCompleteProject_Click(object sender, EventArgs e)
        {
            if (!OfflineService.IsOffline)
            {
                ILightProjectProxy projProxy = (ILightProjectProxy)projectsBindingSource.Current;
                ILightProject proj = GetCurrentLightProject(false);
                if (!OfflineService.IsOffline)
                {
                    // The prompt and title follow the current state, so a completed project is
                    // offered re-opening.
                    if (MessageBox.Show("Are you sure you want to " + (proj.Completed ? "re-open" : "complete") + " the project?",
                        proj.Completed ? "Re-open project" : "Complete project",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The proxy and the project receive the same toggled value in one chained
                        // assignment.
                        projProxy.Completed = proj.Completed = !proj.Completed;
                        if (projProxy.Completed)
                        {
                            // Completing stores the current time as "yyyy-MM-dd HH:mm:ss";
                            // re-opening stores DateTime.MaxValue in that format, which gives
                            // "9999-12-31 23:59:59".
                            projProxy.CompletedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        else
                        {
                            projProxy.CompletedDate = DateTime.MaxValue.ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        ((ILightProjectProxy)projectsBindingSource.Current).Status = proj.Status;
                        // The completed date string is also written to the underlying
                        // proj.Project, and Invalidate repaints the grid before the save.
                        proj.Project.CompletedDate = projProxy.CompletedDate;

                        dgvProjects.Invalidate();
                        projectsBindingSource_CurrentChanged(null, null);
                        Utility.BackgroundSaving.Save("Update Project Status", projProxy, SavingType.Edit);
                    }
                }
            }
        }
        #endregion Local Methods
    }
}
