/*
 * Handles the form's toolbar, menu, grid, script-console and calculation events, working on the
 * shared _dataModel, graphicModel and _scriptController. Selection-filter items and bearing
 * dialogs change the model or the selection, then call GeometryChangedAction and/or
 * UpdateToolStripUIState to refresh the view. Slope-bearing editing can chain straight into the
 * tilt-and-offset handler. The script console keeps its history in _commandList,
 * _currentCommandIndex and _isNewlyAddedCommand; AppendJavaScriptOutput adds an entry only after a
 * successful run, and the key handler walks the list with Ctrl+Up/Down. Calculation entries set
 * the RIN flag and then go through a license check before calling Calculate.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using static GALDALOR.NMCP.ShaftAlignment.Model.MaterialProperties;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Update;
using Settings = GALDALOR.NMCP.ShaftAlignment.Win.Properties.Settings;

#endregion

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using DataModel = GALDALOR.NMCP.ShaftAlignment.Model.DataModel;
    using Shaft = GALDALOR.NMCP.ShaftAlignment.Model.Shaft;
    using Bearing = GALDALOR.NMCP.ShaftAlignment.Model.Bearing;
    using ShaftTypeEnum = GALDALOR.NMCP.ShaftAlignment.Model.ShaftTypeEnum;

    public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager, INmcpDataModel, IDontDispose
    {
        /// <summary>
        /// Returns true only when the given shaft and the shaft found just past its forward end
        /// both have the Mobile type; a null shaft, or no shaft found at that point, gives false.
        /// </summary>
        private bool IsBetweenFlanges(Shaft shaft)
        {
            var result = false;
            if (shaft != null)
            {
                // The probe point is 0.001 beyond the forward position, so it lands just past this
                // shaft's forward end; for example PositionFwd 2.5 probes 2.501.
                var previousShaft = _dataModel.FindShaftAtPosition(shaft.PositionFwd.Amount + 0.001);
                if (previousShaft != null)
                {
                    // Type is stored as a string, so it is compared against the enum member's name
                    // rather than the enum value.
                    if (shaft.Type == ShaftTypeEnum.Mobile.ToString() && previousShaft.Type == ShaftTypeEnum.Mobile.ToString())
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Application-specific implement for getting the shaft from data model according to drag drop type string
        /// </summary>
        /// <param name="dragTypeString">drag type string, empty string is supported</param>
        /// <returns>related shaft matching the input drag type string in parameter</returns>
        private Shaft GetDragDropElement(string dragTypeString)
        {
            // Judge the multi-selection
            if (graphicModel.SelectedObjectList.Count != 1)
            {
                return null;
            }

            // Works only from the graphic selection: exactly one selected object is required, any
            // other count returns null. The object's Tag must hold a Guid, or the cast throws
            // InvalidCastException; a Guid that matches no shaft gives whatever FindShaft returns
            // for it.
            var elmOid = (Guid)graphicModel.SelectedObjectList[0].Tag;
            return _dataModel.FindShaft(elmOid);
        }

        /// <summary>
        /// The sub menu 'Only bearing' is selected.
        /// </summary>
        private void onlyBearingsToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // The filter mode is set first because UpdateSelectFilterUI reads it back to decide
            // which item to check; GeometryChangedAction then refreshes the view under the new
            // filter.
            graphicModel.CurrentFilterMode = SelectFilterMode.OnlyBearings;
            UpdateSelectFilterUI();
            GeometryChangedAction();
        }

        /// <summary>
        /// The sub menu 'Only shaft' is selected.
        /// </summary>
        private void onlyShaftsToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // Same sequence as the bearings filter: set the mode, sync the menu checks and the
            // model's filter text, then refresh.
            graphicModel.CurrentFilterMode = SelectFilterMode.OnlyShafts;
            UpdateSelectFilterUI();
            GeometryChangedAction();
        }

        /// <summary>
        /// Replaces the current selection with every shaft whose BuoyancyCorrection equals the
        /// given value. Other element types are ignored. When no shaft matches, the selection stays
        /// cleared and an empty list is passed on.
        /// </summary>
        private void getShaftOid(BuoyancyEnum buoyancy)
        {
            graphicModel.ClearSelection();
            var shaftOidList = new List<object>();
            // The shafts are gathered into a list before the loop, so the loop works on a fixed
            // snapshot of the model's elements.
            foreach (var shaft in _dataModel.Elements.OfType<Shaft>().Select(element => element).ToList())
            {
                if (shaft.BuoyancyCorrection == buoyancy)
                {
                    shaftOidList.Add(shaft.Oid);
                }
            }

            // Oids are collected as objects because SelectObjectWithType takes a List<object>; the
            // tool strip is refreshed afterwards so its buttons match the new selection.
            graphicModel.SelectObjectWithType(shaftOidList, ShaftObjectType.Shaft);
            UpdateToolStripUIState();
        }

        /// <summary>
        /// The sub menu 'Shafts in air' is selected.
        /// </summary>
        private void inAirToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // Selects all shafts marked as in air, through the shared buoyancy selection helper.
            getShaftOid(BuoyancyEnum.InAir);
        }

        /// <summary>
        /// The sub menu 'Shafts in water' is selected.
        /// </summary>
        private void inWaterToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            getShaftOid(BuoyancyEnum.InWater);
        }

        /// <summary>
        /// The sub menu 'Shaft in oil' is selected.
        /// </summary>
        private void inOilToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            getShaftOid(BuoyancyEnum.InOil);
        }

        /// <summary>
        /// The sub menu 'Everything' is selected.
        /// </summary>
        private void everythingToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // Same sequence as the other filter items, with the mode that lets every object type
            // be selected.
            graphicModel.CurrentFilterMode = SelectFilterMode.Everything;
            UpdateSelectFilterUI();
            GeometryChangedAction();
        }

        /// <summary>
        /// Update select filter toolbutton ui state.
        /// </summary>
        private  void UpdateSelectFilterUI()
        {
            // All three checks are cleared first, so at most one item ends up checked. If
            // graphicModel is null, or its mode is none of the three, every item stays unchecked
            // and _dataModel.SelectFilter keeps its old text.
            everythingToolStripMenuItem.Checked = false;
            onlyBearingsToolStripMenuItem.Checked = false;
            onlyShaftsToolStripMenuItem.Checked = false;

            if (graphicModel?.CurrentFilterMode == SelectFilterMode.Everything)
            {
                everythingToolStripMenuItem.Checked = true;
                _dataModel.SelectFilter = "Everything";
            }

            if (graphicModel?.CurrentFilterMode == SelectFilterMode.OnlyBearings)
            {
                onlyBearingsToolStripMenuItem.Checked = true;
                _dataModel.SelectFilter = "Only bearings";
            }

            if (graphicModel?.CurrentFilterMode == SelectFilterMode.OnlyShafts)
            {
                onlyShaftsToolStripMenuItem.Checked = true;
                _dataModel.SelectFilter = "Only shafts";
            }
        }

        /// <summary>
        /// viewLog.
        /// </summary>
        private void btnViewLog_Click(object sender, EventArgs e)
        {
            // The log opens with the program the operating system associates with its file type,
            // through Process.Start. Nothing happens when the logger reports no file or the file
            // does not exist.
            string fileName = LoggerConfigure.GetLoggerFile();
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                Process.Start(fileName);
            }
        }

        /// <summary>
        /// Double click the event on the toolstrip button item 'Slope bearing button'.
        /// </summary>
        private void btnSlopeBearing_Click(object sender, EventArgs e)
        {
            // Picks the bearing to edit: the first selected bearing Oid, or else the model's first
            // bearing. The handler returns silently when the model has no bearings or the Oid
            // lookup fails.
            Bearing targetBearing;
            var dgBearingsSelectedOids = GetSelectedBearingOids();
            if (dgBearingsSelectedOids.Count == 0)
            {
                // Get the first one in the list if no bearings selected
                if (_dataModel.Bearings.Count == 0)
                {
                    return;
                }

                targetBearing = _dataModel.Bearings[0];
            }
            else
            {
                targetBearing = _dataModel.FindBearing(dgBearingsSelectedOids[0]);
            }

            if (targetBearing == null)
            {
                return;
            }

            var bearingGroup = new List<Bearing>();
            Length positionAftGroup = new Length(0);
            Length lengthGroup = new Length(0);
            Length slopChangeTotal = new Length(0);
            int slopChangePosition = 0;
            bool isMultipleSupport = false;
            

            // Group > 0 marks a grouped bearing; group data for the dialog is gathered only in
            // that case, and stays zero and empty for an ungrouped bearing.
            if (targetBearing.Group > 0)
            {
                // Members are taken in the order of _dataModel.Bearings, and the group's first and
                // last entries in that order define its aft and forward ends.
                bearingGroup.AddRange(_dataModel.Bearings.Where(b => b.Group == targetBearing.Group));
                isMultipleSupport = _dataModel.FindBearingGroup(targetBearing).IsMultiple;
                positionAftGroup = bearingGroup[0].PositionAft;
                // Length spans from the first member's aft extension to the last member's forward
                // extension. For example, positions 1.0 and 1.6 with aft extension 0.1 and forward
                // extension 0.2 give 0.6 + 0.1 + 0.2 = 0.9.
                lengthGroup = bearingGroup[bearingGroup.Count - 1].Position - bearingGroup[0].Position + bearingGroup[0].AftExtension + bearingGroup[bearingGroup.Count - 1].FwdExtension;
                // Counts members up to and including the first one flagged SlopeChange, and
                // records its distance from the first member. With three members where the second
                // is flagged, the position is 2. With none flagged, the count equals the group
                // size and the distance stays zero.
                foreach (var bearing in bearingGroup)
                {
                    slopChangePosition++;
                    if (bearing.SlopeChange)
                    {
                        slopChangeTotal = bearing.Position - bearingGroup[0].Position;
                        break;
                    }
                }
            }

            var dlgSlopeBearing = new DlgSlopeBearing(targetBearing,
                                                      Settings.Default.IsJumpToTiltFeature,
                                                      bearingGroup.Count,
                                                      positionAftGroup,
                                                      lengthGroup,
                                                      slopChangeTotal,
                                                      slopChangePosition,
                                                      btnSlopeBearing.ToolTipText,
                                                      isMultipleSupport);
            // On OK there are three paths. A grouped bearing with changed slope settings is merged
            // into one bearing and split again with the new values. A group of more than one
            // bearing with unchanged settings keeps its current members as the result. Every other
            // case, including ungrouped bearings and one-member groups, splits the target bearing
            // itself.
            if (dlgSlopeBearing.ShowDialog() == DialogResult.OK)
            {
                var targetBearings = new List<Bearing>();
                if (bearingGroup.Count > 0 && dlgSlopeBearing.SlopeSettingChanged)
                {
                    var mergedBearing = _dataModel.MergedBearing(targetBearing, dlgSlopeBearing.TotalExtensionValue, dlgSlopeBearing.StartPositionValue);
                    _dataModel.SplitBearing(mergedBearing,
                                                dlgSlopeBearing.SlopeChangePositionValue,
                                                dlgSlopeBearing.TotalExtensionValue,
                                                dlgSlopeBearing.ReactionPointsValueAft,
                                                dlgSlopeBearing.ReactionPointsValueFwd,
                                                out targetBearings);
                }
                else if(bearingGroup.Count >0 && !dlgSlopeBearing.SlopeSettingChanged && _dataModel.Bearings.Count(b => b.Group == targetBearing.Group) > 1)
                {
                    targetBearings.AddRange(_dataModel.Bearings.Where(b => b.Group == targetBearing.Group));
                }
                else
                {
                    _dataModel.SplitBearing(targetBearing,
                                                dlgSlopeBearing.SlopeChangePositionValue,
                                                dlgSlopeBearing.TotalExtensionValue,
                                                dlgSlopeBearing.ReactionPointsValueAft,
                                                dlgSlopeBearing.ReactionPointsValueFwd,
                                                out targetBearings);
                }
                // The jump-to-tilt choice is stored in the user settings, so the dialog opens with
                // it next time.
                Settings.Default.IsJumpToTiltFeature = dlgSlopeBearing.IsJumpToTiltFeature;
                // Oids are cast to object for SelectObjectWithType, which selects the bearings
                // that the merge, split or group lookup produced.
                var targetBearingsOids = targetBearings.Select(bearing1 => bearing1.Oid).Cast<object>().ToList();
                // The multiple-support flag is written to the first bearing of the edited
                // bearing's group, when that group exists.
                var editedGroup = _dataModel.FindBearingGroup(targetBearings.FirstOrDefault());
                if (editedGroup != null)
                {
                    editedGroup.Bearings[0].IsMultipleSupport = dlgSlopeBearing.IsMultipleSupportPoints;
                }

                GeometryChangedAction();
                graphicModel.SelectObjectWithType(targetBearingsOids, ShaftObjectType.Bearing);

                // The tilt-and-offset handler is called with null arguments; it does not use them
                // and reads the bearing selection through GetSelectedBearingOids.
                if (Settings.Default.IsJumpToTiltFeature)
                {
                    btnBearingTiltAndOffset_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Edits the vertical offsets of two or more selected bearings on clones through a dialog,
        /// and copies the offsets back only when the dialog returns OK. With one or no selected
        /// bearing nothing happens and no message is shown.
        /// </summary>
        private void btnBearingTiltAndOffset_Click(object sender, EventArgs e)
        {
            var dgBearingsSelectedOids = GetSelectedBearingOids();

            if (dgBearingsSelectedOids.Count > 1)
            {
                var bearingClones = new List<Bearing>();
                var originalBearings = new List<Bearing>();

                foreach (Guid oid in dgBearingsSelectedOids)
                {
                    var originalB = _dataModel.FindBearing(oid);
                    if (originalB != null)
                    {
                        // The clone gets its vertical offset, index and chamfering length set from
                        // the original after Clone, so the dialog starts from the original's
                        // values while the original stays untouched until OK.
                        var cloneB = (Bearing) originalB.Clone();
                        cloneB.OffsetVertical.Amount = originalB.OffsetVertical.Amount;
                        cloneB.Index = originalB.Index;
                        cloneB.ChamferingLength.Amount = originalB.ChamferingLength.Amount;
                        bearingClones.Add(cloneB);
                        originalBearings.Add(originalB);
                    }
                } 
                
                // Counts only the Oids that resolved to bearings, so unresolved Oids can leave
                // fewer than two bearings and lead to the warning below.
                var bearingCount = bearingClones.Count;

                if (bearingCount > 1)
                {
                    // Every pair is compared, so any two differing Group values abort the edit.
                    // Ungrouped bearings share group 0 and pass the check together.
                    for (int i = 0; i < bearingCount; i++)
                    {
                        for (int j = i; j < bearingCount; j++)
                        {
                            if (bearingClones[i].Group != bearingClones[j].Group)
                            {
                                MessageBox.Show("All the active bearings should be in the same group or do not belong to any group.", "Bearing Tilt and Offset", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    // The dialog receives the clone list itself, together with the model and the
                    // number formats.
                    var dlgBearingTiltAndOffset = new DlgBearingTiltAndOffset(bearingClones, _dataModel, _numberFormats);
                    if (dlgBearingTiltAndOffset.ShowDialog() == DialogResult.OK)
                    {
                        // When the first original's group has chamfering, copying starts at clone
                        // index 1, so original k takes the offset of clone k + 1; otherwise
                        // original k takes clone k.
                        var startedIndex = 0;
                        var bearingGroup = _dataModel.FindBearingGroup(originalBearings[0]);
                        if (bearingGroup != null && bearingGroup.WithChamfering)
                        {
                            startedIndex = 1;
                        }
                        var index = startedIndex;
                        foreach (var b in originalBearings)
                        {
                            // The clone's OffsetVertical object itself is assigned to the
                            // original, not just its amount.
                            b.OffsetVertical = bearingClones[index].OffsetVertical;
                            index++;
                        }
                        GeometryChangedAction();
                    }
                }
                else
                {
                    MessageBox.Show("At least 2 active bearings should be selected.", "Bearing Tilt and Offset", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// The data model of the alignment tool.
        /// </summary>
        public DataModel Data
        {
            // Setting this property does not update DataModel.Current; ResetCurrentDataModel does
            // that.
            get { return _dataModel; }
            set { _dataModel = value;}
        }

        /// <summary>
        /// Loads the chosen file's full text into the input box without running it.
        /// </summary>
        private void btnLoadScript_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Multiselect = false,

                Filter = "JS-files (*.js)|*.js|All Files|*.*",
                RestoreDirectory = true
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(dialog);

                string script = File.ReadAllText(dialog.FileName);
                textBoxJavaScriptInput.Text = script;
                textBoxJavaScriptInput.Focus();
            }
        }

        /// <summary>
        /// Writes the undo/redo service's script string, not the text of the input box.
        /// </summary>
        private void btnSaveScript_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = "JS-files (*.js)|*.js|All Files|*.*"
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _scriptController.SaveScriptFile(dialog.FileName, _undoRedoService.GetScriptString());
            }
        }

        /// <summary>
        /// Runs the selected text, or the whole input when nothing is selected, after trimming. A
        /// blank input does nothing. A script with no semicolon anywhere gets one appended, so
        /// "a=1" becomes "a=1;". Bare line feeds are replaced with the platform newline before the
        /// script is executed.
        /// </summary>
        private void btnExecuteScript_Click(object sender, EventArgs e)
        {
            string inputScript = GetInputScript();
            if (string.IsNullOrEmpty(inputScript))
            {
                return;
            }

            if (inputScript.IndexOf(";") == -1)
            {
                inputScript += ";";
            }

            inputScript = inputScript.Replace("\n", Environment.NewLine);
            AppendJavaScriptOutput(inputScript);
        }

        /// <summary>
        /// Executes the input script and records it in the command history.
        /// </summary>
        /// <param name="inputScript">input script</param>
        private void AppendJavaScriptOutput(string inputScript)
        {
            // The dirty flag is captured before execution so that a failed run leaves the model's
            // changed state as it was.
            var originalDirtyFlag = _dataModel.IsChanged;
            if (_scriptController.Execute(inputScript))
            {
                // History keys are Count + 1, so entries are numbered 1, 2, 3 and so on. What is
                // stored is the whole trimmed input text, not the selection or the normalized
                // script.
                _commandList.Add(_commandList.Count + 1, textBoxJavaScriptInput.Text.Trim());
                // The index is pointed at the newest entry, and the flag makes the next Ctrl+Up
                // show that entry first.
                _currentCommandIndex = _commandList.Count;
                _isNewlyAddedCommand = true;
                _dataModel.IsChanged = true;
            }
            else
            {
                // No script effect when parsing js script
                _dataModel.IsChanged = originalDirtyFlag;
            }
        }



        // Keep the output scrolled to the end when its text changes
        private void textBoxJavaScriptOutput_TextChanged(object sender, EventArgs e)
        {
            this.textBoxJavaScriptOutput.SelectionStart = this.textBoxJavaScriptOutput.TextLength;
            this.textBoxJavaScriptOutput.ScrollToCaret();
        }

        private string GetInputScript()
        {
            // A non-blank selection wins over the full text; both results are trimmed.
            if (!string.IsNullOrEmpty(this.textBoxJavaScriptInput.SelectedText.Trim()))
            {
                return this.textBoxJavaScriptInput.SelectedText.Trim();
            }
            return this.textBoxJavaScriptInput.Text.Trim();
        }

        private void textBoxJavaScriptInput_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, as a copy; any other dragged data is refused.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void textBoxJavaScriptInput_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is read, with Encoding.Default, which is the system ANSI
            // code page on .NET Framework. Its content replaces the whole input text.
            using (var reader = new StreamReader(((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString(), Encoding.Default))
            {
                textBoxJavaScriptInput.Focus();
                textBoxJavaScriptInput.Text = reader.ReadToEnd();
            }
        }

        private void textBoxJavaScriptInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V is handled here: the selected range is replaced by the clipboard text and the
            // caret is placed after it. For example, "abcdef" with "cd" selected (start 2, length
            // 2) and clipboard "XY" becomes "abXYef" with the caret at 4.
            if (e.KeyCode == Keys.V && ((e.Modifiers & Keys.Control) == Keys.Control) && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
            {
                var fromClipBoard = Clipboard.GetText();
                var selectStartPosition = this.textBoxJavaScriptInput.SelectionStart;
                var selectEndPosition = this.textBoxJavaScriptInput.SelectionStart + this.textBoxJavaScriptInput.SelectedText.Length;
                this.textBoxJavaScriptInput.Text = this.textBoxJavaScriptInput.Text.Substring(0, selectStartPosition) + fromClipBoard +
                                                   this.textBoxJavaScriptInput.Text.Substring(selectEndPosition, this.textBoxJavaScriptInput.Text.Length - selectEndPosition);
                this.textBoxJavaScriptInput.SelectionStart = selectStartPosition + fromClipBoard.Length;
                e.Handled = true;
            }

            // Ctrl+Enter or F5 runs the script directly. This path skips the semicolon and newline
            // handling that the execute button applies.
            if ((e.KeyCode == Keys.Return && ((e.Modifiers & Keys.Control) == Keys.Control)) || e.KeyCode == Keys.F5)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                AppendJavaScriptOutput(GetInputScript());
            }

            // History keys only act while the input box's IsVisible is false and the history is
            // not empty.
            if (e.KeyCode == Keys.Up && ((e.Modifiers & Keys.Control) == Keys.Control) && !this.textBoxJavaScriptInput.IsVisible && _commandList.Count > 0)
            {
                // Stepping back. With three entries just added, Ctrl+Up shows entry 3 through the
                // branch below, then entries 2 and 1. At index 1 it stops, since the index must
                // stay above 1.
                if (_currentCommandIndex > 1 && !_isNewlyAddedCommand)
                {
                    this.textBoxJavaScriptInput.Text = _commandList[--_currentCommandIndex];
                }

                // Right after a new command, the first Ctrl+Up shows the newest entry and clears
                // the flag.
                if (_isNewlyAddedCommand)
                {
                    this.textBoxJavaScriptInput.Text = _commandList[_commandList.Count];
                    _currentCommandIndex = _commandList.Count;
                    _isNewlyAddedCommand = false;
                }
                else if (this.textBoxJavaScriptInput.Text.Trim() == string.Empty)
                {
                    this.textBoxJavaScriptInput.Text = _commandList[1];
                }
            }

            if (e.KeyCode == Keys.Down && ((e.Modifiers & Keys.Control) == Keys.Control) && !this.textBoxJavaScriptInput.IsVisible && _commandList.Count > 0)
            {
                // Steps forward but never past the newest entry, whose key equals Count.
                if (_currentCommandIndex < _commandList.Count)
                {
                    this.textBoxJavaScriptInput.Text = _commandList[++_currentCommandIndex];
                }
            }
        }

        /// <summary>
        /// On every repaint of the split container, each result chart in either panel is
        /// invalidated together with its child controls. The handler expects to be attached to a
        /// SplitContainer, since the cast result is used without a null check.
        /// </summary>
        private void splitContainerResults_Paint(object sender, PaintEventArgs e)
        {
            var splitContainer = sender as SplitContainer;
            foreach (Control chartControl in splitContainer.Panel1.Controls)
            {
                if (chartControl is ChartResultCtrl)
                {
                    chartControl.Invalidate(true);
                }
            }

            foreach (Control chartControl in splitContainer.Panel2.Controls)
            {
                if (chartControl is ChartResultCtrl)
                {
                    chartControl.Invalidate(true);
                }
            }
        }

        private void dgvBearings_MouseUp(object sender, MouseEventArgs e)
        {
            // Grid clicks and selection changes refresh the tool strip so its enabled buttons
            // follow the current rows.
            UpdateToolStripUIState();
        }

        private void dgvBearings_SelectionChanged(object sender, EventArgs e)
        {
            UpdateToolStripUIState();
        }

        private void dgvShafts_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateToolStripUIState();
        }

        private void dgvShafts_SelectionChanged(object sender, EventArgs e)
        {
            UpdateToolStripUIState();
        }

        /// <summary>
        /// Activating this calculation makes its model the shared current model; deactivating it
        /// changes nothing.
        /// </summary>
        public override void SwitchCalculation(bool active)
        {
            if (active)
            {
                ResetCurrentDataModel();
            }
        }


        /// <summary>
        /// Set the current data model and its scripting service.
        /// </summary>
        private void ResetCurrentDataModel()
        {
            // DataModel.Current is static, so it points to the model of the tool that was
            // activated last. The scripting service is attached only when both the model and the
            // script controller exist.
            DataModel.Current = _dataModel;

            if (DataModel.Current != null && _scriptController != null)
            {
                DataModel.Current.ScriptingService = _scriptController.ScriptingService;
            }
        }

        private void btnMANExample_Click(object sender, EventArgs e)
        {
            // Loads a bundled example script from the resources into the input box without running
            // it.
            var scriptText = Properties.Resources.ResourceManager.GetString(@"MAN_7S60MC_C_crankshaft");

            textBoxJavaScriptInput.Text = scriptText;
            textBoxJavaScriptInput.Focus();
        }

        /// <summary>
        /// Chooses the resource by the menu item's Name. An unmatched name leaves the text empty
        /// and so clears the input box. The sender must be a ToolStripMenuItem or the cast throws.
        /// </summary>
        private void btnWartsilaExample_Click(object sender, EventArgs e)
        {
            var scriptText = string.Empty;
            switch (((ToolStripMenuItem)sender).Name)
            {
                case "typeX35":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X35_crankshaft");
                    break;
                case "typeX40":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X40_crankshaft");
                    break;
                case "typeX52":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X52_crankshaft");
                    break;
                case "typeX62":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X62_crankshaft");
                    break;
                case "typeX72":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X72_crankshaft");
                    break;
                case "typeX82":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X82_crankshaft");
                    break;
                case "typeX92_6-8":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X92_6_8_crankshaft");
                    break;
                case "typeX92_8-12":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_X92_8_12_crankshaft");
                    break;
                case "typeFlex50_5-6":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_RT_flex50_5_6_crankshaft");
                    break;
                case "typeFlex50_7-8":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_RT_flex50_7_8_crankshaft");
                    break;
                case "typeFlex58":
                    scriptText = Properties.Resources.ResourceManager.GetString(@"Wartsila_RT_flex58_crankshaft");
                    break;
            }

            textBoxJavaScriptInput.Text = scriptText;
            textBoxJavaScriptInput.Focus();
        }

        private void btnExportCrankShaft_Click(object sender, EventArgs e)
        {
            // Passes the Tags of all selected graphic objects, of any type, with the script
            // controller's engine type; the dialog's result is not read.
            var selectedOidList = graphicModel.SelectedObjectList.Select(x => x.Tag).ToList();

            var dlgExportCrankShaft = new DlgCopyToEngineLibrary(selectedOidList, _dataModel, _scriptController.EngineType);
            dlgExportCrankShaft.ShowDialog();
        }

        private void btnImportCrankShaft_Click(object sender, EventArgs e)
        {
            var dlgImportCrankShaft = new DlgLoadCrankshaftFromEngineLibrary();
            if (dlgImportCrankShaft.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The library file's XML is converted, saved to a temporary file and loaded
                    // from there as a DataModel.
                    var xml = DataConvertManager.UpdateXmlDocument(dlgImportCrankShaft.CrankshaftFilePath, "Shaft Alignment");
                    var tempFileName = FileVisitor.GetTempFileName();
                    xml.Save(tempFileName);
                    var crankshaft = ObjectXMLSerializer<DataModel>.Load(tempFileName);

                    // The condition-matching dialog appears only when the setting is on and the
                    // operating conditions differ; the insert then reads
                    // AcceptConditionMatchSettings from the settings.
                    if (Settings.Default.ShowCrankshaftImport)
                    {
                        if (_dataModel.HasDifferentCondition(crankshaft))
                        {
                            var crankshaftImportSetting = new DlgMatchOperatingConditionSetting();
                            crankshaftImportSetting.ShowDialog();
                        }
                    }

                    // Inserting at the model's total length attaches the crankshaft at the forward
                    // end, as the message below states.
                    _dataModel.InsertPartModel(crankshaft, _dataModel.TotalLength, Settings.Default.AcceptConditionMatchSettings);

                    MessageBox.Show("The crankshaft model was added to the forward part of the model.", @" Import crankshaft model from Engine Library", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Rebinds the current model and its scripting service after the model has
                    // changed.
                    ResetCurrentDataModel();
                }
                catch (Exception)
                {
                    // Any exception in these steps is reported with one generic message and is not
                    // rethrown.
                    MessageBox.Show("Fail to load the crankshaft.", @" Import crankshaft model from Engine Library", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenCalculation(string.Empty);
        }

        private void textBoxJavaScriptOutput_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects all output text only when Control is the sole modifier.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
            {
                ((TextBox)sender).SelectAll();
            }
        }

        private void btnCrankshaftImportSetting_Click(object sender, EventArgs e)
        {
            var crankshaftDlg = new DlgMatchOperatingConditionSetting();
            crankshaftDlg.ShowDialog();
        }

        private void CalculateSplitButton_ButtonClick(object sender, EventArgs e)
        {
            // The RIN flag is set before the license check and stays set even when the check
            // blocks the calculation; the split button and the menu item behave the same.
            _dataModel.IsCalculateWithRIN = true;
            LicenseCheckAndCalculate();
        }

        private void calculateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _dataModel.IsCalculateWithRIN = true;
            LicenseCheckAndCalculate();
        }

        private void calculateWithoutRINToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is cleared so the same calculation path runs without RIN.
            _dataModel.IsCalculateWithRIN = false;
            LicenseCheckAndCalculate();
        }

        private void LicenseCheckAndCalculate()
        {
            // Blocks only a user who holds the high-speed license, lacks the normal license, and
            // whose model fails ValidHighSpeedLicense; the message lists the limits that apply.
            if (_hasHighSpeedLicense && !_hasNormalShaftAlignmentLicense && !ValidHighSpeedLicense())
            {
                MessageBox.Show("The current licence is only valid for models with \r\n         " +
                    "- maximum 8 bearings\r\n         " +
                    "- average shaft diameters of maximum 700 mm\r\n         " +
                    "- engine and propulsion shaft can't be direct coupled.",
                    "Nauticus Machinery Licence Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Each argument is true when either of its licenses is held; for example, a valid
            // high-speed-only user gets Calculate(true, true).
            Calculate(_hasWhirlingAndAxialLicense || _hasHighSpeedLicense, _hasNormalShaftAlignmentLicense || _hasHighSpeedLicense);
        }
    }
}
