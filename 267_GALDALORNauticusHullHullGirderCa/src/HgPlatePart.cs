using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
    public class HgPlatePart
    {
        /// <summary>
        /// Creates a new HgPlatePart
        /// </summary>
        /// <param name="hgPlate">Parent HgPlate of the specific HgPlatePart</param>
        /// <param name="curveDistance">Curve distance of the start of the HgPlatePart in mm</param>
        /// <param name="breadth">Breadth of the HgPlatePart in mm</param>
        /// <param name="startPoint">Start point of the specific HgPlatePart in mm</param>
        /// <param name="endPoint">End point of the specific HgPlatePart in mm</param>
        /// <param name="type">Type of HgPlatePart, used for calculation purposes</param>
        public HgPlatePart(HgPlate hgPlate, double curveDistance, double breadth, MPoint startPoint, MPoint endPoint, HgPlatePartType type)
        {
            HgPlate = hgPlate;
            CurveDistance = curveDistance;
            Breadth = breadth;
            Type = type;
            StartPoint = startPoint;
            EndPoint = endPoint;
            _hgCrossSection = HgPlate.MPlate.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            _hgPanel = hgPlate.MPlate.Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
        }

        /// <summary>
        /// Creates a new HgPlatePart
        /// </summary>
        /// <param name="hgPlate">Parent HgPlate of the specific HgPlatePart</param>
        /// <param name="curveDistance">Curve distance of the start of the HgPlatePart in mm</param>
        /// <param name="startPoint">Start point of the specific HgPlatePart in mm</param>
        public HgPlatePart(HgPlate hgPlate, double curveDistance, MPoint startPoint)
        {
            HgPlate = hgPlate;
            CurveDistance = curveDistance;
            StartPoint = startPoint;
            Type = HgPlatePartType.None;
            _hgCrossSection = HgPlate.MPlate.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            _hgPanel = hgPlate.MPlate.Panel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPanel;
        }

        /// <summary>
        /// Curve distance of the start of the specific HgPlatePart in mm
        /// </summary>
        public double CurveDistance { get; set; }
        /// <summary>
        /// The breadth of the specific HgPlatePart in mm
        /// </summary>
        public double Breadth { get; set; }
        /// <summary>
        /// Parent HgPlate of the specific HgPlatePart
        /// </summary>
        public HgPlate HgPlate { get; set; }
        /// <summary>
        /// The start point of the specific HgPlatePart in mm
        /// </summary>
        public MPoint StartPoint { get; set; }
        /// <summary>
        /// The end point of the specific HgPlatePart in mm
        /// </summary>
        public MPoint EndPoint { get; set; }
        /// <summary>
        /// Segment object related to the HgPlatePart
        /// </summary>
        public MSegment MSegment { get; set; }
        /// <summary>
        /// The actual molded version of the MSegment object
        /// </summary>
        public MSegment ActualMoldedSegment { get; set; }
        /// <summary>
        /// Type of HgPlatePart, used for calculation purposes
        /// </summary>
        public HgPlatePartType Type { get; set; }
        /// <summary>
        /// When using the UK Corrosion Percent this value is used to see if the given plate part is within the corrosion zone
        /// NOT CURRENTLY USED
        /// </summary>
        public bool IsWithinCorrosionZoneBelowTopOfTank { get; set; }

        private double _corrosionAddition;
        private double _corrosionAdditionS11A;
        /// <summary>
        /// Corrosion addition of the plate of the given HgPlatePart in mm
        /// </summary>
        public double CorrosionAddition
        {
            // Every calculated value below keeps two backing fields, and the cross-section's
            // IsS11A flag picks the set at each get and set. Switching the flag shows the other
            // set's values without recomputing.
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _corrosionAdditionS11A;
                }
                else
                {
                    return _corrosionAddition;
                }
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _corrosionAdditionS11A = value;
                }
                else
                {
                    _corrosionAddition = value;
                }
            }
        }
        private double _corrosionAdditionLeft;
        private double _corrosionAdditionLeftS11A;
        /// <summary>
        /// Corrosion addition of the HgPlatePart on the left side in mm
        /// Used for OBBEBEX-RU-VESL usage
        /// </summary>
        public double CorrosionAdditionLeft
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _corrosionAdditionLeftS11A;
                }
                else
                {
                    return _corrosionAdditionLeft;
                }
                
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _corrosionAdditionLeftS11A = value;
                }
                else
                {
                    _corrosionAdditionLeft = value;
                }
            }
        }

        private double _corrosionAdditionRight;
        private double _corrosionAdditionRightS11A;
        /// <summary>
        /// Corrosion addition of the HgPlatePart on the right side in mm
        /// Used for OBBEBEX-RU-VESL Usage
        /// </summary>
        public double CorrosionAdditionRight
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _corrosionAdditionRightS11A;
                }
                else
                {
                    return _corrosionAdditionRight;
                }
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _corrosionAdditionRightS11A = value;
                }
                else
                {
                    _corrosionAdditionRight = value;
                }
            }
        }


        private double _area;
        private double _areaS11A;
        /// <summary>
        /// The area of the given HgPlatePart in mm^2
        /// </summary>
        public double Area
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _areaS11A;
                }
                else
                {
                    return _area;
                }
            }
            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _areaS11A = value;
                }
                else
                {
                    _area = value;
                }
            }
        }

        /// <summary>
        /// Retrieves the material lib informaiton for this HgPlatePart
        /// </summary>
        public Material MaterialLib => _hgPanel.HgCrossSection.HullModelShip?.Materials?.GetMaterialById(HgPlate.MPlate.Material.RefIdToCMaterials, true);
        /// <summary>
        /// Gets the weight per meter of the HgPlatePart with the density set elsewhere
        /// </summary>
        public double WeightPerMeter
        {
            get
            {
                if(MaterialLib != null)
                {
                    // Density times area in mm² is divided by 1e9. With area in mm² converted to
                    // m² (1e6) and a further 1e3, a density in kg/m³ gives tonnes per metre.
                    // Example: 7850 × 20000 / 1e9 = 0.157.
                    return (MaterialLib.Density * Area) / 1000000000D;
                }
                // A part with no material in the library weighs zero instead of failing.
                return 0;
            }
        }

        private MPoint _Cn = new MPoint();
        private MPoint _CnS11A = new MPoint();
        /// <summary>
        /// Neutral axis of the HgPlatePart
        /// </summary>
        public MPoint Cn
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _CnS11A;
                }
                else
                {
                    return _Cn;
                }
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _CnS11A = value;
                }
                else
                {
                    _Cn = value;
                }
            }
        }
        
        private MPoint _Sm = new MPoint();
        private MPoint _SmS11A = new MPoint();
        /// <summary>
        /// Center of mass of the HgPlatePart
        /// </summary>
        public MPoint Sm
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _SmS11A;
                }
                else
                {
                    return _Sm;
                }
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _SmS11A = value;
                }
                else
                {
                    _Sm = value;
                }
            }
        }

        private double _Iv;
        private double _IvS11A;
        /// <summary>
        /// Moment about the Neutral Axis for the vertical axis possibly X on the YZ axis system which it is currently
        /// </summary>
        public double Iv
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _IvS11A;
                }
                else
                {
                    return _Iv;
                }
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _IvS11A = value;
                }
                else
                {
                    _Iv = value;
                }
            }
        }

        private double _Ih;
        private double _IhS11A;
        /// <summary>
        /// Moment about the Neutral Axis for the horizontal axis possibly Y on the YZ axis system which it is currently
        /// </summary>
        public double Ih
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _IhS11A;
                }
                else
                {
                    return _Ih;
                }
            }

            set
            {
                if (_hgCrossSection.IsS11A)
                {
                    _IhS11A = value;
                }
                else
                {
                    _Ih = value;
                }
            }
        }

        private double _Ihv;
        private double _IhvS11A;
        /// <summary>
        /// Product moment about the Neutral Axis
        /// </summary>
        public double Ihv
        {
            get
            {
                if (_hgCrossSection.IsS11A)
                {
                    return _IhvS11A;
                }
                else
                {
                    return _Ihv;
                }
            }

            set
            {
                if(_hgCrossSection.IsS11A)
                {
                    _IhvS11A = value;
                }
                else
                {
                    _Ihv = value;
                }
            }
        }

        private CCompartment _leftCsisCompartment;
        /// <summary>
        /// Retrieves the Compartment related to the left side of the plate from the HgPlatePart
        /// </summary>
        /// <returns></returns>
        public CCompartment getLeftCsisCompartment()
        {
            // The lookup is cached only when a compartment is found. A null result is looked up
            // again on every call.
            if (_leftCsisCompartment == null)
            {
                // The compartment is looked up at the middle of the part along the panel curve.
                int leftCompartmentId = HgPlate.MPlate.Panel.GetLeftCsisCompartmentId(CurveDistance + Breadth / 2); 
                if (leftCompartmentId < 0)
                {
                    _leftCsisCompartment = null;
                    // An id of -2 marks the side as unmapped, which makes GetLeftCompartmentType
                    // return Undefined. Other negative ids leave it null.
                    if (leftCompartmentId == -2)
                    {
                        _leftCompartmentIsUnmapped = true;
                    }
                }
                else
                {
                    _leftCsisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(
                        _hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, leftCompartmentId);
                }
            }

            return _leftCsisCompartment;
        }
        /// <summary>
        /// Retrieves the CSR Compartment Type related to the left side of the plate from the HgPlatePart
        /// </summary>
        /// <returns></returns>
        public CSRCompartmentTypeEnum GetLeftCompartmentType()
        {
            if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsCSRBulk)
            {
                // This check must come before the lookup because an unmapped side has no
                // compartment to classify. A side that was never looked up is not yet flagged
                // here, so the first call still goes through the lookup.
                if (_leftCompartmentIsUnmapped)
                {
                    return CSRCompartmentTypeEnum.Undefined;
                }

                var leftCsisCompartment = getLeftCsisCompartment();
                return _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(leftCsisCompartment).Type;
            }
            else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)
            {
                // The 1A1 rule set is rejected outright instead of returning Undefined.
                throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
            }
            return CSRCompartmentTypeEnum.Undefined;
        }

        private CCompartment _rightCsisCompartment;
        /// <summary>
        /// Retrieves the Compartment related to the right side of the plate from the HgPlatePart
        /// </summary>
        /// <returns></returns>
        public CCompartment getRightCsisCompartment()
        {
            if (_rightCsisCompartment == null)
            {
                int rightCompartmentId = HgPlate.MPlate.Panel.GetRightCsisCompartmentId(CurveDistance + Breadth / 2); 
                if (rightCompartmentId < 0)
                {
                    _rightCsisCompartment = null;
                    // As on the left side, -2 marks an unmapped side and other negative ids only
                    // give null.
                    if (rightCompartmentId == -2)
                    {
                        _rightCompartmentIsUnmapped = true;
                    }

                }
                else
                {
                    _rightCsisCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(
                        _hgCrossSection.HullModelShip.CsisShip.CompAndLoads.DataSet, rightCompartmentId);
                }
            }

            return _rightCsisCompartment;
        }
        /// <summary>
        /// Retrieves the CSR Compartment Type related to the right side of the plate from the HgPlatePart
        /// </summary>
        /// <returns></returns>
        public CSRCompartmentTypeEnum GetRightCompartmentType()
        {
            if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank ||
                _hgCrossSection.HullModelShip.ApplicableRules.IsCSRBulk)
            {
                if (_rightCompartmentIsUnmapped)
                {
                    return CSRCompartmentTypeEnum.Undefined;
                }

                var csisComp = getRightCsisCompartment();
                return _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(csisComp).Type;
            }
            else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)
            {
                throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
            }
            return CSRCompartmentTypeEnum.Undefined;
        }

        /// <summary>
        /// Gets the end point curve distance for this given HgPlatePart
        /// </summary>
        /// <returns></returns>
        public double GetEndCurveDistance() { return CurveDistance + Breadth; }

        /// <summary>
        /// Gets the thickness of the HgPlatePart based on the corrosion fraction
        /// </summary>
        /// <param name="corrosionFraction">The current corrosion fraction</param>
        /// <returns></returns>
        public double GetThickness(double corrosionFraction) { return HgPlate.MPlate.Thickness - CorrosionAddition * corrosionFraction / 100; }

        private bool _leftCompartmentIsUnmapped;
        private bool _rightCompartmentIsUnmapped;
        private HgCrossSection _hgCrossSection;
        private HgPanel _hgPanel;

        /// <summary>
        /// Logic method to see if this HgPlatePart is withing the corrosion zone below the weather deck based on the end point
        /// </summary>
        /// <returns></returns>
        public bool IsWithinCorrosionZoneBelowDeck()
        {
            var tolerance = MConst.TOLERANCE;
            double curveDistance;
            // The tolerance is added on the upper end point and subtracted when the end point is
            // the upper one, so the checked distance moves slightly inside the part from its top
            // end.
            if (StartPoint.Z > EndPoint.Z)
            {
                curveDistance = _hgPanel.mPanel.curLen(StartPoint);
            }
            else
            {
                curveDistance = _hgPanel.mPanel.curLen(EndPoint);
                tolerance = -MConst.TOLERANCE;
            }
            return _hgPanel.IsWithinCorrosionZoneBelowWeatherDeck(curveDistance + tolerance);
        }

         /// <summary>
         /// Checks to see if the plate is a side plate
         /// </summary>
         /// <returns></returns>
         public bool IsSide()
         {
             return MGeometryUtil.IsSide(MSegment);
         }
         /// <summary>
         /// Checks to see if the plate is a sheerstake plate
         /// </summary>
         /// <returns></returns>
         public bool IsSheerStrake()
         {
             return MGeometryUtil.IsSheerStrake(MSegment);
         }

         /// <summary>
         /// Checks to see if the plate is a bottom shell piece
         /// </summary>
         /// <returns></returns>
         public bool IsBottomShellPlating()
         {
             if (MGeometryUtil.IsBottom(MSegment))
             {
                 var leftComartment = GetLeftCompartmentType();
                 var rightCompartment = GetRightCompartmentType();
                 if (leftComartment == CSRCompartmentTypeEnum.External ||
                     rightCompartment == CSRCompartmentTypeEnum.External)
                 {
                     if (leftComartment != rightCompartment)
                     {
                         return true;
                     }
                 }
             }
             return false;
         }

         /// <summary>
         /// Checks to see if the plate is a watertight plate
         /// </summary>
         /// <returns></returns>
         public bool IsWaterTight()
         {
             var leftCompartment = getLeftCsisCompartment();
             var rightCompartment = getRightCsisCompartment();
             // Reference comparison: two null compartments count as the same side, so a part with
             // no compartment on either side is not watertight.
             if (leftCompartment != rightCompartment)
             {
                 return true;
             }
             return false;
          }

         /// <summary>
         /// Checks to see if this plate is between the actual ship T and the min T
         /// </summary>
         /// <returns></returns>
         public bool IsBetweenTscantAndTmin()
         {
             double minT = _hgCrossSection.HullModelShip.MainDimensions.T;
             double tcan = _hgCrossSection.HullModelShip.GeneralShipData.Tma;
             var pntCntr = new MPoint();
             HgPlate.MPlate.Panel.curNewPoint(CurveDistance + Breadth / 2.0, ref pntCntr);
             // Point Z values are in mm and are divided by 1000 to compare with the draughts in
             // metres.
             double pZMax = EndPoint.Z/1000.0;
             double pZMin = StartPoint.Z/1000.0;
             if (StartPoint.Z > EndPoint.Z)
             {
                 pZMax = StartPoint.Z/1000.0;
                 pZMin = EndPoint.Z/1000.0;
             }

             // The draught band is taken between the two draughts in whichever order they come.
             // The test is true when the part's vertical span in metres overlaps it.
             if (minT > tcan)
             {
                 if (tcan <= pZMax && minT >= pZMin)
                 {
                     return true;
                 }
             }
             else
             {
                 if (minT <= pZMax && tcan >= pZMin)
                 {
                     return true;
                 }
             }
             return false;
         }

         /// <summary>
         /// Checks to see if the TScant is between Tnba and T
         /// </summary>
         /// <returns></returns>
         public bool IsBetweenTscantAndTbal()
         {
             double minT = _hgCrossSection.HullModelShip.GeneralShipData.Tnba;
             double T = _hgCrossSection.HullModelShip.MainDimensions.T;
             MPoint pntCntr = new MPoint();
             HgPlate.MPlate.Panel.curNewPoint(CurveDistance + Breadth / 2.0, ref pntCntr);
             double pZMax = EndPoint.Z/1000.0;
             double pZMin = StartPoint.Z/1000.0;
             if (StartPoint.Z > EndPoint.Z)
             {
                 pZMax = StartPoint.Z/1000.0;
                 pZMin = EndPoint.Z/1000.0;
             }

             if (T > minT)
             {
                 if (minT <= pZMax && T >= pZMin)
                 {
                     return true;
                 }
             }
             else
             {
                 if (T <= pZMax && minT >= pZMin)
                 {
                     return true;
                 }
             }
             return false;
         }

         /// <summary>
         /// Checks to see if the plate is an outer shell plate
         /// </summary>
         /// <returns></returns>
         public bool IsOuterShell()
         {
             if (MSegment == null)
             {
                 return false;
             }

             if (MSegment.Level2Position != MEnumLevel2.Undefined)
             {
                 return false;
             }

             return MGeometryUtil.IsOuterShell(MSegment);
         }

         /// <summary>
         /// Checks to see if the given tank is heated
         /// <para>AH</para>
         /// <para>AHT</para>
         /// <para>AOH</para>
         /// <para>AOHT</para>
         /// </summary>
         /// <returns></returns>
         public bool IsCurrentTankIsHeated()
         {
             return false;
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is within 3 meters of the bottom chain locker of the HgPanel
         /// </summary>
         /// <returns></returns>
         public bool IsWithin3mAboveBottomChainLocker()
         {
             // The lower of the two end points is used as the reference height.
             MPoint modelEndPoint = StartPoint;
             if(EndPoint.Z < StartPoint.Z)
             {
                 modelEndPoint = EndPoint;
             }

             return _hgPanel.IsWithin3mAboveBottomChainLocker(getLeftCsisCompartment(), modelEndPoint) || _hgPanel.IsWithin3mAboveBottomChainLocker(getRightCsisCompartment(), modelEndPoint);
         }

         /// <summary>
         /// Checks to see if the given HgPlatePart is connected heated oil tanks
         /// </summary>
         /// <returns></returns>
         public bool IsBoundary2HeatedOilTank()
         {
             var leftCompartmentId = getLeftCsisCompartment();
             var rightCompartmentId = getRightCsisCompartment();
             return _hgPanel.IsBoundary2HeatedOilTank(leftCompartmentId, rightCompartmentId);
         }

         /// <summary>
         /// Checks to see if the given HgPlatePart is connected heated cargo oil tanks
         /// </summary>
         /// <returns></returns>
         public bool IsBoundary2HeatedCargoOilTank()
         {
             var leftCompartmentId = getLeftCsisCompartment();
             var rightCompartmentId = getRightCsisCompartment();
             return _hgPanel.IsBoundary2HeatedCargoOilTank(leftCompartmentId, rightCompartmentId);
         }

         /// <summary>
         /// Checks to see if the given HgPlatePart is connected to a ballast water tank
         /// </summary>
         /// <returns></returns>
         public bool IsBoundary2BallastWaterTank()
         {
             var leftCompartmentId = getLeftCsisCompartment();
             var rightCompartmentId = getRightCsisCompartment();
             return _hgPanel.IsBoundary2BallastWaterTank(leftCompartmentId, rightCompartmentId);
         }

         /// <summary>
         /// Checks to see if the current HgPlatePart is connected to a heating tank
         /// </summary>
         /// <returns></returns>
         public bool IsCurrentTankHeated()
         {
             var leftComp = getLeftCsisCompartment();
             var rightComp = getRightCsisCompartment();
             if (_hgPanel.IsTankHeated(leftComp))
             {
                 return true;
             }
             if (_hgPanel.IsTankHeated(rightComp))
             {
                 return true;
             }
             return false;
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is a face plate of a primary supporting member
         /// </summary>
         /// <returns></returns>
         public bool IsFacePlateOfPSM()
         {
             return MGeometryUtil.IsFacePlateOfPSM(MSegment);
         }

         /// <summary>
         /// Checks to see if the compartments at this internal plate are connected
         /// </summary>
         /// <returns></returns>
         public bool IsInternalBoundary()
         {
             var leftCompartment = getLeftCsisCompartment();
             var rightCompartment = getRightCsisCompartment();
             // Reference equality, so two null compartments also count as internal.
             if (leftCompartment == rightCompartment)
             {
                 return true;
             }
             return false;
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is an inner bottom plate
         /// </summary>
         /// <returns></returns>
         public bool IsInnerBottom()
         {
             return MGeometryUtil.IsInnerBottom(MSegment);
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is a weather deck plate
         /// </summary>
         /// <returns></returns>
         public bool IsWeatherDeck()
         {
             return MGeometryUtil.IsWeatherDeck(MSegment);
         }
         /// <summary>
         /// Checks to see if the HgPlatePart is on the bottom of a tank
         /// </summary>
         /// <returns></returns>
         public bool IsBottomOfTank()
         {
             return MGeometryUtil.IsBottomOfTank(MSegment);
         }
         /// <summary>
         /// Checks to see if the HgPlatePart is a BC-A or BC-B plating piece and if the ship length meets the minimum requirement
         /// </summary>
         /// <returns></returns>
         public bool IsBC_A_or_BC_B_and_Lge150()
         {
             return _hgPanel.IsBC_A_or_BC_B_and_Lge150();
         }
         /// <summary>
         /// Checks to see if the HgPlatePart is a BC-A or BC-B plating piece and if the ship length meets the minimum requirement
         /// </summary>
         /// <returns></returns>
         public bool IsBC_A_or_BC_B_and_Lllge150()
         {
             return _hgPanel.IsBC_A_or_BC_B_and_Lllge150();
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is in the upper part of the cargo hold
         /// </summary>
         /// <returns></returns>
         public bool IsUpperPartOfHold()
         {
             var curveDistance = CurveDistance + Breadth / 2;
             var pntCenter = new MPoint();
             HgPlate.MPlate.Panel.curNewPoint(curveDistance, ref pntCenter);
             return _hgPanel.IsInUpperPartOfCargoHold(getLeftCsisCompartment(), pntCenter) || _hgPanel.IsInUpperPartOfCargoHold(getRightCsisCompartment(), pntCenter);
         }

         /// <summary>
         /// Checks to see if the HgPlatePart in the lower part of the cargo hold
         /// </summary>
         /// <returns></returns>
         public bool IsLowerPartOfHold()
         {
             var curveDistance = CurveDistance + Breadth / 2;
             var pntCenter = new MPoint();
             HgPlate.MPlate.Panel.curNewPoint(curveDistance, ref pntCenter);
             return _hgPanel.IsInLowerPartOfCargoHold(getLeftCsisCompartment(), pntCenter) || _hgPanel.IsInLowerPartOfCargoHold(getRightCsisCompartment(), pntCenter);
         }
         /// <summary>
         /// This section currently has no use case in RCS since it was copied over from RModel
         /// </summary>
         /// <returns></returns>
         public bool HasContinousWoodenCeiling()
         {
             return MGeometryUtil.HasContinousWoodenCeiling();
         }
         /// <summary>
         /// This section currently has no use case in RCS since it was copied over from RModel
         /// </summary>
         /// <returns></returns>
         public bool IsLowerStoolPlate()
         {
             return false;
         }
         /// <summary>
         /// This method is not in use in RCS since it was copied over from RModel the logic is no longer to be utilized in Hopper Tanks
         /// </summary>
         /// <returns></returns>
         public bool IsSlopedHopperTankPlate()
         {
             return MGeometryUtil.IsHopperTankTop(MSegment);
         }
         /// <summary>
         /// Logic method to see if the HgPlatePart is a Transverse Bulkhead
         /// </summary>
         /// <returns></returns>
         public bool IsTransverseBHD() { return HgPlate.MPlate.Panel.CrossSection.IsTransverseBulkhead; }
         /// <summary>
         /// Logic method to see if the plate of the HgPlatePart is awake(Horizontal) or not
         /// </summary>
         /// <returns></returns>
         private bool IsPlateHorizontal()
         {
             // Any positive radius is treated as curved and never horizontal.
             if (MSegment.Radius > 0)
             {
                 return false;
             }

             double angle = MSegment.OrientationAtStart() * 180 / Math.PI; 

             // line is horizontal or up to 10deg aslope
             if (angle > 180)
             {
                 angle = 360 - angle;
             }
             return angle < 10 || angle > 170;
         }
        /// <summary>
        /// Checks to see if the HgPlatePart is considered a horizontal plate
        /// </summary>
        /// <returns></returns>
         public bool IsHorizontal()
         {
             // Despite the name this is 10 degrees in radians, so the arc is split at 10 degrees
             // from its start point.
             double tangent85 = 0.17453292519943295;
             if (Math.Abs(MSegment.Radius) <= 1e-05)
             {
                 double angle = MSegment.OrientationAtStart() * 180 / Math.PI; 

                 // line is horizontal or up to 10deg aslope
                 if (angle > 180)
                 {
                     angle = 360 - angle;
                 }
                 if (angle < 10 || angle > 170)
                 {
                     return true;
                 }
             }
             else
             {
                 // The point 10 degrees along the arc from its start; parts starting before it
                 // count as horizontal.
                 double deltaY = MSegment.Radius * Math.Sin(tangent85);
                 double deltaZ = MSegment.Radius * (1 - Math.Cos(tangent85));
                 double y85 = MSegment.StartPoint.Y + deltaY;
                 double z85 = MSegment.StartPoint.Z + deltaZ;
                 double curveDistanceAt85Deg = HgPlate.MPlate.Panel.curLen(new MPoint(y85, z85));
                 if (CurveDistance < curveDistanceAt85Deg)
                 {
                     return true;
                 }
             }
             return false;
         }
         /// <summary>
         /// This section currently has no use case in RCS since it was copied over from RModel
         /// </summary>
         /// <returns></returns>
         public bool IsLowerPartOfMainFrame()
         {
             return false;
         }
         /// <summary>
         /// Checks to see if the left side of the HgPlatePart is in the lower part of the different types of ships
         /// </summary>
         /// <returns></returns>
         public bool IsLowerPartLeft()
         {
             bool isLowerLeft = false;
             switch (GetLeftCompartmentType())
             {
                 case CSRCompartmentTypeEnum.ForeAndAft:
                 case CSRCompartmentTypeEnum.CargoHold:
                 case CSRCompartmentTypeEnum.MachinerySideTankAft:
                 case CSRCompartmentTypeEnum.MachinerySideTankMiddleOrFore:
                 case CSRCompartmentTypeEnum.ConventionalMachinerySpaceAft:
                 case CSRCompartmentTypeEnum.ConventionalMachinerySpaceMiddle:
                     // The lower Z is used, converted from mm to m, while Y is always taken from
                     // the start point.
                     var z = Math.Min(StartPoint.Z, EndPoint.Z) / 1000;
                     isLowerLeft = _hgPanel.IsLowerPart(StartPoint.Y / 1000, z);
                     break;
             }
             return isLowerLeft;
         }
         /// <summary>
         /// Checks to see if the right side of the HgPlatePart is in the lower part of the different types of ships
         /// </summary>
         /// <returns></returns>
         public bool IsLowerPartRight()
         {
             bool isLowerLeft = false;
             switch (GetRightCompartmentType())
             {
                 case CSRCompartmentTypeEnum.ForeAndAft:
                 case CSRCompartmentTypeEnum.CargoHold:
                 case CSRCompartmentTypeEnum.MachinerySideTankAft:
                 case CSRCompartmentTypeEnum.MachinerySideTankMiddleOrFore:
                 case CSRCompartmentTypeEnum.ConventionalMachinerySpaceAft:
                 case CSRCompartmentTypeEnum.ConventionalMachinerySpaceMiddle:
                     var z = Math.Min(StartPoint.Z, EndPoint.Z) / 1000;
                     isLowerLeft = _hgPanel.IsLowerPart(StartPoint.Y / 1000, z);
                     break;
             }
             return isLowerLeft;
         }

         /// <summary>
         /// Checks to see if the left side of the HgPlatePart is the upper surface of the internal deck
         /// </summary>
         /// <returns></returns>
         public bool IsUpperSurfaceOfInternalDeckLef()
         {
             if (MSegment == null)
                 return false;
             
             bool res = false;

             var deckLevele1 = new List<MEnumLevel1>() { MEnumLevel1.L1_CROSS_DECK_AFT_UPPER, MEnumLevel1.L1_CONTINUOS_DECK,
                 MEnumLevel1.L1_CROSS_DECK_FWD_LOWER, MEnumLevel1.L1_TRUNK_PLANE_PORT, MEnumLevel1.L1_HATCH_COAMING,
                 MEnumLevel1.L1_SIDE_SUSPPORING_STIFFENER, MEnumLevel1.L1_CROSS_DECK_MID_UPPER, MEnumLevel1.L1_LONGITUDINAL_GIRDER,
                 MEnumLevel1.L1_HOPPER_SIDE_GIRDER, MEnumLevel1.L1_HATCH_COAMING_ADDITIONAL_WIDE, MEnumLevel1.L1_HOPPER_SIDE_PLATING };

             // && binds tighter than ||, so the stringer checks count even when the level-1 list
             // does not match.
             if (deckLevele1.Contains(MSegment.Level1Position) && MSegment.Level2Position == MEnumLevel2.Undefined || IsStringerInDoubleHullConstruction() || IsStringerInDoubleBulkheadConstruction())
             {
                 var yDist = Math.Abs(MSegment.EndPoint.Y - MSegment.StartPoint.Y);
                 var zDist = Math.Abs(MSegment.EndPoint.Z - MSegment.StartPoint.Z);
                 // Nearly flat means a rise over run below 0.176, about 10 degrees. The left side
                 // is only reported when the segment runs towards increasing Y.
                 res = (MSegment.EndPoint.Y > MSegment.StartPoint.Y) && yDist > 0 && (zDist / yDist) < 0.176;
             }
             return res;
         }

         /// <summary>
         /// Checks to see if the right side of the HgPlatePart is the upper surface of the internal deck
         /// </summary>
         /// <returns></returns>
         public bool IsUpperSurfaceOfInternalDeckRight()
         {
             if (MSegment == null)
                 return false;

             var res = false;

             var deckLevele1 = new List<MEnumLevel1>() { MEnumLevel1.L1_CROSS_DECK_AFT_UPPER, MEnumLevel1.L1_CONTINUOS_DECK,
                 MEnumLevel1.L1_CROSS_DECK_FWD_LOWER, MEnumLevel1.L1_TRUNK_PLANE_PORT, MEnumLevel1.L1_HATCH_COAMING,
                 MEnumLevel1.L1_SIDE_SUSPPORING_STIFFENER, MEnumLevel1.L1_CROSS_DECK_MID_UPPER, MEnumLevel1.L1_LONGITUDINAL_GIRDER,
                 MEnumLevel1.L1_HOPPER_SIDE_GIRDER, MEnumLevel1.L1_HATCH_COAMING_ADDITIONAL_WIDE, MEnumLevel1.L1_HOPPER_SIDE_PLATING };

             if (deckLevele1.Contains(MSegment.Level1Position) && MSegment.Level2Position == MEnumLevel2.Undefined || IsStringerInDoubleHullConstruction() || IsStringerInDoubleBulkheadConstruction())
             {
                 var yDist = Math.Abs(MSegment.EndPoint.Y - MSegment.StartPoint.Y);
                 var zDist = Math.Abs(MSegment.EndPoint.Z - MSegment.StartPoint.Z);
                 // The right side is reported only for segments running towards decreasing Y, so
                 // one segment never gives true on both sides.
                 res = (MSegment.EndPoint.Y < MSegment.StartPoint.Y) && yDist > 0 && (zDist / yDist) < 0.176;
             }
             return res;
         }

         /// <summary>
         /// This section currently has no use case in RCS since it was copied over from RModel
         /// NOT CURRENTLY USED
         /// </summary>
         /// <returns></returns>
         public bool IsUpperSurfaceOfInternalDeckLeft_RC()
         {
             var res = false;
             if (MSegment == null)
                 return false;

             var deckLevele1 = new List<MEnumLevel1>() { MEnumLevel1.L1_CROSS_DECK_AFT_UPPER, MEnumLevel1.L1_CONTINUOS_DECK,
                 MEnumLevel1.L1_CROSS_DECK_FWD_LOWER, MEnumLevel1.L1_TRUNK_PLANE_PORT, MEnumLevel1.L1_HATCH_COAMING,
                 MEnumLevel1.L1_SIDE_SUSPPORING_STIFFENER, MEnumLevel1.L1_CROSS_DECK_MID_UPPER, MEnumLevel1.L1_LONGITUDINAL_GIRDER,
                 MEnumLevel1.L1_HOPPER_SIDE_GIRDER, MEnumLevel1.L1_HATCH_COAMING_ADDITIONAL_WIDE, MEnumLevel1.L1_HOPPER_SIDE_PLATING };

             if (deckLevele1.Contains(MSegment.Level1Position) && MSegment.Level2Position == MEnumLevel2.Undefined || IsStringerInDoubleHullConstruction() || IsStringerInDoubleBulkheadConstruction())
             {
                 var yDist = Math.Abs(MSegment.EndPoint.Y - MSegment.StartPoint.Y);
                 var zDist = Math.Abs(MSegment.EndPoint.Z - MSegment.StartPoint.Z);
                 if ((yDist > 0) && (zDist / yDist) < 0.176)
                 {
                     var leftCompartmentId = getLeftCsisCompartment();
                     var compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(leftCompartmentId);
                     res = compData.MaxZ > StartPoint.Z && compData.MinZ <= StartPoint.Z + MConst.TOLERANCE;
                 }
             }
             return res;
         }

         /// <summary>
         /// This section currently has no use case in RCS since it was copied over from RModel
         /// NOT CURRENTLY USED
         /// </summary>
         /// <returns></returns>
         public bool IsUpperSurfaceOfInternalDeckRight_RC()
         {
             var res = false;
             if (MSegment == null)
                 return false;

             var deckLevele1 = new List<MEnumLevel1>() { MEnumLevel1.L1_CROSS_DECK_AFT_UPPER, MEnumLevel1.L1_CONTINUOS_DECK,
                 MEnumLevel1.L1_CROSS_DECK_FWD_LOWER, MEnumLevel1.L1_TRUNK_PLANE_PORT, MEnumLevel1.L1_HATCH_COAMING,
                 MEnumLevel1.L1_SIDE_SUSPPORING_STIFFENER, MEnumLevel1.L1_CROSS_DECK_MID_UPPER, MEnumLevel1.L1_LONGITUDINAL_GIRDER,
                 MEnumLevel1.L1_HOPPER_SIDE_GIRDER, MEnumLevel1.L1_HATCH_COAMING_ADDITIONAL_WIDE, MEnumLevel1.L1_HOPPER_SIDE_PLATING };

             if (deckLevele1.Contains(MSegment.Level1Position) && MSegment.Level2Position == MEnumLevel2.Undefined || IsStringerInDoubleHullConstruction() || IsStringerInDoubleBulkheadConstruction())
             {
                 var yDist = Math.Abs(MSegment.EndPoint.Y - MSegment.StartPoint.Y);
                 var zDist = Math.Abs(MSegment.EndPoint.Z - MSegment.StartPoint.Z);
                 if ((yDist > 0) && (zDist / yDist) < 0.176)
                 {
                     var rightCompartmentId = getRightCsisCompartment();
                     var compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(rightCompartmentId);
                     res = compData.MaxZ > StartPoint.Z && compData.MinZ <= StartPoint.Z + MConst.TOLERANCE;
                 }
             }
             return res;
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is a stringer is a double hull construction
         /// </summary>
         /// <returns></returns>
         private bool IsStringerInDoubleHullConstruction()
         {
             if (MSegment.Level2Position != MEnumLevel2.STRINGER)
                 return false;
             
             var stringerParentL1 = new List<MEnumLevel1>();
             stringerParentL1.Add(MEnumLevel1.L1_CENTER_GIRDER);
             stringerParentL1.Add(MEnumLevel1.L1_SIDE_GIRDER);
             stringerParentL1.Add(MEnumLevel1.L1_CENTER_GIRDER_FRONT_PART);
             stringerParentL1.Add(MEnumLevel1.L1_SIDE_GIRDER_FRONT_PART);

             var res = false;
             if (stringerParentL1.Contains(MSegment.Level1Position))
             {
                 // Only stringers separating two different cells count.
                 res = (MSegment.LeftCell != MSegment.RightCell);
             }

             return res;
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is a stringer is a double bulkhead construction
         /// </summary>
         /// <returns></returns>
         private bool IsStringerInDoubleBulkheadConstruction()
         {
             if (MSegment.Level2Position != MEnumLevel2.STRINGER)
                 return false;
             
             var stringerParentL1 = new List<MEnumLevel1>();
             stringerParentL1.Add(MEnumLevel1.L1_TRANSVERSE_BULKHEAD);
             stringerParentL1.Add(MEnumLevel1.L1_TRANSVERSE_BULKHEAD_FRONT_PART_IN_C_OR_D_PLUS);
             stringerParentL1.Add(MEnumLevel1.L1_FRAME_IN_D_OR_CONVENTIONAL);
             stringerParentL1.Add(MEnumLevel1.L1_FRAME_IN_C_CONVENTIONAL);

             var res= false;
             if (stringerParentL1.Contains(MSegment.Level1Position))
             {
                 res = (MSegment.LeftCell != MSegment.RightCell);
             }

             return res;
         }

         /// <summary>
         /// Checks to see if the HgPlatePart is the top of the current compartment
         /// NOT CURRENTLY USED
         /// </summary>
         /// <returns></returns>
         public bool IsTopOfCurrentCompartment()
         {
             var isTopOfCompartment = false;
             if (_hgCrossSection.HullModelShip.ApplicableRules.IsCSR ||
                 _hgCrossSection.HullModelShip.ApplicableRules.IsGALRETO ||
                 _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_Offshore ||
                 _hgCrossSection.HullModelShip.ApplicableRules.IsOBBEBEX_RUNAV ||
                 _hgCrossSection.HullModelShip.ApplicableRules.IsCSRTank ||
                 _hgCrossSection.HullModelShip.ApplicableRules.IsCSRBulk)
            {
                var leftCompartment = getLeftCsisCompartment();
                var compData = _hgCrossSection.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(leftCompartment);
                if (IsPlateHorizontal())
                {
                    // Within 400 mm below the compartment top at either end point, both in mm.
                    isTopOfCompartment = (compData.MaxZ - StartPoint.Z >= 0 &&
                                          compData.MaxZ - StartPoint.Z < 400) || (compData.MaxZ - EndPoint.Z >= 0 &&
                                           compData.MaxZ - EndPoint.Z < 400);
                }
            }
            else if (_hgCrossSection.HullModelShip.ApplicableRules.Is1A1)
            {
                throw new NotImplementedException("MELVENIX 1A1 Rules are no longer supported");
            }

            return isTopOfCompartment;
        }

        /// <summary>
        /// Checks to see if the HgPlatePart is the keel of the ship
        /// </summary>
        /// <returns></returns>
        public bool IsKeel()
        {
            if (IsOuterShell())
            {
                if (HgPlate != null && HgPlate.MPlate != null)
                {
                    // On or within 1 mm of the centreline and within 50 mm of baseline, with
                    // coordinates in mm.
                    if (Math.Abs(HgPlate.MPlate.StartPoint.Y) < 1.0 || Math.Abs(HgPlate.MPlate.EndPoint.Y) < 1.0)
                    {
                        if (Math.Min(Math.Abs(HgPlate.MPlate.StartPoint.Z), Math.Abs(HgPlate.MPlate.EndPoint.Z)) < 50)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private MPoint _moldedEccentricStartPoint;
        /// <summary>
        /// Getter and setter for the molded offset of the start point of the given HgPlatePart
        /// </summary>
        public MPoint MoldedEccentricStartPoint
        {
            // With no eccentric point set, the unshifted geometry is used.
            get => _moldedEccentricStartPoint ?? StartPoint;
            set => _moldedEccentricStartPoint = value;
        }

        private MPoint _moldedEccentricEndPoint;
        /// <summary>
        /// Getter and setter for the molded offset of the end point of the given HgPlatePart
        /// </summary>
        public MPoint MoldedEccentricEndPoint
        {
            get => _moldedEccentricEndPoint ?? EndPoint;
            set => _moldedEccentricEndPoint = value;
        }

        /// <summary>
        /// Calculates the cirdat and puts the values into the HgPlatePart
        /// </summary>
        /// <param name="corrosionFraction">The corrosion fraction to be included in the calcs</param>
        /// <returns></returns>
        public bool Cirdat(double corrosionFraction)
        {
            if (MSegment == null)
            {
                return false;
            }

            // Seeds the centroid with the arc centre for the overload's arc branch. For a straight
            // segment it is overwritten with the midpoint.
            Cn.Y = MSegment.Centre.Y;
            Cn.Z = MSegment.Centre.Z;

            // Only one set of backing fields is filled per call, chosen by the cross-section's
            // IsS11A flag, so the properties read back the matching set.
            if (!_hgCrossSection.IsS11A)
            {
                if (Cirdat(corrosionFraction, MoldedEccentricStartPoint, MoldedEccentricEndPoint, ref _area, ref _Cn,
                        ref _Ih, ref _Iv, ref _Ihv, ref _Sm))
                {
                    return true;
                }
            }

            if (_hgCrossSection.IsS11A)
            {
                if (Cirdat(corrosionFraction, MoldedEccentricStartPoint, MoldedEccentricEndPoint,
                        ref _areaS11A, ref _CnS11A,
                        ref _IhS11A, ref _IvS11A, ref _IhvS11A, ref _SmS11A))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calculates the cirdat and puts the values into the HgPlatePart
        /// </summary>
        /// <param name="corrosionFraction"></param>
        /// <param name="startPoint">The start point of the plate part</param>
        /// <param name="endPoint">The end point of the plate part</param>
        /// <param name="area">The area of the given plate of the given HgPlatePart</param>
        /// <param name="centroid">The centroid of the plate in the given HgPlatePart</param>
        /// <param name="Iy">The moment about the natural axis of the Y direction of the HgPlatePart</param>
        /// <param name="Iz">The moment about the natural axis of the Z direction of the HgPlatePart</param>
        /// <param name="Iyz">The product moment about the natural axis</param>
        /// <param name="staticMoment">The static moment of the given HgPlatePart</param>
        /// <returns></returns>
        public bool Cirdat(double corrosionFraction, MPoint startPoint, MPoint endPoint, ref double area, ref MPoint centroid, ref double Iy, ref double Iz, ref double Iyz, ref MPoint staticMoment)
        {
            double radius = 0;
            MEnumRotationDirection rotationDirection = MEnumRotationDirection.CounterClockwise;
            if (MSegment != null)
            {
                radius = MSegment.Radius;
                rotationDirection = MSegment.RotationDirection;
                // A curved plate whose material side is off the molded line uses the actual molded
                // segment's radius. Its rotation direction is taken over only when it is
                // clockwise.
                if (radius > 0
                    && ActualMoldedSegment != null
                    && HgPlate.MPlate.MaterialSide != MEnumMaterialSide.Center)
                {
                    radius = ActualMoldedSegment.Radius;
                    if (ActualMoldedSegment.RotationDirection == MEnumRotationDirection.CounterClockwise)
                    {
                        rotationDirection = ActualMoldedSegment.RotationDirection;    
                    }
                }
            }

            // The net thickness also scales Ix, IyLocal and area, so corrosionFraction affects
            // every result below.
            double thick = GetThickness(corrosionFraction);
            double deltaArcLength = Breadth;
            double startTangent = 0;

            double Ix = 0.0;
            double IyLocal = 0.0;
            var segmentExist = true;
            // A part whose start and end coincide within 1e-05 has no geometry. It leaves centroid
            // and inertia untouched and falls through to the zero-area return below.
            if (Math.Abs(startPoint.Y - endPoint.Y) <= 1e-05 && Math.Abs(startPoint.Z - endPoint.Z) <= 1e-05)
                segmentExist = false;
            else if (radius < 0.1 || radius > 100000.0)
            {
                deltaArcLength = Math.Sqrt((endPoint.Y - startPoint.Y) * (endPoint.Y - startPoint.Y) + (endPoint.Z - startPoint.Z) * (endPoint.Z - startPoint.Z));
                centroid.Y = (startPoint.Y + endPoint.Y) / 2;
                centroid.Z = (startPoint.Z + endPoint.Z) / 2;
                startTangent = startPoint.VectorAng(new MPoint(startPoint.Y + 1000, startPoint.Z), endPoint);
                // Local inertias about the strip's own axes, b·t³/12 and t·b³/12. The extra factor
                // 10000 in the divisor gives 120000 in total, and it scales mm⁴ so that, with the
                // 1e8 division after Igenax, the result ends in m⁴.
                Ix = deltaArcLength * Math.Pow(thick, 3) / 120000.0;
                IyLocal = thick * Math.Pow(deltaArcLength, 3) / 120000.0;
            }
            else
            {
                // The arc branch relies on centroid already holding the arc centre on entry; the
                // parameterless Cirdat sets Cn to MSegment.Centre before calling, so any other
                // caller must do the same or the angle and centroid come out wrong.
                double centralArcAngle = centroid.VectorAng(startPoint, endPoint);
                if (rotationDirection < MEnumRotationDirection.CounterClockwise)
                {
                    // For arcs turning the other way the measured angle is the complement, 2π
                    // minus the angle. A result of nearly 2π is set to zero so that the half-angle
                    // check below rejects it.
                    centralArcAngle = MUtil.uniqueAngle(MEnumAngMode.RADIANS, 2 * MConst.PI - centralArcAngle);
                    if (centralArcAngle > 2 * MConst.PI - MConst.TOLERANCE)
                    {
                        centralArcAngle = 0;
                    }
                }

                // From here on centralArcAngle is the half angle, which the arc length, centroid
                // and inertia formulas below all expect.
                centralArcAngle = centralArcAngle / 2;

                // A half angle below tolerance would divide by almost zero in the centroid and Ix
                // formulas, so the arc is rejected with no values written.
                if (centralArcAngle < MConst.TOLERANCE)
                {
                    return false;
                }

                // Arc length is r times the full central angle, and centralArcAngle is the half
                // angle here. Example: r = 1000 mm with a half angle of π/4 gives about 1571 mm.
                deltaArcLength = (radius * centralArcAngle) * 2;
                double sinCentralArcAngle = Math.Sin(centralArcAngle);
                double cosCentralArcAngle = Math.Cos(centralArcAngle);
                startTangent = endPoint.VectorAng(new MPoint(endPoint.Y + 100, endPoint.Z), startPoint);
                if (rotationDirection < MEnumRotationDirection.CounterClockwise)
                {
                    startTangent = MUtil.uniqueAngle(MEnumAngMode.RADIANS, (startTangent - MConst.PI));
                }

                // Distance from the arc centre to the centroid of a circular arc, r·sinα/α with α
                // the half angle. Example: r = 1000 mm and α = π/4 give about 900 mm.
                double n = (radius * sinCentralArcAngle / centralArcAngle);
                // The centroid is moved from the arc centre along the normal to the start tangent
                // (tangent angle plus 90 degrees).
                centroid.Y = centroid.Y + n * Math.Cos(startTangent + (Math.PI / 2.0));
                centroid.Z = centroid.Z + n * Math.Sin(startTangent + (Math.PI / 2.0));

                // Thin-arc inertias about the arc's local axes, from r³·t and the half angle. They
                // are divided by 10000 for the same unit scaling as the straight case.
                Ix = Math.Pow(radius, 3) * thick * (centralArcAngle + sinCentralArcAngle * cosCentralArcAngle - 2 * sinCentralArcAngle * sinCentralArcAngle / centralArcAngle) / 10000.0;
                IyLocal = Math.Pow(radius, 3) * thick * (centralArcAngle - sinCentralArcAngle * cosCentralArcAngle) / 10000.0;
            }

            if (segmentExist)
            {
                area = deltaArcLength * thick;
                // Static moments in cm³ from mm² times mm divided by 100 use the opposite
                // coordinate. The moment about the Y axis uses the centroid Z, and the moment
                // about the Z axis uses the centroid Y.
                staticMoment.Y = area * centroid.Z / 100.0;
                staticMoment.Z = area * centroid.Y / 100.0;
                double axim;
                double ain;
                // Local axes are principal for a straight strip or a symmetric arc, so the product
                // of inertia is zero.
                double Ixy = 0;
                // Rotates the local inertias by the start tangent angle into the global Y/Z
                // system. The principal values axim and ain are not used here.
                Igenax(Ix, IyLocal, Ixy, startTangent, out axim, out ain, out Iy, out Iz, out Iyz);
                // Together with the 1e4 divisor above, this turns mm⁴ into m⁴ (1e12).
                Iy = Iy / 100000000.0;
                Iz = Iz / 100000000.0;
                Iyz = Iyz / 100000000.0;
                return true;
            }

            // The no-geometry path also clears the non-S11A backing field, whichever set was
            // passed in by reference.
            _area = 0;
            area = 0;
            return false;
        }

        private void Igenax(double AiY, double AiZ, double AiYZ, double Alfa,
         out double Aiksi, out double Aieta, out double AiYm, out double AiZm, out double AiYZm)
        {
            double fi;
            // With equal inertias the principal axis is undefined, so 45 degrees is used to avoid
            // dividing by zero in the arctangent.
            if (Math.Abs(AiY - AiZ) <= 1e-05)
            {
                fi = Math.PI / 4;
            }
            else
            {
                // Principal axis angle of the local inertias, half of atan(−2·Iyz/(Iy−Iz)).
                fi = 0.5 * Math.Atan(-2 * AiYZ / (AiY - AiZ));
            }

            double cos2fi = Math.Pow(Math.Cos(fi), 2);
            double sin2fi = Math.Pow(Math.Sin(fi), 2);

            // Angle between the principal axes and the target axes; the transformed moments below
            // rotate by this difference.
            double fi2Alfa = Alfa - fi;

            double cos2fi2Alfa = Math.Pow(Math.Cos(fi2Alfa), 2);
            double sin2fi2Alfa = Math.Pow(Math.Sin(fi2Alfa), 2);


            double cos2fi_cos2fi2Alfa_por_sin2fi_sin2fi2Alfa = cos2fi * cos2fi2Alfa + sin2fi * sin2fi2Alfa;
            double sin2fi_cos2fi2Alfa_por_sin2fi_cos2fi2Alfa = sin2fi * cos2fi2Alfa + cos2fi * sin2fi2Alfa;
            double AiYZsin2fi_por_cos2fi2Alfa = AiYZ * Math.Sin(2.0 * fi) * Math.Cos(2.0 * fi2Alfa);

            Aiksi = AiY * cos2fi + AiZ * sin2fi - AiYZ * Math.Sin(2.0 * fi);
            Aieta = AiY * sin2fi + AiZ * cos2fi + AiYZ * Math.Sin(2.0 * fi);
            AiYm = AiY * cos2fi_cos2fi2Alfa_por_sin2fi_sin2fi2Alfa + AiZ * sin2fi_cos2fi2Alfa_por_sin2fi_cos2fi2Alfa - AiYZsin2fi_por_cos2fi2Alfa;
            AiZm = AiY * sin2fi_cos2fi2Alfa_por_sin2fi_cos2fi2Alfa + AiZ * cos2fi_cos2fi2Alfa_por_sin2fi_sin2fi2Alfa + AiYZsin2fi_por_cos2fi2Alfa;
            // The product moment after rotation is half the principal difference times sin 2θ.
            AiYZm = 0.5 * (Aiksi - Aieta) * Math.Sin(2.0 * fi2Alfa);
        }
    }
}
