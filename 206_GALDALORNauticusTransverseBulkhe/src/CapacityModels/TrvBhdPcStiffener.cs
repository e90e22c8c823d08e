/*
 * Wraps a hull-model stiffener as the panel-calculation stiffener used by the transverse bulkhead
 * checks. Assigning Stiffener pushes its profile dimensions into a section-properties object, and
 * that object's profile later supplies the cross-section area used by Weight. Geometry and
 * material values are read from the stiffener on demand; coordinates are scaled by 1000 and
 * cached. Boundary flags come from a majority vote over StiffenerSpans and are cached too. Check
 * results are gathered in per-category lists, which ClearResults empties in place together with
 * the results of the spans and connections.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CommonModels;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

using OBBEBEX.ShipRules.PanelCalcComponent;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Materials = GALDALOR.Nauticus.ShipData.Plugin.Model.Materials;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels {
    public class TrvBhdPcStiffener : TrvBhdLocalScantling, IPcStiffener {
        /// <summary>
        /// Backing field for Stiffener. The setter does more than store it, and the cached values
        /// below are built from whatever stiffener is set when they are first read.
        /// </summary>
        private Stiffener _stiffener;

        /// <summary>
        /// Each result list is created once in the constructor and only ever cleared in place, so a
        /// list reference obtained from its getter stays valid across ClearResults calls.
        /// </summary>
        private readonly List<object> _corrosionAdditionResults;
        private readonly List<object> _slendernessResults;
        private readonly List<object> _bucklingResults;
        private readonly List<object> _bucklingIntermediateResults;
        private readonly List<object> _yieldingResults;
        private readonly List<object> _minThicknessResults;
        private readonly List<object> _mainFrameYieldingResults;
        private readonly List<object> _mainFrameBracketYieldingResults;
        private readonly List<object> _mainFrameBucklingResults;
        private readonly List<object> _mainFrameBucklingIntermediateResults;
        private readonly List<object> _connectionStrengthResults;
        private readonly List<object> _weldingResults;
        private readonly List<object> _bowImpactResults;

        /// <summary>
        /// Null means not computed yet. Each flag is filled on first read from StiffenerSpans and
        /// is not reset by anything in this class, so spans added later do not change it.
        /// </summary>
        private bool? _isIndependentTankBulkhead;
        private bool? _isOnTankBoundary;
        private bool? _isOnDryBulkCargoHoldBoundary;

        /// <summary>
        /// Lazily cached stiffener coordinates, scaled by 1000. The Stiffener setter does not reset
        /// them, so the stiffener should be assigned before any of them is read.
        /// </summary>
        private double? _startY;
        private double? _endY;
        private double? _startZ;
        private double? _endZ;
        private double? _minY;
        private double? _minZ;
        private double? _maxY;
        private double? _maxZ;
        public Stiffener Stiffener {
            get {
                return _stiffener;
            }

            // The value is dereferenced at once, so null cannot be assigned. A stiffener with no
            // profile entries gets an empty StiffenerProfile, leaving Weight with whatever area
            // that empty profile reports.
            set {
                _stiffener = value;

                if (_stiffener.ProfilePropertyEntries.Count >= 1) {
                    // Slot 0 receives the stiffener's code, type and dimensions. The web angle
                    // defaults to 90 when there is no web angle plate, the same rule
                    // AngleBetweenWebAndPlate follows.
                    PcGeneralStiffenerSectionProperties.SetMStiffenerProperties(0, _stiffener.RusCode(),
                        _stiffener.StiffenerType(), _stiffener.Height(), _stiffener.FlangeBreadth(),
                        _stiffener.WebThickness(), _stiffener.FlangeThickness(),
                        _stiffener.HasWebAnglePlate ? _stiffener.WebAnglePlateInDegrees : 90);

                    // Prof is rebuilt after the dimensions are set, because CrossSectionArea, and
                    // through it Weight, reads its results.
                    PcGeneralStiffenerSectionProperties.Prof = PcGeneralStiffenerSectionProperties.GetStiffenerProfile(false);
                } else {
                    PcGeneralStiffenerSectionProperties.Prof = new StiffenerProfile();
                }
            }
        }

        /// <summary>
        /// The panel is reached through the stiffener's parent group, so Stiffener must be set
        /// first.
        /// </summary>
        public override Panel Panel {
            get {
                return Stiffener.ParentGroup.ParentPanel;
            }
        }

        /// <summary>
        /// Raw integer type code of the stiffener, compared against fixed codes in
        /// SymmetricalFlange.
        /// </summary>
        public int StType {
            get {
                return Stiffener.StiffenerType();
            }
        }

        /// <summary>
        /// Maps the first profile entry's type. It falls back to the enum's default when the
        /// stiffener has no entries, whereas the profile name, category and dimension properties
        /// below index entry 0 directly and need at least one entry.
        /// </summary>
        public StiffenerTypeEnum StiffenerType {
            get {
                return Stiffener.ProfilePropertyEntries.Count >= 1
                    ? PcUtils.GetStiffenerType(Stiffener.ProfilePropertyEntries[0].Properties.ProfileType)
                    : default;
            }
        }

        /// <summary>
        /// Must be set before the boundary flags, IsCompartmentBoundary or ClearResults are used,
        /// since all of them iterate it.
        /// </summary>
        public List<IPcStiffenerSpan> StiffenerSpans { get; set; }

        /// <summary>
        /// Defaults to true and is read only by ClearResults, and only while the structure part is
        /// iterating.
        /// </summary>
        public bool CalculateThisStiffener { get; set; } = true;

        public List<IPcStiffenerConnection> PcStiffenerConnections { get; set; }

        /// <summary>
        /// Holds the section dimensions pushed in by the Stiffener setter; it is created once in
        /// the constructor.
        /// </summary>
        private PcGeneralStiffenerSectionProperties PcGeneralStiffenerSectionProperties { get; set; }


        /// <summary>
        /// Stiffener is not set here, so members that dereference it throw until it is assigned;
        /// IdNo, SymmetricalFlange and Density are the exceptions.
        /// </summary>
        public TrvBhdPcStiffener() {
            _corrosionAdditionResults = new List<object>();
            _slendernessResults = new List<object>();
            _bucklingResults = new List<object>();
            _bucklingIntermediateResults = new List<object>();
            _yieldingResults = new List<object>();
            _minThicknessResults = new List<object>();
            _mainFrameYieldingResults = new List<object>();
            _mainFrameBracketYieldingResults = new List<object>();
            _mainFrameBucklingResults = new List<object>();
            _mainFrameBucklingIntermediateResults = new List<object>();
            _connectionStrengthResults = new List<object>();
            _weldingResults = new List<object>();
            _bowImpactResults = new List<object>();
            PcGeneralStiffenerSectionProperties = new PcGeneralStiffenerSectionProperties();
        }


        [ExcludeFromCodeCoverage]
        public string ProfileTypeName {
            get {
                return Enum.GetName(typeof(ProfileType), ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(Stiffener.ProfilePropertyEntries[0].Properties.ProfileType, ProfileType.AllProfiles));
            }
        }

        public ProfileCategory ProfileCategory {
            get {
                return ProfileTypeEnums.GetCategoryFromType(ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(Stiffener.ProfilePropertyEntries[0].Properties.ProfileType, ProfileType.AllProfiles));
            }
        }

        [ExcludeFromCodeCoverage]
        public string ProfileDimensionString {
            get {
                ProfileCategory profileCategory = ProfileTypeEnums.GetCategoryFromType(ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(Stiffener.ProfilePropertyEntries[0].Properties.ProfileType, ProfileType.AllProfiles));
                // Flat bars and bulb flats have no flange, so they print as height x web
                // thickness; every other category prints height x flange breadth x web thickness x
                // flange thickness.
                if ((profileCategory == ProfileCategory.FlatBarsCategory) || (profileCategory == ProfileCategory.BulbFlat)) {

                    StringBuilder sb = new StringBuilder();
                    // "0.###" keeps at most three decimals and drops trailing zeros, and the
                    // invariant culture fixes '.' as the separator. For example, a 300 mm height
                    // and a 12.50 mm thickness give "300 x 12.5".
                    sb.Append(Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter.ToString("0.###", CultureInfo.InvariantCulture));
                    sb.Append(" x ");
                    sb.Append(Stiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter.ToString("0.###", CultureInfo.InvariantCulture));

                    return sb.ToString();
                } else {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter.ToString("0.###", CultureInfo.InvariantCulture));
                    sb.Append(" x ");
                    sb.Append(Stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.ValueInMillimeter.ToString("0.###", CultureInfo.InvariantCulture));
                    sb.Append(" x ");
                    sb.Append(Stiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter.ToString("0.###", CultureInfo.InvariantCulture));
                    sb.Append(" x ");
                    sb.Append(Stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter.ToString("0.###", CultureInfo.InvariantCulture));

                    return sb.ToString();
                }
            }
        }

        public int IdNo {
            get {
                // Returns 0 when no stiffener is set, unlike Name, which dereferences Stiffener
                // directly.
                return Stiffener != null ? Stiffener.IdNo : 0;
            }
        }

        public override CCompartment GetCurrentCsisCompartment() {
            // Callers get null here. IsIndependentTankBulkhead asks each span for its compartments
            // instead.
            LogService.ErrorMessage("Don't use this!! -> work on RectPanel", "TrvBhdPcStiffener.GetCurrentCsisCompartment", false);
            return null;
        }

        public override CCompartment GetAdjacentCsisCompartment() {
            LogService.ErrorMessage("Don't use this!! -> work on RectPanel", "TrvBhdPcStiffener.GetAdjacentCsisCompartment", false);
            return null;
        }

        public string Name {
            get {
                return Stiffener.IdNo.ToString();
            }
        }

        /// <summary>
        /// Defaults to 0, so WebThicknessNet equals the gross thickness until this is set. For
        /// example, 12 gross minus 1.5 gives 10.5 net.
        /// </summary>
        public double CorrosionAdditionWeb { get; set; }

        public double CorrosionAdditionFlange { get; set; }

        public IPcPlate AttachedPcPlating {
            get {
                // Logs an error and returns null on every read.
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcStiffener.AttachedPlating", false);
                return null;
            }
        }
        public double WebThicknessNet {
            get {
                return WebThickness - CorrosionAdditionWeb;
            }
        }

        public double WebThickness {
            get {
                return Stiffener.WebThickness();
            }
        }

        public double WebHeight {
            get {
                return Stiffener.WebHeight();
            }
        }

        public double Height {
            get {
                return Stiffener.Height();
            }
        }

        /// <summary>
        /// Gross flange thickness minus CorrosionAdditionFlange, which also starts at 0.
        /// </summary>
        public double FlangeThicknessNet {
            get {
                return FlangeThickness - CorrosionAdditionFlange;
            }
        }

        public double FlangeThickness {
            get {
                return Stiffener.FlangeThickness();
            }
        }

        public double FlangeBreadth {
            get {
                return Stiffener.FlangeBreadth();
            }
        }

        public double AngleBetweenWebAndPlate {
            get {
                return !Stiffener.HasWebAnglePlate ? 90 : Stiffener.WebAnglePlateInDegrees;
            }
        }

        public bool SymmetricalFlange {
            get {
                if (_stiffener == null) {
                    return true;
                }
                var isSymmetrical = true;
                // Bulb, L and Z profiles count as unsymmetrical. A flat bar counts as symmetrical
                // only for StType 21 or 28. Every other type, and a missing stiffener, counts as
                // symmetrical.
                if (StiffenerType == StiffenerTypeEnum.Bulb || StiffenerType == StiffenerTypeEnum.L || StiffenerType == StiffenerTypeEnum.Z) {
                    isSymmetrical = false;
                } else if (StiffenerType == StiffenerTypeEnum.FlatBar) {
                    isSymmetrical = StType == 21 || StType == 28;
                }

                return isSymmetrical;
            }
        }

        public bool IsSymmetrical {
            get {
                return SymmetricalFlange || StiffenerType == StiffenerTypeEnum.S;
            }
        }

        public override bool IsIndependentTankBulkhead {
            get {
                // Majority vote over the spans, cached after the first read. With three spans, two
                // independent and one not, the result is true; a 2–2 tie or an empty span list
                // gives false.
                if (!_isIndependentTankBulkhead.HasValue) {
                    int independentTankBulkheadPanelsCount = 0;
                    int notIndependentTankBulkheadPanelsCount = 0;
                    foreach (IPcStiffenerSpan pcStiffenerSpan in StiffenerSpans) {
                        if (PcCompartmentHelper.IsIndependentTankScantling(pcStiffenerSpan.GetCurrentCsisCompartment(), pcStiffenerSpan.GetAdjacentCsisCompartment())) {
                            independentTankBulkheadPanelsCount++;
                        } else {
                            notIndependentTankBulkheadPanelsCount++;
                        }
                    }

                    _isIndependentTankBulkhead = independentTankBulkheadPanelsCount > notIndependentTankBulkheadPanelsCount;
                }

                return _isIndependentTankBulkhead.Value;
            }
        }

        public bool IsOnTankBoundary {
            get {
                // Same majority vote as IsIndependentTankBulkhead, using each span's
                // IsOnTankBoundary. Ties and no spans give false.
                if (!_isOnTankBoundary.HasValue) {
                    int onTankBoundaryPanelsCount = 0;
                    int notOnTankBoundaryPanelsCount = 0;
                    foreach (IPcStiffenerSpan pcStiffenerSpan in StiffenerSpans) {
                        if (pcStiffenerSpan.IsOnTankBoundary) {
                            onTankBoundaryPanelsCount++;
                        } else {
                            notOnTankBoundaryPanelsCount++;
                        }
                    }

                    _isOnTankBoundary = onTankBoundaryPanelsCount > notOnTankBoundaryPanelsCount;
                }

                return _isOnTankBoundary.Value;
            }
        }

        /// <summary>A stiffener bounds a compartment where any of its spans does.</summary>
        public override bool IsCompartmentBoundary => StiffenerSpans.OfType<TrvBhdLocalScantling>().Any(span => span.IsCompartmentBoundary);

        public bool IsMainFrame {
            get {
                return Stiffener.IsMainFrameStiffener;
            }
        }

        public bool IsInForemostHold {
            get {
                return Stiffener.InForemostCargoHold;
            }
        }

        public bool IsOnDryBulkCargoHoldBoundary {
            get {
                // Same majority vote, using each span's dry bulk cargo hold flag. Ties and no
                // spans give false.
                if (!_isOnDryBulkCargoHoldBoundary.HasValue) {
                    int onDryBulkCargoHoldBoundaryPanelsCount = 0;
                    int notOnDryBulkCargoHoldBoundaryPanelsCount = 0;
                    foreach (IPcStiffenerSpan pcStiffenerSpan in StiffenerSpans) {
                        if (pcStiffenerSpan.IsOnDryBulkCargoHoldBoundary) {
                            onDryBulkCargoHoldBoundaryPanelsCount++;
                        } else {
                            notOnDryBulkCargoHoldBoundaryPanelsCount++;
                        }
                    }
                    _isOnDryBulkCargoHoldBoundary = onDryBulkCargoHoldBoundaryPanelsCount > notOnDryBulkCargoHoldBoundaryPanelsCount;
                }

                return _isOnDryBulkCargoHoldBoundary.Value;
            }
        }

        public double StartY {
            get
            {
                if (!_startY.HasValue) {
                    // Multiplied by 1000 once and cached, so a start point Y of 2.5 is returned as
                    // 2500 on every later read. The other coordinate properties below follow the
                    // same pattern.
                    _startY = Stiffener.StartPointY * 1000;
                }

                return _startY.Value;
            }
        }

        public double EndY {
            get
            {
                if (!_endY.HasValue) {
                    _endY = Stiffener.EndPointY * 1000;
                }

                return _endY.Value;
            }
        }

        public double StartZ {
            get
            {
                if (!_startZ.HasValue) {
                    _startZ = Stiffener.StartPointZ * 1000;
                }

                return _startZ.Value;
            }
        }

        public double EndZ {
            get
            {
                if (!_endZ.HasValue) {
                    _endZ = Stiffener.EndPointZ * 1000;
                }

                return _endZ.Value;
            }
        }

        public double MinY {
            get
            {
                if (!_minY.HasValue) {
                    // Uses the stiffener's own minimum Y rather than StartY or EndY, so it holds
                    // whichever end is lower.
                    _minY = Stiffener.MinYValue() * 1000;
                }

                return _minY.Value;
            }
        }

        public double MinZ {
            get
            {
                if (!_minZ.HasValue) {
                    _minZ = Stiffener.MinZValue() * 1000;
                }

                return _minZ.Value;
            }
        }

        public double MaxY {
            get
            {
                if (!_maxY.HasValue) {
                    _maxY = Stiffener.MaxYValue() * 1000;
                }

                return _maxY.Value;
            }
        }

        public double MaxZ {
            get
            {
                if (!_maxZ.HasValue) {
                    _maxZ = Stiffener.MaxZValue() * 1000;
                }

                return _maxZ.Value;
            }
        }

        public string MaterialName {
            get {
                return Materials.GetNameFromId(Stiffener.MaterialId);
            }
        }

        public int MaterialId {
            get {
                return Stiffener.MaterialId;
            }
        }

        public double TensileStrength {
            get {
                return Materials.GetTensileStrengthFromId(Stiffener.MaterialId);
            }
        }

        private double CrossSectionArea {
            get {
                // Square metres, read from the profile that the Stiffener setter rebuilt.
                return PcGeneralStiffenerSectionProperties.Prof.ResultsFromCalculation.CrossSectionAreaInSquareMeter;
            }
        }

        private double Length {
            get {
                // The arc length of the stiffener's path curve, so a curved stiffener counts its
                // full curved length.
                return Stiffener.Path.GetCurve().GetArcLength();
            }
        }

        private double Density {
            get {
                // Returns 0 when no stiffener is set.
                return Stiffener != null ? Materials.GetMaterialDensityFromId(Stiffener.MaterialId) : 0;
            }
        }

        public double Weight {
            get {
                // Area times length times density, divided by 1000. For example, 0.005 m² × 4 ×
                // 7850 = 157, which gives 0.157.
                return (this.CrossSectionArea * this.Length * this.Density) / 1000.0;
            }
        }

        public override bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength {
            get {
                // The && short-circuits, so AttachedPcPlating is read only when the structure is
                // above the freeboard deck.
                return IsStructureAboveFreeboardDeck && AttachedPcPlating.BendingEfficiency < 0.1;
            }
        }

        public double RequiredSectionModulusMainFrame { get; set; }

        public IPcResultsContainer ResultsContainer {
            get {
                // Builds a new, empty container on every read, so results added through one read
                // are not seen through the next.
                return new TrvBhdPcResultsContainer();
            }
        }

        public List<object> CorrosionAdditionResults {
            get {
                // These getters hand out the live lists. The buckling, buckling intermediate,
                // main-frame bracket yielding and bow impact lists have no Add method in this
                // class and are filled only through their getters.
                return _corrosionAdditionResults;
            }
        }

        public List<object> MinThicknessResults {
            get {
                return _minThicknessResults;
            }
        }

        public List<object> SlendernessResults {
            get {
                return _slendernessResults;
            }
        }

        public List<object> YieldingResults {
            get {
                return _yieldingResults;
            }
        }

        public List<object> BucklingResults {
            get {
                return _bucklingResults;
            }
        }

        public List<object> BucklingInterMediateResults {
            get {
                return _bucklingIntermediateResults;
            }
        }

        public List<object> MainFrameYieldingResults {
            get {
                return _mainFrameYieldingResults;
            }
        }

        public List<object> MainFrameBracketYieldingResults {
            get {
                return _mainFrameBracketYieldingResults;
            }
        }

        public List<object> MainFrameBucklingResults {
            get {
                return _mainFrameBucklingResults;
            }
        }

        public List<object> MainFrameBucklingIntermediateResults {
            get {
                return _mainFrameBucklingIntermediateResults;
            }
        }

        public List<object> ConnectionStrengthResults {
            get {
                return _connectionStrengthResults;
            }
        }

        public List<object> WeldingResults {
            get {
                return _weldingResults;
            }
        }

        public List<object> BowImpactResults {
            get {
                return _bowImpactResults;
            }
        }

        public void AddCorrosionAdditionResult(object result) {
            // Null results are ignored, and so are nulls passed to the other Add methods below.
            if (result != null) {
                _corrosionAdditionResults.Add(result);
            }
        }

        public void AddMinThicknessResult(object result) {
            if (result != null) {
                _minThicknessResults.Add(result);
            }
        }

        public void AddSlendernessResult(object result) {
            if (result != null) {
                _slendernessResults.Add(result);
            }
        }

        public void AddYieldingResult(object result) {
            if (result != null) {
                _yieldingResults.Add(result);
            }
        }

        public void AddConnectionStrengthResult(object result) {
            if (result != null) {
                _connectionStrengthResults.Add(result);
            }
        }
        public void AddWeldingResult(object result) {
            if (result != null) {
                _weldingResults.Add(result);
            }
        }

        public void AddMainFrameYieldingResult(object result) {
            if (result != null) {
                _mainFrameYieldingResults.Add(result);
            }
        }

        public void AddMainFrameBucklingResult(object result) {
            if (result != null) {
                _mainFrameBucklingResults.Add(result);
            }
        }

        public void AddMainFrameBucklingIntermediateResult(object result) {
            if (result != null) {
                _mainFrameBucklingIntermediateResults.Add(result);
            }
        }

        public void ClearResults() {
            var calculateThisStiffener = true;
            // Outside an iteration, results are always cleared. During an iteration, only
            // stiffeners flagged with CalculateThisStiffener are cleared, so the results of
            // skipped stiffeners are kept.
            if (PcPanel.PcStructurePart.IsIteration) {
                calculateThisStiffener = CalculateThisStiffener;
            }

            if (calculateThisStiffener) {
                _corrosionAdditionResults.Clear();
                _slendernessResults.Clear();
                _bucklingResults.Clear();
                _bucklingIntermediateResults.Clear();
                _yieldingResults.Clear();
                _minThicknessResults.Clear();
                _mainFrameYieldingResults.Clear();
                _mainFrameBracketYieldingResults.Clear();
                _mainFrameBucklingResults.Clear();
                _mainFrameBucklingIntermediateResults.Clear();
                _weldingResults.Clear();
                _connectionStrengthResults.Clear();
                _bowImpactResults.Clear();
                // Only spans of type TrvBhdPcStiffenerSpan are cleared; spans of other types keep
                // their results.
                foreach (var pcStiffenerSpan in StiffenerSpans) {
                    if (pcStiffenerSpan is TrvBhdPcStiffenerSpan captpcStiffenerSpan) {
                        captpcStiffenerSpan.ClearResults();
                    }
                }
                // Null entries are skipped, but the connection list itself must be set.
                foreach (var pcStiffenerConnection in this.PcStiffenerConnections) {
                    if (pcStiffenerConnection != null) {
                        pcStiffenerConnection.ClearResults();
                    }
                }
            }
        }

        protected override double HeightAboveFreeboard {
            get {
                // Z of the load calculation point minus the freeboard deck height at side, which
                // is negative below the deck. For example, 18 minus 20 gives -2.
                return PcLCP.pcPosition.Z - PcPanel.PcStructurePart.GetFreeboardDeckHeightAtSide();
            }
        }
    }
}
