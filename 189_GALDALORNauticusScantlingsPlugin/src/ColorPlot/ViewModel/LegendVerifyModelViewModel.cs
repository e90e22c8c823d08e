/*
 * Builds the legend for a color plot: UpdateColorMapping takes a ColorPlotDataChanged, picks one
 * of many long-lived ColorTable instances by element case and verification case, and hands it to a
 * helper that clears that table's ColorMapper, registers values and fills LegendList with color
 * and text items. The chosen table is kept in _actualColorTable, so MapColour and reversing work
 * on whatever plot was mapped last. Highlighting is tracked per item and summarised in the
 * tri-state AllHighlighted, while IsReversed and OnChangeHighlight publish ColorPlotLegendChanged
 * through the event aggregator. Window height or a user setting fixes _maxStepsDiscrete, the step
 * limit used when value-based legends are compressed, and SetMaxHeightFromWindow and
 * UpdateNumberOfEntries report whether that setting changed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel
{
    public class LegendVerifyModelViewModel : Observable
    {
        /// <summary>
        /// Each table is a separate instance reused across calls, so its mapper contents and
        /// reversal belong to one plot case; every helper clears ColorMapper before refilling it.
        /// All tables use the step-through red-to-green style except those for steel type, geometry
        /// side and the three result columns.
        /// </summary>
        private readonly ColorTable _continuityColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _watertightColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _positionCodeColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _bendingEffectivenessColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _shearEffectivenessColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _panelNameColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _materialColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _lockColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _plateNameColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _thicknessColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _steelTypeColorTable =
            new ColorTable(ColorTableStyle.StartRedAndHighValuesGreenStepHigh);

        /// <summary>
        /// Reversal is turned off here, so CanReverse reports false for geometry-side plots however
        /// many entries they have.
        /// </summary>
        private readonly ColorTable _geometrySideColorTable =
            new ColorTable(ColorTableStyle.StartRedAndHighValuesGreenStepHigh)
            {
                CanReverse = false
            };

        private readonly ColorTable _combinedColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _profileColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _webAngleColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _endConnectionsColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _shearConnectionsColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _psmWebAngleColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _stiffenerConnectionColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _spacingOfLongitudinalStiffenersColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _spanOrSpacingColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _endFixityColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _constructionTypeColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _weldTgapColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _weldLengthEndConnectionsColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        private readonly ColorTable _weldLengthShearConnectionsColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreenStepThrough);

        /// <summary>
        /// The three result-column tables are chosen by ElementColorCase rather than by
        /// VerificationColorCase.
        /// </summary>
        private readonly ColorTable _resultsColumnYesNoColorTable =
            new ColorTable(ColorTableStyle.YesNo);

        private readonly ColorTable _resultsColumnColorTable =
            new ColorTable(ColorTableStyle.StartRedEndGreen);

        private readonly ColorTable _resultsColumnRootNoRootColorTable =
            new ColorTable(ColorTableStyle.RootNoRoot);

        /// <summary>
        /// Stays null until the first mapped case, which makes MapColour fall back to gray and
        /// CanReverse false.
        /// </summary>
        private ColorTable _actualColorTable;
        /// <summary>
        /// Height of one legend row in pixels, used to turn the window height into a number of
        /// rows.
        /// </summary>
        private const int LegendItemHeight = 20;
        /// <summary>
        /// Step limit handed to LegendHelper.CompressUsedValues; both places that set it keep it at
        /// 5 or more.
        /// </summary>
        private int _maxStepsDiscrete = 5;

        public ObservableCollection<LegendListItem> LegendList { get; private set; } =
            new ObservableCollection<LegendListItem>();

        /// <summary>
        /// Rows the legend needs besides its entries: one more when highlighting is possible.
        /// </summary>
        private int LegendAdditionalRows => !CanHighLight ? 3 : 4;

        private int _userdefinedMaxSteps;

        /// <summary>
        /// Values below 5 mean the step count follows the window height; setting such a value
        /// leaves _maxStepsDiscrete unchanged until SetMaxHeightFromWindow recomputes it. Example:
        /// setting 8 makes the limit 8, and setting 3 afterwards keeps 8 until the next height
        /// update.
        /// </summary>
        public int UserdefinedMaxSteps
        {
            get => _userdefinedMaxSteps;
            set
            {
                if (_userdefinedMaxSteps == value)
                    return;
                _userdefinedMaxSteps = value;
                RaisePropertyChanged(nameof(UserdefinedMaxSteps));
                // if not more user defined steps compute from height
                if (_userdefinedMaxSteps >= 5)
                    _maxStepsDiscrete = _userdefinedMaxSteps;
            }
        }

        public bool ScaleByWindowSize => UserdefinedMaxSteps < 5;

        private bool _canHighLight = true;

        /// <summary>
        /// MaxHeightScrolling depends on this flag through LegendAdditionalRows, which is why both
        /// notifications are raised.
        /// </summary>
        public bool CanHighLight
        {
            get => _canHighLight;
            set
            {
                if (_canHighLight == value)
                    return;
                _canHighLight = value;
                RaisePropertyChanged(nameof(CanHighLight));
                RaisePropertyChanged(nameof(MaxHeightScrolling));
            }
        }

        private bool? _allHighlighted;

        /// <summary>
        /// Tri-state summary over the items: true when every item is highlighted, false when none
        /// is or when the list is empty, null when mixed.
        /// </summary>
        public bool? AllHighlighted
        {
            get
            {
                // For a non-empty list the flags can only be equal when both are false. Example:
                // items highlighted, not highlighted gives all = false and allOff = false, hence
                // null.
                if (LegendList.Count > 0)
                {
                    var all = true;
                    var allOff = true;

                    foreach (var item in LegendList)
                    {
                        if (item.IsHighlighted)
                            allOff = false;
                        else
                            all = false;
                    }

                    _allHighlighted = all == allOff ? null : all;
                }
                else
                    _allHighlighted = false;

                return _allHighlighted;
            }
            // The setter toggles and does not copy the incoming value: from null or false every
            // item is highlighted, from true every item is cleared. It compares against the value
            // cached by the last get, and each item change raises AllHighlighted again through
            // OnLegendListItemChanged.
            set
            {
                if (value == _allHighlighted)
                    return;

                var enableHighlight = _allHighlighted == null || !(bool)_allHighlighted;
                RaisePropertyChanged(nameof(AllHighlighted));
                foreach (var item in LegendList)
                    item.IsHighlighted = enableHighlight;
            }
        }

        private bool _isReversed;

        /// <summary>
        /// Changing the value reverses the active table's colors and snapshots the current
        /// highlight flags so RestoreHighlighting can reapply them later. Listeners receive the new
        /// direction through ColorPlotLegendChanged.
        /// </summary>
        public bool IsReversed
        {
            get => _isReversed;

            set
            {
                if (value == _isReversed)
                    return;

                _isReversed = value;

                RaisePropertyChanged(nameof(IsReversed));

                _actualColorTable?.Reverse(_isReversed);
                RestoreHighlighting(false);

                ServiceContainer.Current.Resolve<IEventAggregator>()
                    .Publish(new ColorPlotLegendChanged(_isReversed));
            }
        }

        /// <summary>
        /// Only when steps follow the window and there is no highlight row does the full height
        /// apply; otherwise room for the extra rows plus one is subtracted. Example: height 400
        /// with highlighting gives 400 - 5 * 20 = 300, and without it while user steps are 5 or
        /// more gives 400 - 4 * 20 = 320.
        /// </summary>
        public int MaxHeightScrolling
        {
            get
            {
                return ScaleByWindowSize && !CanHighLight ?
                    _windowHeight : _windowHeight - (LegendAdditionalRows + 1) * LegendItemHeight;
            }
        }

        private int _windowHeight;

        /// <summary>
        /// Highlight flags saved by position in LegendList; null when there is nothing to restore.
        /// </summary>
        private List<bool> _restoreHighlighting;

        /// <summary>
        /// With restore false the current flags are saved by index. With restore true only saved
        /// true flags are reapplied, turning those items on again while leaving the others as they
        /// are. The snapshot is then dropped, so it can be restored once. Entries are matched to
        /// LegendList purely by position.
        /// </summary>
        public void RestoreHighlighting(bool restore = true)
        {
            if (restore)
            {
                if (_restoreHighlighting == null)
                    return;
                for (var i = 0; i < _restoreHighlighting.Count; i++)
                {
                    if (_restoreHighlighting[i])
                        LegendList[i].IsHighlighted = _restoreHighlighting[i];
                }

                _restoreHighlighting = null;
            }
            else
            {
                _restoreHighlighting = new List<bool>();
                foreach (var item in LegendList)
                {
                    _restoreHighlighting.Add(item.IsHighlighted);
                }
            }
        }

        /// <summary>
        /// Reversal needs at least two entries and a table that allows it.
        /// </summary>
        public bool CanReverse => LegendList.Count >= 2 && (_actualColorTable?.CanReverse ?? false);

        /// <summary>
        /// Verification case of the last mapped plot; it picks the table when the element case is
        /// GlobalData.
        /// </summary>
        private VerificationColorCase VerificationColorCase { get; set; }

        private ColorPlotDataChanged _lastColorPlot;

        /// <summary>
        /// Rebuilds the legend for the given plot. When it differs from the last plot by !=,
        /// reversal and any highlight snapshot are reset, and the previously active table is
        /// returned to normal order before a new one is chosen. The field is written directly
        /// instead of through IsReversed, so no event is published and no snapshot is taken. The
        /// same plot keeps its reversal.
        /// </summary>
        public void UpdateColorMapping(ColorPlotDataChanged colorPlot)
        {
            if (_lastColorPlot != colorPlot)
            {
                _isReversed = false;
                _restoreHighlighting = null;
                _actualColorTable?.Reverse(false);
            }
            _lastColorPlot = colorPlot;

            VerificationColorCase = colorPlot.VerificationColorCase;
            // Starts from an empty list with highlighting allowed; the helpers and the checks
            // below may switch it off again.
            LegendList.Clear();
            CanHighLight = true;

            // Result-column cases come first and are decided by ElementColorCase; the Yes/No and
            // Root/No-root variants always end without highlighting, whatever the helper set.
            if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumn)
            {
                _actualColorTable = _resultsColumnColorTable;
                CreateLegendEntriesResultsColumn(colorPlot, _resultsColumnColorTable);
            }
            else if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnYesNo)
            {
                _actualColorTable = _resultsColumnYesNoColorTable;
                CreateLegendEntriesResultsColumn(colorPlot, _resultsColumnYesNoColorTable);
                CanHighLight = false;
            }
            else if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnRootNoRoot)
            {
                _actualColorTable = _resultsColumnRootNoRootColorTable;
                CreateLegendEntriesResultsColumn(colorPlot, _resultsColumnRootNoRootColorTable);
                CanHighLight = false;
            }
            else if (colorPlot.ElementColorCase == ElementColorCase.GlobalData)
            {
                switch (VerificationColorCase)
                {
                    case VerificationColorCase.PositionCode:
                        _actualColorTable = _positionCodeColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _positionCodeColorTable);
                        break;
                    case VerificationColorCase.BendingMomentVerification:
                    case VerificationColorCase.BendingMomentVerification2:
                        _actualColorTable = _bendingEffectivenessColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _bendingEffectivenessColorTable);
                        break;
                    case VerificationColorCase.ShearVerification:
                    case VerificationColorCase.ShearVerification2:
                        _actualColorTable = _shearEffectivenessColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _shearEffectivenessColorTable);
                        break;
                    case VerificationColorCase.PanelName:
                        _actualColorTable = _panelNameColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _panelNameColorTable);
                        break;
                    case VerificationColorCase.GeometryPartType:
                    case VerificationColorCase.GeometryPartType2:
                        _actualColorTable = _watertightColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _watertightColorTable);
                        break;
                    case VerificationColorCase.Continuity:
                        _actualColorTable = _continuityColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _continuityColorTable);
                        break;
                    case VerificationColorCase.MaterialType:
                        _actualColorTable = _materialColorTable;
                        CreateLegendEntriesMaterial(colorPlot);
                        break;
                    case VerificationColorCase.Lock:
                        _actualColorTable = _lockColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _lockColorTable);
                        break;
                    case VerificationColorCase.PlateName:
                        _actualColorTable = _plateNameColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _plateNameColorTable);
                        break;
                    case VerificationColorCase.Thickness:
                        _actualColorTable = _thicknessColorTable;
                        CreateLegendEntriesValueInMillimeter(colorPlot, _thicknessColorTable);
                        break;
                    case VerificationColorCase.SteelType:
                        _actualColorTable = _steelTypeColorTable;
                        CreateLegendEntriesSteelType(colorPlot);
                        break;
                    case VerificationColorCase.GeometrySide:
                        _actualColorTable = _geometrySideColorTable;
                        CreateLegendEntriesGeometrySide(colorPlot);
                        break;
                    case VerificationColorCase.Profile:
                        _actualColorTable = _profileColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _profileColorTable);
                        break;
                    case VerificationColorCase.Combined:
                    case VerificationColorCase.CombinedCsis:
                        _actualColorTable = _combinedColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _combinedColorTable);
                        break;
                    case VerificationColorCase.WebAngle:
                        _actualColorTable = _webAngleColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _webAngleColorTable);
                        break;
                    case VerificationColorCase.EndConnections:
                        _actualColorTable = _endConnectionsColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _endConnectionsColorTable);
                        break;
                    case VerificationColorCase.ShearConnections:
                        _actualColorTable = _shearConnectionsColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _shearConnectionsColorTable);
                        break;
                    case VerificationColorCase.PSMWebAngle:
                        _actualColorTable = _psmWebAngleColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _psmWebAngleColorTable);
                        break;
                    case VerificationColorCase.StiffenerConnectionSameMaterial:
                    case VerificationColorCase.StiffenerConnectionDirectContinuity:
                    case VerificationColorCase.StiffenerConnectionDifferentMaterial:
                        _actualColorTable = _stiffenerConnectionColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _stiffenerConnectionColorTable);
                        break;
                    case VerificationColorCase.SpacingOfLongitudinalStiffeners:
                        _actualColorTable = _spacingOfLongitudinalStiffenersColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _spacingOfLongitudinalStiffenersColorTable);
                        break;
                    case VerificationColorCase.Span:
                    case VerificationColorCase.Span2:
                    case VerificationColorCase.Spacing:
                    case VerificationColorCase.Spacing2:
                        _actualColorTable = _spanOrSpacingColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _spanOrSpacingColorTable);
                        break;
                    case VerificationColorCase.EndFixity:
                        _actualColorTable = _endFixityColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _endFixityColorTable);
                        break;
                    case VerificationColorCase.ConstructionType:
                        _actualColorTable = _constructionTypeColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _constructionTypeColorTable);
                        break;
                    case VerificationColorCase.WeldTgap:
                        _actualColorTable = _weldTgapColorTable;
                        CreateLegendEntriesValueInMillimeter(colorPlot, _weldTgapColorTable);
                        break;
                    case VerificationColorCase.WeldLengthEndConnections:
                    case VerificationColorCase.WeldLengthEndConnections2:
                        _actualColorTable = _weldLengthEndConnectionsColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _weldLengthEndConnectionsColorTable);
                        break;
                    case VerificationColorCase.WeldLengthShearConnections:
                    case VerificationColorCase.WeldLengthShearConnections2:
                        _actualColorTable = _weldLengthShearConnectionsColorTable;
                        CreateLegendEntriesFromColorPlotDataChanged(colorPlot, _weldLengthShearConnectionsColorTable);
                        break;
                }
            }

            // With one entry or none there is nothing to pick out, so highlighting is switched
            // off.
            if (LegendList.Count <= 1)
                CanHighLight = false;
            // Any property change on a new item refreshes AllHighlighted.
            foreach (var item in LegendList)
                item.PropertyChanged += OnLegendListItemChanged;

            //Refresh properties
            RaisePropertyChanged(nameof(AllHighlighted));
            // Bindings reread these because the entry count, the table and the reversal may all
            // have changed.
            RaisePropertyChanged(nameof(CanReverse));
            RaisePropertyChanged(nameof(IsReversed));
        }

        /// <summary>
        /// Maps a plot value to a color with the active table, or gray when no table has been
        /// chosen yet.
        /// </summary>
        internal Color MapColour(double value)
        {
            return _actualColorTable?.MapColor(value) ?? Colors.Gray;
        }

        /// <summary>
        /// Index-based legend: entry i is registered as mapper value i, both as value and as used
        /// value, and coloured by that index. Example: entries A, B, C register 0, 1 and 2; with
        /// backwards set the list shows C, B, A, each keeping the color of its own index.
        /// </summary>
        private void CreateLegendEntriesFromColorPlotDataChanged(ColorPlotDataChanged colorPlot,
            ColorTable colorTable, bool backwards = false)
        {
            colorTable.ColorMapper.Clear();
            for (var i = 0; i < colorPlot.LegendEntries.Count; i++)
            {
                colorTable.ColorMapper.AddValue(i);
                colorTable.ColorMapper.AddUsedValue(i);
            }

            if (backwards)
            {
                for (var i = colorPlot.LegendEntries.Count - 1; i >= 0; i--)
                {
                    LegendList.Add(new LegendListItem()
                    {
                        Color = colorTable.MapColor(i),
                        Text = colorPlot.LegendEntries[i]
                    });
                }
            }
            else
            {
                for (var i = 0; i < colorPlot.LegendEntries.Count; i++)
                {
                    LegendList.Add(new LegendListItem()
                    {
                        Color = colorTable.MapColor(i),
                        Text = colorPlot.LegendEntries[i]
                    });
                }
            }
        }

        /// <summary>
        /// Every material in the selection list is registered, so a material's color does not
        /// depend on which materials occur in this plot. The legend lists only materials whose key
        /// occurs among the plot's data values, in selection-list order.
        /// </summary>
        private void CreateLegendEntriesMaterial(ColorPlotDataChanged colorPlot)
        {
            _materialColorTable.ColorMapper.Clear();
            foreach (var material in Materials.MaterialSelectionList)
            {
                _materialColorTable.ColorMapper.AddValue(material.Key);
                _materialColorTable.ColorMapper.AddUsedValue(material.Key);
            }

            // The sorted set removes duplicate values and gives a quick Contains check.
            var materialsFromColorPlot = new SortedSet<double>();
            foreach (var pair in colorPlot.Data)
            {
                materialsFromColorPlot.Add(pair.Value);
            }

            foreach (var material in Materials.MaterialSelectionList)
            {
                if (materialsFromColorPlot.Contains(material.Key))
                {
                    LegendList.Add(new LegendListItem()
                    {
                        Color = _materialColorTable.MapColor(material.Key),
                        Text = material.Value
                    });
                }
            }
        }

        /// <summary>
        /// Value-based legend: every data value is registered. CompressUsedValues gets UsedValues
        /// by ref, so it may replace them within _maxStepsDiscrete steps at the mapper's accuracy.
        /// A true result turns highlighting off for the whole legend and for each item.
        /// </summary>
        private void CreateLegendEntriesValueInMillimeter(ColorPlotDataChanged colorPlot,
            ColorTable colorTable)
        {
            colorTable.ColorMapper.Clear();
            foreach (var element in colorPlot.Data)
            {
                colorTable.ColorMapper.AddValue(element.Value);
                colorTable.ColorMapper.AddUsedValue(element.Value);
            }
            var useEntries = LegendHelper.CompressUsedValues(ref colorTable.ColorMapper.UsedValues,
                _maxStepsDiscrete, colorTable.ColorMapper.Accuracy);
            CanHighLight = !useEntries;
            // Text uses the case's display format at the plot's number of decimals.
            var format = colorPlot.VerificationColorCase.DisplayFormat(colorPlot.LegendNumberOfDecimals);
            foreach (var value in colorTable.ColorMapper.UsedValues)
            {
                LegendList.Add(new LegendListItem()
                {
                    Color = colorTable.MapColor(value),
                    Text = LegendHelper.DisplayString(format, value),
                    CanHighLight = CanHighLight
                });
            }
        }

        /// <summary>
        /// Works like the material legend, but steel types are only added as mapper values and
        /// never as used values.
        /// </summary>
        private void CreateLegendEntriesSteelType(ColorPlotDataChanged colorPlot)
        {
            _steelTypeColorTable.ColorMapper.Clear();
            foreach (var steelType in Materials.SteelTypeSelectionList)
            {
                _steelTypeColorTable.ColorMapper.AddValue(steelType.Key);
            }

            var steelTypeFromColorPlot = new SortedSet<double>();
            foreach (var pair in colorPlot.Data)
            {
                steelTypeFromColorPlot.Add(pair.Value);
            }

            foreach (var steelType in Materials.SteelTypeSelectionList)
            {
                if (steelTypeFromColorPlot.Contains(steelType.Key))
                {
                    LegendList.Add(new LegendListItem()
                    {
                        Color = _steelTypeColorTable.MapColor(steelType.Key),
                        Text = steelType.Value
                    });
                }
            }
        }

        /// <summary>
        /// Side labels for plots that are not global models, keyed 0 to 2.
        /// </summary>
        public static readonly Dictionary<int, string> GeometrySideSelection2D = new Dictionary<int, string>
        {
            {0, "Centre"},
            {1, "Right"},
            {2, "Left"}
        };

        /// <summary>
        /// Side labels for global models, keyed by the integer value of each enum member and named
        /// by ToName.
        /// </summary>
        public static readonly Dictionary<int, string> GeometrySideSelection3D = new Dictionary<int, string>
        {
            {(int)EnumMaterialSides.Starboard, EnumMaterialSides.Starboard.ToName()},
            {(int)EnumMaterialSides.Side, EnumMaterialSides.Side.ToName()},
            {(int)EnumMaterialSides.Ports, EnumMaterialSides.Ports.ToName()},
            {(int)EnumMaterialSides.TankSide, EnumMaterialSides.TankSide.ToName()},
            {(int)EnumMaterialSides.Center, EnumMaterialSides.Center.ToName()},
            {(int)EnumMaterialSides.TankCenter, EnumMaterialSides.TankCenter.ToName()},
            {(int)EnumMaterialSides.Curved, EnumMaterialSides.Curved.ToName()},
            {(int)EnumMaterialSides.Hopper, EnumMaterialSides.Hopper.ToName()},
            {(int)EnumMaterialSides.Topside, EnumMaterialSides.Topside.ToName()}
        };

        /// <summary>
        /// The 3D list is used when IsGlobalModel accepts the plot's structural part mode,
        /// otherwise the 2D list. All sides are registered for coloring, but only those present in
        /// the data appear in the legend, in dictionary order.
        /// </summary>
        private void CreateLegendEntriesGeometrySide(ColorPlotDataChanged colorPlot)
        {
            _geometrySideColorTable.ColorMapper.Clear();

            var intSelection = ColorPlotDataChanged.IsGlobalModel(colorPlot.StructuralPartMode)
                ? GeometrySideSelection3D
                : GeometrySideSelection2D;

            foreach (var geometrySide in intSelection)
            {
                _geometrySideColorTable.ColorMapper.AddValue(geometrySide.Key);
            }

            var geometrySideFromColorPlot = new SortedSet<double>();
            foreach (var pair in colorPlot.Data)
            {
                geometrySideFromColorPlot.Add(pair.Value);
            }

            foreach (var geometrySide in intSelection)
            {
                if (geometrySideFromColorPlot.Contains(geometrySide.Key))
                {
                    LegendList.Add(new LegendListItem()
                    {
                        Color = _geometrySideColorTable.MapColor(geometrySide.Key),
                        Text = geometrySide.Value
                    });
                }
            }
        }

        /// <summary>
        /// The mapper's accuracy is set from the plot's decimals first. When legend texts exist,
        /// the index-based path is used instead, listed backwards for the Yes/No and Root/No-root
        /// cases. Otherwise the data values are registered and compressed like the millimetre
        /// legend.
        /// </summary>
        private void CreateLegendEntriesResultsColumn(ColorPlotDataChanged colorPlot, ColorTable colorTable)
        {
            colorTable.ColorMapper.Clear();
            colorTable.ColorMapper.Accuracy = colorPlot.LegendNumberOfDecimals;

            if (colorPlot.LegendEntries != null && colorPlot.LegendEntries.Count > 0)
            {
                CreateLegendEntriesFromColorPlotDataChanged(colorPlot, colorTable,
                    colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnYesNo
                    || colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnRootNoRoot);
                return;
            }
            foreach (var element in colorPlot.Data)
            {
                colorTable.ColorMapper.AddValue(element.Value);
                colorTable.ColorMapper.AddUsedValue(element.Value);
            }
            var format = colorPlot.VerificationColorCase.DisplayFormat(colorPlot.LegendNumberOfDecimals);
            var useEntries = LegendHelper.CompressUsedValues(ref colorTable.ColorMapper.UsedValues,
                _maxStepsDiscrete, colorTable.ColorMapper.Accuracy);
            // A true result from compression switches highlighting off, and the line after this
            // value is read into each item.
            CanHighLight = !useEntries;
            foreach (var value in colorTable.ColorMapper.UsedValues)
            {
                LegendList.Add(new LegendListItem()
                {
                    Color = colorTable.MapColor(value),
                    Text = LegendHelper.DisplayString(format, value),
                    CanHighLight = CanHighLight
                });
            }
        }

        /// <summary>
        /// Static so a legend item can call it without this instance; it publishes the item's color
        /// and the on/off flag through the event aggregator.
        /// </summary>
        public static void OnChangeHighlight(Color highlightColor, bool enable)
        {
            ServiceContainer.Current.Resolve<IEventAggregator>()
                .Publish(new ColorPlotLegendChanged(highlightColor, enable));
        }

        /// <summary>
        /// Wired to every legend item in UpdateColorMapping; any item property change makes
        /// bindings reread the tri-state summary.
        /// </summary>
        public void OnLegendListItemChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged(nameof(AllHighlighted));
        }

        /// <summary>
        /// Stores the height truncated to an integer and, when steps follow the window, sets the
        /// step limit to rows that fit minus the extra rows, never below 5. Example: 300 px with
        /// highlighting gives 15 - 4 = 11; 100 px gives 5 - 4 = 1, raised to 5.
        /// </summary>
        public bool SetMaxHeightFromWindow(double height)
        {
            _windowHeight = (int)height;
            RaisePropertyChanged(nameof(MaxHeightScrolling));

            if (ScaleByWindowSize)
            {
                var maxSteps = System.Math.Max(5, (int)height / LegendItemHeight - LegendAdditionalRows);
                if (maxSteps != _maxStepsDiscrete)
                {
                    _maxStepsDiscrete = maxSteps;
                    // Reports true only when the limit changed and a legend already exists, since
                    // existing entries were compressed with the old limit.
                    return LegendList.Count > 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever the user value changes, even a change below 5 that leaves the step
        /// limit as it is.
        /// </summary>
        public bool UpdateNumberOfEntries(int numberOFEntries)
        {
            if (UserdefinedMaxSteps != numberOFEntries)
            {
                UserdefinedMaxSteps = numberOFEntries;
                return true;
            }
            return false;
        }
    }
}
