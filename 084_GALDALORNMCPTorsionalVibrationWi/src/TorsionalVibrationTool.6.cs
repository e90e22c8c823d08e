/*
 * Handles copying and pasting of modelled elements in the torsional vibration editor, along with
 * toolbar, tab and grid event handlers. Copying clones ungrouped nodes, groups, and any link whose
 * two end inertias sit in different parent groups into the shared `_copiedElement` list. Pasting
 * passes that list to the controller and moves the canvas selection from the originals to the new
 * copies. Other handlers start or stop a calculation, load a dropped file into the script box,
 * toggle tooltips and angle-based results, and refresh the load case control when the tab changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using GALDALOR.NMCP.TorsionalVibration.Win.Properties;
using GALDALOR.NMCP.TorsionalVibration.Win.View;

namespace GALDALOR.NMCP.TorsionalVibration.Win {
    // The view link, not the global BRUM Link attribute that a referenced part declares.
    using Link = GALDALOR.NMCP.TorsionalVibration.Win.View.Link;

    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView {
        /// <summary>
        /// Uses the same selection rule as CopySelectedElement. It gives true for any ungrouped
        /// node, any group, or a link whose end inertias have different parent groups. Example: a
        /// link from an inertia in group A to one in no group has parent1 = A and parent2 = null,
        /// so it counts. A link between two inertias in the same group does not count, and neither
        /// does one with no group at either end.
        /// </summary>
        private bool CanElementsBeCopied() {
            if (tvcModeller.SelectedNodes.Where(item => !item.Grouped).Cast<Shape>().Count() != 0 ||
                tvcModeller.SelectedGroups.Cast<Shape>().Count() != 0) {
                return true;
            }

            foreach (Link link in tvcModeller.SelectedLinks) {
                var stiff = link.Data as Stiffness;
                // Looks up both end inertias of the stiffness in the current data model by the ids
                // it stores.
                var source = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiff.OriginalInertiaOid) as Inertia;
                var destination = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiff.DestinationInertiaOid) as Inertia;
                BaseComponent parent1 = TvcDataModelHelper.FindParentGroup(TvcDataModel.Current, source);
                BaseComponent parent2 = TvcDataModelHelper.FindParentGroup(TvcDataModel.Current, destination);
                if (parent1 == null && parent2 == null) {
                    continue;
                } else {
                    if (parent1 != parent2) {
                        return true;
                    }
                }
            }

            return false;
        }
        private void CopySelectedElement() {
            // Clearing first makes each copy replace the earlier clipboard contents instead of
            // adding to them.
            _copiedElement.Clear();
            // Resets the controller's paste offset, and the increment it starts from, to
            // `_xIncrement` on every new copy.
            _controller.PasteOffset = _xIncrement;
            _controller.OffsetIncrement = _controller.PasteOffset;
            // Nodes inside a group are left out. Only ungrouped nodes and the selected groups
            // themselves are cloned.
            var nodes = tvcModeller.SelectedNodes.Where(item => !item.Grouped).Cast<Shape>().ToList();
            var groups = tvcModeller.SelectedGroups.Cast<Shape>().ToList();
            var modelCollection = new List<Shape>();

            modelCollection.AddRange(nodes);
            modelCollection.AddRange(groups);

            foreach (var shape in modelCollection) {
                // Each shape's Data is cast to TvcObject, and its clone is held as an Element. The
                // `as` cast stores null if the clone is not an Element.
                var copiedItem = ((TvcObject)shape.Data).Clone() as Element;
                _copiedElement.Add(copiedItem);
            }

            // Links are filtered by the same parent-group test as in CanElementsBeCopied.
            foreach (Link link in tvcModeller.SelectedLinks) {
                var stiff = link.Data as Stiffness;
                var source = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiff.OriginalInertiaOid) as Inertia;
                var destination = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiff.DestinationInertiaOid) as Inertia;
                BaseComponent parent1 = TvcDataModelHelper.FindParentGroup(TvcDataModel.Current, source);
                BaseComponent parent2 = TvcDataModelHelper.FindParentGroup(TvcDataModel.Current, destination);
                if (parent1 == null && parent2 == null) {
                    continue;
                } else {
                    if (parent1 != parent2) {
                        var copiedItem = ((TvcObject)link.Data).Clone() as Element;
                        _copiedElement.Add(copiedItem);
                    }
                }
            }

            // All paste controls are switched on once copying ends, even when no element
            // qualified.
            pasteDetail.Enabled = PasteModel.Enabled = btnPaste.Enabled = btnPasteModel.Enabled = btnPasteDetail.Enabled = true;
        }

        private void btnCopy_Click(object sender, EventArgs e) {
            CopySelectedElement();
        }

        /// <summary>
        /// Pairs every element with every shape on the canvas and matches them by Oid. Shapes
        /// matching `original` are deselected, then shapes matching `result` are selected. Example:
        /// 2 elements and 50 shapes give 100 comparisons per pass.
        /// </summary>
        private void RefreshElement(IList<Element> original, IList<Element> result) {
            var allShape = new List<Shape>();

            allShape.AddRange(tvcModeller.AllNodes.Cast<Shape>());
            allShape.AddRange(tvcModeller.AllLinks.Cast<Shape>());
            allShape.AddRange(tvcModeller.AllGroups.Cast<Shape>());

            foreach (var element in original.SelectMany(element => allShape, (element, shape) => new { element, shape })
                .Where(c => ((TvcObject)c.shape.Data).Oid.Equals(((TvcObject)c.element).Oid)).Select(c => c.shape)) {
                element.Selected = false;
            }

            foreach (var element in result.SelectMany(element => allShape, (element, shape) => new { element, shape })
                .Where(c => ((TvcObject)c.shape.Data).Oid.Equals(((TvcObject)c.element).Oid)).Select(c => c.shape)) {
                element.Selected = true;
            }
        }
        /// <summary>
        /// The controller fills `list` with the newly created elements; `deepCopy` is true for the
        /// detail paste and false for the model paste. `_copiedElement` is left as it is, so the
        /// same clipboard can be pasted more than once.
        /// </summary>
        private void PasteCopiedElments(bool deepCopy) {
            var list = new List<Element>();
            _controller.Copy(_copiedElement, deepCopy, list);
            RefreshElement(_copiedElement, list);
        }
        private void btnPasteModel_Click(object sender, EventArgs e) {
            PasteCopiedElments(false);
        }

        private void btnPasteDetail_Click(object sender, EventArgs e) {
            PasteCopiedElments(true);
        }

        /// <summary>
        /// Stores the last click point and clears the first-time flag. Other parts of the class
        /// read these fields.
        /// </summary>
        private void tvcModeller_MouseClick(object sender, MouseEventArgs e) {
            _xPosition = e.X;
            _yPosition = e.Y;
            _isFirstTimeAddElement = false;
        }


        /// <summary>
        /// Only file drops get the copy effect. Any other dragged data shows the no-drop cursor.
        /// </summary>
        private void textBoxJavaScriptInput_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                e.Effect = DragDropEffects.Copy;
            }
            else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Reads only the first dropped path, using the system default encoding, and replaces the
        /// whole input text with its contents.
        /// </summary>
        private void textBoxJavaScriptInput_DragDrop(object sender, DragEventArgs e) {
            //'GetData' returns an array of items, i.e. one item can be dragged at a time.
            using (var reader = new StreamReader(((Array)(e.Data.GetData(DataFormats.FileDrop))).GetValue(0).ToString(), Encoding.Default)) {
                textBoxJavaScriptInput.Focus();
                textBoxJavaScriptInput.Text = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Moving the caret to the end and scrolling keeps the newest output line in view.
        /// </summary>
        private void textBoxJavaScriptOutput_TextChanged(object sender, EventArgs e) {
            textBoxJavaScriptOutput.SelectionStart = textBoxJavaScriptOutput.TextLength;
            textBoxJavaScriptOutput.ScrollToCaret();
        }


        /// <summary>
        /// The toggled value is saved to user settings so it persists, and the button's checked
        /// state is set to match.
        /// </summary>
        private void btnTooltipOnOff_Click(object sender, EventArgs e) {
            Settings.Default.TooltipOn = !Settings.Default.TooltipOn;
            Settings.Default.Save();
            btnTooltipOn.Checked = Settings.Default.TooltipOn;
        }

        private void btnNaturalFrequency_Click(object sender, EventArgs e) {
            NaturalFrequencyQuickCheck();
        }

        private void naturalFrequencyCheckToolStripMenuItem_Click(object sender, EventArgs e) {
            NaturalFrequencyQuickCheck();
        }

        /// <summary>
        /// Header cells report a negative row or column index and are ignored.
        /// </summary>
        private void dgvOperatingModes_CellContentClick(object sender, DataGridViewCellEventArgs e) {

            if ((e == null) || e.ColumnIndex < 0 || e.RowIndex < 0) return;

            // Only column index 2 opens the engine power dialog. The power page is refreshed after
            // the dialog closes, whatever its result.
            switch ((sender as DataGridView).Columns[e.ColumnIndex].Index) {
                case 2:
                    OperatingMode operatingMode = TvcDataModel.Current.CurrentOperatingMode;
                    using (var settingsEP = new DlgEnginePower(operatingMode, TvcDataModel.Current, _operatingModeController) {
                        Text = $"Load setting - Operating mode {operatingMode.Index} ({operatingMode.Name})"
                    }) {
                        settingsEP.ShowDialog();

                        var opModeDescription = TvcDataModel.Current.GetCurrentOperatingModeDescription();
                        _tvcLoadCaseCtrl.RefreshPowerInformationPage(opModeDescription);
                    }
                    break;
            }
        }

        /// <summary>
        /// Tab 0 is Modelling, tab 1 is Result and tab 2 is JavaScript.
        /// </summary>
        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e) {
            if (tabControlMain.SelectedIndex == 0) { // Modelling

                // Before the load case control is refreshed, the operating mode selected in the
                // binding source is copied into the data model.
                var om = operatingModeBindingSource.Current as OperatingMode;
                if (tvcDataModel != null && om != null) {
                    tvcDataModel.CurrentOperatingMode = om;
                }

                var sMCR = TvcDataModelHelper.GetDefaultSpeedMCR(tvcDataModel);
                var opModeDescription = tvcDataModel.GetCurrentOperatingModeDescription();
                _tvcLoadCaseCtrl.RefreshLoadCaseCtrl(om, _loadCaseController, sMCR, opModeDescription);
            } else if (tabControlMain.SelectedIndex == 1) { // Result

                // Results are cleared and rebuilt only when the load cases have changed since they
                // were last computed.
                if (_tvcLoadCaseCtrl.LoadcasesChanged) {
                    ClearResult();
                    UpdateResultWindow(true);
                }
            } else if (tabControlMain.SelectedIndex == 2) { //JavaScript
                // Calling the handler with null arguments only scrolls the output box to its end.
                textBoxJavaScriptOutput_TextChanged(null, null);
            }
        }

        private void btnWizard_Click(object sender, EventArgs e) {
            // The wizard's script output text is carried over between openings, starting as empty.
            if (_shaftWizardStripOutPutText == null) {
                _shaftWizardStripOutPutText = "";
            }
            // A clone is taken before the dialog opens. The controller therefore gets both the
            // state before the wizard and the live data object the dialog may have changed.
            var original = tvcDataModel.Data.Clone();
            var dataChild = tvcDataModel.Data;
            var dlgWizard = new DlgShaftWizard(tvcDataModel, _shaftWizardStripOutPutText);
            if (dlgWizard.ShowDialog() == DialogResult.OK) {
                _shaftWizardStripOutPutText = dlgWizard.StriptOutput;
                _controller.AddWizard(dlgWizard.WizardModel, dlgWizard.Script, original, dataChild);
            }
        }

        private void btnCalculateTimeDomain_Click(object sender, EventArgs e) {
            // Without the transient vibration licence, a message is shown and the method returns
            // before any command code is set.
            if (!_hasTransientVibLicense) {
                MessageBox.Show("The current licence level does not allow time domain calculations.\r\nPlease contact MELVENIX support (mailto:software.support@vendor.example) for further assistance.", "Nauticus Machinery Licence Check",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The command code is stored on the form and on the current data model before
            // Calculate runs.
            _commandCode = CommandCode.TimeDomainCalOnly;
            TvcDataModel.Current.SolverCommCode = _commandCode;
            Calculate();
        }

        private void btnCalculateSteadyState_Click(object sender, EventArgs e) {
            if (!CheckLicenseFrequencyDomain()) {
                return;
            }

            _commandCode = CommandCode.FreeAndForcedVibration;
            TvcDataModel.Current.SolverCommCode = _commandCode;
            Calculate();
        }

        private void UpdateProcessBarEventHandle(int maxValue, int currentValue) {
            // Maximum is set before Value. A Value outside the range of a WinForms ProgressBar
            // throws. Update repaints the bar at once.
            progressBar1.Maximum = maxValue;
            progressBar1.Value = currentValue;
            progressBar1.Update();
        }

        private void btnStopCalculation_Click(object sender, EventArgs e) {
            StopCalculationProgressThread();
            _windowLogger.Log("\nThe calculation is stopped...\n");
            // Unhooking AfterCalculation stops the timer from running post-calculation handling
            // after a stop.
            _timer.Tick -= AfterCalculation;
            _timer.Stop();
            _isCalculating = false;
            _isCalculationSuccess = false;
            EnableUIBasedOnCalculationStatus(_isCalculating);
            SetCalculationButtonsState(true);
            btnDataValidation.Enabled = true;
            btnAddOperatingMode.Enabled = true;
            // Restores the operating mode that `_currentOperatingMode` holds, then refreshes the
            // UI.
            TvcDataModel.Current.CurrentOperatingMode = _currentOperatingMode;
            UpdateUI();
        }

        private void SetCalculationButtonsState(bool enable) {
            btnCalculateSteadyState.Enabled = enable;
            btnCalculateTimeDomain.Enabled = enable;
            // The stop button is always in the opposite state to the two calculate buttons.
            btnStopCalculation.Enabled = !enable;
        }

        private void btnShowCrankAngleBasedResults_Click(object sender, EventArgs e) {
            // Flips the flag stored in the model data and shows the new state on the toolbar
            // button.
            tvcDataModel.Data.ShowAngleBasedResults = !tvcDataModel.Data.ShowAngleBasedResults;
            btnShowCrankAngleBasedResults.Checked = tvcDataModel.Data.ShowAngleBasedResults;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Designer-created components are disposed only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
