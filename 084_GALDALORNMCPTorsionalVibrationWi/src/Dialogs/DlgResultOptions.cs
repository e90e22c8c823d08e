/*
 * Drives a result-selection dialog for torsional vibration results. The user picks free or forced
 * analysis, an operating mode, a load case and a result category, then elements, speeds and
 * orders. The choices are written into the Selected* dictionaries of a shared TvcResultControl,
 * which is then told to redraw a chart or a text result. A caller must pass the control to
 * InitializeSetting, which snapshots it for Cancel, and only then call Initialize with the result
 * folder and modes. Each combo box is rebuilt from the model whenever a higher-level choice
 * changes, and the captions of lblShaft and lblOrders act as the mode switch that later methods
 * branch on.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// OK and Cancel hide the form instead of closing it, so one instance and all its fields
    /// persist between showings. That is why the restore logic compares the current state with what
    /// was recorded on the previous Preview, OK or Add to report.
    /// </summary>
    public class DlgResultOptions : Form
    {
        #region Private Members

        /// <summary>
        /// These captions are shown on lblShaft, lblOrders and lblSpeed, and they are also compared
        /// with the label text all through the class, in switch cases and if chains. The label
        /// therefore records which kind of item the element box and the orders box currently hold.
        /// Editing a caption string changes behaviour, not just what is displayed.
        /// </summary>
        private const string _massElement = "Mass element:";
        private const string _shaftElement = "Shaft element:";
        private const string _modesElement = "Modes:";
        private const string _ordersElement = "Orders:";
        private const string _engineElement = "Diesel engine:";
        private const string _generatorElement = "Generator:";
        private const string _cylinderElement = "Cylinder:";
        private const string _motorElement = "Motor:";
        private const string _gasTurbineElement = "Gas Turbine:";
        private const string _steamTurbineElement = "Steam Turbine:";
        /// <summary>
        /// Caption used when the element box lists over-limit results from a worst-misfiring search
        /// instead of model elements.
        /// </summary>
        private const string _worstMisfiring = "Result over limit:";
        /// <summary>
        /// Caption for the orders box when it lists misfiring cylinders. The group logic in
        /// tscbOrders_ItemCheck is keyed on it.
        /// </summary>
        private const string _misfiringCylinder = "Misfiring cylinder:";
        /// <summary>
        /// Caption used for mixed-fuel load cases, where the orders box lists fuel and tuning modes
        /// instead of excitation orders.
        /// </summary>
        private const string _tuningMode = "Tuning mode:";
        /// <summary>
        /// Caption for the demanded power curve, where the orders box lists power consumers.
        /// </summary>
        private const string _consumer = "Power consumer:";

        /// <summary>
        /// Folder given to Initialize. Every UpdateResults call and each new Result reads from it.
        /// </summary>
        private string _resultFolder;
        /// <summary>
        /// Filled by UpdateCalculationResult. GetMaxFrequency reads its natural frequencies for
        /// text results.
        /// </summary>
        private Model.Result.Result _result = null;
        /// <summary>
        /// Whole vibrations per minute derived from the last natural frequency. It keeps its
        /// previous value when no frequencies are available.
        /// </summary>
        private int _maxFrequency;

        //When re-open the result menu show the combobox of the orders of mass array item index inconsistent with select mass array item.
        private bool _reInitialzeTscbOrders;
        //When reopen result menu the Orders of mass array and load case not matching data.
        private bool _areOrdersRestoredWhenFirstShowDialog;
        //After select a operating mode , we don't check whether there is cylinder pressure or not.
        private bool _togglingTscbOperatingModes;
        /// <summary>
        /// Chart settings passed to SetChartResult on Preview, OK and Cancel.
        /// </summary>
        private GlobalChartSettings _globalChartSettings;
        /// <summary>
        /// Category noted by RecordCheckedItems. RestoreSelectedShaftOrMass compares it with the
        /// new category to decide whether earlier element checks still mean the same thing.
        /// </summary>
        private string _lastCategory;

        /// <summary>
        /// Snapshot built in InitializeSetting with DlgSetting.Clone. Cancel copies it back into
        /// the control through Reset.
        /// </summary>
        private DlgSetting _originalDlgSetting;
        /// <summary>
        /// The control whose Selected* dictionaries hold every choice. It is set only by
        /// InitializeSetting, and the other methods reach it through GetCurrentCtrl.
        /// </summary>
        private TvcResultControl _resultCtrl;
        /// <summary>
        /// Model taken from the control's tool. It is used to look up a diesel engine by index when
        /// its cylinders are listed for gas or mass torque.
        /// </summary>
        private ITvcModel _tvcDataModel;
        /// <summary>
        /// Re-entry guard for the ItemCheck handlers. They call SetItemChecked on other items,
        /// which raises ItemCheck again, and while this is true those nested calls skip the group
        /// logic.
        /// </summary>
        private bool _itemCheckFlag;
        /// <summary>
        /// Lets GetCurrentCtrl choose a default mode and load case only on its first call with a
        /// non-null control.
        /// </summary>
        private bool _firstTime = true;

        /// <summary>
        /// 0-based positions noted when the load case or operating mode drop-down opens, and -1
        /// before that. They are compared after the drop-down closes to detect a real change.
        /// </summary>
        private int _lastSelectedLoadCaseIndex = -1;
        private int _lastSelectedOperationModeIndex = -1;

        /// <summary>
        /// Bound as the category combo's DataSource, so its order is the order the user sees.
        /// </summary>
        private readonly List<string> _visibleCategory = new List<string>();
        /// <summary>
        /// Kept parallel to tscbOperatingModes.Items: entry i is the mode shown at position i, so
        /// SelectedIndex indexes it directly. Both are filled and cleared together in
        /// InitializeTscbOperatingModes.
        /// </summary>
        private readonly List<OperatingMode> _visibleOperatingModes = new List<OperatingMode>();
        /// <summary>
        /// Kept parallel to tscbLoadCases.Items in the same way. CheckedIndices[0] indexes it to
        /// obtain the chosen load case.
        /// </summary>
        private readonly List<LoadCase> _visibleLoadCases = new List<LoadCase>();
        #endregion

        #region Public Members

        /// <summary>
        /// Separator between key and value in the stored selection strings that Reset splits. For
        /// example "3#12" gives key 3 and value 12. Only the first character is used.
        /// </summary>
        public static string KeyValueSeparator = "#";

        /// <summary>
        /// Category recorded on the last Preview, OK or Add to report, read by
        /// RestoreSelectedShaftOrMass.
        /// </summary>
        public string LastCategory
        {
            get { return _lastCategory; }
            set { _lastCategory = value; }
        }

        #endregion

        #region Constructors

        public DlgResultOptions()
        {
            // InitializeComponent turns on multiple selection for the load case and speed boxes.
            // The lines below change that, and the speed box is later reset per category by
            // UpdateComboxStatus.
            InitializeComponent();
            // TopMost keeps the dialog above ordinary windows while the result view it drives is
            // redrawn.
            TopMost = true;
            CellStyles.FormatDialog(this, true, true);
            // Only one load case can be checked, so the code uses CheckedIndices[0] and
            // CheckedItems[0] as "the" load case throughout.
            tscbLoadCases.AllowMultipleSelection = tscbSpeed.AllowMultipleSelection = false;
            // Three decimals replace the single decimal set for the filter step box in
            // InitializeComponent.
            txtPrintStep.Decimals = 3;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// On first load the max-frequency box is filled from the Result that Initialize read.
        /// </summary>
        private void DlgResultOptions_Load(object sender, EventArgs e)
        {
            InitialMaxFrequencyTxt();
        }

        /// <summary>
        /// Refreshes the result manager for the current selections, then re-reads a Result from the
        /// same folder. Both go through GetCurrentCtrl and _resultCtrl.ResultMgr, so
        /// InitializeSetting must already have supplied a control.
        /// </summary>
        private void UpdateCalculationResult()
        {
            _resultCtrl.ResultMgr.UpdateResults(_resultFolder, GetCurrentCtrl());
            _result = new Model.Result.Result(_resultFolder, GetCurrentCtrl());
        }

        /// <summary>
        /// Only text results for the two free-vibration categories supply frequencies. For any
        /// other case frequencies stays null and _maxFrequency is left unchanged.
        /// </summary>
        private void GetMaxFrequency()
        {
            string categoryName = GetSelectedCategory();
            double[] frequencies = null;
            if (GetCurrentCtrl() is TvcTextResultCtrl)
            {
                if (categoryName == "Relative shaft torques" ||
                    categoryName == "Natural frequencies and mode shapes")
                {
                    frequencies = _result.GetNaturalFrequencies();
                }
            }
            if (frequencies != null && frequencies.Length > 0)
            {
                // Converts the last natural frequency from rad/s to cycles per minute (×60/2π =
                // ×30/π) and rounds up. For example 100 rad/s gives 954.93, which is stored as
                // 955.
                _maxFrequency = (int)Math.Ceiling(frequencies[frequencies.Length - 1] * 30.0 / Math.PI);
            }
        }

        /// <summary>
        /// Re-checks element items from the control's stored selections after a category change.
        /// This happens only when the new category and _lastCategory fall in the same header group,
        /// for example both torque results, because element indices carry the same meaning only
        /// within a group.
        /// </summary>
        private void RestoreSelectedShaftOrMass()
        {
            var ctrl = GetCurrentCtrl();
            if (ctrl == null || tscbOperatingModes.SelectedIndex < 0 || string.IsNullOrEmpty(_lastCategory))
            {
                return;
            }

            var currentCategory = GetSelectedCategory();

            var speedOrderHeader = new[]
            {
                "Angular acceleration amplitudes (synthesis)",
                "Angular acceleration amplitudes (single order and synthesis)",
                "Angular deflection amplitudes (synthesis)",
                "Angular deflection amplitudes (single order and synthesis)",
                "Angular velocity amplitudes (synthesis)",
                "Angular velocity amplitudes (single order and synthesis)",
                "Rotational speed in time domain"
            };

            var torqueOrderHeader = new[]
            {
                "Torque amplitudes (synthesis)",
                "Torque amplitudes (single order and synthesis)",
                "Torque amplitudes (synthesis with nominal torque)",
                "Torsional stress amplitudes (synthesis)",
                "Torsional stress amplitudes (single order and synthesis)",
                "Torsional stress amplitudes (synthesis with nominal stress)",
                "Heat dissipated (synthesis)",
                "Damping torque amplitudes (synthesis)",
                "Damping torque amplitudes (single order and synthesis)",
                "Shaft torque in time domain",
                "Shaft torque and ice impact",
                "Shaft torque and generator excitation",
                "Shaft stress in time domain",
                "Elastic torque in time domain",
                "Shaft torque with relative displacement",
                "Application factor in time domain"
            };

            var cylinderPressureOrderHeader = new[]
            {
                "Absolute cylinder pressure",
                "Absolute cylinder pressure (Misfiring)",
                "Absolute cylinder pressure at MCR",
                "Torque capacity curve (Diesel Engine)",
                "Gas torque in time domain",
                "Gas torque with crank angle",
                "Mass torque with crank angle",
                "Mass torque in time domain",
                "Power margin at BSR",
                "Mean indicated pressure curve"
            };
            var massStatsDynamicsOrderHeader = new[]
            {
                "Resultant vibration amplitude at rotors",
                "Vibratory inertia torque at rotors",
                "Short circuit torque in time domain"
            };
            var gasOrMassTorqueOrderHeader = new[]
            {
                "Gas torque in time domain",
                "Mass torque in time domain"
            };
            var motorOrderHeader = new[]
            {
                "Torque capacity curve (Electric Motor)",
                "Electric motor torque in time domain"
            };
            var gasTurbineOrderHeader = new[]
            {
                "Torque capacity curve (Gas Turbine)",
                "Gas Turbine torque in time domain"
            };
            var steamTurbineOrderHeader = new[]
            {
                "Torque capacity curve (Steam Turbine)",
                "Steam Turbine torque in time domain"
            };
            var worstMisfiringSingOrderHeader = new[]
            {
                "Worst misfiring over limit"
            };
            var iceTorque = new[]
            {
                "Ice torque in time domain"
            };
            // Returns unless some group contains both categories. Each clause is false only when
            // both names are in that group. Last "Torque amplitudes (synthesis)" and current "Heat
            // dissipated (synthesis)" are both torque headers, so that clause fails and the method
            // continues. A torque header followed by a speed header leaves every clause true and
            // returns.
            if ((!speedOrderHeader.Contains(currentCategory) || !speedOrderHeader.Contains(_lastCategory)) &&
                (!torqueOrderHeader.Contains(currentCategory) || !torqueOrderHeader.Contains(_lastCategory)) &&
                (!cylinderPressureOrderHeader.Contains(currentCategory) || !cylinderPressureOrderHeader.Contains(_lastCategory)) &&
                (!massStatsDynamicsOrderHeader.Contains(currentCategory) || !massStatsDynamicsOrderHeader.Contains(_lastCategory)) &&
                (!gasOrMassTorqueOrderHeader.Contains(currentCategory) || !gasOrMassTorqueOrderHeader.Contains(_lastCategory)) &&
                (!motorOrderHeader.Contains(currentCategory) || !motorOrderHeader.Contains(_lastCategory)) &&
                (!gasTurbineOrderHeader.Contains(currentCategory) || !gasTurbineOrderHeader.Contains(_lastCategory)) &&
                (!steamTurbineOrderHeader.Contains(currentCategory) || !steamTurbineOrderHeader.Contains(_lastCategory)) &&
                (!worstMisfiringSingOrderHeader.Contains(currentCategory) || !worstMisfiringSingOrderHeader.Contains(_lastCategory)) &&
                (!iceTorque.Contains(currentCategory) || !iceTorque.Contains(_lastCategory)))
            {
                return;
            }

            // If any stored index is no longer offered, the checks are left as they are rather
            // than restoring only part of the selection.
            var existingShaftAndMassList = ListShaftOrMass();
            if (ctrl.SelectedMasses.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedShafts.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedEngines.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedGenerators.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedMotors.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedGasTurbines.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedSteamTurbines.Any(item => !existingShaftAndMassList.Contains(item.Value)))
            {
                return;
            }

            // All items are cleared before restoring, so only the stored selection ends up
            // checked.
            for (int i = 0; i < tscbShaftOrMass.Items.Count; i++)
            {
                tscbShaftOrMass.SetItemChecked(i, false);
            }

            RestoreSelectedShaftOrMassItems(ctrl);
        }

        /// <summary>
        /// Re-applies stored order checks. If any stored order text is no longer in the list, it
        /// hands over to UpdateTscbOrders to set the default state instead.
        /// </summary>
        private void RestoreSelectedTscbOrders()
        {
            var ctrl = GetCurrentCtrl();
            if (ctrl == null || tscbOrders.Items.Count <= 0)
            {
                return;
            }

            if (ctrl.SelectedOrders.Any(item => !tscbOrders.Items.Contains(item.Value)))
            {
                UpdateTscbOrders();
                return;
            }

            //Set all items state unchecked firstly.
            for (int i = 0; i < tscbOrders.Items.Count; i++)
            {
                tscbOrders.SetItemChecked(i, false);
            }

            RestoreSelectedTscbOrderItems(ctrl);
        }

        /// <summary>
        /// Builds the keys currently offered in the element box. An item like "12 - Propeller"
        /// becomes the boxed int 12, and an item with no leading number, such as "Select all", is
        /// kept as the item object. Callers test stored ints with Contains, which compares boxed
        /// ints by value.
        /// </summary>
        private List<object> ListShaftOrMass()
        {
            List<object> existingShaftAndMassList = new List<object>();
            foreach (object item in tscbShaftOrMass.Items)
            {
                string stringItem = item.ToString();
                if (stringItem.Contains(" - "))
                {
                    var index = stringItem.IndexOf(" - ", StringComparison.Ordinal);
                    stringItem = stringItem.Substring(0, index);
                }
                int indexNo = 0;

                // A worst-misfiring item "5 - Shaft: Torque ..." also yields 5, because only the
                // text before " - " is parsed.
                if (int.TryParse(stringItem, out indexNo))
                {
                    existingShaftAndMassList.Add(indexNo);
                }
                else
                {
                    existingShaftAndMassList.Add(item);
                }
            }
            return existingShaftAndMassList;
        }

        /// <summary>
        /// Checks the items recorded in the dictionary that matches the current lblShaft caption.
        /// For masses and shafts, a stored multi-selection is not put back into a single-select
        /// box. Worst-misfiring results are matched by their full item text instead of an index.
        /// </summary>
        private void RestoreSelectedShaftOrMassItems(TvcResultControl currentCtrl)
        {
            switch (lblShaft.Text)
            {
                case _massElement:
                    if (!tscbShaftOrMass.AllowMultipleSelection && currentCtrl.SelectedMasses?.Count > 1)
                    {
                        break;
                    }

                    foreach (var mass in currentCtrl.SelectedMasses)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(mass.Value, true);
                    }
                    break;
                case _shaftElement:
                    if (!tscbShaftOrMass.AllowMultipleSelection && currentCtrl.SelectedShafts?.Count > 1)
                    {
                        break;
                    }

                    foreach (var shaft in currentCtrl.SelectedShafts)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(shaft.Value, true);
                    }
                    break;
                case _worstMisfiring:
                    // Matches the whole item text saved in SelectedWorstMisfiringResults. IndexOf
                    // returns -1 when no item has that text, and then nothing is checked.
                    int index = tscbShaftOrMass.Items.IndexOf(currentCtrl.SelectedWorstMisfiringResults);
                    if (index >= 0)
                    {
                        tscbShaftOrMass.SetItemChecked(index, true);
                    }
                    break;
                case _cylinderElement:
                    foreach (var cylinder in currentCtrl.SelectedCylinders)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(cylinder.Value, true);
                    }
                    break;
                case _motorElement:
                    foreach (var m in currentCtrl.SelectedMotors)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(m.Value, true);
                    }
                    break;
                case _gasTurbineElement:
                    foreach (var gt in currentCtrl.SelectedGasTurbines)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(gt.Value, true);
                    }
                    break;
                case _steamTurbineElement:
                    foreach (var st in currentCtrl.SelectedSteamTurbines)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(st.Value, true);
                    }
                    break;
                case _engineElement:
                    foreach (var engine in currentCtrl.SelectedEngines)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(engine.Value, true);
                    }
                    break;
                case _generatorElement:
                    foreach (var generator in currentCtrl.SelectedGenerators)
                    {
                        RestoreSelectedShaftOrMassByElementIndex(generator.Value, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks the first item whose text before " - " parses to elementIndex. For example 7
        /// matches "7 - Shaft" but not "17 - Shaft". Items without the separator, such as "Select
        /// all", are skipped, and index counts every item so it always equals the item's position.
        /// </summary>
        private void RestoreSelectedShaftOrMassByElementIndex(int elementIndex, bool isChecked)
        {
            var shaftOrMassItems = tscbShaftOrMass.Items;
            int index = -1;
            foreach (var item in shaftOrMassItems)
            {
                index++;
                var itemString = item.ToString();
                if (itemString.Contains(" - "))
                {
                    var stringItem = itemString.Substring(0,
                        itemString.IndexOf(" - ", StringComparison.Ordinal));

                    int selectElementIndex = -1;
                    if (int.TryParse(stringItem, out selectElementIndex) && elementIndex == selectElementIndex)
                    {
                        tscbShaftOrMass.SetItemChecked(index, isChecked);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restores order checks after a category or selection change. Order keys are item
        /// positions, so checks land where they were recorded. The engine/cylinder and
        /// power-consumer cases restore directly. Otherwise UpdateTscbOrders first re-evaluates the
        /// list, stored orders are re-applied under the conditions below, and finally a leading
        /// default is checked if nothing else is.
        /// </summary>
        private void RestoreSelectedTscbOrderItems(TvcResultControl currentCtrl)
        {
            if (currentCtrl == null)
            {
                return;
            }

            var isInitTscbOrders = false;

            if (lblShaft.Text == _engineElement && lblOrders.Text == _cylinderElement)
            {
                foreach (var item in currentCtrl.SelectedCylinders)
                {
                    // Keys of SelectedCylinders are positions in the orders list, recorded when
                    // the orders caption read "Cylinder:".
                    tscbOrders.SetItemChecked(item.Key, true);
                }

                isInitTscbOrders = true;
            }

            if (lblOrders.Text == _consumer)
            {
                if (currentCtrl.SelectedOrders != null && currentCtrl.SelectedOrders.Count > 0)
                {
                    foreach (var item in currentCtrl.SelectedOrders)
                    {
                        tscbOrders.SetItemChecked(item.Key, true);
                    }

                    isInitTscbOrders = true;
                }
            }

            if (!isInitTscbOrders)
            {
                UpdateTscbOrders();
            }

            // The first checked load case, or null when none is checked or its position lies past
            // the visible list.
            var loadCasesResult = tscbLoadCases.CheckedIndices.Count > 0 &&
                _visibleLoadCases.Count >= tscbLoadCases.CheckedIndices[0] + 1
                ? _visibleLoadCases[tscbLoadCases.CheckedIndices[0]]
                : null;

            // Runs only before RestoreRecordCheckedItems has set the first-show flag, and only
            // when an element is checked. For ordinary load cases, stored orders are re-applied
            // only when every one is still listed. For worst-misfiring load cases, the category
            // and "Select top 1" tests below decide.
            if (!_areOrdersRestoredWhenFirstShowDialog && loadCasesResult != null)
            {
                if (tscbShaftOrMass.CheckedItems?.Count > 0)
                {
                    if ((!loadCasesResult.FindWorstMisfiring &&
                currentCtrl.SelectedOrders.Count(q => !tscbOrders.Items.Contains(q.Value)) <= 0) ||
                        (loadCasesResult.FindWorstMisfiring && (GetSelectedCategory() == "Worst misfiring over limit" ||
                (currentCtrl.SelectedOrders.Values.Count(q => q == "Select top 1") < 1 || currentCtrl.SelectedOrders.Values.Count(q => q != "Normal firing" && q != "Select top 1" && q != "Select all") >= 2))))
                    {
                        foreach (var item in currentCtrl.SelectedOrders)
                        {
                            tscbOrders.SetItemChecked(item.Key, true);
                        }
                    }
                }
            }

            // Free-analysis categories re-apply the stored modes when all of them are still
            // listed.
            if (loadCasesResult != null && currentCtrl.SelectedOrders.Count(q => !tscbOrders.Items.Contains(q.Value)) <= 0 && ResultHelper.IsFreeAnalysisResult(GetSelectedCategory()))
            {
                foreach (var item in currentCtrl.SelectedOrders)
                {
                    tscbOrders.SetItemChecked(item.Key, true);
                }
            }
            // For gas or mass torque in time domain, position 0 is "Total". Its check follows the
            // shared flag set by the item-check handlers, and the method returns before any
            // default is applied.
            if (GetSelectedCategory() == "Gas torque in time domain" ||
                GetSelectedCategory() == "Mass torque in time domain")
            {
                if (ResultHelper.IsTotalTorqueInTimeDomain)
                {
                    tscbOrders.SetItemChecked(0, true);
                }
                else
                {
                    tscbOrders.SetItemChecked(0, false);
                }
                return;
            }

            // When nothing was restored and an element is checked, a leading "Synthesis" or
            // "Select top 5" becomes the default check.
            if (!isInitTscbOrders)
            {
                if (tscbShaftOrMass.CheckedItems?.Count > 0)
                {
                    if (tscbOrders.CheckedItems?.Count <= 0)
                    {
                        if (tscbOrders.Items?.Count > 0)
                        {
                            if (tscbOrders.Items[0].ToString() == "Synthesis" ||
                                tscbOrders.Items[0].ToString() == "Select top 5")
                            {
                                tscbOrders.SetItemChecked(0, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables each selection box and sets single or multiple selection from what the result
        /// manager says the category needs. Nothing happens while no category is selected.
        /// </summary>
        private void UpdateCombboxAndAllowMultiSelectStatus()
        {
            if (tscbCategory.SelectedIndex < 0)
            {
                return;
            }
            var selectedCategory = GetSelectedCategory();
            // Which question is asked depends on lblShaft, so InitializeLabelNames must have run
            // first.
            ResultNeedContextEnum needContextEnum = GetNeedShaftOrMassContextEnum(selectedCategory);
            UpdateComboxStatus(needContextEnum, tscbShaftOrMass);
            UpdateComboxStatus(_resultCtrl.ResultMgr.NeedSpeed(selectedCategory), tscbSpeed);
            UpdateComboxStatus(_resultCtrl.ResultMgr.NeedOrder(selectedCategory), tscbOrders);
        }

        /// <summary>
        /// The order of these calls matters. Labels are set first because the need-context lookup
        /// and the element list both branch on lblShaft. Elements are listed before their checks
        /// are restored. Orders are built after elements because the gas and mass torque order list
        /// reads the chosen engine from the element box text.
        /// </summary>
        private void tscbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitializeLabelNames();
            UpdateCombboxAndAllowMultiSelectStatus();
            InitializeTscbShaftOrMass();
            RestoreSelectedShaftOrMass();
            InitializeTscbOrders();
            RestoreSelectedTscbOrders();
            InitializeTscbSpeed();
            UpdateUIStatus();
            var currentCategory = GetSelectedCategory();
            if (currentCategory == "Variable propeller damping" ||
                currentCategory == "Propeller curve" ||
                currentCategory == "Ice excitation harmonic components data" ||
                currentCategory == "Ice torque in time domain" ||
                currentCategory == "Power margin at BSR" ||
                currentCategory == "Short circuit torque in time domain")
            {
                // For these categories a lone item, for example the only propeller or generator,
                // is checked automatically so the user need not pick it.
                if (tscbShaftOrMass.Items.Count == 1)
                {
                    tscbShaftOrMass.SetItemChecked(0, true);
                }
            }

            // Runs last because it reads the final category and the load case check.
            UpdateChkUseUnitOfAngle();
        }

        /// <summary>
        /// Raised when the load case checks change the combo's text. It rebuilds labels and speeds
        /// for the new load case, and rebuilds orders only when changeTscbOrders reports an
        /// ice-class change. It then clears both flags so later edits are not treated as drop-down
        /// or mode toggles.
        /// </summary>
        private void tscbLoadCases_TextChanged(object sender, EventArgs e)
        {
            UpdateLoadCaseToolTip();
            UpdateChkUseUnitOfAngle();
            InitializeLabelNames();
            InitializeTscbSpeed();
            if (changeTscbOrders())
            {
                InitializeTscbOrders();
            }
            _reInitialzeTscbOrders = false;
            _togglingTscbOperatingModes = false;
        }

        /// <summary>
        /// The tooltip describes the first checked load case and is cleared when none is checked.
        /// </summary>
        private void UpdateLoadCaseToolTip()
        {
            if (tscbLoadCases.CheckedIndices.Count != 0)
            {
                var index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                var tipText = $"{loadCase.Index} : {loadCase.Name}, {loadCase.MinSpeed}-{loadCase.MaxSpeed} rpm,{loadCase.Type}";
                // Genset load cases show their range in percent and append the model's constant
                // speed in rpm.
                if (loadCase.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset))
                {
                    tipText =
                        $"{loadCase.Index} : {loadCase.Name}, {loadCase.MinSpeed}-{loadCase.MaxSpeed} %,{loadCase.Type},Constant speed:{TvcDataModelHelper.GetConstantSpeed()} rpm";
                }

                tscbLoadCases.ToolTipText = tipText;
                return;
            }

            tscbLoadCases.ToolTipText = string.Empty;
        }

        /// <summary>
        /// Shows the degree-unit checkbox only in forced analysis, with a load case checked and an
        /// angular category selected. Its caption names the unit.
        /// </summary>
        private void UpdateChkUseUnitOfAngle()
        {
            if (rbnFreeAnalysis.Checked)
            {
                chkUseUnitOfDegree.Visible = false;
                chkUseUnitOfDegree.Checked = false;
                return;
            }
            if (tscbLoadCases.CheckedIndices.Count == 0 || tscbCategory.SelectedIndex < 0)
            {
                chkUseUnitOfDegree.Visible = false;
                return;
            }
            // Each case reads the model flag for its quantity. Setting Checked raises
            // CheckStateChanged, which writes that same value back to the model.
            switch (tscbCategory.SelectedItem.ToString())
            {
                case "Angular deflection amplitudes (single order and synthesis)":
                case "Angular deflection amplitudes":
                case "Angular deflection amplitudes (synthesis)":
                    chkUseUnitOfDegree.Visible = true;
                    chkUseUnitOfDegree.Text = @"Use unit of [deg]";
                    chkUseUnitOfDegree.Checked = TvcDataModel.Current.Data.UseUnitOfDegree;
                    break;
                case "Angular velocity amplitudes (single order and synthesis)":
                case "Angular velocity amplitudes":
                case "Angular velocity amplitudes (synthesis)":
                    chkUseUnitOfDegree.Visible = true;
                    chkUseUnitOfDegree.Text = @"Use unit of [deg/s]";
                    chkUseUnitOfDegree.Checked = TvcDataModel.Current.Data.UseUnitOfDegreePerSecond;
                    break;
                case "Angular acceleration amplitudes (single order and synthesis)":
                case "Angular acceleration amplitudes":
                case "Angular acceleration amplitudes (synthesis)":
                    chkUseUnitOfDegree.Visible = true;
                    chkUseUnitOfDegree.Text = @"Use unit of [deg/s^2]";
                    chkUseUnitOfDegree.Checked = TvcDataModel.Current.Data.UseUnitOfDegreePerSecondSquare;
                    break;
                default:
                    chkUseUnitOfDegree.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the category list from the result manager for the current control. The
        /// max-frequency and step fields are hidden until UpdateUIStatus shows them for a suitable
        /// category. Nothing is listed without a control.
        /// </summary>
        private void InitializeTscbCategory()
        {
            _visibleCategory.Clear();

            lblMaxFrequency.Visible = txtMaxFrequency.Visible = false;
            lblSpeedStep.Visible = txtPrintStep.Visible = false;

            TvcResultControl ctrl = GetCurrentCtrl();
            if (ctrl == null)
                return;

            ctrl.ResultMgr.AddResultsNameTo(_visibleCategory, ctrl);

            // Chart views show "Relative shaft torques" as "Mode shapes", and GetSelectedCategory
            // maps the name back, so all other checks use the original name.
            if (ctrl is TvcChartResultCtrl)
            {
                var relativeShaftTorquesIndex = _visibleCategory.IndexOf("Relative shaft torques");
                if (relativeShaftTorquesIndex != -1)
                {
                    _visibleCategory[relativeShaftTorquesIndex] = "Mode shapes";
                }
            }

            if (tscbCategory.ComboBox != null)
            {
                // Setting DataSource to null first forces the combo to rebind, because the same
                // list instance is assigned again after being refilled.
                tscbCategory.ComboBox.DataSource = null;
                tscbCategory.ComboBox.DataSource = _visibleCategory;
            }
        }

        /// <summary>
        /// Lists the elements for the current category as "Index - Description". Which element
        /// types qualify depends on lblShaft, so InitializeLabelNames must run first, and
        /// disengaged elements are skipped. For multi-select categories, other than the generator,
        /// cylinder and motor captions, "Select all" and "Select top 5" take positions 0 and 1,
        /// which tscbShaftOrMass_ItemCheck relies on.
        /// </summary>
        private void InitializeTscbShaftOrMass()
        {
            tscbShaftOrMass.Text = null;
            tscbShaftOrMass.Items.Clear();

            var nowCategory = GetSelectedCategory();
            if (GetNeedShaftOrMassContextEnum(nowCategory) == ResultNeedContextEnum.Multiple)
            {
                if (lblShaft.Text != _generatorElement && lblShaft.Text != _cylinderElement && lblShaft.Text != _motorElement)
                {
                    tscbShaftOrMass.Items.Add("Select all");
                    tscbShaftOrMass.Items.Add("Select top 5");
                }
            }

            // With no category selected, only the group entries (if any) remain and the box is
            // disabled.
            if (tscbCategory.SelectedIndex < 0)
            {
                tscbShaftOrMass.Enabled = false;
                return;
            }
            var list = TvcDataModel.Current.Data.Elements;
            // List.Sort reorders the model's element list itself by Index, so the items appear in
            // index order.
            list.Sort((n1, n2) => n1.Index.CompareTo(n2.Index));
            foreach (var item in list)
            {
                if (item.Enagaged == false)
                {
                    continue;
                }

                if (lblShaft.Text == _massElement)
                {
                    if (item is Inertia)
                    {
                        // Propeller-related categories list only propellers among the inertias.
                        // Every other mass category lists every engaged inertia.
                        if (nowCategory == "Propeller curve" ||
                            nowCategory == "Variable propeller damping" ||
                            nowCategory == "Ice excitation harmonic components data" ||
                                nowCategory == "Ice torque in time domain")
                        {
                            if (item is Propeller)
                            {
                                tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                            }
                        }
                        else
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }

                if (lblShaft.Text == _engineElement)
                {
                    if (item is DieselEngine)
                    {
                        var dieselEngine = item as DieselEngine;
                        // Cylinder pressure results list only engines excited from cylinder
                        // pressure. The torque-curve, crank-angle, time-domain and mean-pressure
                        // categories list every engaged diesel engine.
                        if (nowCategory == "Absolute cylinder pressure" ||
                            nowCategory == "Absolute cylinder pressure (Misfiring)" ||
                            nowCategory == "Absolute cylinder pressure at MCR")
                        {
                            if (dieselEngine.ExcitationMethod == ExcitationMethodType.BasedOnCylinderPressure)
                            {
                                tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                            }
                        }
                        if (nowCategory == "Torque capacity curve (Diesel Engine)" ||
                            nowCategory == "Gas torque with crank angle" ||
                            nowCategory == "Mass torque with crank angle" ||
                            nowCategory == "Gas torque in time domain" ||
                            nowCategory == "Mass torque in time domain" ||
                            nowCategory == "Mean indicated pressure curve")
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }

                    }
                }

                if (lblShaft.Text == _generatorElement)
                {
                    if (item is Generator)
                    {
                        // Generators appear only for the rotor and short-circuit categories.
                        if (nowCategory == "Resultant vibration amplitude at rotors" ||
                            nowCategory == "Vibratory inertia torque at rotors" ||
                            nowCategory == "Short circuit torque in time domain")
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }

                if (lblShaft.Text == _cylinderElement)
                {
                    if (item is Cylinder)
                    {
                        if (nowCategory == "Gas torque in time domain" || nowCategory == "Mass torque in time domain")
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }

                if (lblShaft.Text == _motorElement)
                {
                    if (item is ElectricMotor)
                    {
                        if (nowCategory == "Torque capacity curve (Electric Motor)" ||
                            nowCategory == "Electric motor torque in time domain")
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }

                if (lblShaft.Text == _gasTurbineElement)
                {
                    if (item is GasTurbine)
                    {
                        if (nowCategory == "Torque capacity curve (Gas Turbine)" ||
                            nowCategory == "Gas Turbine torque in time domain")
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }

                if (lblShaft.Text == _steamTurbineElement)
                {
                    if (item is SteamTurbine)
                    {
                        if (nowCategory == "Torque capacity curve (Steam Turbine)" ||
                            nowCategory == "Steam Turbine torque in time domain")
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }

                if (lblShaft.Text == _shaftElement)
                {
                    if (item is Stiffness)
                    {
                        // Heat, damping and relative-displacement results list only damper
                        // stiffnesses and couplings. Application factor lists stiffnesses whose
                        // transferred MCR power exceeds 1e-5 in magnitude. Every other shaft
                        // category lists every engaged stiffness.
                        if (nowCategory == "Heat dissipated (synthesis)")
                        {
                            if (item is DamperStiffness || item is Coupling)
                            {
                                tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                            }
                        }
                        else if (nowCategory == "Damping torque amplitudes (synthesis)" ||
                            nowCategory == "Damping torque amplitudes (single order and synthesis)" ||
                            nowCategory == "Resultant torque amplitude")
                        {
                            if (item is DamperStiffness || item is Coupling)
                            {
                                tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                            }
                        }
                        else if (nowCategory == "Shaft torque with relative displacement")
                        {
                            if (item is DamperStiffness || item is Coupling)
                            {
                                tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                            }
                        }
                        else if (nowCategory == "Application factor in time domain")
                        {
                            if (Math.Abs((item as Stiffness).TransferredMcrPower.Amount) > 1e-5)
                            {
                                tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                            }
                        }
                        else
                        {
                            tscbShaftOrMass.Items.Add(item.Index + " - " + item.Description);
                        }
                    }
                }
            }

            // Worst misfiring lists one item per over-limit result, as "Index - Description:
            // ResultType". RecordCheckedItems parses the leading index, and the full text is
            // stored as the worst-misfiring selection.
            if (nowCategory == "Worst misfiring over limit" &&
                tscbLoadCases.CheckedIndices.Count > 0)
            {
                var index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                if (loadCase != null && loadCase.FindWorstMisfiring
                    && loadCase.WorstMisfiringResult.WorstMisfiringOverLimit.Count > 0)
                {
                    foreach (var result in loadCase.WorstMisfiringResult.WorstMisfiringOverLimit)
                    {
                        tscbShaftOrMass.Items.Add(
                            $"{result.Element.Index} - {result.Element.Description}: {result.ResultType}");
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the orders list for the category and checks its defaults. Several independent
        /// blocks may each append items, though for most categories only one of them matches. With
        /// no category selected the box is emptied and disabled.
        /// </summary>
        private void InitializeTscbOrders()
        {
            tscbOrders.Text = null;
            tscbOrders.Items.Clear();

            if (tscbCategory.SelectedIndex < 0)
            {
                tscbOrders.Enabled = false;
                return;
            }

            string currentCategory = GetSelectedCategory();
            // Single-order categories get "Select top 5" at position 0 and "Synthesis" at position
            // 1, then excitation orders grouped by source. Position 0 is checked at the end of
            // this block.
            if (currentCategory == "Torque amplitudes (single order and synthesis)" ||
                currentCategory == "Torsional stress amplitudes (single order and synthesis)" ||
                currentCategory == "Angular deflection amplitudes (single order and synthesis)" ||
                currentCategory == "Angular velocity amplitudes (single order and synthesis)" ||
                currentCategory == "Angular acceleration amplitudes (single order and synthesis)" ||
                currentCategory == "Damping torque amplitudes (single order and synthesis)" ||
                IsWorstMisfiringWithSingleOrder())
            {
                var propellerOrderHeaders = ResultHelper.GetPropellerOrders();
                var dieselOrderHeaders = ResultHelper.CreateDieselHeader(false);
                var generatorOrderHeaders = new List<string>();
                var centrifugalPumpOrderHeaders = new List<string>();
                var eMotorOrderHeaders = ResultHelper.GetReciprocatingPumpOrders();
                var motorOrderHeaders = new List<string>();
                var iceOrderHeaders = new List<string>
                {
                    "PIce"
                };
                tscbOrders.Items.Add("Select top 5");
                tscbOrders.Items.Add("Synthesis");
                if (ResultHelper.HasPropeller())
                {
                    var opModeIndex = tscbOperatingModes.SelectedIndex < 0 ? 0 : ParseItemIndex(tscbOperatingModes.ToString());
                    // While a mode change from the drop-down is in progress, the mode's first
                    // enabled load case is used instead of the checked item.
                    var loadCaseIndex = _togglingTscbOperatingModes && _reInitialzeTscbOrders ? FirstVisibleLoadCaseIndex() : ParseItemIndex(tscbLoadCases.CheckedItems[0].ToString());
                    // Cleared here so that only the first rebuild after a mode change takes that
                    // path.
                    _togglingTscbOperatingModes = false;

                    // Ice-class load cases outside time-domain calculation list the single entry
                    // "PIce" in place of propeller orders.
                    if (ResultHelper.IsLoadCaseHasIceClassPattern(opModeIndex, loadCaseIndex) && !ResultHelper.IsTimeDomainCalculation(opModeIndex, loadCaseIndex) &&
                        (currentCategory == "Torsional stress amplitudes (single order and synthesis)" ||
                            currentCategory == "Torque amplitudes (single order and synthesis)" ||
                            currentCategory == "Angular deflection amplitudes (single order and synthesis)" ||
                            currentCategory == "Angular velocity amplitudes (single order and synthesis)" ||
                            currentCategory == "Angular acceleration amplitudes (single order and synthesis)" ||
                            currentCategory == "Damping torque amplitudes (single order and synthesis)" ||
                            currentCategory == "Worst misfiring over limit"))
                    {
                        tscbOrders.Items.AddRange(iceOrderHeaders.Select(item => item).ToArray());
                    }
                    else
                    {
                        // With the propeller phase angle considered, the diesel headers are
                        // rebuilt with that option, and the propeller orders are not added on
                        // their own.
                        if (ResultHelper.ConsiderPropellerPhaseAngle())
                        {
                            dieselOrderHeaders.Clear();
                            dieselOrderHeaders = ResultHelper.CreateDieselHeader(true);
                        }
                        else
                        {
                            tscbOrders.Items.AddRange(propellerOrderHeaders.Select(item => item).ToArray());
                        }
                    }
                }

                if (ResultHelper.HasGenerator())
                {
                    // Adds G1 up to G4: an amount of 2 yields G1 and G2, an amount of 0 adds
                    // nothing, and amounts above 4 still stop at G4. The C and E loops below
                    // follow the same rule.
                    var maxGeneratorOrderAmount = ResultHelper.GeneratorExcitationOderAmount();
                    for (int i = 0; i < maxGeneratorOrderAmount + 1; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                break;
                            case 1:
                                generatorOrderHeaders.Add("G1");
                                break;
                            case 2:
                                generatorOrderHeaders.Add("G2");
                                break;
                            case 3:
                                generatorOrderHeaders.Add("G3");
                                break;
                            case 4:
                                generatorOrderHeaders.Add("G4");
                                break;
                        }
                    }
                    tscbOrders.Items.AddRange(generatorOrderHeaders.Select(item => item).ToArray());
                }

                if (ResultHelper.HasCentrifugalPump())
                {
                    var maxCentrifugalPumpOrderAmount = ResultHelper.CentrifugalPumpExcitationOderAmount();
                    for (int i = 0; i < maxCentrifugalPumpOrderAmount + 1; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                break;
                            case 1:
                                centrifugalPumpOrderHeaders.Add("C1");
                                break;
                            case 2:
                                centrifugalPumpOrderHeaders.Add("C2");
                                break;
                            case 3:
                                centrifugalPumpOrderHeaders.Add("C3");
                                break;
                            case 4:
                                centrifugalPumpOrderHeaders.Add("C4");
                                break;
                        }
                    }
                    tscbOrders.Items.AddRange(centrifugalPumpOrderHeaders.Select(item => item).ToArray());
                }

                if (ResultHelper.HasElectricMotor())
                {
                    var maxElectricMotorOrderAmount = ResultHelper.ElectricMotorExcitationOderAmount();
                    for (int i = 0; i < maxElectricMotorOrderAmount + 1; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                break;
                            case 1:
                                motorOrderHeaders.Add("E1");
                                break;
                            case 2:
                                motorOrderHeaders.Add("E2");
                                break;
                            case 3:
                                motorOrderHeaders.Add("E3");
                                break;
                            case 4:
                                motorOrderHeaders.Add("E4");
                                break;
                        }
                    }
                    tscbOrders.Items.AddRange(motorOrderHeaders.Select(item => item).ToArray());
                }
                // Diesel orders follow the generator, pump and motor orders. Reciprocating pump
                // orders, when present, come last.
                tscbOrders.Items.AddRange(dieselOrderHeaders.Select(item => item).ToArray());
                if (ResultHelper.HasReciprocatingPump())
                {
                    tscbOrders.Items.AddRange(eMotorOrderHeaders.Select(item => item).ToArray());
                }
                // Position 0 here is "Select top 5".
                tscbOrders.SetItemChecked(0, true);
            }

            if (currentCategory == "Relative shaft torques")
            {
                // Free-vibration modes are listed, with the first three checked by default. The
                // Campbell diagram block below does the same.
                var freeVibrationHeaders = ResultHelper.CreateFreeVibrationHeader();
                tscbOrders.Items.AddRange(freeVibrationHeaders.Select(item => item).ToArray());
                tscbOrders.SetItemChecked(0, true);
                tscbOrders.SetItemChecked(1, true);
                tscbOrders.SetItemChecked(2, true);
            }

            if (currentCategory == "Campbell diagram")
            {
                var freeVibrationHeaders = ResultHelper.CreateFreeVibrationHeader();
                tscbOrders.Items.AddRange(freeVibrationHeaders.Select(item => item).ToArray());
                tscbOrders.SetItemChecked(0, true);
                tscbOrders.SetItemChecked(1, true);
                tscbOrders.SetItemChecked(2, true);
            }

            if (currentCategory == "Gas torque in time domain" ||
                currentCategory == "Mass torque in time domain")
            {
                // "Total" takes position 0, and the chosen engine's engaged cylinders follow in
                // index order.
                tscbOrders.Items.Add("Total");

                var currCtrl = GetCurrentCtrl();
                // With neither text nor a stored engine there is no engine to list cylinders for,
                // so only "Total" remains.
                if (tscbShaftOrMass.Text == string.Empty && currCtrl.SelectedEngines.Count == 0)
                {
                    return;
                }
                var shaftIndex = 0;
                if (tscbShaftOrMass.Text != string.Empty)
                {
                    // The engine index is the number before the first space of the element text,
                    // so "3 - Main engine" gives 3. Without text, the first stored engine is used.
                    shaftIndex = Convert.ToInt32(tscbShaftOrMass.Text.Split(' ')[0]);
                }
                else
                {
                    shaftIndex = currCtrl.SelectedEngines.Values.ToList()[0];
                }

                var cylinders = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, shaftIndex).ListCylinder();
                cylinders.Sort((n1, n2) => n1.Index.CompareTo(n2.Index));

                foreach (var cylinder in cylinders)
                {
                    if (cylinder.Enagaged == false)
                    {
                        continue;
                    }

                    if (lblOrders.Text == _cylinderElement)
                    {
                        if (cylinder is Cylinder)
                        {
                            tscbOrders.Items.Add(cylinder.Index + " - " + cylinder.Description);
                        }
                    }
                }
            }

            // Worst-misfiring load cases get "Select all", "Select top 1" and "Normal firing" at
            // positions 0 to 2, followed by the misfiring cylinders. "Select top 1" is checked by
            // default when exactly one element is chosen, nothing is checked, and the stored
            // orders are empty, are "Select top 1", or are no longer listed.
            if (ResultHelper.IsWorstMisfiringSynthesisResult(currentCategory) &&
                tscbLoadCases.Items.Count > 0)
            {
                int index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                if (loadCase != null && loadCase.FindWorstMisfiring && loadCase.WorstMisfiringResult.MisfiringCylinders.Count > 0)
                {
                    tscbOrders.Items.Add("Select all");
                    tscbOrders.Items.Add("Select top 1");
                    tscbOrders.Items.Add("Normal firing");
                    foreach (var cylinderNo in loadCase.WorstMisfiringResult.MisfiringCylinders)
                    {
                        tscbOrders.Items.Add(cylinderNo);
                    }
                    var currentCtrol = GetCurrentCtrl();
                    if (tscbShaftOrMass.CheckedItems.Count == 1 &&
                        tscbOrders.CheckedItems.Count <= 0)
                    {
                        if (currentCtrol.SelectedOrders.Count <= 0 ||
                            currentCtrol.SelectedOrders.Count(q => q.Value == "Select top 1") == 1 ||
                            currentCtrol.SelectedOrders.Count(q => tscbOrders.Items.Contains(q.Value)) <= 0)
                        {
                            tscbOrders.SetItemChecked(1, true);
                        }
                    }
                }
                else if (tscbOperatingModes.SelectedIndex >= 0 &&
                    tscbShaftOrMass.CheckedItems.Count == 1 &&
                    _visibleOperatingModes != null && _visibleOperatingModes.Count > tscbOperatingModes.SelectedIndex &&
                    loadCase != null && Utility.IsMixedFuelCalculation(_visibleOperatingModes[tscbOperatingModes.SelectedIndex], loadCase))
                {
                    // Mixed-fuel load cases list three fuel or tuning modes, all checked.
                    tscbOrders.Items.Add(EnumHelper.Description(FuelModeEnum.Mixed));
                    tscbOrders.Items.Add(EnumHelper.Description(TuningModeEnum.GasMode));
                    tscbOrders.Items.Add(EnumHelper.Description(FuelModeEnum.Diesel));
                    tscbOrders.SetItemChecked(0, true);
                    tscbOrders.SetItemChecked(1, true);
                    tscbOrders.SetItemChecked(2, true);
                }
            }

            // The demanded power curve gets "Select all" and "Total", then one "Index - Name"
            // entry per consumer, but only when there are at least two consumers.
            if (currentCategory == "Total demanded power curve")
            {
                var result = ((TvcChartResultCtrl)_resultCtrl).FindChartResult(tscbCategory.SelectedItem as string);
                if (result != null && result is TotalDemandedPowerCurve)
                {
                    tscbOrders.Items.Add("Select all");
                    tscbOrders.Items.Add("Total");
                    var index = tscbLoadCases.CheckedIndices[0];
                    var loadCase = _visibleLoadCases[index];
                    if (loadCase != null && loadCase.PowerConsumerSettings != null && loadCase.PowerConsumerSettings.Count >= 2)
                    {
                        foreach (var powerConsumerSetting in loadCase.PowerConsumerSettings)
                        {
                            tscbOrders.Items.Add($"{powerConsumerSetting.Element.Index} - {powerConsumerSetting.Element.Name}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the control's load-case selection from the checks, with each position as both
        /// key and value. Results are refreshed once for every checked case, then the category list
        /// is rebuilt.
        /// </summary>
        private void UpdateTscbCategory()
        {
            //For Conditional Result.
            if (_resultCtrl != null)
            {
                _resultCtrl.SelectedLoadCases.Clear();
                for (int i = 0; i < tscbLoadCases.Items.Count; i++)
                {
                    if (tscbLoadCases.GetItemCheckState(i) == CheckState.Checked)
                    {
                        _resultCtrl.SelectedLoadCases.Add(i, i);
                        _resultCtrl.ResultMgr.UpdateResults(_resultFolder, _resultCtrl);
                    }
                }
            }
            InitializeTscbCategory();
        }

        /// <summary>
        /// Re-evaluates an existing orders list after an element check or load case change. It
        /// mostly sets Enabled and a default check without clearing items. Only the gas and mass
        /// torque branch rebuilds its items itself, and some worst-misfiring branches call
        /// InitializeTscbOrders.
        /// </summary>
        private void UpdateTscbOrders()
        {
            if (tscbCategory.SelectedIndex < 0)
            {
                tscbOrders.Enabled = false;
                return;
            }
            string currentCategory = GetSelectedCategory();

            var ctrl = GetCurrentCtrl();

            if (currentCategory == "Gas torque in time domain" ||
                currentCategory == "Mass torque in time domain")
            {
                tscbOrders.Text = null;
                tscbOrders.Items.Clear();

                tscbOrders.Items.Add("Total");

                if (tscbShaftOrMass.Text == string.Empty && ctrl.SelectedEngines.Count == 0)
                {
                    return;
                }
                var shaftIndex = 0;
                if (tscbShaftOrMass.Text != string.Empty)
                {
                    shaftIndex = Convert.ToInt32(tscbShaftOrMass.Text.Split(' ')[0]);
                }
                else
                {
                    shaftIndex = ctrl.SelectedEngines.Values.ToList()[0];
                }

                var cylinders = TvcDataModelHelper.FindElementByIndex<DieselEngine>(_tvcDataModel, shaftIndex).ListCylinder();
                cylinders.Sort((n1, n2) => n1.Index.CompareTo(n2.Index));

                foreach (var cylinder in cylinders)
                {
                    if (cylinder.Enagaged == false)
                    {
                        continue;
                    }

                    if (lblOrders.Text == _cylinderElement)
                    {
                        if (cylinder is Cylinder)
                        {
                            tscbOrders.Items.Add(cylinder.Index + " - " + cylinder.Description);
                        }
                    }
                }
            }

            if (currentCategory == "Worst misfiring over limit")
            {
                // The selected worst-misfiring text names the over-limit result type. Single-order
                // types get an orders list, while synthesis-only types get an empty, disabled box.
                string itemText = GetSelectedWorstResultOverLimit();
                if (itemText.Contains("Torsional stress amplitudes (single order and synthesis)") ||
                    itemText.Contains("Torque amplitudes (single order and synthesis)") ||
                    itemText.Contains("Damping torque amplitudes (single order and synthesis)"))
                {
                    tscbOrders.Enabled = true;
                    InitializeTscbOrders();
                }
                else if (
                itemText.Contains("Torsional stress amplitudes (synthesis)") ||
                    itemText.Contains("Torque amplitudes (synthesis)") ||
                    itemText.Contains("Damping torque amplitudes (synthesis)") ||
                    itemText.Contains("Heat dissipated (synthesis)") ||
                    itemText.Contains("Resultant vibration amplitude at rotors") ||
                    itemText.Contains("Vibratory inertia torque at rotors"))
                {
                    tscbOrders.Items.Clear();
                    tscbOrders.Text = string.Empty;
                    tscbOrders.Enabled = false;
                }
            }

            // For a worst-misfiring search with one element chosen, "Select top 1" at position 1
            // becomes the default under the same stored-order tests as in InitializeTscbOrders.
            // Mixed fuel rebuilds the list enabled, and other cases rebuild it disabled.
            if (ResultHelper.IsWorstMisfiringSynthesisResult(currentCategory) &&
                tscbLoadCases.Items.Count > 0 &&
                tscbLoadCases.CheckedIndices.Count > 0)
            {
                int index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                if (loadCase != null && loadCase.FindWorstMisfiring && loadCase.WorstMisfiringResult.MisfiringCylinders.Count > 0 &&
                tscbShaftOrMass.CheckedIndices.Count == 1)
                {
                    tscbOrders.Enabled = true;

                    if (tscbOrders.CheckedItems.Count <= 0)
                    {
                        if (ctrl.SelectedOrders.Count <= 0 ||
                            ctrl.SelectedOrders.Count(q => q.Value == "Select top 1") == 1 ||
                            ctrl.SelectedOrders.Count(q => !tscbOrders.Items.Contains(q.Value)) > 0)
                        {
                            tscbOrders.SetItemChecked(1, true);
                        }
                    }
                }
                else if (tscbOperatingModes.SelectedIndex >= 0 &&
                    tscbShaftOrMass.CheckedItems.Count == 1 &&
                    _visibleOperatingModes != null && _visibleOperatingModes.Count > tscbOperatingModes.SelectedIndex &&
                    loadCase != null && Utility.IsMixedFuelCalculation(_visibleOperatingModes[tscbOperatingModes.SelectedIndex], loadCase))
                {
                    tscbOrders.Enabled = true;
                    InitializeTscbOrders();
                }
                else
                {
                    tscbOrders.Enabled = false;
                    InitializeTscbOrders();
                }
            }

            // Single-order results default to "Select top 5" at position 0 when one element is
            // chosen and the stored orders are empty, were "Select top 5", or are not all listed.
            if (ResultHelper.IsSingleOrderAndSynthesisResult(currentCategory) &&
                tscbLoadCases.Items.Count > 0 &&
                tscbLoadCases.CheckedIndices.Count > 0)
            {
                int index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                if (loadCase != null &&
                    tscbShaftOrMass.CheckedIndices.Count == 1 &&
                    tscbOrders.Items.Count > 0)
                {
                    tscbOrders.Enabled = true;

                    if (tscbOrders.CheckedItems.Count <= 0)
                    {
                        if (ctrl.SelectedOrders.Count <= 0 ||
                            ctrl.SelectedOrders.Count(q => q.Value == "Select top 5") == 1 ||
                            ctrl.SelectedOrders.Count(q => !tscbOrders.Items.Contains(q.Value)) > 0)
                        {
                            tscbOrders.SetItemChecked(0, true);
                        }
                    }
                }
            }

            // Free analysis defaults to the first three modes under the same stored-order test.
            if (ResultHelper.IsFreeAnalysisResult(currentCategory) &&
                tscbLoadCases.Items.Count > 0 &&
                tscbLoadCases.CheckedIndices.Count > 0)
            {
                int index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                if (loadCase != null &&
                    tscbOrders.Items.Count > 0)
                {
                    tscbOrders.Enabled = true;

                    if (tscbOrders.CheckedItems.Count <= 0)
                    {
                        if (ctrl.SelectedOrders.Count <= 0 ||
                            ctrl.SelectedOrders.Count(q => !tscbOrders.Items.Contains(q.Value)) > 0)
                        {
                            tscbOrders.SetItemChecked(0, true);
                            tscbOrders.SetItemChecked(1, true);
                            tscbOrders.SetItemChecked(2, true);
                        }
                    }
                }
            }

            // The demanded power curve checks every item, including "Select all" and "Total".
            if (currentCategory == "Total demanded power curve")
            {
                for (int i = 0; i < tscbOrders.Items.Count; i++)
                {
                    tscbOrders.SetItemChecked(i, true);
                }
            }
        }

        /// <summary>
        /// Returns the 0-based position of the mode's first enabled load case, so Index 1 gives 0.
        /// A null mode gives 0.
        /// </summary>
        private int FirstVisibleLoadCaseIndex()
        {
            var opMode = _visibleOperatingModes[tscbOperatingModes.SelectedIndex];
            if (opMode == null)
            {
                return 0;
            }

            return opMode.EnabledLoadCaseList[0].Index - 1;
        }

        /// <summary>
        /// Turns the leading "Index :" of an item text into a 0-based index.
        /// </summary>
        private static int ParseItemIndex(string itemText)
        {
            // " 4 : Sea trial" gives 4 - 1 = 3. Text with no number before the first ':' makes
            // Convert.ToInt32 throw a FormatException.
            return Convert.ToInt32(itemText.Trim().Split(':')[0].Trim()) - 1;
        }

        /// <summary>
        /// Copies the first checked load case's speed step into both the control and the step box.
        /// It does nothing while no load case is checked.
        /// </summary>
        private void InitializeTxtPrintStep()
        {
            if (tscbLoadCases.CheckedIndices.Count == 0)
            {
                return;
            }

            int index = tscbLoadCases.CheckedIndices[0];
            var loadCase = _visibleLoadCases[index];
            _resultCtrl.UserDefineSpeedStep = txtPrintStep.Value = loadCase.StepSpeed;
        }

        /// <summary>
        /// Fills the speed box with the first checked load case's calculated x-axis values, rounded
        /// to six decimals. For Campbell diagrams on charts it lists the excitation orders instead,
        /// all checked, under the Orders caption. The label and unit are reset to "Speed:" and rpm
        /// first, then changed for the axis type.
        /// </summary>
        private void InitializeTscbSpeed()
        {
            lblSpeed.Text = "Speed:";
            txtPrintStep.Unit = "rpm";

            tscbSpeed.Text = null;
            tscbSpeed.Items.Clear();

            if (tscbLoadCases.CheckedIndices.Count == 0)
            {
                return;
            }

            tscbSpeed.Enabled = true;

            var category = GetSelectedCategory();
            if (!string.IsNullOrEmpty(category) && category == "Campbell diagram"
                && _resultCtrl is TvcChartResultCtrl)
            {
                var campbellDiagram = _resultCtrl.ResultMgr.FindResult(category) as CampbellDiagram;
                if (campbellDiagram == null)
                {
                    return;
                }

                var orderHeaders = CampbellDiagram.ExcitationOrderList;
                if (orderHeaders != null && orderHeaders.Count > 0)
                {
                    tscbSpeed.Items.Add("Select all");
                    tscbSpeed.Items.AddRange(orderHeaders.ToArray());
                    lblSpeed.Text = _ordersElement;
                    tscbSpeed.Enabled = true;

                    for (int i = 0; i < tscbSpeed.Items.Count; i++)
                    {
                        tscbSpeed.SetItemChecked(i, true);
                    }
                }
                return;
            }

            int index = tscbLoadCases.CheckedIndices[0];
            var loadCase = _visibleLoadCases[index];
            // A pitch-ratio axis shows "-" as the unit, while Genset and variable-torque load
            // cases show a load in percent.
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(TvcDataModelHelper.FindParentOperatingMode(TvcDataModel.Current, loadCase)))
            {
                lblSpeed.Text = @"Pitch ratio:";
                txtPrintStep.Unit = "-";
            }
            else if (loadCase.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset) || loadCase.Type == EnumHelper.Description(LoadCaseSettingsEnum.VariableTorque))
            {
                lblSpeed.Text = @"Load[%]:";
                txtPrintStep.Unit = @"%";
            }

            // While a drop-down change is in progress, the step box shows the load case's
            // user-defined filter value.
            if (_reInitialzeTscbOrders)
            {
                txtPrintStep.Value = loadCase.UserDefinedFilterValue;
            }
            txtPrintStep.Refresh();

            var results = loadCase.CalculatedXaxisList;
            foreach (var result in results)
            {
                tscbSpeed.Items.Add(Math.Round(result, 6));
            }

            // With a load case but no category, the values are listed but the box stays disabled.
            if (tscbCategory.SelectedIndex < 0)
            {
                tscbSpeed.Enabled = false;
                return;
            }

            // Whether speed selection is disabled, single or multiple comes from the result
            // manager for the category.
            UpdateComboxStatus(_resultCtrl.ResultMgr.NeedSpeed(category), tscbSpeed);
        }

        /// <summary>
        /// Lists the selected mode's enabled load cases, using the time-domain list when only a
        /// time-domain calculation ran, and fills _visibleLoadCases in step. Positions stored in
        /// the control that still exist are re-checked, otherwise the first item is checked. Then
        /// the step box is set.
        /// </summary>
        private void InitializeTscbLoadCases()
        {
            tscbLoadCases.Text = null;
            tscbLoadCases.Items.Clear();
            _visibleLoadCases.Clear();

            if (tscbOperatingModes.SelectedIndex < 0)
            {
                return;
            }

            var operatingMode = _visibleOperatingModes[tscbOperatingModes.SelectedIndex];
            if (operatingMode == null)
            {
                return;
            }

            foreach (var loadCase in TvcDataModel.Current.SolverCommCode == Model.Solver.CommandCode.TimeDomainCalOnly
                                         ? operatingMode.EnabledLoadCaseTimeDomainList
                                         : operatingMode.EnabledLoadCaseList)
            {
                // Every item text starts with "Index : ", which ParseItemIndex reads back.
                var displayName = $"{loadCase.Index} : {loadCase.Name}, {loadCase.MinSpeed}-{loadCase.MaxSpeed} rpm...";

                if (TvcDataModelHelper.IsUsePitchRatioForAxis(operatingMode))
                {
                    // Append pitch ratio info to the name.
                    displayName = $"{loadCase.Index} : {loadCase.Name}, {loadCase.MinSpeed}-{loadCase.MaxSpeed} pitch ratio...";
                }
                // Assigned last, so Genset text replaces the pitch-ratio text for a Genset load
                // case.
                if (loadCase.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset))
                {
                    displayName = $"{loadCase.Index} : {loadCase.Name}, {loadCase.MinSpeed}-{loadCase.MaxSpeed} %...";
                }

                tscbLoadCases.Items.Add(displayName);
                _visibleLoadCases.Add(loadCase);
            }

            if (tscbLoadCases.Items.Count > 0)
            {
                bool isSelectedSpeedExist = false;
                if (_resultCtrl?.SelectedLoadCases != null)
                {
                    for (int i = 0; i < _resultCtrl.SelectedLoadCases.Count; i++)
                    {
                        // Keys are positions, and any key past the end of the new list is ignored.
                        int index = _resultCtrl.SelectedLoadCases.Keys.ToList()[i];
                        if (index < tscbLoadCases.Items.Count)
                        {
                            tscbLoadCases.SetItemChecked(index, true);
                            isSelectedSpeedExist = true;
                        }
                    }
                }

                if (!isSelectedSpeedExist)
                {
                    tscbLoadCases.SetItemChecked(0, true);
                }
            }

            InitializeTxtPrintStep();
        }

        /// <summary>
        /// Lists modes that are enabled and have enabled load cases. When only time-domain
        /// calculation ran, a mode also needs time-domain load cases. Items read "Index : Name".
        /// The control's stored mode is reselected by ScriptableName, and changing the selection
        /// raises SelectedIndexChanged, which rebuilds load cases and categories.
        /// </summary>
        private void InitializeTscbOperatingModes(List<OperatingMode> operatingModes)
        {
            tscbOperatingModes.Items.Clear();
            _visibleOperatingModes.Clear();

            foreach (var item in operatingModes)
            {
                if (!item.Enable || item.EnabledLoadCaseList.Count == 0)
                {
                    continue;
                }
                if (TvcDataModel.Current.SolverCommCode == Model.Solver.CommandCode.TimeDomainCalOnly)
                {
                    if (item.EnabledLoadCaseTimeDomainList.Count == 0)
                    {
                        continue;
                    }
                }

                _visibleOperatingModes.Add(item);
                tscbOperatingModes.Items.Add($"{item.Index} : {item.Name}");
            }

            // With no usable mode, the load case box and its parallel list are emptied as well.
            if (tscbOperatingModes.Items.Count == 0)
            {
                tscbLoadCases.Text = null;
                tscbLoadCases.Items.Clear();
                _visibleLoadCases.Clear();
            }

            var ctrl = GetCurrentCtrl();
            if (ctrl != null && ctrl.SelectedOperatingMode != null)
            {
                foreach (var o in _visibleOperatingModes)
                {
                    if (o.ScriptableName == ctrl.SelectedOperatingMode.ScriptableName)
                    {
                        tscbOperatingModes.SelectedItem = $"{ctrl.SelectedOperatingMode.Index} : {ctrl.SelectedOperatingMode.Name}";
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the lblOrders and lblShaft captions for the category. Later methods branch on these
        /// captions, so this must run before any list is rebuilt.
        /// </summary>
        private void InitializeLabelNames()
        {
            if (tscbCategory.SelectedIndex < 0)
            {
                return;
            }
            string currentCategory = GetSelectedCategory();

            if (currentCategory == "Natural frequencies and mode shapes" ||
                currentCategory == "Relative deflections" ||
                currentCategory == "Relative shaft torques")
            {
                lblOrders.Text = _modesElement;
            }
            else if (currentCategory == "Campbell diagram")
            {
                lblSpeed.Text = _ordersElement;
                lblOrders.Text = _modesElement;
            }
            else if ("Gas torque in time domain" == currentCategory ||
                     "Mass torque in time domain" == currentCategory)
            {
                lblOrders.Text = _cylinderElement;
            }
            else if (ResultHelper.IsWorstMisfiringSynthesisResult(currentCategory) &&
                tscbLoadCases.Items.Count > 0 &&
                tscbLoadCases.CheckedIndices.Count > 0)
            {
                int index = tscbLoadCases.CheckedIndices[0];
                var loadCase = _visibleLoadCases[index];
                if (loadCase != null && loadCase.FindWorstMisfiring)
                {
                    lblOrders.Text = _misfiringCylinder;
                }
                else if (tscbOperatingModes.SelectedIndex >= 0 &&
                    _visibleOperatingModes != null && _visibleOperatingModes.Count > tscbOperatingModes.SelectedIndex &&
                    loadCase != null && Utility.IsMixedFuelCalculation(_visibleOperatingModes[tscbOperatingModes.SelectedIndex], loadCase))
                {
                    lblOrders.Text = _tuningMode;
                }
                else
                {
                    lblOrders.Text = _ordersElement;
                }
            }
            else if (currentCategory == "Total demanded power curve")
            {
                lblOrders.Text = _consumer;
            }
            else
            {
                lblOrders.Text = _ordersElement;
            }

            // Engine-related curves and time-domain torques list diesel engines. The generator,
            // motor and turbine categories below list their own element types.
            if (currentCategory == "Absolute cylinder pressure" ||
                currentCategory == "Absolute cylinder pressure (Misfiring)" ||
                currentCategory == "Absolute cylinder pressure at MCR" ||
                currentCategory == "Gas torque with crank angle" ||
                currentCategory == "Mass torque with crank angle" ||
                currentCategory == "Gas torque in time domain" ||
                currentCategory == "Mass torque in time domain")
            {
                lblShaft.Text = _engineElement;
            }
            else if (currentCategory == "Resultant vibration amplitude at rotors" ||
                currentCategory == "Vibratory inertia torque at rotors" ||
                currentCategory == "Short circuit torque in time domain")
            {
                lblShaft.Text = _generatorElement;
            }
            else if (currentCategory == "Torque capacity curve (Electric Motor)" ||
                     currentCategory == "Electric motor torque in time domain")
            {
                lblShaft.Text = _motorElement;
            }
            else if (currentCategory == "Torque capacity curve (Gas Turbine)" ||
                     currentCategory == "Gas Turbine torque in time domain")
            {
                lblShaft.Text = _gasTurbineElement;
            }
            else if (currentCategory == "Torque capacity curve (Steam Turbine)" ||
                     currentCategory == "Steam Turbine torque in time domain")
            {
                lblShaft.Text = _steamTurbineElement;
            }
            else if (currentCategory == "Torque capacity curve (Diesel Engine)" ||
                     currentCategory == "Mean indicated pressure curve")
            {
                lblShaft.Text = _engineElement;
            }
            else if (currentCategory == "Relative deflections" ||
                     currentCategory == "Displacement" ||
                     currentCategory == "Velocity" ||
                     currentCategory == "Acceleration" ||
                     currentCategory == "Angular deflection amplitudes (single order and synthesis)" ||
                     currentCategory == "Angular velocity amplitudes (single order and synthesis)" ||
                     currentCategory == "Angular acceleration amplitudes (single order and synthesis)" ||
                     currentCategory == "Propeller curve" ||
                     currentCategory == "Angular deflection amplitudes (synthesis)" ||
                     currentCategory == "Angular velocity amplitudes (synthesis)" ||
                     currentCategory == "Angular acceleration amplitudes (synthesis)" ||
                     currentCategory == "Variable propeller damping" ||
                     currentCategory == "Ice excitation harmonic components data" ||
                     currentCategory == "Ice torque in time domain" ||
                     currentCategory == "Rotational speed in time domain")
            {
                lblShaft.Text = _massElement;
            }
            else if (currentCategory == "Worst misfiring over limit")
            {
                lblShaft.Text = _worstMisfiring;
            }
            else
            {
                // Any other category is treated as a shaft result.
                lblShaft.Text = _shaftElement;
            }
        }

        private void tscbOperatingModes_SelectedIndexChanged(object sender, EventArgs e)
        {
            //After select a operating mode , we don't check whether there is cylinder pressure or not.
            _togglingTscbOperatingModes = true;

            // The control's mode changes only for a valid position.
            if (tscbOperatingModes.SelectedIndex >= 0 && tscbOperatingModes.SelectedIndex < _visibleOperatingModes.Count)
            {
                _resultCtrl.SelectedOperatingMode = _visibleOperatingModes[tscbOperatingModes.SelectedIndex];
            }
            // Order matters: load cases must exist before results are refreshed, and categories
            // depend on those refreshed results.
            InitializeTscbLoadCases();

            _resultCtrl.ResultMgr.UpdateResults(_resultFolder, _resultCtrl);

            InitializeTscbCategory();
            UpdateChkUseUnitOfAngle();
        }

        /// <summary>
        /// Shows the derived frequency. When no frequencies were found the box keeps the previous
        /// value.
        /// </summary>
        private void InitialMaxFrequencyTxt()
        {
            GetMaxFrequency();
            txtMaxFrequency.Value = _maxFrequency;
        }

        /// <summary>
        /// Sets Enabled on the selection boxes and shows the max-frequency or filter-step field
        /// where the category uses one. It runs after UpdateCombboxAndAllowMultiSelectStatus and
        /// overrides its Enabled values for categories whose speed or orders are fixed.
        /// </summary>
        private void UpdateUIStatus()
        {
            if (tscbCategory.SelectedIndex < 0)
            {
                tscbSpeed.Enabled = tscbOrders.Enabled = tscbShaftOrMass.Enabled = false;
                return;
            }

            string currentCategory = GetSelectedCategory();
            var ctrl = GetCurrentCtrl();

            lblMaxFrequency.Visible = txtMaxFrequency.Visible = false;
            lblSpeedStep.Visible = txtPrintStep.Visible = false;

            // Capacity curves and engine or turbine torque in time domain take neither speeds nor
            // orders.
            if (currentCategory == "Absolute cylinder pressure" ||
                currentCategory == "Absolute cylinder pressure (Misfiring)" ||
                currentCategory == "Absolute cylinder pressure at MCR" ||
                currentCategory == "Torque capacity curve (Electric Motor)" ||
                currentCategory == "Torque capacity curve (Diesel Engine)" ||
                currentCategory == "Electric motor torque in time domain" ||
                currentCategory == "Torque capacity curve (Gas Turbine)" ||
                currentCategory == "Gas Turbine torque in time domain" ||
                currentCategory == "Torque capacity curve (Steam Turbine)" ||
                currentCategory == "Steam Turbine torque in time domain")
            {
                tscbSpeed.Enabled = false;
                tscbOrders.Enabled = false;
            }
            else if (currentCategory == "Resultant vibration amplitude at rotors" ||
                     currentCategory == "Vibratory inertia torque at rotors")
            {
                tscbSpeed.Enabled = false;
                // Rotor results enable orders only for mixed fuel, where the orders box holds
                // tuning modes.
                var opMode = tscbOperatingModes.SelectedIndex < 0 ? null : _visibleOperatingModes[tscbOperatingModes.SelectedIndex];
                var index = tscbLoadCases.CheckedIndices.Count > 0 ? tscbLoadCases.CheckedIndices[0] : -1;
                var loadCase = index < 0 ? null : _visibleLoadCases[index];
                tscbOrders.Enabled = opMode != null && loadCase != null && Utility.IsMixedFuelCalculation(opMode, loadCase);
            }
            else if (currentCategory == "Gas torque in time domain" ||
                     currentCategory == "Mass torque in time domain")
            {
                tscbSpeed.Enabled = false;
                tscbOrders.Enabled = true;
            }

            // Worst misfiring with exactly one element checked enables the misfiring-cylinder
            // list.
            if (ResultHelper.IsWorstMisfiringSynthesisResult(currentCategory))
            {
                if (tscbLoadCases.Items?.Count > 0)
                {
                    if (tscbLoadCases.CheckedIndices?.Count > 0)
                    {
                        int index = tscbLoadCases.CheckedIndices[0];
                        var loadCase = _visibleLoadCases[index];
                        if (loadCase != null && loadCase.FindWorstMisfiring)
                        {
                            if (tscbShaftOrMass.CheckedIndices?.Count == 1)
                            {
                                tscbOrders.Enabled = true;
                            }
                        }
                    }
                }
            }

            if (ctrl is TvcTextResultCtrl)
            {
                if (currentCategory == "Relative shaft torques" ||
                    currentCategory == "Natural frequencies and mode shapes")
                {
                    lblMaxFrequency.Visible = txtMaxFrequency.Visible = true;
                    InitialMaxFrequencyTxt();
                }
                // Synthesis-type text results show the filter step field.
                if (currentCategory == "Angular acceleration amplitudes (synthesis)" ||
                    currentCategory == "Angular acceleration amplitudes (single order and synthesis)" ||
                    currentCategory == "Angular deflection amplitudes (synthesis)" ||
                    currentCategory == "Angular deflection amplitudes (single order and synthesis)" ||
                    currentCategory == "Angular velocity amplitudes (synthesis)" ||
                    currentCategory == "Angular velocity amplitudes (single order and synthesis)" ||
                    currentCategory == "Torque amplitudes (synthesis)" ||
                    currentCategory == "Torsional stress amplitudes (synthesis)" ||
                    currentCategory == "Heat dissipated (synthesis)" ||
                    currentCategory == "Damping torque amplitudes (synthesis)")
                {
                    lblSpeedStep.Visible = txtPrintStep.Visible = true;
                }
            }

            // Input data does not depend on the load case, so the first mode and only the first
            // load case are forced and both boxes are locked. Every other category unlocks them.
            if (currentCategory == "Input data (all data)" ||
                currentCategory == "Input data (mass elastic list only)")
            {
                if (tscbOperatingModes.Items.Count <= 0)
                {
                    return;
                }

                tscbOperatingModes.SelectedItem = tscbOperatingModes.Items[0];
                for (int i = 0; i < tscbLoadCases.CheckedItems.Count; i++)
                {
                    int itemsCount = tscbLoadCases.Items.IndexOf(tscbLoadCases.CheckedItems[i]);
                    tscbLoadCases.SetItemChecked(itemsCount, false);
                }

                tscbLoadCases.SetItemChecked(0, true);
                tscbOperatingModes.Enabled = false;
                tscbLoadCases.Enabled = false;
            }
            else
            {
                tscbOperatingModes.Enabled = true;
                tscbLoadCases.Enabled = true;
            }
        }

        /// <summary>
        /// Asks the result manager whether the category needs the element type named by lblShaft.
        /// The generator caption shares the mass question, and the engine, turbine and
        /// worst-misfiring captions all fall through to the engine question.
        /// </summary>
        private ResultNeedContextEnum GetNeedShaftOrMassContextEnum(string currentCategory)
        {
            var result = ResultNeedContextEnum.No;
            if (lblShaft.Text == _shaftElement)
            {
                result = _resultCtrl.ResultMgr.NeedShaft(currentCategory);
            }
            else if (lblShaft.Text == _massElement || lblShaft.Text == _generatorElement)
            {
                result = _resultCtrl.ResultMgr.NeedMass(currentCategory);
            }
            else if (lblShaft.Text == _cylinderElement)
            {
                result = _resultCtrl.ResultMgr.NeedCylinder(currentCategory);
            }
            else if (lblShaft.Text == _motorElement)
            {
                result = _resultCtrl.ResultMgr.NeedMotor(currentCategory);
            }
            else
            {
                result = _resultCtrl.ResultMgr.NeedEngine(currentCategory);
            }
            return result;
        }

        /// <summary>
        /// No disables the box. Single or Multiple enable it, and multiple selection is allowed
        /// only for Multiple.
        /// </summary>
        private static void UpdateComboxStatus(ResultNeedContextEnum needSelect, CheckedToolStripComboBox ctrl)
        {
            if (needSelect == ResultNeedContextEnum.No)
            {
                ctrl.Enabled = false;
                return;
            }
            ctrl.Enabled = true;
            ctrl.AllowMultipleSelection = (needSelect == ResultNeedContextEnum.Multiple);
        }

        /// <summary>
        /// Returns an empty string when nothing is selected, and maps the chart name "Mode shapes"
        /// back to "Relative shaft torques".
        /// </summary>
        private string GetSelectedCategory()
        {
            if (tscbCategory.SelectedIndex < 0)
            {
                return string.Empty;
            }

            TvcResultControl ctrol = GetCurrentCtrl();
            string categoryName = tscbCategory.SelectedItem.ToString();
            if (ctrol is TvcChartResultCtrl && categoryName == "Mode shapes")
            {
                categoryName = "Relative shaft torques";
            }
            return categoryName;
        }

        /// <summary>
        /// The element box text, which for worst misfiring holds the chosen over-limit result.
        /// </summary>
        private string GetSelectedWorstResultOverLimit()
        {
            return tscbShaftOrMass.Text;
        }

        private bool IsWorstMisfiringWithSingleOrder()
        {
            var category = GetSelectedCategory();
            var itemText = GetSelectedWorstResultOverLimit();
            return (category == "Worst misfiring over limit" &&
                itemText.Contains("Torsional stress amplitudes (single order and synthesis)")) ||
                itemText.Contains("Torque amplitudes (single order and synthesis)") ||
                itemText.Contains("Damping torque amplitudes (single order and synthesis)");
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            Go();
        }

        /// <summary>
        /// Writes the dialog's choices into the control, recalculates and redraws as a chart or
        /// text. Any exception during that clears the displayed result instead of propagating.
        /// </summary>
        private void Go()
        {
            // Recording clears the control's selections before the mode check below, so with no
            // mode selected the control is left with empty selections.
            RecordCheckedItems();

            var ctrl = GetCurrentCtrl();
            if (ctrl == null || tscbOperatingModes.SelectedIndex < 0)
            {
                return;
            }

            try
            {
                ctrl.ResultMgr.UpdateResults(_resultFolder, ctrl);

                if (ctrl is TvcChartResultCtrl)
                {
                    ctrl.UpdateButtonsVisibilityInChartResultPanel();
                    ((TvcChartResultCtrl)ctrl).SetChartResult(_globalChartSettings);
                }
                else
                {
                    ((TvcTextResultCtrl)ctrl).SetTextResult();
                }
            }
            catch (System.Exception)
            {
                ctrl.ClearResult();
            }
        }

        /// <summary>
        /// Besides returning the control, it copies the free-analysis radio state into it on every
        /// call. On the first call with a control, it picks the first enabled mode that has load
        /// cases, with load case key 0 and value 0.
        /// </summary>
        private TvcResultControl GetCurrentCtrl()
        {
            if (_resultCtrl != null)
            {
                _resultCtrl.IsFreeAnalysis = rbnFreeAnalysis.Checked;
                if (_firstTime)
                {
                    foreach (var operatingMode in TvcDataModel.Current.Data.EnabledOperatingModes)
                    {
                        if (operatingMode.EnabledLoadCaseList.Count == 0)
                        {
                            continue;
                        }
                        _resultCtrl.SelectedOperatingMode = operatingMode;
                        _resultCtrl.SelectedLoadCases.Clear();
                        _resultCtrl.SelectedLoadCases.Add(0, 0);
                        break;
                    }
                }

                _firstTime = false;
            }
            return _resultCtrl;
        }

        /// <summary>
        /// Sets both radio buttons from the control's free-analysis flag.
        /// </summary>
        public void RefreshUpdateResultOption()
        {
            if (_resultCtrl != null)
            {
                rbnFreeAnalysis.Checked = _resultCtrl.IsFreeAnalysis;
                rbnForcedAnalysis.Checked = !_resultCtrl.IsFreeAnalysis;
            }
        }

        /// <summary>
        /// Clears every stored selection and re-records it from the boxes. Element items are keyed
        /// by checked position and store the index parsed before " - ", so "12 - Shaft" at position
        /// 4 adds 4 → 12. The caption of lblShaft picks the dictionary. Orders store their text,
        /// except under the Cylinder caption where the cylinder index is stored.
        /// </summary>
        private void RecordCheckedItems()
        {
            _lastCategory = GetSelectedCategory();//record the Last Category Selected By User

            ClearCheckedItems();
            var ctrol = GetCurrentCtrl();
            if (ctrol == null || tscbOperatingModes.SelectedIndex < 0)
            {
                return;
            }
            //Initialize SelectedShafts.
            for (int i = 0; i < tscbShaftOrMass.CheckedItems.Count; i++)
            {
                string item = tscbShaftOrMass.CheckedItems[i].ToString();
                // Group entries are not elements and would fail the integer parse below.
                if (item == "Select all" || item == "Select top 5" || item == "Total")
                {
                    continue;
                }

                if (item.Contains(" - "))
                {
                    var index = item.IndexOf(" - ", StringComparison.Ordinal);
                    item = item.Substring(0, index);
                }
                var int32Item = Convert.ToInt32(item);

                if (lblShaft.Text == _massElement)
                {
                    ctrol.SelectedMasses.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _shaftElement)
                {
                    ctrol.SelectedShafts.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _engineElement)
                {
                    ctrol.SelectedEngines.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _cylinderElement)
                {
                    ctrol.SelectedCylinders.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _motorElement)
                {
                    ctrol.SelectedMotors.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _gasTurbineElement)
                {
                    ctrol.SelectedGasTurbines.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _steamTurbineElement)
                {
                    ctrol.SelectedSteamTurbines.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _worstMisfiring)
                {
                    // Rotor over-limit results point at generators and masses, and every other
                    // over-limit result points at a shaft.
                    if (tscbShaftOrMass.CheckedItems[i].ToString().Contains("Resultant vibration amplitude at rotors") ||
                        tscbShaftOrMass.CheckedItems[i].ToString().Contains("Vibratory inertia torque at rotors"))
                    {
                        ctrol.SelectedGenerators.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                        ctrol.SelectedMasses.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                    }
                    else
                    {
                        ctrol.SelectedShafts.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                    }
                }
                else
                {
                    // The generator caption lands here: the same index goes into both the
                    // generator and mass selections.
                    ctrol.SelectedGenerators.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                    ctrol.SelectedMasses.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
            }

            //Initialize Selectedorders.
            for (int i = 0; i < tscbOrders.CheckedItems.Count; i++)
            {
                if (lblOrders.Text == _cylinderElement)
                {
                    string item = tscbOrders.CheckedItems[i].ToString();
                    if (item == "Select all" || item == "Select top 5" || item == "Total")
                    {
                        continue;
                    }

                    if (item.Contains(" - "))
                    {
                        var index = item.IndexOf(" - ", StringComparison.Ordinal);
                        item = item.Substring(0, index);
                    }
                    var int32Item = Convert.ToInt32(item);
                    ctrol.SelectedCylinders.Add(tscbOrders.CheckedIndices[i], int32Item);
                }
                else
                {
                    ctrol.SelectedOrders.Add(tscbOrders.CheckedIndices[i], tscbOrders.CheckedItems[i].ToString());
                }
            }

            //Initialize SelectedLoadCases.
            for (int i = 0; i < tscbLoadCases.Items.Count; i++)
            {
                if (tscbLoadCases.GetItemCheckState(i) == CheckState.Checked)
                {
                    ctrol.SelectedLoadCases.Add(i, i);
                }
            }

            //Initialize SelectedSpeed.
            for (int i = 0; i < tscbSpeed.CheckedItems.Count; i++)
            {
                var speed = tscbSpeed.CheckedItems[i].ToString();
                // In the Campbell orders view "Select all" is skipped. Every other speed item is
                // parsed back as a number.
                if (lblSpeed.Text == _ordersElement)
                {
                    if (speed == "Select all")
                    {
                        continue;
                    }
                }

                var doubleItem = double.Parse(tscbSpeed.CheckedItems[i].ToString());
                ctrol.SelectedSpeed.Add(tscbSpeed.CheckedIndices[i], doubleItem);
            }

            ctrol.SelectedCategory = tscbCategory.SelectedItem as string;
            ctrol.SelectedWorstMisfiringResults = tscbShaftOrMass.Text;
            // Safe to index because a selected mode was checked above.
            ctrol.SelectedOperatingMode = _visibleOperatingModes[tscbOperatingModes.SelectedIndex];
            ctrol.IsFreeAnalysis = rbnFreeAnalysis.Checked;
            ctrol.UserDefinedMaxFrequency = txtMaxFrequency.Value;
            ctrol.UserDefineSpeedStep = txtPrintStep.Value;
        }

        /// <summary>
        /// Records element checks exactly as RecordCheckedItems does, but without clearing first or
        /// touching other selections. tscbShaftOrMass_DropDownClosed clears the matching dictionary
        /// just before calling it.
        /// </summary>
        private void RecordCurrentCtrlAboutTscbShaftOrMassCheckedItems()
        {
            var ctrol = GetCurrentCtrl();

            for (int i = 0; i < tscbShaftOrMass.CheckedItems.Count; i++)
            {
                string item = tscbShaftOrMass.CheckedItems[i].ToString();
                if (item == "Select all" || item == "Select top 5" || item == "Total")
                {
                    continue;
                }

                if (item.Contains(" - "))
                {
                    var index = item.IndexOf(" - ", StringComparison.Ordinal);
                    item = item.Substring(0, index);
                }
                var int32Item = Convert.ToInt32(item);

                if (lblShaft.Text == _massElement)
                {
                    ctrol.SelectedMasses.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _shaftElement)
                {
                    ctrol.SelectedShafts.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _engineElement)
                {
                    ctrol.SelectedEngines.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _cylinderElement)
                {
                    ctrol.SelectedCylinders.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _motorElement)
                {
                    ctrol.SelectedMotors.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _gasTurbineElement)
                {
                    ctrol.SelectedGasTurbines.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _steamTurbineElement)
                {
                    ctrol.SelectedSteamTurbines.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
                else if (lblShaft.Text == _worstMisfiring)
                {
                    if (tscbShaftOrMass.CheckedItems[i].ToString().Contains("Resultant vibration amplitude at rotors") ||
                        tscbShaftOrMass.CheckedItems[i].ToString().Contains("Vibratory inertia torque at rotors"))
                    {
                        ctrol.SelectedGenerators.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                        ctrol.SelectedMasses.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                    }
                    else
                    {
                        ctrol.SelectedShafts.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                    }
                }
                else
                {
                    ctrol.SelectedGenerators.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                    ctrol.SelectedMasses.Add(tscbShaftOrMass.CheckedIndices[i], int32Item);
                }
            }
        }

        /// <summary>
        /// 清除Current控件上tscbShaftOrMass选中的items Dic数据
        /// </summary>
        private void ClearCurrentCtrlAboutTscbShaftOrMassCheckedItems()
        {
            // Clears only the dictionary for the current lblShaft caption, which is the one the
            // recording method will refill. For worst misfiring the first checked item decides
            // which dictionaries are cleared, and with none checked nothing is cleared.
            var ctrol = GetCurrentCtrl();

            if (ctrol == null)
            {
                return;
            }

            if (lblShaft.Text == _massElement)
            {
                ctrol.SelectedMasses.Clear();
            }
            else if (lblShaft.Text == _shaftElement)
            {
                ctrol.SelectedShafts.Clear();
            }
            else if (lblShaft.Text == _engineElement)
            {
                ctrol.SelectedEngines.Clear();
            }
            else if (lblShaft.Text == _cylinderElement)
            {
                ctrol.SelectedCylinders.Clear();
            }
            else if (lblShaft.Text == _motorElement)
            {
                ctrol.SelectedMotors.Clear();
            }
            else if (lblShaft.Text == _gasTurbineElement)
            {
                ctrol.SelectedGasTurbines.Clear();
            }
            else if (lblShaft.Text == _steamTurbineElement)
            {
                ctrol.SelectedSteamTurbines.Clear();
            }
            else if (lblShaft.Text == _worstMisfiring)
            {
                if (tscbShaftOrMass.CheckedItems.Count <= 0)
                {
                    return;
                }

                if (tscbShaftOrMass.CheckedItems[0].ToString().Contains("Resultant vibration amplitude at rotors") ||
                    tscbShaftOrMass.CheckedItems[0].ToString().Contains("Vibratory inertia torque at rotors"))
                {
                    ctrol.SelectedGenerators.Clear();
                    ctrol.SelectedMasses.Clear();
                }
                else
                {
                    ctrol.SelectedShafts.Clear();
                }
            }
            else
            {
                ctrol.SelectedGenerators.Clear();
                ctrol.SelectedMasses.Clear();
            }
        }

        /// <summary>
        /// Puts the control's stored selections back into the boxes when the dialog is shown again.
        /// It stops without changes if the stored mode is no longer visible, the first load-case
        /// value is out of range, no visible load case belongs to the stored mode, the category is
        /// missing, or a stored mass or shaft is no longer listed.
        /// </summary>
        public void RestoreRecordCheckedItems()
        {
            var ctrl = GetCurrentCtrl();

            if (ctrl == null || tscbOperatingModes.SelectedIndex < 0)
            {
                return;
            }

            var opCheck = true;
            if (ctrl.SelectedOperatingMode != null)
            {
                opCheck = false;
                foreach (var mode in _visibleOperatingModes)
                {
                    if (mode.ScriptableName == ctrl.SelectedOperatingMode.ScriptableName)
                    {
                        opCheck = true;
                        break;
                    }
                }
            }

            var loadCheck = true;
            if (ctrl.SelectedOperatingMode != null && ctrl.SelectedLoadCases != null && ctrl.SelectedLoadCases.Count > 0)
            {
                loadCheck = false;
                if (ctrl.SelectedLoadCases.Values.ToList()[0] < ctrl.SelectedOperatingMode.EnabledLoadCaseList.Count)
                {
                    foreach (var loadCase in _visibleLoadCases)
                    {
                        if (ctrl.SelectedOperatingMode.EnabledLoadCaseList.Contains(loadCase))
                        {
                            loadCheck = true;
                            // Shows the user-defined filter step of the first visible load case
                            // that belongs to the stored mode.
                            txtPrintStep.Value = loadCase.UserDefinedFilterValue;
                            break;
                        }
                    }
                }
            }

            var existingShaftAndMassList = ListShaftOrMass();
            if (!opCheck || !loadCheck ||
                ctrl.SelectedCategory == null || !tscbCategory.Items.Contains(ctrl.SelectedCategory) ||
                ctrl.SelectedMasses.Any(item => !existingShaftAndMassList.Contains(item.Value)) ||
                ctrl.SelectedShafts.Any(item => !existingShaftAndMassList.Contains(item.Value)))
            {
                return;
            }

            ClearCheckedItem();
            if (ctrl.SelectedOperatingMode != null)
            {
                tscbOperatingModes.SelectedItem = $"{ctrl.SelectedOperatingMode.Index} : {ctrl.SelectedOperatingMode.Name}";
            }
            if (ctrl.SelectedLoadCases != null)
            {
                foreach (var item in ctrl.SelectedLoadCases)
                {
                    tscbLoadCases.SetItemChecked(item.Key, true);
                }
            }
            // If this differs from the current category, SelectedIndexChanged fires and rebuilds
            // the element and order lists before the checks below are applied.
            tscbCategory.SelectedItem = ctrl.SelectedCategory;
            tscbShaftOrMass.Text = ctrl.SelectedWorstMisfiringResults;
            RestoreSelectedShaftOrMassItems(ctrl);
            RestoreSelectedTscbOrderItems(ctrl);
            // From here on RestoreSelectedTscbOrderItems skips its first-show restore step.
            _areOrdersRestoredWhenFirstShowDialog = true;
            foreach (var item in ctrl.SelectedSpeed)
            {
                tscbSpeed.SetItemChecked(item.Key, true);
            }
            rbnFreeAnalysis.Checked = ctrl.IsFreeAnalysis;
            txtMaxFrequency.Value = ctrl.UserDefinedMaxFrequency;
        }

        /// <summary>
        /// Unchecks every item in all four checked boxes.
        /// </summary>
        private void ClearCheckedItem()
        {
            for (int i = 0; i < tscbShaftOrMass.Items.Count; i++)
            {
                tscbShaftOrMass.SetItemChecked(i, false);
            }

            for (int i = 0; i < tscbOrders.Items.Count; i++)
            {
                tscbOrders.SetItemChecked(i, false);
            }

            for (int i = 0; i < tscbLoadCases.Items.Count; i++)
            {
                tscbLoadCases.SetItemChecked(i, false);
            }

            for (int i = 0; i < tscbSpeed.Items.Count; i++)
            {
                tscbSpeed.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Resets every selection on the control. RecordCheckedItems calls it and then refills the
        /// selections from the boxes.
        /// </summary>
        private void ClearCheckedItems()
        {
            var ctrl = GetCurrentCtrl();
            if (ctrl == null)
            {
                return;
            }
            ctrl.SelectedCategory = string.Empty;
            ctrl.SelectedWorstMisfiringResults = string.Empty;
            ctrl.SelectedShafts.Clear();
            ctrl.SelectedMasses.Clear();
            ctrl.SelectedEngines.Clear();
            ctrl.SelectedGenerators.Clear();
            ctrl.SelectedCylinders.Clear();
            ctrl.SelectedMotors.Clear();
            ctrl.SelectedGasTurbines.Clear();
            ctrl.SelectedSteamTurbines.Clear();
            ctrl.SelectedLoadCases.Clear();
            ctrl.SelectedOrders.Clear();
            ctrl.SelectedSpeed.Clear();
            ctrl.SelectedOperatingMode = null;
            ctrl.IsFreeAnalysis = false;
            ctrl.IsNominalStressTorque = false;
        }

        /// <summary>
        /// Copies the snapshot back into the control. Radio buttons and flags come first, then the
        /// category list is rebuilt for the restored analysis kind, then each dictionary is rebuilt
        /// from "key#value" strings. Speeds parse the value as a double, while orders keep it as
        /// text.
        /// </summary>
        private void Reset(TvcResultControl currentCtrl, DlgSetting _originalDlgSetting)
        {
            rbnFreeAnalysis.Checked = _originalDlgSetting._isFreeAnalysis;
            rbnForcedAnalysis.Checked = !_originalDlgSetting._isFreeAnalysis;

            currentCtrl.IsFreeAnalysis = _originalDlgSetting._isFreeAnalysis;
            currentCtrl.IsTextResult = _originalDlgSetting._isTextResult;

            InitializeTscbCategory();

            currentCtrl.SelectedCategory = _originalDlgSetting._selectedCategory;
            currentCtrl.SelectedWorstMisfiringResults = _originalDlgSetting._selectedWorstMisfiring;

            currentCtrl.SelectedShafts.Clear();
            foreach (var item in _originalDlgSetting._selectedShafts)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedShafts.Add(key, value);
            }

            currentCtrl.SelectedEngines.Clear();
            foreach (var item in _originalDlgSetting._selectedEngines)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedEngines.Add(key, value);
            }

            currentCtrl.SelectedCylinders.Clear();
            foreach (var item in _originalDlgSetting._selectedCylinders)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedCylinders.Add(key, value);
            }

            currentCtrl.SelectedGenerators.Clear();
            foreach (var item in _originalDlgSetting._selectedGenerators)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedGenerators.Add(key, value);
            }

            currentCtrl.SelectedMotors.Clear();
            foreach (var item in _originalDlgSetting._selectedMotors)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedMotors.Add(key, value);
            }

            currentCtrl.SelectedGasTurbines.Clear();
            foreach (var item in _originalDlgSetting._selectedGasTurbines)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedGasTurbines.Add(key, value);
            }

            currentCtrl.SelectedSteamTurbines.Clear();
            foreach (var item in _originalDlgSetting._selectedSteamTurbines)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedSteamTurbines.Add(key, value);
            }

            currentCtrl.SelectedMasses.Clear();
            foreach (var item in _originalDlgSetting._selectedMasses)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedMasses.Add(key, value);
            }

            currentCtrl.SelectedLoadCases.Clear();
            foreach (var item in _originalDlgSetting._selectedLoadCase)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToInt32(keyAndValue[1]);
                currentCtrl.SelectedLoadCases.Add(key, value);
            }

            currentCtrl.SelectedSpeed.Clear();
            foreach (var item in _originalDlgSetting._selectedSpeed)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = Convert.ToDouble(keyAndValue[1]);
                currentCtrl.SelectedSpeed.Add(key, value);
            }

            currentCtrl.SelectedOrders.Clear();
            foreach (var item in _originalDlgSetting._selectedOrders)
            {
                var keyAndValue = item.Split(KeyValueSeparator[0]);
                var key = Convert.ToInt32(keyAndValue[0]);
                var value = keyAndValue[1];
                currentCtrl.SelectedOrders.Add(key, value);
            }
            currentCtrl.SelectedOperatingMode = _originalDlgSetting._selectedOperatingMode;
            currentCtrl.IsNominalStressTorque = _originalDlgSetting._isNominalStressTorque;
            currentCtrl.IsActualRotationalSpeed = _originalDlgSetting._isActualRotationalSpeed;
            currentCtrl.UserDefinedMaxFrequency = _originalDlgSetting._userDefinedMaxFrequency;
        }

        /// <summary>
        /// Restores the snapshot and redraws, then hides the form so the same instance can be shown
        /// again.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_resultCtrl != null)
            {
                Reset(_resultCtrl, _originalDlgSetting);
                if (_resultCtrl is TvcChartResultCtrl)
                {
                    ((TvcChartResultCtrl)_resultCtrl).SetChartResult(_globalChartSettings);
                }
                else
                {
                    ((TvcTextResultCtrl)_resultCtrl).SetTextResult();
                }
            }
            Hide();
        }

        /// <summary>
        /// Applies the choices, then hides the form.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Go();
            Hide();
        }

        /// <summary>
        /// Writes the checkbox state to the model flag for the selected category's quantity. Any
        /// other category is ignored.
        /// </summary>
        private void chkUseUnitOfDegree_CheckStateChanged(object sender, EventArgs e)
        {
            if (tscbCategory?.SelectedItem == null)
            {
                return;
            }
            var categoryName = tscbCategory.SelectedItem.ToString();
            var isChecked = chkUseUnitOfDegree.Checked;
            switch (categoryName)
            {
                case "Angular deflection amplitudes (single order and synthesis)":
                case "Angular deflection amplitudes":
                case "Angular deflection amplitudes (synthesis)":
                    TvcDataModel.Current.Data.UseUnitOfDegree = isChecked;
                    break;
                case "Angular velocity amplitudes (single order and synthesis)":
                case "Angular velocity amplitudes":
                case "Angular velocity amplitudes (synthesis)":
                    TvcDataModel.Current.Data.UseUnitOfDegreePerSecond = isChecked;
                    break;
                case "Angular acceleration amplitudes (single order and synthesis)":
                case "Angular acceleration amplitudes":
                case "Angular acceleration amplitudes (synthesis)":
                    TvcDataModel.Current.Data.UseUnitOfDegreePerSecondSquare = isChecked;
                    break;
            }
        }

        /// <summary>
        /// Wired to Click of both radio buttons, because free and forced analysis offer different
        /// categories.
        /// </summary>
        private void rbnResult_CheckedChanged(object sender, EventArgs e)
        {
            InitializeTscbCategory();
            UpdateLoadCaseToolTip();
            UpdateChkUseUnitOfAngle();
        }

        /// <summary>
        /// Updates the frequency and unit fields, then rebuilds the categories.
        /// </summary>
        private void RefreshStatus()
        {
            var ctrl = GetCurrentCtrl();
            if (ctrl == null)
            {
                return;
            }
            UpdateUI(ctrl);
            InitializeTscbCategory();
        }

        /// <summary>
        /// Shows the max-frequency field only for text results of the two free-vibration
        /// categories, then refreshes the tooltip and the unit checkbox.
        /// </summary>
        private void UpdateUI(TvcResultControl currentCtrl)
        {
            if (currentCtrl == null)
            {
                return;
            }

            string category = GetSelectedCategory();

            lblMaxFrequency.Visible = txtMaxFrequency.Visible = false;
            if (currentCtrl is TvcTextResultCtrl)
            {
                if (category == "Relative shaft torques" ||
                    category == "Natural frequencies and mode shapes")
                {
                    lblMaxFrequency.Visible = txtMaxFrequency.Visible = true;
                    InitialMaxFrequencyTxt();
                }
            }
            UpdateLoadCaseToolTip();
            UpdateChkUseUnitOfAngle();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must be called before Initialize: it sets the control that every other method reads and
        /// snapshots its settings for Cancel. A null argument leaves both the control and the
        /// snapshot null.
        /// </summary>
        public void InitializeSetting(TvcResultControl resultCtrl)
        {
            _tvcDataModel = resultCtrl?.TorsionalVibrationTool?.tvcDataModel;

            _resultCtrl = null;
            _originalDlgSetting = null;
            if (resultCtrl != null)
            {
                _resultCtrl = resultCtrl;
                _originalDlgSetting = new DlgSetting(resultCtrl).Clone();
            }
        }

        /// <summary>
        /// Clears the mode and category selection. With no mode selected, the load case list ends
        /// up empty.
        /// </summary>
        public void SetDefaultValue()
        {
            tscbOperatingModes.SelectedIndex = tscbCategory.SelectedIndex = -1;
            InitializeTscbLoadCases();
            RefreshStatus();
        }

        /// <summary>
        /// Stores the folder and chart settings, loads results, then fills categories and modes.
        /// Reselecting a stored mode in InitializeTscbOperatingModes raises SelectedIndexChanged,
        /// which fills the load cases. The first-show flag is reset so the next restore may
        /// re-apply orders.
        /// </summary>
        public void Initialize(string resultFolder, List<OperatingMode> operatingModes, GlobalChartSettings globalChartSettings)
        {
            var ctrl = GetCurrentCtrl();
            UpdateUI(ctrl);
            _resultFolder = resultFolder;
            _globalChartSettings = globalChartSettings;
            UpdateCalculationResult();

            InitializeTscbCategory();
            InitializeTscbOperatingModes(operatingModes);
            UpdateLoadCaseToolTip();
            UpdateChkUseUnitOfAngle();
            _areOrdersRestoredWhenFirstShowDialog = false;
        }

        #endregion

        /// <summary>
        /// Group logic for the element box, raised before the clicked item's state changes. "Select
        /// all" (0) and "Select top 5" (1) act on element items from position 2, and checking a
        /// single element makes a checked group entry indeterminate. Under the Cylinder caption,
        /// position 0 is an exclusive Total instead. Orders are re-evaluated in every case.
        /// </summary>
        private void tscbShaftOrMass_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (tscbShaftOrMass.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag &&
                lblShaft.Text != _cylinderElement && lblShaft.Text != _motorElement)
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        for (int i = 2; i < tscbShaftOrMass.Items.Count; i++)
                        {
                            tscbShaftOrMass.SetItemChecked(i, true);
                        }

                        // The guard skips the nested ItemCheck events these calls raise.
                        if (tscbShaftOrMass.Items.Count >= 2)
                        {
                            tscbShaftOrMass.SetItemChecked(1, false);
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        // Unchecking "Select all" clears the elements only when "Select top 5" is
                        // not checked either.
                        if (tscbShaftOrMass.Items.Count >= 2 && tscbShaftOrMass.GetItemCheckState(1) == CheckState.Unchecked)
                        {
                            for (int i = 2; i < tscbShaftOrMass.Items.Count; i++)
                            {
                                tscbShaftOrMass.SetItemChecked(i, false);
                            }
                        }
                    }
                }
                else if (e.Index == 1)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        // Records the current choices and recalculates so the top-five ranking
                        // uses current results.
                        RecordCheckedItems();
                        var ctrol = GetCurrentCtrl();
                        ctrol.ResultMgr.UpdateResults(_resultFolder, ctrol);

                        tscbShaftOrMass.SetItemChecked(0, false);
                        var chartResult = ((TvcChartResultCtrl)_resultCtrl).FindChartResult(tscbCategory.SelectedItem as string);
                        if (chartResult != null)
                        {
                            var indexList = new List<int>();
                            for (int i = 2; i < tscbShaftOrMass.Items.Count; i++)
                            {
                                tscbShaftOrMass.SetItemChecked(i, true);
                                var stringItem = tscbShaftOrMass.Items[i].ToString();
                                if (stringItem.Contains(" - "))
                                {
                                    var index = stringItem.IndexOf(" - ", StringComparison.Ordinal);
                                    stringItem = stringItem.Substring(0, index);
                                }
                                var itemIndex = Convert.ToInt32(stringItem);
                                indexList.Add(itemIndex);
                            }

                            // The returned values are positions counted from the first element
                            // item, so box position i is kept when i - 2 is in the list.
                            var topFiveList = chartResult.GetTopFiveIndex(_resultCtrl, indexList);
                            for (int i = 2; i < tscbShaftOrMass.Items.Count; i++)
                            {
                                if (topFiveList.Contains(i - 2))
                                {
                                    tscbShaftOrMass.SetItemChecked(i, true);
                                }
                                else
                                {
                                    tscbShaftOrMass.SetItemChecked(i, false);
                                }
                            }
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        for (int i = 2; i < tscbShaftOrMass.Items.Count; i++)
                        {
                            tscbShaftOrMass.SetItemChecked(i, false);
                        }
                    }
                }
                else
                {
                    if (tscbShaftOrMass.GetItemCheckState(0) == CheckState.Checked)
                    {
                        // Clicking an individual element while a group entry is checked leaves
                        // that entry indeterminate.
                        tscbShaftOrMass.SetItemCheckState(0, CheckState.Indeterminate);
                    }
                    else if (tscbShaftOrMass.GetItemCheckState(1) == CheckState.Checked)
                    {
                        tscbShaftOrMass.SetItemCheckState(1, CheckState.Indeterminate);
                    }
                }
                _itemCheckFlag = false;
            }
            if (tscbShaftOrMass.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag &&
                lblShaft.Text == _cylinderElement)//Cylinder for GasTorque or MassTorque index0 is total
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        // A shared static flag, read when orders are restored for gas or mass
                        // torque.
                        ResultHelper.IsTotalTorqueInTimeDomain = true;
                        for (int i = 1; i < tscbShaftOrMass.Items.Count; i++)
                        {
                            tscbShaftOrMass.SetItemChecked(i, false);
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        ResultHelper.IsTotalTorqueInTimeDomain = false;
                    }
                }
                else
                {
                    tscbShaftOrMass.SetItemChecked(0, false);
                    ResultHelper.IsTotalTorqueInTimeDomain = false;
                }
                _itemCheckFlag = false;
            }

            // In single selection, any element change unchecks every order, so orders chosen for
            // another element are not carried over.
            if (!tscbShaftOrMass.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl &&
                !_itemCheckFlag &&
                lblOrders.Text == _ordersElement)
            {
                for (int i = 0; i < tscbOrders.Items.Count; i++)
                {
                    tscbOrders.SetItemChecked(i, false);
                }
            }

            // Runs for every click, including nested ones raised by SetItemChecked.
            UpdateTscbOrders();
        }

        /// <summary>
        /// Sets the re-init flag and notes the current load case and mode before the user changes
        /// them. changeTscbOrders and tscbLoadCases_DropDownClosed compare against these values.
        /// </summary>
        private void tscbLoadCases_DropDown(object sender, EventArgs e)
        {
            _reInitialzeTscbOrders = true;
            if (tscbLoadCases.CheckedItems.Count > 0)
            {
                _lastSelectedLoadCaseIndex = ParseItemIndex(tscbLoadCases.CheckedItems[0].ToString());
            }
            _lastSelectedOperationModeIndex = tscbOperatingModes.SelectedIndex < 0 ? -1 : ParseItemIndex(tscbOperatingModes.ToString());
        }

        /// <summary>
        /// Same bookkeeping when the operating mode drop-down opens.
        /// </summary>
        private void tscbOperatingModes_DropDown(object sender, EventArgs e)
        {
            _reInitialzeTscbOrders = true;
            if (tscbLoadCases.CheckedItems.Count > 0)
            {
                _lastSelectedLoadCaseIndex = ParseItemIndex(tscbLoadCases.CheckedItems[0].ToString());
            }
            _lastSelectedOperationModeIndex = tscbOperatingModes.SelectedIndex < 0 ? -1 : ParseItemIndex(tscbOperatingModes.ToString());
        }

        /// <summary>
        /// Done because different LoadCase(IceClass Patterns and General Calculation) has different categories of OrderList .
        /// </summary>
        /// <returns></returns>
        private bool changeTscbOrders()
        {
            // Only after a drop-down has been opened. Otherwise the orders are never rebuilt here.
            if (_reInitialzeTscbOrders)
            {
                var opModeIndex = ParseItemIndex(tscbOperatingModes.ToString());

                if (tscbLoadCases.CheckedItems.Count > 0)
                {
                    var loadCaseIndex = _togglingTscbOperatingModes && _reInitialzeTscbOrders ? FirstVisibleLoadCaseIndex() : ParseItemIndex(tscbLoadCases.CheckedItems[0].ToString());

                    var curLoadCaseHasIceClassPattern = ResultHelper.IsLoadCaseHasIceClassPattern(opModeIndex, loadCaseIndex);

                    // Ice-class load cases use a different order list, so only a change in that
                    // status forces a rebuild. A drop-down opened with no mode or load case
                    // noted -1, which counts as a case without an ice-class pattern.
                    var lastLoadCaseHasIceClassPattern = _lastSelectedOperationModeIndex >= 0 && _lastSelectedLoadCaseIndex >= 0 &&
                        ResultHelper.IsLoadCaseHasIceClassPattern(_lastSelectedOperationModeIndex, _lastSelectedLoadCaseIndex);
                    if (curLoadCaseHasIceClassPattern != lastLoadCaseHasIceClassPattern)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the filter step against the first checked load case. Non-positive input is
        /// replaced by the load case's default, which is step × 100 for variable torque and the
        /// step speed otherwise. Positive input is rounded to a whole multiple of the calculation
        /// step. Either change shows a message, and during a drop-down change the load case's
        /// stored value is left alone.
        /// </summary>
        private void txtSpeedStep_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            var oldValue = txtPrintStep.Value;

            //For example, the loadcase settings step speed is 10. The user defined step value will be set as integral multiple of this value like 20 speed step 
            var index = tscbLoadCases.CheckedIndices[0];
            var loadCaseResult = _visibleLoadCases[index];

            if (txtPrintStep.Value <= 0)
            {
                if (!_reInitialzeTscbOrders)
                {
                    var newValue = loadCaseResult.Type == EnumHelper.Description(LoadCaseSettingsEnum.VariableTorque) ? loadCaseResult.StepValue * 100 : loadCaseResult.StepSpeed;
                    loadCaseResult.UserDefinedFilterValue = txtPrintStep.Value = newValue;
                }

                if (Math.Abs(oldValue - txtPrintStep.Value) > 1e-6)
                {
                    MessageBox.Show(@"The filter step value should be larger than zero!", string.Empty,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return;
            }

            //Round step value by integral multiple
            if (loadCaseResult.Type == EnumHelper.Description(LoadCaseSettingsEnum.VariableTorque))
            {
                if (loadCaseResult.StepValue != 0 && txtPrintStep.Value % (loadCaseResult.StepValue * 100) != 0)
                {
                    // Variable-torque steps are fractions shown in percent, so a step of 0.05 is 5
                    // %. Input 12 gives 12 / 0.05 × 0.01 = 2.4, which rounds to 2, so the value
                    // becomes 10.
                    var speedFactor = Math.Max(Convert.ToInt32((txtPrintStep.Value / loadCaseResult.StepValue) * 0.01), 1);
                    txtPrintStep.Value = loadCaseResult.StepValue * speedFactor * 100;
                }
            }
            else
            {
                if (loadCaseResult.StepSpeed != 0 && txtPrintStep.Value % loadCaseResult.StepSpeed != 0)
                {
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to even,
                    // and the factor is at least 1. With a step of 10, input 25 gives 2.5 → 2 →
                    // 20, input 35 gives 40, and input 3 gives 0 → 1 → 10.
                    var speedFactor = Math.Max(Convert.ToInt32(txtPrintStep.Value / loadCaseResult.StepSpeed), 1);
                    txtPrintStep.Value = loadCaseResult.StepSpeed * speedFactor;
                }
            }

            if (!_reInitialzeTscbOrders)
            {
                loadCaseResult.UserDefinedFilterValue = txtPrintStep.Value;
            }

            // The tolerance keeps tiny floating-point differences from showing a message.
            if (Math.Abs(oldValue - txtPrintStep.Value) > 1e-6)
            {
                MessageBox.Show(@"The filter step value should be set as integral multiple value of calculation step.", string.Empty,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// After the element choice changes, it saves the worst-misfiring text when the load case
        /// searched for it. It then replaces the control's dictionary for the current caption with
        /// the new checks and re-evaluates the orders.
        /// </summary>
        private void tscbShaftOrMass_DropDownClosed(object sender, EventArgs e)
        {
            var category = GetSelectedCategory();
            var ctrol = GetCurrentCtrl();

            var index = tscbLoadCases.CheckedIndices.Count > 0 ? tscbLoadCases.CheckedIndices[0] : -1;
            var loadCaseResult = index < 0 ? null : _visibleLoadCases[index];

            if (ctrol != null && loadCaseResult != null && loadCaseResult.FindWorstMisfiring &&
                category == "Worst misfiring over limit")
            {
                ctrol.SelectedWorstMisfiringResults = tscbShaftOrMass.Text;
            }

            ClearCurrentCtrlAboutTscbShaftOrMassCheckedItems();
            RecordCurrentCtrlAboutTscbShaftOrMassCheckedItems();

            UpdateTscbOrders();

            BringToFront();
        }

        private void tscbLoadCases_DropDownClosed(object sender, EventArgs e)
        {
            // No checked load case counts as position 0.
            int currentLoadCaseIndex = 0;
            if (tscbLoadCases.CheckedItems.Count > 0)
            {
                currentLoadCaseIndex = ParseItemIndex(tscbLoadCases.CheckedItems[0].ToString());
            }

            // Categories and results are rebuilt only when the checked load case differs from the
            // one noted at drop-down. Element and order checks are restored either way.
            if (currentLoadCaseIndex != _lastSelectedLoadCaseIndex)
            {
                UpdateTscbCategory();
                UpdateCalculationResult();
            }

            RestoreSelectedShaftOrMass();
            RestoreSelectedTscbOrders();
            BringToFront();
        }

        private void tscbOrders_DropDownClosed(object sender, EventArgs e)
        {
            BringToFront();
        }

        /// <summary>
        /// In the Campbell orders view, "Select all" at position 0 checks or unchecks every order,
        /// and unchecking any single order unchecks "Select all".
        /// </summary>
        private void tscbSpeed_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (tscbSpeed.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag && lblSpeed.Text == _ordersElement)
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        for (int i = 1; i < tscbSpeed.Items.Count; i++)
                        {
                            tscbSpeed.SetItemChecked(i, true);
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        for (int i = 1; i < tscbSpeed.Items.Count; i++)
                        {
                            tscbSpeed.SetItemChecked(i, false);
                        }
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    tscbSpeed.SetItemChecked(0, false);
                }
                _itemCheckFlag = false;
            }
        }

        private void tscbSpeed_DropDownClosed(object sender, EventArgs e)
        {
            BringToFront();
        }

        /// <summary>
        /// Group logic for the orders box, chosen by the lblOrders caption. Cylinder makes position
        /// 0 "Total" exclusive. Misfiring cylinder uses "Select all" (0) and "Select top 1" (1).
        /// Orders uses "Select top 5" (0), and power consumer uses "Select all" (0).
        /// </summary>
        private void tscbOrders_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (tscbOrders.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag && lblOrders.Text == _cylinderElement)//Cylinder for GasTorque or MassTorque index0 is total
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        ResultHelper.IsTotalTorqueInTimeDomain = true;
                        for (int i = 1; i < tscbOrders.Items.Count; i++)
                        {
                            tscbOrders.SetItemChecked(i, false);
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        ResultHelper.IsTotalTorqueInTimeDomain = false;
                    }
                }
                else
                {
                    tscbOrders.SetItemChecked(0, false);
                    ResultHelper.IsTotalTorqueInTimeDomain = false;
                }
                _itemCheckFlag = false;
            }

            if (tscbOrders.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag && lblOrders.Text == _misfiringCylinder)
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        for (int i = 2; i < tscbOrders.Items.Count; i++)
                        {
                            tscbOrders.SetItemChecked(i, true);
                        }
                        tscbOrders.SetItemChecked(1, false);
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        if (tscbOrders.GetItemCheckState(1) == CheckState.Unchecked)
                        {
                            for (int i = 2; i < tscbOrders.Items.Count; i++)
                            {
                                tscbOrders.SetItemChecked(i, false);
                            }
                        }
                    }
                }
                else if (e.Index == 1)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        // "Select top 1" looks up the worst cylinder recorded for the current
                        // category and the first checked element. It then checks the items
                        // containing that cylinder number or "Normal firing".
                        var index = tscbLoadCases.CheckedIndices[0];
                        var loadCase = _visibleLoadCases[index];
                        var curCategory = tscbCategory.SelectedItem.ToString();
                        if (tscbShaftOrMass.CheckedItems.Count <= 0)
                        {
                            // Every early return clears the guard, or all later clicks would skip
                            // the group logic.
                            _itemCheckFlag = false;
                            return;
                        }
                        var shaftItem = tscbShaftOrMass.CheckedItems[0].ToString();
                        if (shaftItem.Contains(" - "))
                        {
                            var separatorIndex = shaftItem.IndexOf(" - ", StringComparison.Ordinal);
                            shaftItem = shaftItem.Substring(0, separatorIndex);
                        }
                        else
                        {
                            _itemCheckFlag = false;
                            return;
                        }
                        var shaftIndex = Convert.ToInt32(shaftItem);
                        if (!loadCase.WorstMisfiringResult.WorstCylinderWithHighestResponse.Any(q => q.ResultType == curCategory && q.Element.Index == shaftIndex))
                        {
                            _itemCheckFlag = false;
                            return;
                        }
                        var worstMisfiringCylinderNo =
                            loadCase.WorstMisfiringResult.WorstCylinderWithHighestResponse.First(
                                q => q.ResultType == curCategory && q.Element.Index == shaftIndex)?.WorstCylinder;

                        if (string.IsNullOrEmpty(worstMisfiringCylinderNo))
                        {
                            _itemCheckFlag = false;
                            return;
                        }
                        tscbOrders.SetItemChecked(0, false);
                        for (int i = 2; i < tscbOrders.Items.Count; i++)
                        {
                            if (tscbOrders.Items[i].ToString().Contains(worstMisfiringCylinderNo) ||
                                tscbOrders.Items[i].ToString().Contains("Normal firing"))
                            {
                                tscbOrders.SetItemChecked(i, true);
                            }
                            else
                            {
                                tscbOrders.SetItemChecked(i, false);
                            }
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        for (int i = 2; i < tscbOrders.Items.Count; i++)
                        {
                            tscbOrders.SetItemChecked(i, false);
                        }
                    }
                }
                else
                {
                    if (tscbOrders.GetItemCheckState(0) == CheckState.Checked)
                    {
                        tscbOrders.SetItemCheckState(0, CheckState.Indeterminate);
                    }
                    else if (tscbOrders.GetItemCheckState(1) == CheckState.Checked)
                    {
                        tscbOrders.SetItemCheckState(1, CheckState.Indeterminate);
                    }
                }
                _itemCheckFlag = false;
            }
            else if (tscbOrders.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag && lblOrders.Text == _ordersElement)
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        var index = tscbLoadCases.CheckedIndices[0];
                        var loadCase = _visibleLoadCases[index];
                        var curCategory = tscbCategory.SelectedItem.ToString();
                        if (tscbShaftOrMass.CheckedItems.Count <= 0)
                        {
                            _itemCheckFlag = false;
                            return;
                        }
                        var shaftItem = tscbShaftOrMass.CheckedItems[0].ToString();
                        if (shaftItem.Contains(" - "))
                        {
                            var separatorIndex = shaftItem.IndexOf(" - ", StringComparison.Ordinal);
                            shaftItem = shaftItem.Substring(0, separatorIndex);
                        }
                        else
                        {
                            _itemCheckFlag = false;
                            return;
                        }
                        var shaftIndex = Convert.ToInt32(shaftItem);

                        // Asks the chart result for the synthesis and top five orders of this
                        // element. Items that match, and any item containing "Synthesis", are
                        // checked, and the rest are unchecked.
                        var synthesisAndTopFiveOrderList =
                            ((TvcChartResultCtrl)_resultCtrl).FindChartResult(tscbCategory.SelectedItem as string)
                                .GetSynthesisAndTopFiveOrders(_resultCtrl, shaftIndex);
                        if (synthesisAndTopFiveOrderList == null || synthesisAndTopFiveOrderList.Count == 0)
                        {
                            _itemCheckFlag = false;
                            return;
                        }

                        for (int i = 1; i < tscbOrders.Items.Count; i++)
                        {
                            if (synthesisAndTopFiveOrderList.Any(order => order == tscbOrders.Items[i].ToString()) ||
                                tscbOrders.Items[i].ToString().Contains("Synthesis"))
                            {
                                tscbOrders.SetItemChecked(i, true);
                            }
                            else
                            {
                                tscbOrders.SetItemChecked(i, false);
                            }
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        for (int i = 1; i < tscbOrders.Items.Count; i++)
                        {
                            tscbOrders.SetItemChecked(i, false);
                        }
                    }
                }
                else
                {
                    if (tscbOrders.GetItemCheckState(0) == CheckState.Checked)
                    {
                        tscbOrders.SetItemCheckState(0, CheckState.Indeterminate);
                    }
                }
                _itemCheckFlag = false;
            }
            else if (tscbOrders.AllowMultipleSelection && _resultCtrl is TvcChartResultCtrl && !_itemCheckFlag && lblOrders.Text == _consumer)
            {
                _itemCheckFlag = true;
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        for (int i = 1; i < tscbOrders.Items.Count; i++)
                        {
                            tscbOrders.SetItemChecked(i, true);
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        for (int i = 1; i < tscbOrders.Items.Count; i++)
                        {
                            tscbOrders.SetItemChecked(i, false);
                        }
                    }
                }
                else
                {
                    // Unchecking any consumer also unchecks "Select all".
                    if (e.NewValue == CheckState.Unchecked)
                    {
                        tscbOrders.SetItemChecked(0, false);
                    }
                }
                _itemCheckFlag = false;
            }
        }

        /// <summary>
        /// Records the choices, re-reads the results and validates them before adding. A report
        /// entry equal to the new one is removed first, so adding twice keeps one copy, and the
        /// tool is then saved.
        /// </summary>
        private void btnAddToReport_Click(object sender, EventArgs e)
        {
            //将当前界面的选择项内容保存到GetCurrentCtrl()控件里
            RecordCheckedItems();

            UpdateCalculationResult();

            var ctrol = GetCurrentCtrl();

            // The warning has only an OK button, and its OK result is what triggers the return.
            if (!ViewHelper.IsValidResult(ctrol, _resultCtrl.ResultMgr) && MessageBox.Show(
                "No result is added to the report as selections are not completed or the selected result is not relevant for current calculation!\r\nPlease check if either the necessary selections are specified or the selected result is relevant for current calculation!", @"Add to report", MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                return;
            }

            var printResult = new PrintResult(ctrol);
            ViewHelper.StoreResultContext(ctrol, printResult);
            // Nothing is added when there is no category or the load case index is 0 or less.
            if (string.IsNullOrEmpty(printResult.SelectedCategory) || printResult.LoadcaseIndex <= 0)
            {
                return;
            }

            for (int i = 0; i < ctrol.MainTool.PrintResults.Count; i++)
            {
                if (ctrol.MainTool.PrintResults[i].IsEqualTo(printResult, false))
                {
                    ctrol.MainTool.PrintResults.RemoveAt(i);
                    break;
                }
            }
            ctrol.MainTool.PrintResults.Add(printResult);
            ctrol.MainTool.Save(string.Empty);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Components owned by the form, released in Dispose.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires their events. These include DropDown,
        /// DropDownClosed, ItemCheck and TextChanged on the combo boxes, Click on both radio
        /// buttons to rbnResult_CheckedChanged, and ValueChanged on the step box.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgResultOptions));
            this.lblSelectResult = new System.Windows.Forms.Label();
            this.rbnFreeAnalysis = new System.Windows.Forms.RadioButton();
            this.rbnForcedAnalysis = new System.Windows.Forms.RadioButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tscbOperatingModes = new System.Windows.Forms.ToolStripComboBox();
            this.tscbLoadCases = new GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.tscbCategory = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tscbShaftOrMass = new GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox();
            this.tscbSpeed = new GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox();
            this.tscbOrders = new GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox();
            this.chkUseUnitOfDegree = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.lblOperatingMode = new System.Windows.Forms.Label();
            this.lblLoadCase = new System.Windows.Forms.Label();
            this.lblShaft = new System.Windows.Forms.Label();
            this.lblResultType = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.txtMaxFrequency = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMaxFrequency = new System.Windows.Forms.Label();
            this.lblOrders = new System.Windows.Forms.Label();
            this.lblSpeedStep = new System.Windows.Forms.Label();
            this.txtPrintStep = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnAddToReport = new System.Windows.Forms.Button();
            this.toolStrip2.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSelectResult
            // 
            this.lblSelectResult.AutoSize = true;
            this.lblSelectResult.Location = new System.Drawing.Point(-1, 8);
            this.lblSelectResult.Margin = new System.Windows.Forms.Padding(0);
            this.lblSelectResult.Name = "lblSelectResult";
            this.lblSelectResult.Size = new System.Drawing.Size(96, 13);
            this.lblSelectResult.TabIndex = 21;
            this.lblSelectResult.Text = "Select results from:";
            this.lblSelectResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbnFreeAnalysis
            // 
            this.rbnFreeAnalysis.AutoSize = true;
            this.rbnFreeAnalysis.Checked = true;
            this.rbnFreeAnalysis.Location = new System.Drawing.Point(132, 6);
            this.rbnFreeAnalysis.Name = "rbnFreeAnalysis";
            this.rbnFreeAnalysis.Size = new System.Drawing.Size(86, 17);
            this.rbnFreeAnalysis.TabIndex = 19;
            this.rbnFreeAnalysis.TabStop = true;
            this.rbnFreeAnalysis.Text = "Free analysis";
            this.rbnFreeAnalysis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbnFreeAnalysis.UseVisualStyleBackColor = true;
            this.rbnFreeAnalysis.Click += new System.EventHandler(this.rbnResult_CheckedChanged);
            // 
            // rbnForcedAnalysis
            // 
            this.rbnForcedAnalysis.AutoSize = true;
            this.rbnForcedAnalysis.Location = new System.Drawing.Point(235, 6);
            this.rbnForcedAnalysis.Name = "rbnForcedAnalysis";
            this.rbnForcedAnalysis.Size = new System.Drawing.Size(98, 17);
            this.rbnForcedAnalysis.TabIndex = 20;
            this.rbnForcedAnalysis.Text = "Forced analysis";
            this.rbnForcedAnalysis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbnForcedAnalysis.UseVisualStyleBackColor = true;
            this.rbnForcedAnalysis.Click += new System.EventHandler(this.rbnResult_CheckedChanged);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tscbOperatingModes,
            this.tscbLoadCases,
            this.toolStripLabel1});
            this.toolStrip2.Location = new System.Drawing.Point(3, 57);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(581, 25);
            this.toolStrip2.TabIndex = 20;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tscbOperatingModes
            // 
            this.tscbOperatingModes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbOperatingModes.Name = "tscbOperatingModes";
            this.tscbOperatingModes.Size = new System.Drawing.Size(160, 25);
            this.tscbOperatingModes.DropDown += new System.EventHandler(this.tscbOperatingModes_DropDown);
            this.tscbOperatingModes.SelectedIndexChanged += new System.EventHandler(this.tscbOperatingModes_SelectedIndexChanged);
            // 
            // tscbLoadCases
            // 
            this.tscbLoadCases.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tscbLoadCases.AllowMultipleSelection = true;
            this.tscbLoadCases.AllowNoSelection = false;
            this.tscbLoadCases.CheckOnClick = true;
            this.tscbLoadCases.DisplayMember = "";
            this.tscbLoadCases.DropDownHeight = 1;
            this.tscbLoadCases.DropDownWidth = 200;
            this.tscbLoadCases.IntegralHeight = false;
            this.tscbLoadCases.Name = "tscbLoadCases";
            this.tscbLoadCases.Size = new System.Drawing.Size(377, 25);
            this.tscbLoadCases.ValueSeparator = ", ";
            this.tscbLoadCases.DropDown += new System.EventHandler(this.tscbLoadCases_DropDown);
            this.tscbLoadCases.TextChanged += new System.EventHandler(this.tscbLoadCases_TextChanged);
            this.tscbLoadCases.DropDownClosed += new System.EventHandler(this.tscbLoadCases_DropDownClosed);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(37, 22);
            this.toolStripLabel1.Tag = "";
            this.toolStripLabel1.Text = "          ";
            // 
            // toolStrip3
            // 
            this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tscbCategory,
            this.toolStripLabel2,
            this.tscbShaftOrMass,
            this.tscbSpeed,
            this.tscbOrders});
            this.toolStrip3.Location = new System.Drawing.Point(3, 105);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(579, 25);
            this.toolStrip3.TabIndex = 15;
            this.toolStrip3.Text = "toolStrip1";
            // 
            // tscbCategory
            // 
            this.tscbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbCategory.DropDownWidth = 400;
            this.tscbCategory.DropDownHeight = 380;
            this.tscbCategory.Name = "tscbCategory";
            this.tscbCategory.Size = new System.Drawing.Size(160, 25);
            this.tscbCategory.SelectedIndexChanged += new System.EventHandler(this.tscbCategory_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(37, 22);
            this.toolStripLabel2.Text = "          ";
            // 
            // tscbShaftOrMass
            // 
            this.tscbShaftOrMass.AllowMultipleSelection = true;
            this.tscbShaftOrMass.AutoSize = false;
            this.tscbShaftOrMass.CheckOnClick = true;
            this.tscbShaftOrMass.DisplayMember = "";
            this.tscbShaftOrMass.DropDownHeight = 1;
            this.tscbShaftOrMass.IntegralHeight = false;
            this.tscbShaftOrMass.Name = "tscbShaftOrMass";
            this.tscbShaftOrMass.Size = new System.Drawing.Size(150, 24);
            this.tscbShaftOrMass.ValueSeparator = ", ";
            this.tscbShaftOrMass.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.tscbShaftOrMass_ItemCheck);
            this.tscbShaftOrMass.DropDownClosed += new System.EventHandler(this.tscbShaftOrMass_DropDownClosed);
            // 
            // tscbSpeed
            // 
            this.tscbSpeed.AllowMultipleSelection = true;
            this.tscbSpeed.CheckOnClick = true;
            this.tscbSpeed.DisplayMember = "";
            this.tscbSpeed.DropDownHeight = 1;
            this.tscbSpeed.IntegralHeight = false;
            this.tscbSpeed.Name = "tscbSpeed";
            this.tscbSpeed.Size = new System.Drawing.Size(100, 25);
            this.tscbSpeed.ValueSeparator = ", ";
            this.tscbSpeed.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.tscbSpeed_ItemCheck);
            this.tscbSpeed.DropDownClosed += new System.EventHandler(this.tscbSpeed_DropDownClosed);
            // 
            // tscbOrders
            // 
            this.tscbOrders.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tscbOrders.AllowMultipleSelection = true;
            this.tscbOrders.CheckOnClick = true;
            this.tscbOrders.DisplayMember = "";
            this.tscbOrders.DropDownHeight = 1;
            this.tscbOrders.IntegralHeight = false;
            this.tscbOrders.Name = "tscbOrders";
            this.tscbOrders.Size = new System.Drawing.Size(121, 25);
            this.tscbOrders.ValueSeparator = ", ";
            this.tscbOrders.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.tscbOrders_ItemCheck);
            this.tscbOrders.DropDownClosed += new System.EventHandler(this.tscbOrders_DropDownClosed);
            // 
            // chkUseUnitOfDegree
            // 
            this.chkUseUnitOfDegree.AutoSize = true;
            this.chkUseUnitOfDegree.Location = new System.Drawing.Point(5, 156);
            this.chkUseUnitOfDegree.Name = "chkUseUnitOfDegree";
            this.chkUseUnitOfDegree.Size = new System.Drawing.Size(144, 17);
            this.chkUseUnitOfDegree.TabIndex = 23;
            this.chkUseUnitOfDegree.Text = "Use Unit Of [Deg]";
            this.chkUseUnitOfDegree.UseVisualStyleBackColor = true;
            this.chkUseUnitOfDegree.Visible = false;
            this.chkUseUnitOfDegree.CheckStateChanged += new System.EventHandler(this.chkUseUnitOfDegree_CheckStateChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbnFreeAnalysis);
            this.panel2.Controls.Add(this.rbnForcedAnalysis);
            this.panel2.Controls.Add(this.lblSelectResult);
            this.panel2.Location = new System.Drawing.Point(3, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(346, 34);
            this.panel2.TabIndex = 26;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(396, 186);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(62, 23);
            this.btnOk.TabIndex = 27;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(468, 186);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(62, 23);
            this.btnCancel.TabIndex = 28;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(540, 186);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(62, 23);
            this.btnPreview.TabIndex = 29;
            this.btnPreview.Text = "Preview";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // lblOperatingMode
            // 
            this.lblOperatingMode.AutoSize = true;
            this.lblOperatingMode.Location = new System.Drawing.Point(2, 38);
            this.lblOperatingMode.Name = "lblOperatingMode";
            this.lblOperatingMode.Size = new System.Drawing.Size(90, 13);
            this.lblOperatingMode.TabIndex = 30;
            this.lblOperatingMode.Text = "Operating modes:";
            // 
            // lblLoadCase
            // 
            this.lblLoadCase.AutoSize = true;
            this.lblLoadCase.Location = new System.Drawing.Point(205, 38);
            this.lblLoadCase.Name = "lblLoadCase";
            this.lblLoadCase.Size = new System.Drawing.Size(65, 13);
            this.lblLoadCase.TabIndex = 31;
            this.lblLoadCase.Text = "Load cases:";
            // 
            // lblShaft
            // 
            this.lblShaft.AutoSize = true;
            this.lblShaft.Location = new System.Drawing.Point(205, 87);
            this.lblShaft.Name = "lblShaft";
            this.lblShaft.Size = new System.Drawing.Size(75, 13);
            this.lblShaft.TabIndex = 33;
            this.lblShaft.Text = "Shaft element:";
            // 
            // lblResultType
            // 
            this.lblResultType.AutoSize = true;
            this.lblResultType.Location = new System.Drawing.Point(2, 87);
            this.lblResultType.Name = "lblResultType";
            this.lblResultType.Size = new System.Drawing.Size(63, 13);
            this.lblResultType.TabIndex = 32;
            this.lblResultType.Text = "Result type:";
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(356, 87);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(41, 13);
            this.lblSpeed.TabIndex = 34;
            this.lblSpeed.Text = "Speed:";
            // 
            // txtMaxFrequency
            // 
            this.txtMaxFrequency.Decimals = 0;
            this.txtMaxFrequency.EditWidth = 64;
            this.txtMaxFrequency.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxFrequency.ForceNumeric = true;
            this.txtMaxFrequency.ForeColor = System.Drawing.Color.Black;
            this.txtMaxFrequency.FormatType = "";
            this.txtMaxFrequency.Location = new System.Drawing.Point(291, 136);
            this.txtMaxFrequency.LockNumericInput = false;
            this.txtMaxFrequency.Maximum = 0D;
            this.txtMaxFrequency.Minimum = 0D;
            this.txtMaxFrequency.Name = "txtMaxFrequency";
            this.txtMaxFrequency.Physical = "";
            this.txtMaxFrequency.RangeCheck = false;
            this.txtMaxFrequency.RangeCheckWarningText = null;
            this.txtMaxFrequency.ReadOnly = false;
            this.txtMaxFrequency.ScientificFormat = false;
            this.txtMaxFrequency.ShowToolTip = false;
            this.txtMaxFrequency.ShowUnit = true;
            this.txtMaxFrequency.Size = new System.Drawing.Size(128, 21);
            this.txtMaxFrequency.StorageUnit = "";
            this.txtMaxFrequency.TabIndex = 35;
            this.txtMaxFrequency.Unit = "vib/min";
            this.txtMaxFrequency.UnitAlignment = default(GALDALOR.NMCP.Common.Win.UnitAlignment);
            this.txtMaxFrequency.UnitOffset = 10;
            this.txtMaxFrequency.Value = 0D;
            this.txtMaxFrequency.ValueDouble = 0D;
            this.txtMaxFrequency.Visible = false;
            // 
            // lblMaxFrequency
            // 
            this.lblMaxFrequency.AutoSize = true;
            this.lblMaxFrequency.Location = new System.Drawing.Point(202, 140);
            this.lblMaxFrequency.Name = "lblMaxFrequency";
            this.lblMaxFrequency.Size = new System.Drawing.Size(83, 13);
            this.lblMaxFrequency.TabIndex = 36;
            this.lblMaxFrequency.Text = "Max. frequency:";
            this.lblMaxFrequency.Visible = false;
            // 
            // lblOrders
            // 
            this.lblOrders.AutoSize = true;
            this.lblOrders.Location = new System.Drawing.Point(462, 87);
            this.lblOrders.Name = "lblOrders";
            this.lblOrders.Size = new System.Drawing.Size(41, 13);
            this.lblOrders.TabIndex = 37;
            this.lblOrders.Text = "Orders:";
            // 
            // lblSpeedStep
            // 
            this.lblSpeedStep.AutoSize = true;
            this.lblSpeedStep.Location = new System.Drawing.Point(0, 140);
            this.lblSpeedStep.Name = "lblSpeedStep";
            this.lblSpeedStep.Size = new System.Drawing.Size(84, 13);
            this.lblSpeedStep.TabIndex = 38;
            this.lblSpeedStep.Text = "Filter step value:";
            this.lblSpeedStep.Visible = false;
            // 
            // txtPrintStep
            // 
            this.txtPrintStep.Decimals = 1;
            this.txtPrintStep.EditWidth = 64;
            this.txtPrintStep.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPrintStep.ForceNumeric = true;
            this.txtPrintStep.ForeColor = System.Drawing.Color.Black;
            this.txtPrintStep.FormatType = "";
            this.txtPrintStep.Location = new System.Drawing.Point(88, 136);
            this.txtPrintStep.LockNumericInput = false;
            this.txtPrintStep.Maximum = 0D;
            this.txtPrintStep.Minimum = 0D;
            this.txtPrintStep.Name = "txtPrintStep";
            this.txtPrintStep.Physical = "";
            this.txtPrintStep.RangeCheck = false;
            this.txtPrintStep.RangeCheckWarningText = null;
            this.txtPrintStep.ReadOnly = false;
            this.txtPrintStep.ScientificFormat = false;
            this.txtPrintStep.ShowToolTip = false;
            this.txtPrintStep.ShowUnit = true;
            this.txtPrintStep.Size = new System.Drawing.Size(128, 21);
            this.txtPrintStep.StorageUnit = "";
            this.txtPrintStep.TabIndex = 39;
            this.txtPrintStep.Unit = "rpm";
            this.txtPrintStep.UnitAlignment = default(GALDALOR.NMCP.Common.Win.UnitAlignment);
            this.txtPrintStep.UnitOffset = 10;
            this.txtPrintStep.Value = 0D;
            this.txtPrintStep.ValueDouble = 0D;
            this.txtPrintStep.Visible = false;
            this.txtPrintStep.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtSpeedStep_ValueChanged);
            // 
            // btnAddToReport
            // 
            this.btnAddToReport.Location = new System.Drawing.Point(10, 186);
            this.btnAddToReport.Name = "btnAddToReport";
            this.btnAddToReport.Size = new System.Drawing.Size(105, 23);
            this.btnAddToReport.TabIndex = 40;
            this.btnAddToReport.Text = "Add to report";
            this.btnAddToReport.UseVisualStyleBackColor = true;
            this.btnAddToReport.Click += new System.EventHandler(this.btnAddToReport_Click);
            // 
            // DlgResultOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 221);
            this.Controls.Add(this.txtPrintStep);
            this.Controls.Add(this.lblSpeedStep);
            this.Controls.Add(this.lblOrders);
            this.Controls.Add(this.lblMaxFrequency);
            this.Controls.Add(this.txtMaxFrequency);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.lblShaft);
            this.Controls.Add(this.lblResultType);
            this.Controls.Add(this.lblLoadCase);
            this.Controls.Add(this.lblOperatingMode);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.toolStrip3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.chkUseUnitOfDegree);
            this.Controls.Add(this.btnAddToReport);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DlgResultOptions";
            this.Text = "Result Menu";
            this.Load += new System.EventHandler(this.DlgResultOptions_Load);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkUseUnitOfDegree;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripComboBox tscbOperatingModes;
        /// <summary>
        /// Load case box. It is single-select after the constructor, and its checked positions
        /// index _visibleLoadCases.
        /// </summary>
        private GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox tscbLoadCases;
        private System.Windows.Forms.ToolStrip toolStrip3;
        /// <summary>
        /// Category box. Its DataSource is _visibleCategory.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox tscbCategory;
        /// <summary>
        /// Element box. Its first two positions may be group entries, as laid out in
        /// InitializeTscbShaftOrMass.
        /// </summary>
        private GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox tscbShaftOrMass;
        private System.Windows.Forms.Label lblSelectResult;
        private System.Windows.Forms.RadioButton rbnFreeAnalysis;
        private System.Windows.Forms.RadioButton rbnForcedAnalysis;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Label lblOperatingMode;
        private System.Windows.Forms.Label lblLoadCase;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.Label lblShaft;
        private System.Windows.Forms.Label lblResultType;
        /// <summary>
        /// Speed box, which holds excitation orders instead for Campbell diagrams.
        /// </summary>
        private GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox tscbSpeed;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.Label lblSpeed;
        /// <summary>
        /// Max frequency in vib/min, filled from _maxFrequency.
        /// </summary>
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMaxFrequency;
        private System.Windows.Forms.Label lblMaxFrequency;
        /// <summary>
        /// Orders box whose meaning follows lblOrders: orders, modes, cylinders, misfiring
        /// cylinders, tuning modes or power consumers.
        /// </summary>
        private GALDALOR.NMCP.Common.Win.CheckedToolStripComboBox tscbOrders;
        private System.Windows.Forms.Label lblOrders;
        private System.Windows.Forms.Label lblSpeedStep;
        /// <summary>
        /// Filter step box, validated by txtSpeedStep_ValueChanged.
        /// </summary>
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPrintStep;
        private System.Windows.Forms.Button btnAddToReport;
    }
}
