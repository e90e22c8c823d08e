/*
 * Presents a structural Plate as a panel-calculation plate, with geometry given in millimetres.
 * Assigning Plate derives the plate's X position, Y/Z bounds, short side, starting minimum net
 * thickness and highest boundary point from the plate's geometry. AddEppToCapacityModels adds one
 * rectangular panel for each Epp that intersects the plate. Most plate-level answers are built
 * from those panels: a maximum for required thickness, a majority vote for independent tanks, and
 * any/all tests for position and watertightness. Result lists are filled through the Add methods
 * and emptied by ClearResults. The start and end points and three flags are cached on first read,
 * so the panels and Plate should be in place before these are queried.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    public class TrvBhdPcPlate : TrvBhdLocalScantling, IPcPlate
    {
        /// <summary>
        /// Backing field for Plate. Every assignment through the Plate setter recomputes the
        /// derived geometry fields below.
        /// </summary>
        private Plate _plate;

        public Plate Plate
        {
            get { return _plate; }
            set
            {                
                _plate = value;
                // The bounding box is in metres and each value is passed through ConvertMToMM. X
                // is the midpoint of the box's X range, so one X position stands for the whole
                // plate; for example, a box X range of 12.00 to 12.02 gives 12.01 before
                // conversion.
                GALDALOR.Commons.Plugin.Interfaces.IBoundingBox bb = _plate.GetBoundingBox();
                XInMM = ConvertMToMM((bb.MinPoint.X + bb.MaxPoint.X) / 2);
                MinY = ConvertMToMM(bb.MinPoint.Y);
                MinZ = ConvertMToMM(bb.MinPoint.Z);
                MaxY = ConvertMToMM(bb.MaxPoint.Y);
                MaxZ = ConvertMToMM(bb.MaxPoint.Z);
                // The smaller of the Y and Z extents after conversion. For example, extents of
                // 3000 in Y and 800 in Z give 800.
                ShortSideLength = Math.Min(MaxY - MinY, MaxZ - MinZ);
                // MinNetThickness starts at the plate's gross thickness in mm and can be
                // overwritten later through its setter.
                MinNetThickness = (_plate.T.ValueInMillimeter);

                // The existing point object is reused rather than replaced, so a reference already
                // obtained from PointWithMaxZ sees the new values.
                if (_pointWithMaxZ == null)
                {
                    _pointWithMaxZ = new PlatePointClass();
                }

                // The -1e+99 sentinel makes the first vertex examined always win. If the faces
                // have no co-edges, Z stays at the sentinel and X and Y keep their previous values
                // (zero for a new object).
                _pointWithMaxZ.Z = -1e+99;
                var faceList = _plate.Faces;
                // Checks the start and end point of every co-edge on every face boundary. The
                // comparison is strict, so when two points share the top Z, the first one found is
                // kept.
                foreach (RefFace face in faceList)
                {
                    foreach (var coEdge in face.Boundary.CoEdges)
                    {
                        var startPoint = coEdge.GetStartPoint();
                        if (startPoint.Z > _pointWithMaxZ.Z)
                        {
                            _pointWithMaxZ.X = startPoint.X;
                            _pointWithMaxZ.Y = startPoint.Y;
                            _pointWithMaxZ.Z = startPoint.Z;
                        }

                        var endPoint = coEdge.GetEndPoint();
                        if (endPoint.Z > _pointWithMaxZ.Z)
                        {
                            _pointWithMaxZ.X = endPoint.X;
                            _pointWithMaxZ.Y = endPoint.Y;
                            _pointWithMaxZ.Z = endPoint.Z;
                        }
                    }
                }

                // Conversion happens only after the scan, so the comparison above is done in the
                // plate's own metre coordinates.
                _pointWithMaxZ.X = ConvertMToMM(_pointWithMaxZ.X);
                _pointWithMaxZ.Y = ConvertMToMM(_pointWithMaxZ.Y);
                _pointWithMaxZ.Z = ConvertMToMM(_pointWithMaxZ.Z);
            }
        }

        /// <summary>
        /// The owning panel is reached through the plate's parent group, so Plate must be set
        /// before this is read.
        /// </summary>
        public override Panel Panel => Plate.ParentGroup.ParentPanel;

        public double XInMM
        {
            get;
            set;
        }

        public bool IsLongMember { get; }

        /// <summary>
        /// Consulted only by ClearResults, and only when the structure part is in iteration mode.
        /// </summary>
        public bool CalculateThisPlate { get; set; } = true;

        /// <summary>
        /// Outside iteration mode, every call clears. In iteration mode, a plate with
        /// CalculateThisPlate false keeps its previous results. A clear empties the seven result
        /// lists, the berthing impact result and each rectangular panel's results, and drops the
        /// cached ValidPositionCode. The two independent-tank caches and the start and end points
        /// are left as they are.
        /// </summary>
        public void ClearResults()
        {
            bool calcThisPlate = true;
            if (PcPanel.PcStructurePart.IsIteration)
            {
                calcThisPlate = CalculateThisPlate;
            }
            else
            {
                calcThisPlate = true;
            }
            if (calcThisPlate)
            {
                _corrosionAdditionResults.Clear();
                _slendernessResults.Clear();
                _minThicknessResults.Clear();
                _grabResults.Clear();
                _weldingResults.Clear();
                BerthingImpactResult = null;
                _effectiveThicknessResults.Clear();
                _iceClassResults.Clear();
                foreach (var rectPanel in RectPanels)
                {
                    if (rectPanel != null)
                    {
                        rectPanel.ClearResults();
                    }
                }
                _validPositionCode = null;
            }
        }

        /// <summary>
        /// DON'T use this: Preferred way to access the the CCompartment information is via its related PcRectPanel
        /// </summary>
        public override CCompartment GetCurrentCsisCompartment()
        {
            LogService.ErrorMessage("Don't use this!! -> work on RectPanel", "TrvBhdPcPlate.GetCurrentCsisCompartment");
            return null;
        }

        /// <summary>
        /// DON'T use this: Preferred way to access the the CCompartment information is via its related PcRectPanel
        /// </summary>
        public override CCompartment GetAdjacentCsisCompartment()
        {
            LogService.ErrorMessage("Don't use this!! -> work on RectPanel", "TrvBhdPcPlate.GetAdjacentCsisCompartment");
            return null;
        }

        /// <summary>
        /// Cached on first read and not reset by ClearResults. Each rectangular panel votes using
        /// its current and adjacent compartments, and a strict majority is needed. For example, 3
        /// yes against 1 no gives true, 2 against 2 gives false, and no panels gives false.
        /// </summary>
        private bool? _isIndependentTankBoundary;
        public override bool IsIndependentTankBoundary
        {
            get
            {
                if (_isIndependentTankBoundary == null)
                {
                    int numberIsIndependentTank = 0;
                    int numberNotIndependentTank = 0;
                    foreach (var rectPanel in RectPanels)
                    {
                        if (PcCompartmentHelper.IsIndependentTankScantling(rectPanel.GetCurrentCsisCompartment(), rectPanel.GetAdjacentCsisCompartment()))
                        {
                            numberIsIndependentTank++;
                        }
                        else
                        {
                            numberNotIndependentTank++;
                        }
                    }

                    _isIndependentTankBoundary = numberIsIndependentTank > numberNotIndependentTank;
                }
                return _isIndependentTankBoundary.Value;
            }
        }

        /// <summary>
        /// Uses the same cached strict-majority count over the rectangular panels as above. Panels
        /// added after the first read do not change the cached answer.
        /// </summary>
        private bool? _isIndependentTankScantling;
        public override bool IsIndependentTankScantling
        {
            get
            {
                if (_isIndependentTankScantling == null)
                {
                    int numberIsIndependentTank = 0;
                    int numberNotIndependentTank = 0;
                    foreach (var rectPanel in RectPanels)
                    {
                        if (PcCompartmentHelper.IsIndependentTankScantling(rectPanel.GetCurrentCsisCompartment(), rectPanel.GetAdjacentCsisCompartment()))
                        {
                            numberIsIndependentTank++;
                        }
                        else
                        {
                            numberNotIndependentTank++;
                        }
                    }

                    _isIndependentTankScantling = numberIsIndependentTank > numberNotIndependentTank;
                }
                return _isIndependentTankScantling.Value;
            }
        }

        /// <summary>
        /// These lists are readonly and are exposed directly by the matching Results properties.
        /// ClearResults empties them in place, so references held by callers remain the same list
        /// objects.
        /// </summary>
        private readonly List<object> _corrosionAdditionResults = new List<object>();
        private readonly List<object> _slendernessResults = new List<object>();
        private readonly List<object> _minThicknessResults = new List<object>();
        private readonly List<object> _grabResults = new List<object>();
        private readonly List<object> _weldingResults = new List<object>();
        private readonly List<object> _effectiveThicknessResults = new List<object>();
        private readonly List<object> _iceClassResults = new List<object>();

        /// <summary>
        /// Property to return the minimum net thickness for the plate
        /// </summary>
        public double MinNetThickness { get; set; }

        /// <summary>
        /// Gross thickness in mm minus CorrosionAddition. For example, 15.5 - 3.0 = 12.5.
        /// CorrosionAddition is 0 until it is set, so until then net equals gross.
        /// </summary>
        public double NetThickness
        {
            get
            {
                return GrossThickness - CorrosionAddition;
            }
        }

        /// <summary>
        /// Looked up in the materials table by the plate's MaterialId. Reading it needs Plate to be
        /// set, otherwise the Plate access throws NullReferenceException.
        /// </summary>
        public double Yield
        {
            get
            {
                return Materials.GetYieldFromId(Plate.MaterialId);
            }
        }

        public string Name
        {
            get
            {
                return Plate.Name;
            }
        }

        public double CorrosionAddition
        {
            get;
            set;
        }

        public double GrossThickness
        {
            get
            {
                return Plate.T.ValueInMillimeter;
            }
        }

        public double ShortSideLength
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the same cached object as pcStartPoint, so reporting sees exactly the point used
        /// in the calculations.
        /// </summary>
        public IPcPoint StartPoint_forReportingOnly
        {
            get
            {
                return pcStartPoint;
            }
        }

        public IPcPoint EndPoint_forReportingOnly
        {
            get
            {
                return pcEndPoint;
            }
        }

        private PcPoint _startPoint;
        /// <summary>
        /// Built on first read from XInMM, MinY and MinZ, then cached. A later Plate assignment
        /// does not rebuild it, and values passed to the setter are discarded.
        /// </summary>
        public override IPcPoint pcStartPoint
        {
            get
            {
                if (_startPoint == null)
                {
                    _startPoint = new PcPoint
                    {
                        X = XInMM,
                        Y = MinY,
                        Z = MinZ
                    };
                }
                return _startPoint;
            }
            set
            {
            }
        }

        private PcPoint _endPoint;
        /// <summary>
        /// Built and cached like the start point, but from MaxY and MaxZ. Together the two points
        /// span the diagonal of the plate's Y/Z bounding box at one X.
        /// </summary>
        public override IPcPoint pcEndPoint
        {
            get
            {
                if (_endPoint == null)
                {
                    _endPoint = new PcPoint
                    {
                        X = XInMM,
                        Y = MaxY,
                        Z = MaxZ
                    };
                }
                return _endPoint;
            }
            set
            {
            }
        }

        public string Steel
        {
            get
            {
                // Returns an empty string before any Plate is assigned. Otherwise the grade is
                // derived from the material type and the yield value.
                if (_plate == null) return "";
                return PcUtils.SteelGrade(MaterialTypeId, Yield);
            }
        }

        public MEnumSteelType MaterialTypeId
        {
            get
            {
                // The materials table returns a numeric type id, which is cast directly to the
                // hull steel-type enum.
                return (MEnumSteelType)Materials.GetMaterialTypeIdFromId(Plate.MaterialId);
            }
        }

        public double TensileStrength
        {
            get
            {
                return Materials.GetTensileStrengthFromId(Plate.MaterialId);
            }
        }

        public string MaterialName
        {
            get
            {
                return Materials.GetNameFromId(Plate.MaterialId);
            }
        }

        public int MaterialId
        {
            get
            {
                return Plate.MaterialId;
            }
        }

        public double MinY
        {
            get;
            set;
        }

        public double MaxY
        {
            get;
            set;
        }

        public double MinZ
        {
            get;
            set;
        }

        public double MaxZ
        {
            get;
            set;
        }

        private PlatePointClass _pointWithMaxZ;
        /// <summary>
        /// Null until Plate is first assigned. After that it always returns the same object,
        /// refreshed in place by each assignment.
        /// </summary>
        public IPcPoint PointWithMaxZ
        {
            get { return _pointWithMaxZ; }
        }

        public double BendingEfficiency
        {
            get
            {
                return GetBendingEfficiency();
            }
        }

        public double ShearEfficiency
        {
            get
            {
                return GetShearEfficiency();
            }
        }

        /// <summary>
        /// True only when the collected types include a sea chest and at least one other type. For
        /// example, two sea-chest entries alone give false. Duplicates from several panels are
        /// allowed.
        /// </summary>
        public bool IsSeaChestBoundary
        {
            get
            {
                var compTypeList = GetCompartmentTypes();
                return compTypeList.Any(p => p == CSRCompartmentTypeEnum.SeaChest)
                       && compTypeList.Any(p => p != CSRCompartmentTypeEnum.SeaChest);
            }
        }

        public bool IsWatertight
        {
            get
            {
                // Enumerable.All returns true for an empty list, so a plate with no rectangular
                // panels counts as watertight and therefore as a compartment boundary.
                return RectPanels.All(epp => epp.IsWatertight);
            }
        }

        public bool StartPointZlessThanEndPointZ
        {
            get
            {
                // The 1e-08 tolerance counts equal Z values as ordered. Because the start point
                // uses MinZ and the end point uses MaxZ, this normally holds.
                return pcStartPoint.Z <= pcEndPoint.Z + 1e-08;
            }
        }

        /// <summary>
        /// Each Add method drops null results and appends anything else, including duplicates.
        /// </summary>
        public void AddGrabResult(Object result)
        {
            if (result != null)
            {
                _grabResults.Add(result);
            }
        }

        public void AddMinThicknessResult(Object result)
        {
            if (result != null)
            {
                _minThicknessResults.Add(result);
            }
        }

        public void AddCorrosionAdditionResult(Object result)
        {
            if (result != null)
            {
                _corrosionAdditionResults.Add(result);
            }
        }

        public void AddSlendernessResult(Object result)
        {
            if (result != null)
            {
                _slendernessResults.Add(result);
            }
        }

        public void AddIceClassResult(Object result)
        {
            if (result != null)
            {
                _iceClassResults.Add(result);
            }
        }

        public double CalculateMaxSpacing()
        {
            // Enumerable.Max over doubles throws InvalidOperationException when RectPanels is
            // empty, so at least one panel must have been added first.
            return RectPanels.Max(a => a.GetSpacing());
        }

        public ListIPcPlate GetAdjacentPlatesEndPoint(double distance)
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.GetAdjacentPlatesEndPoint(double distance)");
            return new ListIPcPlate();
        }

        public ListIPcPlate GetAdjacentPlatesStartPoint(double distance)
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.GetAdjacentPlatesStartPoint(double distance)");
            return new ListIPcPlate();
        }

        public ListIPcPlate GetAdjacentBottomPlates(double distance)
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.GetEndAdjacentBottomPlates(double distance)");
            return new ListIPcPlate();
        }

        public ListIPcPlate GetAdjacentSidePlates(double distance)
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.GetEndAdjacentSidePlates(double distance)");
            return new ListIPcPlate();
        }

        public double GetMaxNetThicknessAdjacentPlates(double startPointY, double startPointZ, double distance)
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.GetMaxNetThicknessAdjacentPlates(double startPointY, double startPointZ, double distance)");
            return 0.0;
        }

        public double GetMaxNetThicknessAdjacentPlatesEntirelyWithin(double startPointY, double startPointZ, double? endPointY, double? endPointZ, double distance)
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.GetMaxNetThicknessAdjacentPlatesEntirelyWithin(double startPointY, double startPointZ, double? endPointY, double? endPointZ, double distance)");
            return 0.0;
        }

        public bool IsBilgePlatingWithoutLongStiffening
        {
            get
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.IsBilgePlatingWithoutLongStiffening");
                return false;
            }
        }

        public bool PlateIsSuperstructurePartOfShell
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Concatenates the types from each TrvBhdPcRectPanel in panel order, keeping duplicates.
        /// Panels of any other IPcRectPanel type are skipped by OfType.
        /// </summary>
        public ListCSRCompartmentTypeEnum GetCompartmentTypes()
        {
            var compTypeList = new ListCSRCompartmentTypeEnum();
            foreach (TrvBhdPcRectPanel rectPanel in RectPanels.OfType<TrvBhdPcRectPanel>())
            {
                foreach (CSRCompartmentTypeEnum compType in rectPanel.GetCompartmentTypes().ToList())
                {
                    compTypeList.Add(compType);
                }
            }
            return compTypeList;
        }

        public Object BerthingImpactResult { get; set; }

        /// <summary>
        /// The largest panel requirement, starting from 0, so no panels or only negative values
        /// give 0. The foreach casts each entry, so every panel must be a TrvBhdPcRectPanel or an
        /// InvalidCastException is thrown.
        /// </summary>
        public double RequiredThicknessYielding
        {
            get
            {
                double thicknessYielding = 0;
                foreach (TrvBhdPcRectPanel rectPanel in RectPanels)
                {
                    if (rectPanel.RequiredThicknessYielding > thicknessYielding)
                    {
                        thicknessYielding = rectPanel.RequiredThicknessYielding;
                    }
                }

                return thicknessYielding;
            }
        }

        public Object ResultObjectRequiredThicknessYielding { get; set; }

        public List<object> CorrosionAdditionResults => _corrosionAdditionResults;

        public List<object> SlendernessResults => _slendernessResults;

        public List<object> MinThicknessResults => _minThicknessResults;

        public List<object> GrabResults => _grabResults;

        public List<object> WeldingResults => _weldingResults;

        public List<object> EffectiveThicknessResults => _effectiveThicknessResults;

        public List<IPcRectPanel> RectPanels { get; } = new List<IPcRectPanel>();

        public List<object> IceClassResults => _iceClassResults;

        /// <summary>
        /// Each read creates a new, separate container, so nothing stored in one is visible through
        /// a later read.
        /// </summary>
        public IPcResultsContainer ResultsContainer
        {
            get
            {
                return new TrvBhdPcResultsContainer();
            }
        }

        public string GetLongScriptID
        {
            get { return Plate.ScriptableName;}
        }

        /// <summary>
        /// Returns the bounding-box corner (MinY, MinZ) in mm, which is the same place pcStartPoint
        /// is built from.
        /// </summary>
        public void GetLowerPlateEdge(out double y, out double z)
        {
            y = MinY;
            z = MinZ;
        }

        public double CalculateFreeFlangeForPSM()
        {
            LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.CalculateFreeFlangeForPSM()");
            return 0.0;
        }

        /// <summary>
        /// Compartment-boundary status is defined purely as watertightness of all rectangular
        /// panels.
        /// </summary>
        public override bool IsCompartmentBoundary => IsWatertight;

        /// <summary>
        /// Returns false for a non-watertight plate. Otherwise it returns true as soon as any
        /// panel's current or adjacent compartment type is in the given list, and an empty list
        /// gives false.
        /// </summary>
        public bool IsBoundaryOf(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            if (!IsCompartmentBoundary) return false;
            foreach (TrvBhdPcRectPanel rectPanel in RectPanels)
            {
                if (compartmentTypes.Contains(rectPanel.GetCurrentCompartmentType())) return true;
                if (compartmentTypes.Contains(rectPanel.GetAdjacentCompartmentType())) return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same current/adjacent type test as IsBoundaryOf but without requiring
        /// watertightness. It returns false when there are no panels or when the type list is null
        /// or empty.
        /// </summary>
        public bool IsPSMSupporting(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            if (!RectPanels.Any() || compartmentTypes is null || compartmentTypes.Length == 0)
            {
                return false;
            }

            return RectPanels.OfType<TrvBhdPcRectPanel>().Any(epp =>
                compartmentTypes.Contains(epp.GetAdjacentCompartmentType()) ||
                compartmentTypes.Contains(epp.GetCurrentCompartmentType()));
        }

        /// <summary>
        /// Recomputed from the bounding box on every read: the Y extent converted to mm. Height
        /// below does the same with Z.
        /// </summary>
        public double Breadth
        {
            get
            {
                GALDALOR.Commons.Plugin.Interfaces.IBoundingBox bb = Plate.GetBoundingBox();
                return ConvertMToMM((bb.MaxPoint - bb.MinPoint).Y);
            }
        }

        public double Height
        {
            get
            {
                GALDALOR.Commons.Plugin.Interfaces.IBoundingBox bb = Plate.GetBoundingBox();
                return ConvertMToMM((bb.MaxPoint - bb.MinPoint).Z);
            }
        }

        public double CutOutArea => 0.0;

        /// <summary>
        /// Returns 0 when no Plate is assigned. The value is whatever unit Plate.GetArea uses.
        /// </summary>
        public double Area
        {
            get
            {
                if (Plate != null)
                {
                    return Plate.GetArea();
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Given in metres (ValueInMeter), unlike GrossThickness, which is in mm. Only Weight uses
        /// it.
        /// </summary>
        private double Thickness
        {
            get
            {
                if (Plate != null)
                {
                    return Plate.T.ValueInMeter;
                }
                return 0.0;
            }
        }

        private double Density
        {
            get
            {
                if (Plate != null)
                {
                    return Materials.GetMaterialDensityFromId(Plate.MaterialId);
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Area times thickness times density, divided by 1000. For example, 10 × 0.012 × 7850 /
        /// 1000 = 0.942. With no Plate all three factors are 0, giving 0.
        /// </summary>
        public double Weight => Area * Thickness * Density / 1000.0;

        /// <summary>
        /// True only when the plate is above the freeboard deck and its bending efficiency is below
        /// 0.1.
        /// </summary>
        public override bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength => IsStructureAboveFreeboardDeck && BendingEfficiency < 0.1;

        /// <summary>
        /// A panel is added only when the plate already has an intersection record whose Epp
        /// matches by ==. Otherwise nothing happens. Calling twice with the same Epp adds two
        /// panels.
        /// </summary>
        public void AddEppToCapacityModels(TrvBhdEpp trvBhdEpp, TrvBhdPcPanel pcPanel)
        {
            var inters = Plate.EppPlateIntersections.FirstOrDefault(a => a.Epp == trvBhdEpp.Epp);
            if (inters == null) return;

            var rectPanel = new TrvBhdPcRectPanel(Plate, this, trvBhdEpp, XInMM, inters, pcPanel);
            RectPanels.Add(rectPanel);
        }

        protected override double HeightAboveFreeboard
        {
            // Due to the fact that the PcRectPanel are not known we make an assumption that takes the higher point
            // due to tiny differences between the line geometry and the point geometry
            get
            {
                // Starts from the lower of the two end Z values and adds 0.00001 only when they
                // differ, then subtracts the freeboard deck height at side. For example, Z values
                // of 5000 and 8000 give 5000.00001 minus the deck height.
                double tempValue = Math.Min(pcStartPoint.Z, pcEndPoint.Z);
                if (Math.Abs(pcStartPoint.Z - pcEndPoint.Z) > 0.0)
                {
                    tempValue += 0.00001;
                }
                return tempValue- PcPanel.PcStructurePart.GetFreeboardDeckHeightAtSide();
            }
        }

        /// <summary>
        /// True when any panel's level-1/level-2 pair classifies as bottom. The loop visits every
        /// panel, but the answer is the same as stopping at the first match. The bilge and side
        /// properties below follow the same pattern.
        /// </summary>
        public bool AnyEPPIsBottom
        {
            get
            {
                bool result = false;
                foreach (TrvBhdPcRectPanel rectPanel in RectPanels)
                {
                    if (PcUtils.IsBottom(rectPanel.Level1Position, rectPanel.Level2Position))
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        public bool AnyEPPIsBilge
        {
            get
            {
                bool result = false;
                foreach (TrvBhdPcRectPanel rectPanel in RectPanels)
                {
                    if (PcUtils.IsBilge(rectPanel.Level1Position, rectPanel.Level2Position))
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        public bool AnyEPPIsSide
        {
            get
            {
                bool result = false;
                foreach (TrvBhdPcRectPanel rectPanel in RectPanels)
                {
                    if (PcUtils.IsSide(rectPanel.Level1Position, rectPanel.Level2Position))
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Cache for ValidPositionCode, reset to null only by ClearResults when this plate is
        /// actually cleared.
        /// </summary>
        private bool? _validPositionCode;
        public bool ValidPositionCode
        {
            get
            {
                if (_validPositionCode is not null)
                {
                    return _validPositionCode.Value;
                }
                else
                {
                    // Check that the geometric position codes are valid - at present no code to distinguish between upper, upper-intermediate, middle, lower-intermediate, and lower.
                    foreach (TrvBhdPcRectPanel rectPanel in RectPanels)
                    {
                        // Valid only if every panel has one of these six level-1 codes and an
                        // Undefined level-2 code. The first panel that fails caches false and
                        // returns. No panels at all gives true.
                        if (rectPanel.Level1Position != MEnumLevel1.GBOTTOM
                            && rectPanel.Level1Position != MEnumLevel1.outer_bottom
                            && rectPanel.Level1Position != MEnumLevel1.INNERBOTT
                            && rectPanel.Level1Position != MEnumLevel1.outer_bilge
                            && rectPanel.Level1Position != MEnumLevel1.inner_bilge
                            && rectPanel.Level1Position != MEnumLevel1.SIDE)
                        {
                            _validPositionCode = false;
                            return false;
                        }
                        else
                        { 
                            if (rectPanel.Level2Position != MEnumLevel2.Undefined)
                            {
                                _validPositionCode = false;
                                return false;
                            }
                        }
                    }
                    _validPositionCode = true;
                    return true;
                }                
            }
        }

        /// <summary>
        /// Not computed in this class; it holds whatever value is assigned to it from outside.
        /// </summary>
        public bool OverlapsBilge { get; set; }

        public IPcPlate GetFlangeAttachedWebPlate(IPcStructurePart structurePart, ref double b_f_out, out bool t_shaped)
        {
            t_shaped = false;
            return null;
        }
    }
}
