/*
 * Wraps one cross-section plate (an MPlate) for prescriptive rule calculations and ties it to its
 * owning PrPanel and to the elementary plate panels (PrEPP) cut from the panel's EPP end
 * positions. The main constructor registers the object on the model plate, asks the panel for
 * Level1/Level2 position codes and, on request, builds the EPP list. Most geometric and
 * classification members then express the plate ends as curve lengths along the panel and compare
 * them with EPPs, panel segments, nodes and neighbouring plates. Corrosion addition,
 * watertightness and compartment-boundary tests are aggregated over the EPPs or the segments under
 * the plate. Rule checks push their outputs into per-plate result lists and max-only thickness
 * setters, most of which ClearResults empties between runs, while the hull-girder LCP lists stay
 * cached until ResetS11AProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
 
    #region PrPlate

    /// <summary>
    /// Plate-level analysis object exposed through IPcPlate, so the panel calculation component
    /// reads thickness, material, EPPs and neighbouring plates through that interface rather than
    /// through the model plate.
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("PrPlate", "object", false, "The interface to plate")]
    public sealed class PrPlate : PrLocalScantling, IPcPlate
    {
        /// <summary>
        /// Read only by ClearResults. While the cross section is iterating, a false value keeps
        /// this plate's results through ClearResults; outside iterations the flag has no effect.
        /// </summary>
        public bool CalculateThisPlate { get; set; } = true;

        #region declarations

        /// <summary>
        /// Underlying model plate. Many getters return 0, an empty string or false when it is null,
        /// but others (MaterialFactor, MaterialTypeId, the LCP lists, HeightAboveFreeboard) read
        /// its members without a check.
        /// </summary>
        private CrossSection.MPlate _plate = null;

        /// <summary>
        /// EPPs cut from this plate by CreateCapacityModels; it stays empty unless the constructor
        /// was asked to create capacity models. Corrosion addition, vessel areas, compartment types
        /// and many flags aggregate over it, so an empty list leads to 0, false or their documented
        /// fallbacks.
        /// </summary>
        private List<PrEPP> _EPPs = null;

        /// <summary>
        /// Result holders start null and are created by CreateResultLists, so every constructor
        /// must call it before any Add...Result call; the Add methods skip null results.
        /// </summary>
        private List<object> _slendernessResults = null;
        private List<object> _minThicknessResults = null;
        private List<object> _effectiveThicknessResults = null;
        private List<object> _grabResults = null;
        private object _berthingImpactResult = null;
        /// <summary>
        /// Index-addressed hull girder strength results, grown on demand by SetHgStrengtResultMax
        /// and SetHgStrengtResult; ClearResults does not empty them, only CreateResultLists
        /// replaces them.
        /// </summary>
        private List<double> _hgStrengthResultsMax = null;
        private List<object> _hgStrengthResults = null;
        private List<object> _weldingResults = null;
        private List<object> _iceClassResults = null;
        /// <summary>
        /// Separate locks serialise the max-accumulating setters of MinNetThickness and
        /// PolarReqNetThickness, so concurrent rule checks raising the same value cannot overwrite
        /// a larger value with a smaller one.
        /// </summary>
        private readonly object _minThicknessLock = new object();
        private readonly object _polar_req_t_net_lock = new object();
        private readonly object _midPointLock = new object();
        /// <summary>
        /// Effective and minimum thickness values start at 0 and are set back to 0 by
        /// CreateResultLists.
        /// </summary>
        private double _netThicknessEffective = 0;
        private double _minNetThickness = 0;
        private double _deltaQ = 0;
        private double _polarReqNetThickness = 0;
        private double _grossThicknessEffective = 0;
        /// <summary>
        /// Cached hull girder LCP lists; null means the next read rebuilds them from the current
        /// EPPs and panel, which ResetS11AProperties forces for both.
        /// </summary>
        private ListPrLCP _hullGirderStrengthLCPs = null;
        private ListPrLCP _hullGirderStrengthLCPsGross = null;

        #endregion
        // Used for unit test

        public PrPlate(bool forUseInUnitTest)
        {
            // Lightweight constructor: passing false throws, so the only working call passes true.
            // It builds an empty MPlate with fixed end points (1,2) and (3,4), no EPPs and fixed
            // position codes, and does not assign prPanel.
            if (!forUseInUnitTest)
            {
                throw new Exception("This simple dummy constructor is only for use in unit tests!");
            }
            _plate = new MPlate();

            StartPoint = new MPoint(1, 2);
            EndPoint = new MPoint(3, 4);

            _EPPs = new List<PrEPP>();

            this.Level1Position = MEnumLevel1.ECOT_KeelDesc;
            this.Level2Position = MEnumLevel2.ESTR_VertHorzGird;
            CreateResultLists();
        }

        /// <summary>
        /// Step order matters here: prPanel is assigned first because CalculatePositionCodes
        /// returns early without it, position codes are computed before any EPP is created, and
        /// result lists exist before CreateCapacityModels runs.
        /// </summary>
        public PrPlate(MPlate plate, PrPanel prPanel, bool createCapacityModel = false)
        {
            _plate = plate;
            this.prPanel = prPanel;
            base.AnalysisObjectType = MEnumAnalysisObjectType.PrescriptiveCalc;
            // Registers this object in the model plate's AnalysisObjects, so code that holds the
            // MPlate can reach its prescriptive analysis object.
            plate.AnalysisObjects.Add(this);

            StartPoint = _plate.StartPoint;
            EndPoint = _plate.EndPoint;

            _EPPs = new List<PrEPP>();

            CalculatePositionCodes();
            CreateResultLists();
            if (createCapacityModel)
            {
                CreateCapacityModels();
            }

        }

        /// <summary>
        /// Cached on first read; a later change to Level1Position or Level2Position does not update
        /// the value.
        /// </summary>
        private bool? _isLongMember = null;
        public bool IsLongMember
        {
            get
            {
                if (_isLongMember.HasValue) return _isLongMember.Value;
                _isLongMember = PcUtils.IsLongitudinalMember(Level1Position, Level2Position);
                return _isLongMember.Value;
            }
        }

        /// <summary>
        /// Puts all result lists, effective thicknesses, minimum and polar net thickness and DeltaQ
        /// back to their empty state and drops the net LCP cache. Because MinNetThickness and
        /// PolarReqNetThickness only ever grow through their setters, this is the one place they
        /// return to 0.
        /// </summary>
        private void CreateResultLists()
        {
            _slendernessResults = new List<object>();
            _minThicknessResults = new List<object>();
            _effectiveThicknessResults = new List<object>();
            _grabResults = new List<object>();
            _iceClassResults = new List<object>();
            _hgStrengthResultsMax = new List<double>();
            _hgStrengthResults = new List<object>();
            _weldingResults = new List<object>();

            _netThicknessEffective = 0;
            _grossThicknessEffective = 0;
            _minNetThickness = 0;
            _polarReqNetThickness = 0;
            _deltaQ = 0;

            _hullGirderStrengthLCPs = null;
        }

        #region properties

        /// <summary>
        /// MPlate property
        /// </summary>
        public CrossSection.MPlate Plate
        {
            get
            {
                return _plate;
            }
            set
            {
                _plate = value;
            }
        }

        /// <summary>
        /// MaterialFactor property
        /// </summary>
        public double MaterialFactor
        {
            get
            {
                // Valid only for 1A1 ships; for any other ship the getter throws instead of
                // returning a value.
                if (!prPanel.prCrossSection.CSISShip.ShipData.Is1A1())
                {
                    throw new Exception("Plate MaterialFactor kan only be used for MELVENIX 1A1 vessels.");
                }

                double mf = _plate.Material.MaterialFactor;
                // A factor below 1 is still returned, but each read writes a warning to the
                // console and adds one to the cross section's message log, so repeated reads
                // produce repeated warnings.
                if (mf < 1)
                {
                    Console.WriteLine("Warning: The plate {0}'s material factor f1 is less than 1. Please open the cross section in Section Scantlings and save it there before new calculations.", _plate.Name);
                    prPanel.prCrossSection.Messages.AddWarning("The Plate {0}'s MaterialFactor f1 is less than 1 due to earlier CSRH calculations. \nPlease open the cross section in Section Scantlings and save it there before new calculations.", _plate.Name);
                }
                return mf;

            }
        }

        /// <summary>
        /// Material Yield Strength property
        /// </summary>
        public double Yield
        {
            get
            {
                if (_plate == null) return 0;

                return _plate.Material.SigmaF;
            }
        }

        /// <summary>
        /// Material Tensile strength property
        /// </summary>
        public double Tensile
        {
            get
            {
                if (_plate == null) return 0;

                return _plate.Material.TensileStrength;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public override bool IsCompartmentBoundary
        {
            // Compartment boundary here means every panel segment under the plate is watertight;
            // see IsWatertight.
            get
            {
                return IsWatertight;
            }
        }

        /// <summary>
        /// Partly a boundary when at least one segment under the plate is watertight; see
        /// IsPartlyWatertight.
        /// </summary>
        public bool IsPartlyCompartmentBoundary
        {
            get
            {
                return IsPartlyWatertight;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsShell
        {
            // Delegates to Shell(), which defines the set of shell positions.
            get
            {
                return Shell();
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsHullEnvelope
        {
            // Delegates to HullEnvelope(), which adds deck positions and the strength-deck segment
            // test.
            get
            {
                return HullEnvelope();
            }
        }

       

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsCargoHoldBoundary
        {
            get
            {
                // True when the plate is fully watertight and at least one of its segments has a
                // liquid cargo tank or dry cargo hold on its left or right side.
                return IsBoundaryOf(CSRCompartmentTypeEnum.LiquidCargoTank, CSRCompartmentTypeEnum.DryCargoHold);
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsContainerHoldBoundary
        {
            get
            {
                return IsBoundaryOf(CSRCompartmentTypeEnum.CellularContainerHold);
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsTankBoundary
        {
            get
            {
                // Same test as IsCargoHoldBoundary with the tank compartment types listed by
                // PrUtils.GetTankCompartmentTypes.
                return IsBoundaryOf(PrUtils.GetTankCompartmentTypes());
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsPartlyTankBoundary
        {
            get
            {
                // Partial variant: only one watertight segment is needed before the compartment
                // types are checked.
                return IsPartlyBoundaryOf(PrUtils.GetTankCompartmentTypes());
            }
        }

        /// <summary>
        /// Gross Thickness property
        /// </summary>
        public double GrossThickness
        {
            get
            {
                if (_plate == null) return 0;

                return _plate.Thickness;
            }
        }

        /// <summary>
        /// Net Thickness property
        /// </summary>
        public double NetThickness
        {
            get
            {
                if (_plate == null) return 0;

                // Gross minus the full corrosion addition, e.g. 15 gross with an addition of 3
                // gives 12; NetThickness50 deducts half, giving 13.5 for the same plate.
                return _plate.Thickness - this.CorrosionAddition;
            }
        }

        /// <summary>
        /// Net Thickness 50% property
        /// </summary>
        public double NetThickness50
        {
            get
            {
                if (_plate == null) return 0;

                return _plate.Thickness - 0.5 * this.CorrosionAddition;
            }
        }

        public double NetThicknessEffective
        {
            get { return _netThicknessEffective; }
            // Changes of 1e-3 or less are ignored, e.g. setting 10.0005 over 10 does nothing. A
            // real change is stored and every EPP is told to reset its effective net thicknesses,
            // so EPP values are recomputed against the new plate value.
            set
            {
                if (Math.Abs(value - _netThicknessEffective) > 1e-3)
                {
                    _netThicknessEffective = value;
                    foreach (PrEPP epp in _EPPs)
                    {
                        epp.ResetNetThicknessesEffective();
                    }
                }
            }
        }    

        public double GrossThicknessEffective
        {
            get { return _grossThicknessEffective; }
            // Same 1e-3 threshold as NetThicknessEffective, but no EPP is notified of the change.
            set
            {
                if (Math.Abs(value - _grossThicknessEffective) > 1e-3)
                {
                    _grossThicknessEffective = value;
                }
            }
        }

        public double CorrosionAddition
        {
            // An override on the model plate wins. Otherwise the largest EPP corrosion addition is
            // used, e.g. EPPs with 2.5 and 3.0 give 3.0; with no override and no EPPs the result
            // is 0, which makes net thickness equal gross thickness.
            get
            {
                if (IsCorrosionAdditionOverridden)
                {
                    return this.CorrosionAdditionOverrideValue;
                }

                double result = 0;
                foreach (PrEPP epp in _EPPs)
                {
                    result = Math.Max(result, epp.CorrosionAddition);
                }
                return result;
            }
            // Assignments have no effect; the getter derives the value from the override or from
            // the EPPs.
            set
            { // the CorUnitTest sets CorrasionAddition for PrInput, this does not work here
            }
        }

        public bool IsCorrosionAdditionOverridden
        {
            // False when there is no model plate, so CorrosionAddition then falls back to the EPP
            // maximum.
            get
            {
                if (this.Plate != null && this.Plate.IsCorrosionAdditionOverridden)
                {
                    return true;
                }
                return false; 
            }
        }

        public double CorrosionAdditionOverrideValue
        {
            get
            {
                if (this.Plate == null) return 0.0;

                return this.Plate.CorrosionAdditionOverrideValue;
            }
        }

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            get
            {
                if (_plate == null) return "";

                return _plate.Name;
            }
        }

        /// <summary>
        /// ScriptId property
        /// </summary>
        public string ScriptId
        {
            get
            {
                if (_plate == null) return "";

                return _plate.ScriptId;
            }
        }

        #region toverlap
        /// <summary>
        /// EPPs property
        /// </summary>
        public List<PrEPP> EPPs
        {
            get
            {
                return _EPPs;
            }
        }
        /// <summary>
        /// Selects the EPPs that belong to this plate by comparing curve-length intervals along the
        /// panel. If no EPP qualifies, all EPPs are returned, so the result is empty only when the
        /// plate has no EPPs at all.
        /// </summary>
        public List<PrEPP> TotalOverlapEPPs
        {
            get
            {
                List<PrEPP> result = new List<PrEPP>();
                // Plate ends and EPP ends are compared as curve lengths on the panel, so the test
                // works for plates that do not lie along a straight line.
                double prStart = prPanel.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
                double prEnd = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);

                foreach (PrEPP epp in _EPPs)
                {
                    double eppStart = prPanel.Panel.GetCurveLengthAtPoint(epp.StartPoint);
                    double eppEnd = prPanel.Panel.GetCurveLengthAtPoint(epp.EndPoint);
                    double len = PrUtils.GetOverlapLength(prStart, prEnd, eppStart, eppEnd);
                    // Full-coverage test: the overlap must exceed the EPP's length minus 1. For
                    // example, an EPP spanning 600 needs more than 599 of overlap.
                    if (len > Math.Abs(eppEnd - eppStart) - 1)
                    {
                        result.Add(epp);
                    }
                    else if (prPanel.prCrossSection.RuleCategory == RuleCategories.ETDolwinTooql
                       || prPanel.prCrossSection.RuleCategory == RuleCategories.EIRClass)
                    {
                        // Partial coverage counts in these two rule categories when the overlap
                        // reaches a quarter of the EPP's short side. For example, a plate from 0
                        // to 800 and an EPP from 700 to 1500 with a short side of 400 overlap by
                        // 100, which meets the 100 threshold.
                        if (len >= 0.25 * epp.ShortSideLength)
                        {
                            result.Add(epp);
                        }
                    }
                }
                if (result.Count <= 0)
                {
                    result.AddRange(_EPPs);
                }


                return result;
            }
        }
        #endregion

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsKeel
        {
            // Requires a bottom, bilge or side plate with at least one end within 1 of Y = 0 and
            // the smaller absolute Z of its two ends below 50.
            get
            {
                bool returnValue = false;
                if (_plate != null)
                {
                    if (IsBottom || IsBilge || IsSide)
                    {
                        if (Math.Abs(_plate.StartPoint.Y) < 1 || Math.Abs(_plate.EndPoint.Y) < 1)
                        {     //CSR 202.c.3
                            if (Math.Min(Math.Abs(_plate.StartPoint.Z), Math.Abs(_plate.EndPoint.Z)) < 50)
                            {
                                returnValue = true;
                            }
                        }
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// For a side plate, true when any EPP's Z range overlaps the band between hopLKnuc from
        /// GetHopperData and cj_out from GetTopWingData; the loop stops at the first overlapping
        /// EPP.
        /// </summary>
        public bool IsSideBetweenHopperAndTopWing
        {
            get
            {
                bool returnValue = false;
                if (IsSide)
                {
                    double tw_b_out, tw_k_out, k_out, cj_out;
                    prPanel.prCrossSection.GetTopWingData(out tw_b_out, out tw_k_out, out k_out, out cj_out);
                    double zDws, hopLKnuc;
                    prPanel.prCrossSection.GetHopperData(out zDws, out hopLKnuc);

                    foreach (PrEPP epp in EPPs)
                    {
                        double len = PrUtils.GetOverlapLength(hopLKnuc, cj_out, epp.StartPoint.Z, epp.EndPoint.Z);
                        if (len > 0)
                        {
                            returnValue = true;
                            break;
                        }
                    }


                }
                return returnValue;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IncludesRoundedSheerStrake
        {
            // True when some rounded-sheer-strake EPP has more than 80% of its curve length
            // covered by this plate. For example, an EPP of length 500 needs an overlap above 400.
            // Zero-length EPPs are skipped, which avoids dividing by zero.
            get
            {
                bool result = false;
                foreach (PrEPP epp in _EPPs)
                {
                    if (epp.IsRoundedSheerStrake)
                    {

                        double startPr = prPanel.Panel.GetCurveLengthAtPoint(this._plate.StartPoint);
                        double endPr = prPanel.Panel.GetCurveLengthAtPoint(this._plate.EndPoint);

                        double startEpp = prPanel.Panel.GetCurveLengthAtPoint(epp.StartPoint);
                        double endEpp = prPanel.Panel.GetCurveLengthAtPoint(epp.EndPoint);

                        double eppLen = Math.Abs(endEpp - startEpp);
                        if (eppLen > 0)
                        {
                            if (PrUtils.GetOverlapLength(startPr, endPr, startEpp, endEpp) / eppLen > 0.8)
                            {
                                result = true;
                            }
                        }

                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsDeckStringer
        {
            get
            {
                // A strength-deck plate on a ship that is not a bulk carrier and has an inner
                // side, whose outermost end in absolute Y lies beyond the inner-side Y given by
                // the cross section. A missing panel or cross section gives false.
                bool result = false;
                // 205g
                if (IsStrengthDeck)
                {
                    if (this.prPanel != null)
                    {
                        if (this.prPanel.prCrossSection != null)
                        {
                            if (!this.prPanel.prCrossSection.IsBulkCarrier && this.prPanel.prCrossSection.HasInnerSide())  //E-bulk carrier should not be included!
                            {
                                // For example, with the inner side at Y 12000, a plate spanning Y
                                // 11000 to 13500 qualifies because 13500 is greater than 12000.
                                double yDefCSR = prPanel.prCrossSection.GetInnerSideY();
                                if (Math.Max(Math.Abs(Plate.StartPoint.Y), Math.Abs(Plate.EndPoint.Y)) > yDefCSR)
                                {
                                    // THe deck stringer is located within a distance of b1/2 from vessel's side
                                    
                                    result = true;
                                }
                            }
                        }
                      }
                }
                return result;
            }
        }
       



        /// <summary>
        /// Special CSR property that is calculated in the CrossSection
        /// </summary>
        public bool OverlapsBilge { get; set; }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsDeckInternalTankBoundary
        {
            get
            {
                // Only main deck, ETWD or EINT_UpperSide plates whose Level2Position equals 0
                // qualify, and then only when they are fully watertight.
                if (Level1Position == MEnumLevel1.EDSL_Main
                    || Level1Position == MEnumLevel1.ETWD
                    || Level1Position == MEnumLevel1.EINT_UpperSide)
                {
                    if (Level2Position == 0)
                    {
                        return IsCompartmentBoundary;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsPrimarySupportMember
        {
            get
            {
                return PrUtils.IsPrimarySupportMember(Level1Position, Level2Position);
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsGirderFlange
        {
            get
            {
                return PcUtils.IsGirderFlange(Level2Position);
            }
        }



        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsDoubleBottomCenterlineGirder
        {
            get
            {
                // Needs the double-bottom girder codes and both ends within 0.1 of Y = 0; missing
                // end points give false.
                if (Plate == null) return false;
                if (Plate.StartPoint == null) return false;
                if (Plate.EndPoint == null) return false;
                return PcUtils.IsDoubleBottomGirder(Level1Position, Level2Position) &&
                    Math.Abs(Plate.StartPoint.Y) < 0.1 && Math.Abs(Plate.EndPoint.Y) < 0.1;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsOtherBottomGirder
        {
            get
            {
                // Excludes the centreline girder, so a plate is never both a centreline girder and
                // an other bottom girder.
                return !IsDoubleBottomCenterlineGirder && PcUtils.IsOtherBottomGirder(Level1Position, Level2Position);
            }
        }


     

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsLowerStrakeOfCLWashBulkhead
        {
            // Applies to a longitudinal wash bulkhead plate with both ends within 0.1 of the
            // centreline.
            get
            {
                if (prPanel == null) return false;
                if (Plate == null) return false;
                if (Plate.StartPoint == null) return false;
                if (Plate.EndPoint == null) return false;
                if (!IsLongitudinalWashBulkhead) return false;
                if (Math.Abs(Plate.StartPoint.Y) > 0.1 || Math.Abs(Plate.EndPoint.Y) > 0.1) return false;

                List<PrPlate> prPlates = new List<PrPlate>();
                // Searches from the end with the lower Z. GetAdjacentPlates then looks 5 to 10
                // curve-length units beyond that end.
                if (Plate.StartPoint.Z < Plate.EndPoint.Z)
                {
                    GetAdjacentPlates(Plate.StartPoint, 10, prPlates);
                }
                else
                {
                    GetAdjacentPlates(Plate.EndPoint, 10, prPlates);
                }
                // The plate is the lower strake when nothing is found there, or when the first
                // plate found is not part of a longitudinal wash bulkhead.
                if (prPlates.Count <= 0) return true;
                return !prPlates[0].IsLongitudinalWashBulkhead;
            }
        }


        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsWatertightGirder
        {
            get
            {
                // Any defined Level2 code combined with full watertightness; Level2Position
                // Undefined always gives false.
                return Level2Position != MEnumLevel2.Undefined && IsWatertight;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public bool IsSideStringer
        {
            get
            {
                return PcUtils.IsSideStringer(Level1Position, Level2Position);
            }
        }

        /// <summary>
        /// Height Above Freeboard Deck
        /// </summary>
        protected override double HeightAboveFreeboard
        {
            // Height of the lower end above the freeboard height at side. For a sloping plate a
            // tolerance is added, so ends at Z 1000 and 2000 with freeboard 1000 give TOLERANCE
            // rather than 0, while a horizontal plate at that height gives exactly 0.
            get
            {
                double above = Math.Min(_plate.StartPoint.Z, _plate.EndPoint.Z);
                if (_plate.StartPoint.Z != _plate.EndPoint.Z)
                {
                    above += MConst.TOLERANCE;
                }
                double freeboardHeight = prPanel.prCrossSection.FreeboardHeightAtSide; ;
                return above - freeboardHeight;
            }
        }

        public bool IsBetweenDrySpaces
        {
            get
            {
                // Needs at least one EPP and every EPP to lie between dry spaces; a plate without
                // EPPs gives false.
                if (_EPPs.Count <= 0) return false;
                bool betweenDrySpaces = true;
                foreach (PrEPP epp in _EPPs)
                {
                    if (!epp.IsBetweenDrySpaces)
                    {
                        betweenDrySpaces = false;
                    }
                }
                return betweenDrySpaces;
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public string Steel
        {
            get
            {
                if (_plate == null) return "";

                return PrUtils.SteelGrade(_plate.Material);
            }
        }

        /// <summary>
        /// Special CSR property
        /// </summary>
        public GALDALOR.Nauticus.Hull.Model.Material MaterialLib
        {
            get
            {
                // Resolves the plate's material through its reference id in the hull model's
                // material library.
                return prPanel.prCrossSection.HullModelShip.Materials.GetMaterialById(_plate.Material.RefIdToCMaterials, true);
            }
        }

        public double BendingEfficiency
        {
            get
            {
                if (_plate == null) return 0;

                return _plate.BendingEfficiency;
            }
        }

        public double ShearEfficiency
        {
            get
            {
                if (_plate == null) return 0;

                return _plate.ShearEfficiency;
            }
        }

        public bool IsWatertight
        {
            // Collects the panel segments between the plate ends and requires all of them to be
            // watertight. Enumerable.All returns true for an empty segment list, so a plate with
            // no segments counts as watertight.
            get
            {
                if (Plate == null) return false;
                if (this.prPanel == null) return false;
                List<MSegment> segments = new List<MSegment>();
                prPanel.GetSegments(Plate.StartPoint, Plate.EndPoint, segments);
                return segments.All(PrUtils.IsSegmentWatertight);
            }
        }

        /// <summary>
        /// Needs at least one watertight segment; Enumerable.Any returns false for an empty list.
        /// </summary>
        public bool IsPartlyWatertight
        {
            get
            {
                if (Plate == null) return false;
                if (this.prPanel == null) return false;
                List<MSegment> segments = new List<MSegment>();
                prPanel.GetSegments(Plate.StartPoint, Plate.EndPoint, segments);
                return segments.Any(PrUtils.IsSegmentWatertight);
            }
        }


        /// <summary>
        /// Checked only for bilge plates. The loop stops at the first EPP whose check succeeds; the
        /// out values of that check are not used here.
        /// </summary>
        public bool IsBilgePlatingWithoutLongStiffening
        {
            get
            {
                if (!IsBilge)
                {
                    return false;
                }
                bool found = false;
                for (int i = 0; i < _EPPs.Count && !found; i++)
                {
                    PrEPP epp = _EPPs[i];
                    double gammaM = 0;
                    double s = 0;
                    double l = 0;
                    double k = 0;
                    if (epp.IsBilgePlatingWithoutLongStiffening(out gammaM, out s, out l, out k))
                    {
                        found = true;
                    }
                }
                return found;
            }
        }

        /// <summary>
        /// Curve-length distance from this plate's end point to the bilge start stiffener. A
        /// missing panel or stiffener gives -1, which IsBilgeStartAdjacentPlate treats as not
        /// adjacent. For example, a plate end at 3200 and a stiffener at 3050 give 150.
        /// </summary>
        public double Bilge_DS1PlateSeam
        {
            get
            {
                if (prPanel?.Panel == null || prPanel?.BilgeStartStiffener == null)
                {
                    return -1;
                }
                double plCurLen = prPanel.Panel.GetCurveLengthAtPoint(this.EndPoint);
                double stiffCurLen = prPanel.BilgeStartStiffener.Stiffener.CurveDistance;
                double result=Math.Abs(plCurLen - stiffCurLen);
                return result;
            }
        }
        /// <summary>
        /// Mirror of Bilge_DS1PlateSeam: measures from this plate's start point to the bilge end
        /// stiffener, and also returns -1 when data is missing.
        /// </summary>
        public double Bilge_DS2PlateSeam
        {
            get
            {
                if (prPanel?.Panel == null || prPanel?.BilgeEndStiffener == null)
                {
                    return -1;
                }
                double plCurLen = prPanel.Panel.GetCurveLengthAtPoint(this.StartPoint);
                double stiffCurLen = prPanel.BilgeEndStiffener.Stiffener.CurveDistance;
                double result=Math.Abs(stiffCurLen - plCurLen);
                return result;
            }
        }

        /// <summary>
        /// True for a non-bilge plate whose curve-length span strictly straddles the bilge start
        /// stiffener. For example, a span of 2800 to 3300 with the stiffener at 3050 qualifies, but
        /// a span ending exactly at 3050 does not.
        /// </summary>
        public bool IsBilgeStartAdjacentPlate
        {
            get
            {
                if (prPanel?.BilgeStartStiffener?.Stiffener == null)
                {
                    return false;
                }
                if (prPanel?.Panel == null)
                {
                    return false;
                }
                bool isBilgeStartAdjacentplate = false;

                // The seam value itself is not compared; the check only turns its -1 "missing
                // data" result into false.
                if (Bilge_DS1PlateSeam < 0) return false;
                if (IsBilge) return false;

                double maxPC = Math.Max(prPanel.Panel.GetCurveLengthAtPoint(this.StartPoint),
                    prPanel.Panel.GetCurveLengthAtPoint(this.EndPoint));

                double minPC = Math.Min(prPanel.Panel.GetCurveLengthAtPoint(this.StartPoint),
                       prPanel.Panel.GetCurveLengthAtPoint(this.EndPoint));

                if (maxPC > prPanel.BilgeStartStiffener.Stiffener.CurveDistance && 
                    minPC < prPanel.BilgeStartStiffener.Stiffener.CurveDistance)
                {
                    isBilgeStartAdjacentplate = true;
                }

                return isBilgeStartAdjacentplate;
            }
        }

        /// <summary>
        /// Same straddle test as IsBilgeStartAdjacentPlate, applied to the bilge end stiffener.
        /// </summary>
        public bool IsBilgeEndAdjacentPlate
        {
            get
            {
                if (prPanel?.BilgeEndStiffener?.Stiffener == null)
                {
                    return false;
                }
                if (prPanel?.Panel == null)
                {
                    return false;
                }
                bool isBilgeEndAdjacentplate = false;

                if (Bilge_DS2PlateSeam < 0) return false;
                if (IsBilge) return false;

                double maxPC = Math.Max(prPanel.Panel.GetCurveLengthAtPoint(this.StartPoint),
                    prPanel.Panel.GetCurveLengthAtPoint(this.EndPoint));

                double minPC = Math.Min(prPanel.Panel.GetCurveLengthAtPoint(this.StartPoint),
                    prPanel.Panel.GetCurveLengthAtPoint(this.EndPoint));

                if (maxPC > prPanel.BilgeEndStiffener.Stiffener.CurveDistance &&
                    minPC < prPanel.BilgeEndStiffener.Stiffener.CurveDistance)
                {
                    isBilgeEndAdjacentplate = true;
                }
                return isBilgeEndAdjacentplate;
            }
        }

        public double MinNetThickness
        {
            get { return _minNetThickness; }
            // The setter keeps the largest value ever assigned: setting 8 and then 6 leaves 8.
            // Only CreateResultLists puts it back to 0.
            set
            {
                lock (_minThicknessLock)
                {
                    _minNetThickness = Math.Max(_minNetThickness, value);
                }
            }
        }        

        public double PolarReqNetThickness
        {
            get { return _polarReqNetThickness; }
            // Max-accumulating like MinNetThickness, under its own lock.
            set
            {
                lock (_polar_req_t_net_lock)
                {
                    _polarReqNetThickness = Math.Max(_polarReqNetThickness, value);
                }
            }          
        }

        public List<object> CorrosionAdditionResults => null;

        public List<object> SlendernessResults
        {
            get
            {
                return _slendernessResults;
            }
        }

        public List<object> MinThicknessResults
        {
            get
            {
                return _minThicknessResults;
            }
        }

        public List<object> EffectiveThicknessResults
        {
            get
            {
                return _effectiveThicknessResults;
            }
        }

        public List<object> IceClassResults
        {
            get
            {
                return _iceClassResults;
            }
        }

        public List<object> GrabResults
        {
            get
            {
                return _grabResults;
            }
        }

        /// <summary>
        /// Holds the result of berthing impact calculation
        /// </summary>
        public object BerthingImpactResult
        {
            get
            {
                return _berthingImpactResult;
            }
            set
            {
                _berthingImpactResult = value;
            }
        }

        /// <summary>
        /// ClearResults sets this to 0 and its result object to null when the plate is cleared.
        /// </summary>
        public double RequiredThicknessYielding { get; set; }
        public object ResultObjectRequiredThicknessYielding { get; set; }



        /// <summary>
        /// Built once and then cached. The list starts with the plate's two end curve lengths and
        /// adds each EPP's LCP position that lies strictly inside the plate span; the values are
        /// de-duplicated and sorted, and each one becomes a panel point carrying unit shear force,
        /// unit warping and static sectorial moment evaluated against the plate span.
        /// </summary>
        public ListPrLCP HullGirderStrengthLCPs
        {
            get
            {
                if (_hullGirderStrengthLCPs == null)
                {
                    double start = prPanel.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
                    double end = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);

                    List<double> distances = new List<double>();
                    distances.Add(start);
                    distances.Add(end);
                    foreach (PrEPP epp in _EPPs)
                    {
                        double epp_geo_len = prPanel.Panel.GetCurveLengthAtPoint(epp.LCP.Position);
                        // EPP LCPs at or outside the plate ends are skipped. For example, with a
                        // plate from 1000 to 1800 and EPP LCPs at 1400 and 2200, the distances
                        // become 1000, 1400 and 1800.
                        if (epp_geo_len > Math.Min(start, end) && epp_geo_len < Math.Max(start, end))
                        {
                            distances.Add(epp_geo_len);
                        }
                    }

                    // PrUtils.DoubleListDeleteIdentical is called with argument 1 before sorting,
                    // so the points come out in ascending curve length even when the plate's start
                    // lies after its end.
                    PrUtils.DoubleListDeleteIdentical(distances, 1);
                    PrUtils.DoubleListSort(distances);

                    _hullGirderStrengthLCPs = new ListPrLCP();
                    foreach (double distance in distances)
                    {
                        MPoint pos = new MPoint();
                        // Turns each curve length back into a point on the panel; that point
                        // becomes the LCP position.
                        prPanel.Panel.curNewPoint(distance, ref pos);
                        PrLCP lcp = new PrLCP(pos);
                        double shearForceZ;
                        prPanel.GetUnitShearForceZ(distance, start, end, out shearForceZ);
                        lcp.UnitShearForceZ = shearForceZ;
                        double warping;
                        prPanel.GetUnitWarping(distance, start, end, out warping);
                        lcp.UnitWarping = warping;
                        double staticSectorialMoment;
                        prPanel.GetStaticSectorialMoment(distance, start, end, out staticSectorialMoment);
                        lcp.StaticSectorialMoment = staticSectorialMoment;

                        _hullGirderStrengthLCPs.Add(lcp);
                    }
                }
                return _hullGirderStrengthLCPs;
            }
        }

        /// <summary>
        /// Delegates to GetHullGirderStrengthLCPsGross, which fills the separate gross cache.
        /// </summary>
        public ListPrLCP HullGirderStrengthLCPsGross
        {
            get
            {
                return GetHullGirderStrengthLCPsGross();
            }
        }

        /// <summary>
        /// Special CSR method to be used for Hull Girder Strength Result
        /// </summary>
        /// <returns>A ListPrLCP</returns>
        public ListPrLCP GetHullGirderStrengthLCPsGross()
        {
            // Built the same way as HullGirderStrengthLCPs but cached separately.
            // CreateResultLists drops only the net cache; ResetS11AProperties drops both.
            if (_hullGirderStrengthLCPsGross == null)
            {
                double start = prPanel.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
                double end = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);

                List<double> distances = new List<double>();
                distances.Add(start);
                distances.Add(end);
                foreach (PrEPP epp in _EPPs)
                {
                    double epp_geo_len = prPanel.Panel.GetCurveLengthAtPoint(epp.LCP.Position);
                    if (epp_geo_len > Math.Min(start, end) && epp_geo_len < Math.Max(start, end))
                    {
                        distances.Add(epp_geo_len);
                    }
                }

                PrUtils.DoubleListDeleteIdentical(distances, 1);
                PrUtils.DoubleListSort(distances);

                _hullGirderStrengthLCPsGross = new ListPrLCP();
                foreach (double distance in distances)
                {
                    MPoint pos = new MPoint();
                    prPanel.Panel.curNewPoint(distance, ref pos);
                    PrLCP lcp = new PrLCP(pos);
                    double shearForceZ;
                    prPanel.GetUnitShearForceZ(distance, start, end, out shearForceZ);
                    lcp.UnitShearForceZ = shearForceZ;
                    double warping;
                    prPanel.GetUnitWarping(distance, start, end, out warping);
                    lcp.UnitWarping = warping;
                    double staticSectorialMoment;
                    prPanel.GetStaticSectorialMoment(distance, start, end, out staticSectorialMoment);
                    lcp.StaticSectorialMoment = staticSectorialMoment;

                    _hullGirderStrengthLCPsGross.Add(lcp);
                }

            }
            return _hullGirderStrengthLCPsGross;
        }

        public double OriginalThickness { get; set; }

        public double OriginalShearEfficiency { get; set; }

        /// <summary>
        /// Implementation of the IPcPlate.RectPanels IPcPlate interface method
        /// </summary>
        /// <returns>A List of IPcRectPanel </returns>
        public List<IPcRectPanel> RectPanels
        {
            // Builds a new list on each read that exposes the EPPs as IPcRectPanel.
            get
            {
                List<IPcRectPanel> result = new List<IPcRectPanel>();
                foreach (PrEPP epp in EPPs)
                {
                    result.Add(epp);
                }
                return result;
            }
        }

        /// <summary>
        /// Calculates X-coordinate by using CrossSection XPosition
        /// Implementation of the IPcPlate.StartPoint_forReportingOnly IPcPlate interface method
        /// </summary>
        /// <returns>A IPcPoint</returns>
        public IPcPoint StartPoint_forReportingOnly
        {
            // Adds the cross section's X position to the plate's two-dimensional start point to
            // give a three-dimensional point for reports; a new object is created on each read.
            get
            {
                double y = this.StartPoint.Y;
                double z = this.StartPoint.Z;

                PanelPointClass result = new PanelPointClass();
                result.X = this.prPanel.prCrossSection.CrossSection.XPos;
                result.Y = y;
                result.Z = z;
                return result;
            }
        }

        /// <summary>
        /// Calculates X-coordinate by using CrossSection XPosition
        /// Implementation of the IPcPlate.EndPoint_forReportingOnly IPcPlate interface method
        /// </summary>
        /// <returns>A IPcPoint</returns>
        public IPcPoint EndPoint_forReportingOnly
        {
            // Same construction as StartPoint_forReportingOnly, using the end point.
            get
            {
                double y = this.EndPoint.Y;
                double z = this.EndPoint.Z;

                PanelPointClass result = new PanelPointClass();
                result.X = this.prPanel.prCrossSection.CrossSection.XPos;
                result.Y = y;
                result.Z = z;
                return result;
            }
        }

        /// <summary>
        /// Implementation of the IPcPlate.MaterialTypeId IPcPlate interface method
        /// </summary>
        /// <returns>A MEnumSteelType</returns>
        public MEnumSteelType MaterialTypeId
        {
            get
            {
                return Plate.Material.MaterialTypeId;
            }
        }

        /// <summary>
        /// Implementation of the IPcPlate.TensileStrength IPcPlate interface method
        /// </summary>
        /// <returns>A double</returns>
        public double TensileStrength
        {
            get
            {
                return Plate.Material.TensileStrength;
            }
        }

        /// <summary>
        /// Implementation of the IPcPlate.MaterialName IPcPlate interface method
        /// </summary>
        /// <returns>A string</returns>
        public string MaterialName
        {
            get
            {
                return Plate.Material.Name;
            }
        }

        /// <summary>
        /// Implementation of the IPcPlate.MaterialId IPcPlate interface method
        /// </summary>
        /// <returns>A int</returns>
        public int MaterialId
        {
            get
            {
                return Plate.Material.RefIdToCMaterials;
            }
        }

        public bool ValidPositionCode
        {
            // Always true; no position-code validation is done at plate level.
            get { return true; }
        }

        public bool PlateIsSuperstructurePartOfShell
        {
            // True when either cross-section check accepts the plate: the superstructure exposed
            // deck as part of the shell, or the superstructure side as part of the side shell.
            get
            {
                if (!this.prPanel.prCrossSection.IsSuperstructureExposedDeckPartOfShell(this)
                     && !this.prPanel.prCrossSection.IsSuperstructureSidePartOfSideShell(this))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Implementation of the IPcPlate.Breadth IPcPlate interface method
        /// </summary>
        public double Breadth
        {
            get
            {
                if (_plate != null)
                {
                    return _plate.Breadth;
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Returns the model plate's gross area, or 0 without a model plate.
        /// </summary>
        public double Area
        {
            get
            {
                if (_plate != null)
                {
                    return _plate.GrossArea;
                }
                return 0.0;
            }
        }

        public double CutOutArea
        {
            get
            {
                if (_plate != null)
                {
                    return _plate.CutOutArea;
                }
                return 0.0;
            }
        }

        public List<object> WeldingResults => _weldingResults;

        #endregion

        #region methods

        /// <summary>
        /// Cuts the plate into EPPs. prPanel.EPPEndPositions supplies ascending curve-length
        /// breakpoints; each consecutive pair whose interval overlaps the plate span by more than 5
        /// becomes a candidate PrEPP, which is kept if the rule-category test allows an LCP and
        /// CreateLCP succeeds. Any missing plate, panel or end point leaves the list empty.
        /// </summary>
        private void CreateCapacityModels()
        {
            if (_plate == null)
            {
                return;
            }
            if (_plate.Panel == null)
            {
                return;
            }
            if (_plate.StartPoint == null)
            {
                return;
            }
            if (_plate.EndPoint == null)
            {
                return;
            }
            List<double> endPositions = prPanel.EPPEndPositions;

            double start = _plate.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
            double end = _plate.Panel.GetCurveLengthAtPoint(_plate.EndPoint);

            // For example, with end positions 0, 700, 1400 and 2100 and a plate from 600 to 1500,
            // the three intervals overlap the plate by 100, 700 and 100, and all of them exceed 5.
            for (int i = 0; i < endPositions.Count - 1; i++)
            {
                double from = endPositions[i];
                double to = endPositions[i + 1];
                double len = PrUtils.GetOverlapLength(start, end, from, to);
                if (len > 5)
                {
                    int prior = 0;
                    MPoint eppStartPoint = new MPoint();
                    MPoint eppEndPoint = new MPoint();
                    // Both points are placed by curve distance from the panel's start node, with
                    // prior passed by reference through both calls.
                    this._plate.Panel.curNewPoint(this._plate.Panel.StartNode, from, MEnumDistRef.DISTCURVE, eppStartPoint, ref prior);
                    this._plate.Panel.curNewPoint(this._plate.Panel.StartNode, to, MEnumDistRef.DISTCURVE, eppEndPoint, ref prior);
                    bool symmetric = false;
                    // Only the first and last intervals can touch a panel end, so the symmetry
                    // check runs there: at the first interval's start point and at the last
                    // interval's end point.
                    if (i == 0)
                    {
                        symmetric = prPanel.IsEPPAtPanelEndSymmetric(eppStartPoint);
                    }
                    else if (i + 1 == endPositions.Count - 1)
                    {
                        symmetric = prPanel.IsEPPAtPanelEndSymmetric(eppEndPoint);
                    }

                    // The EPP receives this plate as its owner, so its own properties can read
                    // plate data such as thicknesses.
                    PrEPP result = new PrEPP(this, eppStartPoint, eppEndPoint, symmetric);
                    bool createLCP = true;
                    // Rule categories not listed in this switch keep createLCP true.
                    switch (prPanel.prCrossSection.RuleCategory)
                    {
                        case RuleCategories.EIRClass:
                        case RuleCategories.ETDolwinTooql:
                            // The overlap must reach a quarter of the EPP spacing, or the plate
                            // must lie entirely within the interval. For example, a spacing of 800
                            // needs an overlap of 200 unless the whole plate is shorter than that.
                            createLCP = len >= 0.25 * result.GetSpacing() || len >= Math.Abs(end - start);
                            break;
                        case RuleCategories.CSR_Bulk:
                        case RuleCategories.CSR_Tank:
                        case RuleCategories.ECSR_Passenger:
                        case RuleCategories.ECSR_ContainerShips:
                        case RuleCategories.ECSR_RoRo:
                            {
                                // An EPP whose long side runs longitudinally is always kept. A
                                // transverse EPP with an aspect ratio above 2 needs an overlap of
                                // more than half its short side, or the whole plate span within
                                // tolerance. For example, with long side 2400 and short side 800
                                // (ratio 3), the overlap must exceed 400.
                                if (result.LongSideDirection == LongSideDirectionEnum.Longitudinal)
                                {
                                    createLCP = true;
                                }
                                else if ((result.LongSideLength / result.ShortSideLength) > 2)
                                {
                                    createLCP = (len > (result.ShortSideLength / 2) || len >= Math.Abs(end - start) - MConst.TOLERANCE);
                                }
                                else
                                {
                                    createLCP = true;
                                }
                            }
                            break;
                    }
                    if (createLCP)
                    {
                        // CreateLCP decides the final inclusion; an EPP whose LCP cannot be
                        // created is dropped.
                        if (result.CreateLCP())
                        {
                            _EPPs.Add(result);
                        }
                    }
                }
            }
            // Post-processing for the CSR-type categories: a bilge EPP without longitudinal
            // stiffening at either end of the list is dropped when the plate only just reaches
            // into it.
            if (prPanel.prCrossSection.RuleCategory == RuleCategories.CSR_Bulk
                        || prPanel.prCrossSection.RuleCategory == RuleCategories.CSR_Tank
                        || prPanel.prCrossSection.RuleCategory == RuleCategories.ECSR_Passenger
                        || prPanel.prCrossSection.RuleCategory == RuleCategories.ECSR_ContainerShips
                        || prPanel.prCrossSection.RuleCategory == RuleCategories.ECSR_RoRo
                      )
            {
                if (_EPPs.Count > 1)
                {
                    if (IsBottom || IsSide || IsWetDeck)
                    {
                        // Start-side case: the first EPP is bilge plating without longitudinal
                        // stiffening, the second has a longitudinal long side, and the panel
                        // radius at the plate start is not positive. If the plate overlaps the
                        // first EPP by less than a quarter of the second EPP's short side, the
                        // first EPP is removed; for example, a short side of 800 gives a threshold
                        // of 200.
                        if (_EPPs[0].IsBilgePlatingWithoutLongStiffening() && _EPPs[1].LongSideDirection == LongSideDirectionEnum.Longitudinal
                            && prPanel.GetRadius(start) <= 0)
                        {
                            double curLenStartPoint0 = _plate.Panel.GetCurveLengthAtPoint(_EPPs[0].StartPoint);
                            double curLenEndPoint0 = _plate.Panel.GetCurveLengthAtPoint(_EPPs[0].EndPoint);
                            double overlap = PrUtils.GetOverlapLength(curLenStartPoint0, curLenEndPoint0, start, end);
                            if (overlap < _EPPs[1].ShortSideLength / 4)
                            {
                                _EPPs.RemoveAt(0);
                                return;
                            }
                        }
                        else if (_EPPs[_EPPs.Count - 1].IsBilgePlatingWithoutLongStiffening() && _EPPs[_EPPs.Count - 2].LongSideDirection == LongSideDirectionEnum.Longitudinal
                            && prPanel.GetRadius(end) <= 0)
                        {
                            // Mirror of the start case at the end of the list. It is reached only
                            // when the start-side conditions did not all hold, and it takes the
                            // radius at the plate end.
                            double curLenStartPoint0 = _plate.Panel.GetCurveLengthAtPoint(_EPPs[_EPPs.Count - 1].StartPoint);
                            double curLenEndPoint0 = _plate.Panel.GetCurveLengthAtPoint(_EPPs[_EPPs.Count - 1].EndPoint);
                            double overlap = PrUtils.GetOverlapLength(curLenStartPoint0, curLenEndPoint0, start, end);
                            // The end side uses a quarter of the neighbouring EPP's short side as
                            // threshold, as at the start side.
                            if (overlap < _EPPs[_EPPs.Count - 2].ShortSideLength / 4)
                            {
                                _EPPs.RemoveAt(_EPPs.Count - 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Measures the angle between the plate's Y-Z direction and (0,1,0), the Y direction in
        /// myVector's component order, and folds it into 0 to 90 degrees. For example, a rise of 10
        /// over 1000 in Y gives about 0.57 degrees, which counts as horizontal.
        /// </summary>
        public bool IsHorizontal()
        {
            if (_plate == null)
            {
                return false;
            }
            if (_plate.StartPoint == null || _plate.EndPoint == null)
            {
                return false;
            }

            Vector myVector = new Vector(0, _plate.EndPoint.Y - _plate.StartPoint.Y, _plate.EndPoint.Z - _plate.StartPoint.Z);
            Vector verticalVector = new Vector(0, 1, 0);

            double angle = verticalVector.angle(myVector);
            // Folding makes a plate drawn from right to left, at about 179 degrees, count the same
            // as one drawn at 1 degree.
            if (angle > 90)
            {
                angle = 180 - angle;
            }
            return angle <= 2; // It is defined as horizontal if within 2 degrees
        }

        /// <summary>
        /// Returns the panel point halfway between the plate ends in curve length, or null when any
        /// input is missing; IsPSMInDoubleSkinConstruction uses it to find the segment at
        /// mid-plate.
        /// </summary>
        private MPoint GetPointAtMiddleLength()
        {
            if (_plate == null || prPanel == null || prPanel.Panel == null || _plate.StartPoint == null || _plate.EndPoint == null)
            {
                return null;
            }

            double start = _plate.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
            double end = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);

            int prior = 0;
            MPoint halfTpoint = new MPoint();
            prPanel.Panel.curNewPoint(prPanel.Panel.StartNode, (start + end) / 2, MEnumDistRef.DISTCURVE, halfTpoint, ref prior);
            return halfTpoint;
        }

        /// <summary>
        /// Asks the panel for position codes over the plate's curve-distance span and stores the
        /// bilge-overlap flag. Without a panel, the codes keep their earlier values.
        /// </summary>
        private void CalculatePositionCodes()
        {
            if (prPanel == null) return;

            double start = this._plate.CurveDistance;
            double end = this._plate.getEndCurveDistance();
            MEnumLevel1 lv1;
            MEnumLevel2 lv2;
            bool og;
            prPanel.CalculatePositionCodes(start, end, out lv1, out lv2, out og);
            Level1Position = lv1;
            Level2Position = lv2;
            OverlapsBilge = og;

            // A side plate whose upper end is more than 50 above a level 50 below the deck corner
            // Z is reclassified as SIDE. For example, with the deck corner at 20000, a top at
            // 19960 is above 19950 and is reclassified.
            if (IsSide && prPanel.prCrossSection != null)
            {
                double maxZ = Math.Max(_plate.StartPoint.Z, _plate.EndPoint.Z);
                double deckCornerY = 0;
                double deckCornerZ = 0;
                prPanel.prCrossSection.GetDeckCorner(out deckCornerY, out deckCornerZ);
                if (maxZ > deckCornerZ - 50)
                {
                    Level1Position = MEnumLevel1.SIDE;
                }
            }
        }

        /// <summary>
        /// Acts only when startPoint lies within 5 of one of the plate's ends. Found plates are
        /// appended to prPlates, which is never cleared, so callers pass a fresh list. When the
        /// point is within 5 of both ends, the start end is used.
        /// </summary>
        public void GetAdjacentPlates(MPoint startPoint, double distance, List<PrPlate> prPlates)
        {
            if (startPoint == null)
            {
                return;
            }
            if (prPlates == null)
            {
                return;
            }
            if (_plate == null)
            {
                return;
            }
            if (prPanel == null)
            {
                return;
            }
            if (prPanel.Panel == null)
            {
                return;
            }

            double start = prPanel.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
            double end = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);
            if (startPoint.Distance(_plate.StartPoint) < 5 || startPoint.Distance(_plate.EndPoint) < 5)
            {
                double searchStart = 0, searchEnd = 0;
                if (startPoint.Distance(_plate.StartPoint) < 5)
                {
                    // For example, with the start at 2000 and distance 10, the window before the
                    // start is 1990 to 1995 and the window after the end is end+5 to end+10. The
                    // 5-unit gap keeps this plate itself out of the search.
                    searchStart = start - distance;
                    searchEnd = start - 5;
                }
                else if (startPoint.Distance(_plate.EndPoint) < 5)
                {
                    searchStart = end + 5;
                    searchEnd = end + distance;
                }
                List<MPlate> plates = new List<MPlate>();
                prPanel.GetPlates(searchStart, searchEnd, plates);
                foreach (var plate in plates)
                {
                    // Panel plates that have no PrPlate wrapper are skipped.
                    PrPlate prPlate = prPanel.GetPrPlate(plate);
                    if (prPlate != null)
                    {
                        prPlates.Add(prPlate);
                    }
                }
            }
        }

        /// <summary>
        /// Largest net thickness among the neighbours GetAdjacentPlates finds from the given Y and
        /// Z, or 0 when none is found.
        /// </summary>
        public double GetMaxNetThicknessAdjacentPlates(double startPointY, double startPointZ, double distance)
        {
            MPoint pos = new MPoint(startPointY, startPointZ);
            List<PrPlate> adjacentPrPlates = new List<PrPlate>();
            GetAdjacentPlates(pos, distance, adjacentPrPlates);

            double netThickness = 0;
            foreach (PrPlate plate in adjacentPrPlates)
            {
                netThickness = Math.Max(netThickness, plate.NetThickness);
            }
            return netThickness;
        }

        /// <summary>
        /// Like GetMaxNetThicknessAdjacentPlates, but when both end coordinates are given,
        /// neighbours must lie inside the span between the two points widened by 1 on each side.
        /// Here maxT holds the lower bound and minT the upper bound. For example, with points at
        /// 1000 and 1600, a neighbour spanning 1005 to 1500 stays while one spanning 950 to 1500 is
        /// removed.
        /// </summary>
        public double GetMaxNetThicknessAdjacentPlatesEntirelyWithin(double startPointY, double startPointZ, double? endPointY, double? endPointZ, double distance)
        {
            if (prPanel == null) return 0;
            if (prPanel.Panel == null) return 0;
            MPoint pos = new MPoint(startPointY, startPointZ);
            MPoint pos1 = null;
            if (endPointY != null && endPointZ != null)
            {
                pos1 = new MPoint((double)endPointY, (double)endPointZ);
            }
            List<PrPlate> adjacentPrPlates = new List<PrPlate>();
            GetAdjacentPlates(pos, distance, adjacentPrPlates);

            if (pos1 != null)
            {
                double maxT = Math.Min(prPanel.Panel.GetCurveLengthAtPoint(pos), prPanel.Panel.GetCurveLengthAtPoint(pos1)) - 1;
                double minT = Math.Max(prPanel.Panel.GetCurveLengthAtPoint(pos), prPanel.Panel.GetCurveLengthAtPoint(pos1)) + 1;

                for (int i = 0; i < adjacentPrPlates.Count; i++)
                {
                    PrPlate plate = adjacentPrPlates[i];
                    double crCurLen = Math.Min(prPanel.Panel.GetCurveLengthAtPoint(plate.Plate.StartPoint), prPanel.Panel.GetCurveLengthAtPoint(plate.Plate.EndPoint));
                    double crCurLen2 = Math.Max(prPanel.Panel.GetCurveLengthAtPoint(plate.Plate.StartPoint), prPanel.Panel.GetCurveLengthAtPoint(plate.Plate.EndPoint));
                    if (crCurLen < maxT || crCurLen2 > minT)
                    {
                        adjacentPrPlates.RemoveAt(i);
                        // Stepping i back makes the loop examine the element that moved into slot
                        // i after the removal.
                        i--;
                    }
                }
            }

            double netThickness = 0;
            foreach (PrPlate plate in adjacentPrPlates)
            {
                netThickness = Math.Max(netThickness, plate.NetThickness);
            }
            return netThickness;
        }

        /// <summary>
        /// Returns the first EPP whose curve-length span, widened by 0.01 on each side, contains
        /// pl; at a shared boundary the earlier EPP in the list wins, and no match gives null.
        /// </summary>
        public PrEPP GetEPP(double pl)
        {
            if (prPanel == null) return null;
            if (prPanel.Panel == null) return null;
            PrEPP result = null;
            for (int i = 0; i < _EPPs.Count && result == null; i++)
            {
                PrEPP epp = _EPPs[i];
                double s1 = prPanel.Panel.GetCurveLengthAtPoint(epp.StartPoint);
                double s2 = prPanel.Panel.GetCurveLengthAtPoint(epp.EndPoint);
                if (pl + 0.01 >= Math.Min(s1, s2) && pl - 0.01 <= Math.Max(s1, s2))
                {
                    result = epp;
                }
            }
            return result;
        }

        public PrEPP GetEPP(MPoint pos)
        {
            if (pos == null) return null;
            if (prPanel == null) return null;
            if (prPanel.Panel == null) return null;
            // Converts the point with curLen rather than GetCurveLengthAtPoint before the span
            // search.
            double l = prPanel.Panel.curLen(pos);
            return this.GetEPP(l);
        }

        /// <summary>
        /// Looks up the EPP at the plate's mid curve length; for example, a plate from 1000 to 1800
        /// looks at 1400. GetCurrentCsisCompartment and GetAdjacentCsisCompartment rely on it.
        /// </summary>
        public PrEPP GetEPPAtMiddleLenght()
        {
            if (_plate == null || prPanel == null || prPanel.Panel == null || _plate.StartPoint == null || _plate.EndPoint == null)
            {
                return null;
            }
            double start = prPanel.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
            double end = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);
            double middleLen = (start + end) / 2;
            return GetEPP(middleLen);
        }

        public bool IsBottomCentreGider
        {
            get
            {
                // Needs PlateKeel and LongMem codes with both ends within 10 of the centreline.
                if (Level1Position == MEnumLevel1.ECOT_PlateKeel &&
                    Level2Position == MEnumLevel2.ESTR_LongMem &&
                    Math.Abs(_plate.StartPoint.Y) < 10 && Math.Abs(_plate.EndPoint.Y) < 10)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same centre-girder test, plus the upper end must rise more than distance above the
        /// bottom height at Y = 0. For example, with a bottom height of 2000 and distance 500, a
        /// top at Z 2600 qualifies.
        /// </summary>
        public bool IsBottomCentreGiderWithinDistanceAboveKeel(double distance)
        {
            if (Level1Position == MEnumLevel1.ECOT_PlateKeel &&
                Level2Position == MEnumLevel2.ESTR_LongMem &&
                Math.Abs(_plate.StartPoint.Y) < 10 && Math.Abs(_plate.EndPoint.Y) < 10)
            {
                double height = prPanel.prCrossSection.GetBottomHeightAtY(0);
                return Math.Max(_plate.StartPoint.Z, _plate.EndPoint.Z) > height + distance;
            }
            return false;
        }

        /// <summary>
        /// For girder-web codes, walks the segments under the plate and returns true as soon as a
        /// segment's node is free (the segment is its only one) or carries another segment coded
        /// GIRDERFLG. The start node is checked before the end node; other codes, or no match, give
        /// false.
        /// </summary>
        public bool IsGirderWebInSingleSkinConstruction()
        {
            if (Level2Position == MEnumLevel2.ESTR_LongMem ||
                Level2Position == MEnumLevel2.ESTR_VertHorzGird)
            {
                List<MSegment> segments = new List<MSegment>();
                prPanel.GetSegments(Plate.StartPoint, Plate.EndPoint, segments);
                foreach (MSegment segment in segments)
                {
                    if (segment.StartNode.Segments.Count > 1)
                    {
                        foreach (MSegment segment0 in segment.StartNode.Segments)
                        {
                            if (segment0 != segment && segment0.Level2Position == MEnumLevel2.GIRDERFLG)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                    if (segment.EndNode.Segments.Count > 1)
                    {
                        foreach (MSegment segment0 in segment.EndNode.Segments)
                        {
                            if (segment0 != segment && segment0.Level2Position == MEnumLevel2.GIRDERFLG)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For a girder web in an accepted Level1 position, follows the run of segments that share
        /// the mid-plate segment's position codes in both directions until the run stops. Both end
        /// nodes of the run must then carry a segment with undefined Level2 and an accepted Level1
        /// code.
        /// </summary>
        public bool IsPSMInDoubleSkinConstruction()
        {
            if (Level2Position != MEnumLevel2.ESTR_LongMem &&
                  Level2Position != MEnumLevel2.ESTR_VertHorzGird)
            {
                return false;
            }

            // The same list checks both the plate's own Level1 code and the Level1 codes of the
            // plating found at the run's ends.
            List<MEnumLevel1> acceptedPosition = new List<MEnumLevel1>();
            acceptedPosition.Add(MEnumLevel1.ECOT_PlateKeel);
            acceptedPosition.Add(MEnumLevel1.SIDE);
            acceptedPosition.Add(MEnumLevel1.ECOT_KeelDesc);
            acceptedPosition.Add(MEnumLevel1.SIDE);
            acceptedPosition.Add(MEnumLevel1.ECOT_CurvedplateAff);
            acceptedPosition.Add(MEnumLevel1.BILGE);
            acceptedPosition.Add(MEnumLevel1.SHEER);
            acceptedPosition.Add(MEnumLevel1.ECOT_CurvedplateAft);
            acceptedPosition.Add(MEnumLevel1.SIDE);
            acceptedPosition.Add(MEnumLevel1.EDSL_Main);
            acceptedPosition.Add(MEnumLevel1.GBOTTOM);
            acceptedPosition.Add(MEnumLevel1.ETWD);

            if (!acceptedPosition.Contains(Level1Position))
            {
                return false;
            }

            MSegment psmSegment = prPanel.GetSegment(this.GetPointAtMiddleLength());
            if (psmSegment == null)
            {
                return false;
            }
            MSegment start0 = psmSegment;
            MSegment end0 = psmSegment;

            MNode start = psmSegment.StartNode;
            MNode end = psmSegment.EndNode;

            int counter = 0;
            bool tst;
            tst = true;
            while (tst)
            {
                counter++;
                // The 1000-step cap ends the walk with false when the segments form a loop that
                // would never stop.
                if (counter > 1000)
                {
                    return false;
                }
                MSegment foundSeg = null;
                foreach (var psmConnSeg in start.Segments)
                {
                    if (psmConnSeg != start0 && psmConnSeg.Level1Position == start0.Level1Position &&
                        psmConnSeg.Level2Position == start0.Level2Position)
                    {
                        foundSeg = psmConnSeg;
                        // Moves to the far node of the found segment, whichever way it is
                        // oriented; if several segments match at one node, the last one found is
                        // followed.
                        if (psmConnSeg.StartNode == start)
                        {
                            start = psmConnSeg.EndNode;
                        }
                        else
                        {
                            start = psmConnSeg.StartNode;
                        }
                    }
                }

                if (foundSeg != null)
                {
                    start0 = foundSeg;
                }
                else
                {
                    tst = false;
                }
            }

            counter = 0;
            tst = true;
            while (tst)
            {
                counter++;
                if (counter > 1000)
                {
                    return false;
                }
                MSegment foundSeg = null;
                foreach (var psmConnSeg in end.Segments)
                {
                    if (psmConnSeg != end0 &&
                        psmConnSeg.Level1Position == end0.Level1Position &&
                        psmConnSeg.Level2Position == end0.Level2Position)
                    {
                        foundSeg = psmConnSeg;
                        if (psmConnSeg.EndNode == end)
                        {
                            end = psmConnSeg.StartNode;
                        }
                        else
                        {
                            end = psmConnSeg.EndNode;
                        }
                    }
                }

                if (foundSeg != null)
                {
                    end0 = foundSeg;
                }
                else
                {
                    tst = false;
                }
            }
            bool hasBhdAtStart = false;
            foreach (var segment in start.Segments)
            {
                if (segment.Level2Position == MEnumLevel2.Undefined
                    && acceptedPosition.Contains(segment.Level1Position))
                {
                    hasBhdAtStart = true;
                }
            }
            bool hasBhdAtEnd = false;
            foreach (var segment in end.Segments)
            {
                if (segment.Level2Position == MEnumLevel2.Undefined
                    && acceptedPosition.Contains(segment.Level1Position))
                {
                    hasBhdAtEnd = true;
                }
            }
            return hasBhdAtStart && hasBhdAtEnd;
        }

        /// <summary>
        /// Applies the condition to the panel segments lying between the plate's end points.
        /// </summary>
        private bool AnySegmentMeetsCondition(Func<MSegment, bool> condition)
        {
            List<MSegment> segments = new List<MSegment>();
            prPanel.GetSegments(Plate.StartPoint, Plate.EndPoint, segments);
            return segments.Any(condition);
        }

        /// <summary>
        /// Requires full watertightness, then compares the CSR types of each segment's left and
        /// right CSIS compartments with the requested types as ints. One matching side on one
        /// segment is enough.
        /// </summary>
        public bool IsBoundaryOf(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            if (!IsCompartmentBoundary) return false;

            var validCompTypes = compartmentTypes.Cast<int>().ToList();
            return AnySegmentMeetsCondition(delegate (MSegment segment)
            {
                return
                validCompTypes.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(this.leftCsisCompartment(segment)))
                ||
                validCompTypes.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(this.rightCsisCompartment(segment)));
            });
        }

        /// <summary>
        /// Same compartment test as IsBoundaryOf, but it only requires at least one watertight
        /// segment.
        /// </summary>
        public bool IsPartlyBoundaryOf(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            if (!IsPartlyCompartmentBoundary) return false;

            var validCompTypes = compartmentTypes.Cast<int>().ToList();
            return AnySegmentMeetsCondition(delegate (MSegment segment)
            {
                return
                validCompTypes.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(this.leftCsisCompartment(segment)))
                ||
                validCompTypes.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(this.rightCsisCompartment(segment)));
            });
        }

        /// <summary>
        /// Covers bottom, bilge, side, sheer strake and superstructure side; unlike HullEnvelope it
        /// includes no decks.
        /// </summary>
        public bool Shell()
        {
            if (IsBottom ||
                IsBilge ||
                IsSide ||
                IsSheerStrake ||
                IsSuperstructureSide)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds wet, weather, poop and forecastle decks to the shell positions, leaving out
        /// superstructure side.
        /// </summary>
        public bool HullEnvelope()
        {
            if (IsBottom ||
                IsBilge ||
                IsWetDeck ||
                IsSide ||
                IsSheerStrake ||
                IsWeatherDeck ||
                IsPoopDeck ||
                IsForcastleDeck)
            {
                return true;
            }

            // A strength deck counts only if some segment has one compartment id below 0 and the
            // other at 0 or above. For example, ids -1 and 4 give true, while 3 and 4 give false.
            if (IsStrengthDeck)
            {
                return AnySegmentMeetsCondition((MSegment segment) =>
                {
                    int id1 = segment.GetLeftCsisCompartmentId();
                    int id2 = segment.GetRightCsisCompartmentId();
                    return (id1 < 0 && id2 >= 0) || (id1 >= 0 && id2 < 0);
                });
            }
            return false;
        }

        /// <summary>
        /// Used only by primary support members and girder flanges. The start segment is the
        /// adjacent web for a flange, otherwise the segment at plate mid-length; the run is
        /// extended in panel order over segments with this plate's Level1 and Level2 codes. The
        /// condition is then tested on the other segments meeting at the run's first start node and
        /// last end node.
        /// </summary>
        private bool AnySegmentConnectedToPsm(Func<MSegment, bool> meetsCondition)
        {
            if (!IsPrimarySupportMember && !IsGirderFlange)
            {
                return false;
            }

            if (prPanel == null)
            {
                return false;
            }
            MSegment foundSegment = IsGirderFlange ? GetAdjacentGirderWebSegment() : GetSegmentAtMidlleLengthOfPlate();

            if (foundSegment == null)
            {
                return false;
            }

            // A segment that is not in this panel's segment list gives index -1, and the method
            // returns false.
            int i = prPanel.Panel.Segments.IndexOf(foundSegment);

            if (i < 0)
            {
                return false;
            }

            MSegment firstSeg = foundSegment;
            MSegment lastSeg = foundSegment;

            bool go = true;

            for (int j = i - 1; j >= 0 && go; j--)
            {
                if (prPanel.Panel.Segments[j].Level1Position == Level1Position && prPanel.Panel.Segments[j].Level2Position == Level2Position)
                {
                    firstSeg = prPanel.Panel.Segments[j];
                }
                else
                {
                    go = false;
                }
            }
            go = true;
            for (int j = i + 1; j < prPanel.Panel.Segments.Count && go; j++)
            {
                if (prPanel.Panel.Segments[j].Level1Position == Level1Position && prPanel.Panel.Segments[j].Level2Position == Level2Position)
                {
                    lastSeg = prPanel.Panel.Segments[j];
                }
                else
                {
                    go = false;
                }
            }

            // The empty array only starts the chain; the run's own end segments are excluded so
            // only connecting members are tested.
            return new MSegment[0].Concat(firstSeg.StartNode.Segments.Where(seg => (seg != firstSeg)))
                .Concat(lastSeg.EndNode.Segments.Where(seg => (seg != lastSeg))).Any(meetsCondition);
        }

        /// <summary>
        /// Returns the first web-coded segment at either node of the mid-length segment, checking
        /// the start node first; null if there is none.
        /// </summary>
        private MSegment GetAdjacentGirderWebSegment()
        {
            var segmentAtMiddlrLength = GetSegmentAtMidlleLengthOfPlate();

            return new MList<MSegment>[] { segmentAtMiddlrLength.StartNode.Segments, segmentAtMiddlrLength.EndNode.Segments }.
                SelectMany(segments => segments).FirstOrDefault(segment => segment.Level2Position == MEnumLevel2.ESTR_LongMem ||
                                                                           segment.Level2Position == MEnumLevel2.ESTR_VertHorzGird);
        }

        private MSegment GetSegmentAtMidlleLengthOfPlate()
        {
            double plDist = prPanel.Panel.GetCurveLengthAtPoint(_plate.StartPoint);
            double pmDist = prPanel.Panel.GetCurveLengthAtPoint(_plate.EndPoint);

            double distanceAtMiddleLength = (plDist + pmDist) / 2;
            return prPanel.GetSegment(distanceAtMiddleLength);
        }

        /// <summary>
        /// True when a member connected at either end of this primary support member bounds one of
        /// the requested compartment types on its left or right side.
        /// </summary>
        public bool IsPSMSupporting(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            var validCompTypes = compartmentTypes.Cast<int>().ToList();

            return AnySegmentConnectedToPsm(delegate (MSegment segment)
            {
                return
                validCompTypes.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(this.leftCsisCompartment(segment)))
                ||
                validCompTypes.Contains(CompartmentsDSF.GetCSISCompartmentCSRType(this.rightCsisCompartment(segment)));
            });
        }

        /// <summary>
        /// Returns the largest short side among TotalOverlapEPPs, rounded to two decimals. Because
        /// of that property's fallback, all EPPs are used when none overlaps fully; missing data or
        /// no EPPs give 0.
        /// </summary>
        public double CalculateMaxSpacing()
        {
            if (_plate == null)
            {
                return 0;
            }
            if (prPanel == null)
            {
                return 0;
            }
            if (prPanel.Panel == null)
            {
                return 0;
            }

            List<PrEPP> ePPs = this.TotalOverlapEPPs;
            double result = 0;

            foreach (PrEPP epp in ePPs)
            {
                result = Math.Max(result, epp.ShortSideLength);
            }

            return Math.Round(result, 2);
        }

        /// <summary>
        /// For flange plates only: for each panel segment overlapping the plate by more than the
        /// tolerance, measures the curve distance between the stiffener nodes before and after the
        /// segment midpoint and keeps the largest, rounded to two decimals. For example, nodes at
        /// 300 and 1100 give 800.
        /// </summary>
        public double CalculateFreeFlangeForPSM()
        {
            double result = 0;
            if (Level2Position != MEnumLevel2.GIRDERFLG)
            {
                return result;
            }

            if (prPanel == null)
            {
                return result;
            }

            if (prPanel.Panel == null)
            {
                return result;
            }
            if (Plate == null)
            {
                return result;
            }
            foreach (MSegment seg in prPanel.Panel.Segments)
            {
                if (Plate.CurveDistance < seg.getEndCurveDistance() - MConst.TOLERANCE &&
                    Plate.getEndCurveDistance() > seg.CurveDistance + MConst.TOLERANCE)
                {
                    double midCurrDist = 0.5 * (seg.CurveDistance + seg.getEndCurveDistance());

                    MNode previous = prPanel.Panel.PrevStiffNode(midCurrDist);
                    MNode next = prPanel.Panel.NextStiffNode(midCurrDist);

                    double gotPrevGeoDist = prPanel.Panel.CurveDistanceForNode(previous);
                    double gotNextGeoDist = prPanel.Panel.CurveDistanceForNode(next);
                    result = Math.Max(result, gotNextGeoDist - gotPrevGeoDist);
                }
            }
            return Math.Round(result, 2);
        }

        /// <summary>
        /// Returns the end with the lower Z; equal Z picks the end point, and missing data gives
        /// (0, 0).
        /// </summary>
        public void GetLowerPlateEdge(out double y, out double z)
        {
            y = 0;
            z = 0;
            if (_plate == null)
            {
                return;
            }
            if (_plate.StartPoint == null || _plate.EndPoint == null)
            {
                return;
            }
            if (_plate.StartPoint.Z < _plate.EndPoint.Z)
            {
                y = _plate.StartPoint.Y;
                z = _plate.StartPoint.Z;
            }
            else
            {
                y = _plate.EndPoint.Y;
                z = _plate.EndPoint.Z;
            }
        }

        /// <summary>
        /// Each EPP appends its areas to the shared list. Undefined is added only when nothing was
        /// found, so callers never receive an empty list.
        /// </summary>
        public ListVesselAreaEnum GetVesselAreas()
        {
            ListVesselAreaEnum list = new ListVesselAreaEnum();

            foreach (PrEPP epp in _EPPs)
            {
                epp.GetVesselAreas(list);
            }
            if (list.Count == 0)
            {
                list.Add(VesselAreaEnum.Undefined);
            }
            return list;
        }

        /// <summary>
        /// Collects the current and adjacent compartments of every EPP, drops nulls, maps them to
        /// CSR types and removes duplicates; a plate with no EPPs gives an empty list.
        /// </summary>
        public ListCSRCompartmentTypeEnum GetCompartmentTypes()
        {
            ListCSRCompartmentTypeEnum result = new ListCSRCompartmentTypeEnum();
            result.AddRange(_EPPs.SelectMany(epp => new CCompartment[] { epp.GetCurrentCsisCompartment(), epp.GetAdjacentCsisCompartment() })
                            .Where(csisComp => csisComp != null)
                            .Select(CompartmentsDSF.GetCSISCompartmentCSRType).Cast<CSRCompartmentTypeEnum>().Distinct());
            return result;
        }

        /// <summary>
        /// Answers from the EPP at the plate's mid-length, or null when no EPP covers that point.
        /// </summary>
        public override CompAndLoadsDS.CCompartment GetCurrentCsisCompartment()
        {
            PrEPP epp = this.GetEPPAtMiddleLenght();
            if (epp != null)
            {
                return epp.GetCurrentCsisCompartment();
            }
            return null;
        }

        public override CompAndLoadsDS.CCompartment GetAdjacentCsisCompartment()
        {
            PrEPP epp = this.GetEPPAtMiddleLenght();
            if (epp != null)
            {
                return epp.GetAdjacentCsisCompartment();
            }
            return null;
        }
        /// <summary>
        /// Delta Q 
        /// </summary>
        /// <returns>A double</returns>
        public double DeltaQ
        {
            get { return _deltaQ; }
            set { _deltaQ = value; }
        }

        /// <summary>
        /// Minimum of the Y coordinates
        /// </summary>
        public double MinY
        {
            // MinY, MaxY, MinZ and MaxZ read the StartPoint and EndPoint held by this object.
            get { return Math.Min(StartPoint.Y, EndPoint.Y); }
        }

        /// <summary>
        /// Maximum of the Y coordinates
        /// </summary>
        public double MaxY
        {
            get { return Math.Max(StartPoint.Y, EndPoint.Y); }
        }

        /// <summary>
        /// Minimum of the Z coordinates
        /// </summary>
        public double MinZ
        {
            get { return Math.Min(StartPoint.Z, EndPoint.Z); }
        }

        /// <summary>
        /// Maximum of the Z coordinates
        /// </summary>
        public double MaxZ
        {
            get { return Math.Max(StartPoint.Z, EndPoint.Z); }
        }

        public IPcPoint PointWithMaxZ
        {
            get
            {
                PanelPointClass result = new PanelPointClass();
                result.X = prPanel.prCrossSection.CrossSection.XPos;
                // Ties in Z pick the end point.
                if (StartPoint.Z > EndPoint.Z)
                {
                    result.Y = StartPoint.Y;
                    result.Z = StartPoint.Z;
                }
                else
                {
                    result.Y = EndPoint.Y;
                    result.Z = EndPoint.Z;
                }
                return result;
            }
        }

        public bool StartPointZlessThanEndPointZ
        {
            get
            {
                // The tolerance lets nearly equal Z values count as true; for example, a start Z
                // just above the end Z, within TOLERANCE, still returns true.
                return (StartPoint.Z <= EndPoint.Z + MConst.TOLERANCE);
            }
        }

        #endregion

        #region Methods for collecting results

        /// <summary>
        /// Adds a corrosion addition result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddCorrosionAdditionResult(object result)
        {
        }

        /// <summary>
        /// Adds a slenderness result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddSlendernessResult(object result)
        {
            if (result != null)
            {
                _slendernessResults.Add(result);
            }
        }

        /// <summary>
        /// Adds a Min Thickness result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddMinThicknessResult(object result)
        {
            if (result != null)
            {
                _minThicknessResults.Add(result);
            }
        }

        /// <summary>
        /// Adds a EffectiveThicknessResult result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddEffectiveThicknessResult(object result)
        {
            if (result != null)
            {
                _effectiveThicknessResults.Add(result);
            }
        }

        /// <summary>
        /// Adds a Grab result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddGrabResult(object result)
        {
            if (result != null)
            {
                _grabResults.Add(result);
            }
        }

        /// <summary>
        /// Adds a IceClass result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddIceClassResult(object result)
        {
            if (result != null)
            {
                _iceClassResults.Add(result);
            }
        }

        /// <summary>
        /// Gets the maximum hull girder strength result object
        /// </summary>
        /// <param name="idx">A integer</param>
        /// <returns>A double</returns>
        public double GetHgStrengtResultMax(int idx)
        {
            // An index beyond the stored values gives 0 instead of throwing.
            double result = 0;
            if (_hgStrengthResultsMax.Count > idx)
            {
                result = _hgStrengthResultsMax[idx];
            }
            return result;
        }

        public void SetHgStrengtResultMax(int idx, double value)
        {
            // Pads with zeros up to idx before assigning. For example, an empty list and idx 2
            // give [0, 0, value].
            while (_hgStrengthResultsMax.Count - 1 < idx)
            {
                _hgStrengthResultsMax.Add(0);
            }
            _hgStrengthResultsMax[idx] = value;
        }

        public object GetHgStrengtResult(int idx)
        {
            object result = null;
            if (_hgStrengthResults.Count > idx)
            {
                result = _hgStrengthResults[idx];
            }
            return result;
        }

        /// <summary>
        /// Pads with nulls instead of zeros; otherwise the same as SetHgStrengtResultMax.
        /// </summary>
        public void SetHgStrengtResult(int idx, object value)
        {
            while (_hgStrengthResults.Count - 1 < idx)
            {
                _hgStrengthResults.Add(null);
            }
            _hgStrengthResults[idx] = value;
        }

        /// <summary>
        /// Adds a welding result object
        /// </summary>
        /// <param name="result">A object</param>
        public void AddWeldingResult(object result)
        {
            if (result != null)
            {
                _weldingResults.Add(result);
            }
        }

        /// <summary>
        /// The base results are always cleared first. During an iteration only plates with
        /// CalculateThisPlate set lose their own and their EPPs' results; outside iterations every
        /// plate is cleared. Hull girder strength lists, thickness accumulators and LCP caches are
        /// not touched here.
        /// </summary>
        public override void ClearResults()
        {
            base.ClearResults();
            bool clearAndCalculateThisPlate = true;
            if (prPanel.prCrossSection.IsIteration)
            {
                clearAndCalculateThisPlate = CalculateThisPlate;
            }
            else
            {
                clearAndCalculateThisPlate = true;
            }
            if (clearAndCalculateThisPlate)
            {
                _slendernessResults.Clear();
                _minThicknessResults.Clear();
                _effectiveThicknessResults.Clear();
                _grabResults.Clear();
                _berthingImpactResult = null;
                _weldingResults.Clear();
                _iceClassResults.Clear();
                this.RequiredThicknessYielding = 0;
                this.ResultObjectRequiredThicknessYielding = null;
                foreach (PrEPP epp in _EPPs)
                {
                    if (epp != null)
                    {
                        epp.ClearResults();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A gross thickness below 1e-5 is logged as an error. A plate with no EPPs gets only a
        /// warning but is still reported invalid. Thickness is checked first, so a zero-thickness
        /// plate reports only the error.
        /// </summary>
        public override bool IsValid(Common.MessageLog messageLog)
        {
            if (this.GrossThickness < 0.00001)
            {
                messageLog.AddError("Cross Section:",
                  string.Format("The plate {0} at the panel {1} thickness is equal to zero. Please specify thickness for each plate.", this.Name, this.prPanel.Name));
                return false;
            }
            if (this.EPPs.Count == 0)
            {
                messageLog.AddWarning("Cross Section:",
                  string.Format("The plate {0} at the panel {1} has no EPPs.", this.Name, this.prPanel.Name));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drops both cached LCP lists so the next read rebuilds them from the current EPPs and
        /// panel data.
        /// </summary>
        public void ResetS11AProperties()
        {
            _hullGirderStrengthLCPs = null;
            _hullGirderStrengthLCPsGross = null;
        }

        /// <summary>
        /// Looks up the compartment on the segment's left side by id in the ship's
        /// compartment-and-loads dataset; rightCsisCompartment does the same for the right side.
        /// </summary>
        private CCompartment leftCsisCompartment(MSegment segment)
        {
            int cCompartId = segment.GetLeftCsisCompartmentId();
            return CompartmentsDSF.GetCompartmentByCCompartment_Id(prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, cCompartId);

        }

        private CCompartment rightCsisCompartment(MSegment segment)
        {
            int cCompartId = segment.GetRightCsisCompartmentId();
            return CompartmentsDSF.GetCompartmentByCCompartment_Id(prPanel.prCrossSection.CSISShip.CompAndLoads.DataSet, cCompartId);

        }

        /// <summary>
        /// Throws unless the plate has PlateKeel and LongMem codes and both ends share Y within
        /// tolerance, so callers must check those conditions first.
        /// </summary>
        public double GetConstantYForLongitudinalBottomGirder
        {
            get
            {
                if (Level1Position == MEnumLevel1.ECOT_PlateKeel &&
                    Level2Position == MEnumLevel2.ESTR_LongMem &&
                    Math.Abs(this.StartPoint.Y - this.EndPoint.Y) < MConst.TOLERANCE)
                {
                    return this.StartPoint.Y;
                }
                throw new Exception("GetConstantYForLongitudinalBottomGirder-property used for plate that is not longitudinal bottom girder");
            }
        }

        #region interface IPcPlate Implementation
        // IPcPlate
        public IPcPanel PcPanel
        {
            // Exposes the owning PrPanel through the IPcPanel interface.
            get
            {
                return prPanel;
            }
        }

        public String GetLongScriptID
        {
            get
            {
                return this.Plate.GetLongScriptID();
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the ResultsContainer inherited by this class.
        /// </summary>
        IPcResultsContainer IPcPlate.ResultsContainer => ResultsContainer;

        #endregion

        /// <summary>
        /// The loop does not stop at the first match; a plate without EPPs gives false.
        /// AnyEPPIsBilge and AnyEPPIsSide follow the same pattern.
        /// </summary>
        public bool AnyEPPIsBottom
        {
            get
            {
                bool foundBottom = false;
                foreach (PrEPP epp in EPPs)
                {
                    if (PrUtils.IsBottom(epp.Level1Position, epp.Level2Position))
                    {
                        foundBottom = true;
                    }
                }
                return foundBottom;
            }
        }

        public bool AnyEPPIsBilge
        {
            get
            {
                bool foundBilge = false;
                foreach (PrEPP epp in EPPs)
                {
                    if (PrUtils.IsBilge(epp.Level1Position, epp.Level2Position))
                    {
                        foundBilge = true;
                    }
                }
                return foundBilge;
            }
        }

        public bool AnyEPPIsSide
        {
            get
            {
                bool foundSide = false;
                foreach (PrEPP epp in EPPs)
                {
                    if (PrUtils.IsSide(epp.Level1Position, epp.Level2Position))
                    {
                        foundSide = true;
                    }
                }
                return foundSide;
            }
        }

        /// <summary>
        /// Thin wrappers around GetAdjacentPlates, called from this plate's start or end point and
        /// converted to ListIPcPlate.
        /// </summary>
        public ListIPcPlate GetAdjacentPlatesStartPoint(double distance)
        {
            List<PrPlate> prPlates = new List<PrPlate>();
            GetAdjacentPlates(StartPoint, distance, prPlates);

            ListIPcPlate result = new ListIPcPlate();
            foreach (PrPlate foundPlate in prPlates)
            {
                result.Add(foundPlate);
            }

            return result;
        }

        public ListIPcPlate GetAdjacentPlatesEndPoint(double distance)
        {
            List<PrPlate> prPlates = new List<PrPlate>();
            GetAdjacentPlates(EndPoint, distance, prPlates);

            ListIPcPlate result = new ListIPcPlate();
            foreach (PrPlate foundPlate in prPlates)
            {
                result.Add(foundPlate);
            }

            return result;
        }

        /// <summary>
        /// Searches beyond the end with the smaller curve length, keeps neighbours with a bottom
        /// EPP that do not overlap the bilge, and sorts them by their lower curve length.
        /// </summary>
        public ListIPcPlate GetAdjacentBottomPlates(double distance)
        {
            List<PrPlate> prPlates = new List<PrPlate>();
            if (Plate.Panel.GetCurveLengthAtPoint(StartPoint) <= Plate.Panel.GetCurveLengthAtPoint(EndPoint))
            {
                GetAdjacentPlates(StartPoint, distance, prPlates);
            }
            else
            {
                GetAdjacentPlates(EndPoint, distance, prPlates);
            }
            var sortedList = prPlates.Where(plate => plate.AnyEPPIsBottom && !plate.OverlapsBilge).
                OrderBy(plate => Math.Min(plate.Plate.Panel.GetCurveLengthAtPoint(plate.StartPoint),
                plate.Plate.Panel.GetCurveLengthAtPoint(plate.EndPoint)));

            ListIPcPlate result = new ListIPcPlate();
            if (sortedList != null)
            {
                foreach (PrPlate plate in sortedList)
                {
                    result.Add(plate);
                }
            }
            return result;
        }

        /// <summary>
        /// Searches beyond the end with the larger curve length; the filter is side EPPs that do
        /// not overlap the bilge, with the same sort order as GetAdjacentBottomPlates.
        /// </summary>
        public ListIPcPlate GetAdjacentSidePlates(double distance)
        {
            List<PrPlate> prPlates = new List<PrPlate>();
            if (Plate.Panel.GetCurveLengthAtPoint(StartPoint) <= Plate.Panel.GetCurveLengthAtPoint(EndPoint))
            {
                GetAdjacentPlates(EndPoint, distance, prPlates);
            }
            else
            {
                GetAdjacentPlates(StartPoint, distance, prPlates);
            }
            var sortedList = prPlates.Where(plate => plate.AnyEPPIsSide && !plate.OverlapsBilge).
                OrderBy(plate => Math.Min(plate.Plate.Panel.GetCurveLengthAtPoint(plate.StartPoint),
                plate.Plate.Panel.GetCurveLengthAtPoint(plate.EndPoint)));

            ListIPcPlate result = new ListIPcPlate();
            if (sortedList != null)
            {
                foreach (IPcPlate plate in sortedList)
                {
                    result.Add(plate);
                }
            }

            return result;
        }

        /// <summary>
        /// For a girder flange, scans every segment of the panel and takes the first web-coded
        /// segment at a start node, then at an end node; a node with exactly three segments marks
        /// the joint as T-shaped. The web's panel must hold exactly one plate, whose PrPlate is
        /// then looked up among the cross section's plates.
        /// </summary>
        public IPcPlate GetFlangeAttachedWebPlate(IPcStructurePart structurePart, ref double b_f_out, out bool t_shaped)
        {
            t_shaped = false;
            PrCrossSection prCrossSection = (PrCrossSection)structurePart;
            if (prCrossSection == null)
            {
                return null;
            }

            if (Level2Position != MEnumLevel2.GIRDERFLG)
            {
                return null;
            }

            MSegment attachedSegment = null;
            for (int i = 0; attachedSegment == null && i < prPanel.Panel.Segments.Count; i++)
            {
                MSegment segment = prPanel.Panel.Segments[i];
                for (int j = 0; attachedSegment == null && j < segment.StartNode.Segments.Count; j++)
                {
                    if (segment.StartNode.Segments[j].Level2Position == MEnumLevel2.ESTR_LongMem ||
                        segment.StartNode.Segments[j].Level2Position == MEnumLevel2.ESTR_VertHorzGird)
                    {
                        attachedSegment = segment.StartNode.Segments[j];
                        if (segment.StartNode.Segments.Count == 3)
                        {
                            t_shaped = true;
                        }
                    }
                }
                for (int j = 0; attachedSegment == null && j < segment.EndNode.Segments.Count; j++)
                {
                    if (segment.EndNode.Segments[j].Level2Position == MEnumLevel2.ESTR_LongMem ||
                        segment.EndNode.Segments[j].Level2Position == MEnumLevel2.ESTR_VertHorzGird)
                    {
                        attachedSegment = segment.EndNode.Segments[j];
                        if (segment.EndNode.Segments.Count == 3)
                        {
                            t_shaped = true;
                        }
                    }
                }
            }
            // t_shaped may already be true when this returns null, and b_f_out is left unchanged
            // on every null return.
            if (attachedSegment?.Panel?.Plates == null || attachedSegment.Panel.Plates.Count != 1)
            {
                return null;
            }

            PrPlate foundTWN = prCrossSection.AllPrPlates.FirstOrDefault(prPlate => prPlate.Plate == attachedSegment.Panel.Plates[0]);
            if (foundTWN != null)
            {
                // b_f_out loses half this plate's corrosion addition plus the web's thickness
                // share. For example, with b_f 300, own addition 3, and a web of 12 gross with
                // addition 3: T-shaped gives 300 - 1.5 - (6 - 1.5) = 294, otherwise 300 - 1.5 -
                // (12 - 1.5) = 288.
                if (t_shaped)
                {
                    b_f_out = b_f_out - CorrosionAddition / 2 - (foundTWN.GrossThickness / 2 - foundTWN.CorrosionAddition / 2);
                }
                else
                {
                    b_f_out = b_f_out - CorrosionAddition / 2 - (foundTWN.GrossThickness - foundTWN.CorrosionAddition / 2);
                }
            }


            return foundTWN;
        }

        /// <summary>
        /// Structure above the freeboard deck whose bending efficiency is below 0.1.
        /// </summary>
        public override bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength => IsStructureAboveFreeboardDeck && BendingEfficiency < 0.1;

        /// <summary>
        /// True when some EPP lacks its current or its adjacent CSIS compartment; a plate without
        /// EPPs gives false.
        /// </summary>
        public bool AnyEPPwithExternalSide()
        {
            foreach (PrEPP epp in EPPs)
            {
                if (epp.GetCurrentCsisCompartment() == null || epp.GetAdjacentCsisCompartment() == null)
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion // PrPlate
}
