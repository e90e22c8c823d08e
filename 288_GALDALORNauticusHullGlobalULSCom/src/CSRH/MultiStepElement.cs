/*
 * Represents one slice of a panel in a multi-step hull girder ultimate strength model, bounded by
 * StartCurveDistance and EndCurveDistance. The element is built from a panel and a corrosion
 * fraction, then configured through setters (points, main stiffener, curve distances, mirroring
 * flags). PrepareElement must run before GetSpecialArea, because it fills the net plate area and
 * the list of stiffeners inside the slice. When ModifiedStiffenerForPSM is set, the
 * stiffener-related properties switch to that stiffener and the net50 dimensions, and the plate
 * area drops to zero. Areas are returned in cm2 from mm inputs, and CloneMultiStepElement gives a
 * shallow copy.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    [RuleInterfaceVisible("MultiStepElementInterface", "object", false, "MultiStepElement")]
    public class MultiStepElement
    {
        /// <summary>
        /// Main stiffener's GlobalULS analysis object, set only by SetStiffener. GetMomentOfInertia
        /// dereferences it without a check, so it must be set before that call.
        /// </summary>
        private HgStiffener _stiffener = null;
        private MPanel _panel = null;
        private MPoint _startPoint = new MPoint();
        private MPoint _endPoint = new MPoint();
        private double _z_NA = 0;
        private string _hogOrsag = "Not set";
        /// <summary>
        /// Percentage of the corrosion addition to deduct; every use divides it by 100, so 50
        /// removes half the addition.
        /// </summary>
        private double _corrosionFraction;
        /// <summary>
        /// Net plate area in cm2, doubled when MirroredAboutCL is set; stays 0 until PrepareElement
        /// runs.
        /// </summary>
        private double _netPlateAreaCutOutAreaExcluded;
        /// <summary>
        /// Stiffeners whose curve distance lies in this slice; setStiffenersOnElement appends to
        /// it, so preparing twice adds duplicates.
        /// </summary>
        private List<HgStiffener> _stiffenersOnElement = new List<HgStiffener>();

        /// <summary>
        /// Starts with zero curve distances, area and bending efficiency, and with both mirroring
        /// flags off; the caller sets the rest afterwards.
        /// </summary>
        public MultiStepElement(MPanel panel, double corrosionFraction)
        {
            this.EndCurveDistance = 0.0;
            this.StartCurveDistance = 0.0;
            this.AreaTotalMu = 0.0;
            this._panel = panel;
            this._corrosionFraction = corrosionFraction;
            this.IsVirtualMirroredElement = false;
            this.IsDamageAnalysisOnSymmetricCS = false;
            this.BendingEfficiency = 0;
        }

        #region public properties      

        [RuleInterfaceVisible("XPos", "double", false, "X-position in mm")]
        public double XPos { get; set; }

        [RuleInterfaceVisible("PanelName", "string", false, "Panel name")]
        public string PanelName
        {
            get
            {
                // Adds a suffix so a mirrored copy can be told apart from the element sharing its
                // panel.
                if (IsVirtualMirroredElement)
                {
                    return _panel.Name + ", Mirrored";
                }
                else
                {
                    return _panel.Name;
                }
            }
        }
        [RuleInterfaceVisible("yStartPoint", "double", false, "yStartPoint")]
        public double yStartPoint
        {
            get
            {
                return _startPoint.Y;
            }
        }

        [RuleInterfaceVisible("zStartPoint", "double", false, "zStartPoint")]
        public double zStartPoint
        {
            get
            {
                return _startPoint.Z;
            }
        }

        [RuleInterfaceVisible("yEndPoint", "double", false, "yEndPoint")]
        public double yEndPoint
        {
            get
            {
                return _endPoint.Y;
            }
        }

        [RuleInterfaceVisible("zEndPoint", "double", false, "zEndPoint")]
        public double zEndPoint
        {
            get
            {
                return _endPoint.Z;
            }
        }

        [RuleInterfaceVisible("ElementType", "CSRHMultiStepElementType", false, "ElementType")]
        public CSRHMultiStepElementType ElementType { get; set; }
        [RuleInterfaceVisible("ElementWidth", "double", false, "ElementWidth")]
        public double ElementWidth { get; set; }
        [RuleInterfaceVisible("Spacing", "double", false, "Spacing")]
        public double Spacing { get; set; }
        [RuleInterfaceVisible("Span", "double", false, "Span")]
        public double Span { get; set; }
        [RuleInterfaceVisible("NetPlateThickness", "double", false, "NetPlateThickness")]
        public double NetPlateThickness { get; set; }
        [RuleInterfaceVisible("R_eHp", "double", false, "R_eHp")]
        public double R_eHp { get; set; }

        [RuleInterfaceVisible("AreaPlate", "double", false, "AreaPlate")]
        public double AreaPlate
        {
            get
            {
                // A PSM-modified element carries its area in AreaStiffener only, so the plate part
                // is zero. Example: width 800 mm and net thickness 12 mm give 9600 mm2, which is
                // 96 cm2, or 192 cm2 when mirrored about CL.
                if (this.ModifiedStiffenerForPSM != null)
                {
                    return 0.0;
                }
                else if (MirroredAboutCL)
                {
                    return 2 * ElementWidth * NetPlateThickness / 100; //[cm2]
                }
                else
                {
                    return ElementWidth * NetPlateThickness / 100; //[cm2]
                }
            }
        }

        [RuleInterfaceVisible("StiffenerGroup", "MEnumStiffenerGroup", false, "StiffenerGroup")]
        public MEnumStiffenerGroup StiffenerGroup
        {
            get
            {
                // The modified stiffener takes precedence over the main stiffener; with neither
                // set, 0 is returned cast to the enum.
                if (_stiffener != null && this.ModifiedStiffenerForPSM == null)
                {
                    return _stiffener.MStiffener.Properties.StiffenerGroup;
                }
                else if (this.ModifiedStiffenerForPSM != null)
                {
                    return this.ModifiedStiffenerForPSM.Properties.StiffenerGroup;
                }
                else
                {
                    return 0;
                }
            }
        }

        [RuleInterfaceVisible("hw_net50", "double", false, "hw_net50")]
        public double hw_net50 { get; set; }


        [RuleInterfaceVisible("tw_net50", "double", false, "tw_net50")]
        public double tw_net50 { get; set; }


        [RuleInterfaceVisible("bf_net50", "double", false, "bf_net50")]
        public double bf_net50 { get; set; }

        [RuleInterfaceVisible("tf_net50", "double", false, "tf_net50")]
        public double tf_net50 { get; set; }

        [RuleInterfaceVisible("AreaStiffener", "double", false, "AreaStiffener")]
        public double AreaStiffener
        {
            get
            {
                if (_stiffener != null && this.ModifiedStiffenerForPSM == null)
                {
                    return _stiffener.Area / 100; //[cm^2]
                }
                else if (this.ModifiedStiffenerForPSM != null)
                {
                    // Web plus flange area of the net50 dimensions. Example: hw 400, tw 10, bf
                    // 100, tf 15 give 4000 + 1500 = 5500 mm2, which is 55 cm2.
                    return (hw_net50 * tw_net50 + bf_net50 * tf_net50) / 100; //[cm2];
                }
                else
                {
                    return 0.0;
                }
            }
        }

        [RuleInterfaceVisible("R_eHs", "double", false, "R_eHs")]
        public double R_eHs
        {
            get
            {
                if (_stiffener != null && this.ModifiedStiffenerForPSM == null)
                {
                    return _stiffener.MStiffener.Material.SigmaF;
                }
                else if (this.ModifiedStiffenerForPSM != null)
                {
                    // For a modified stiffener, yield is an area-weighted average over the plates
                    // and stiffener webs in the slice.
                    return CalculateAverageReHforPSMmodifiedStiffener();
                }
                else
                {
                    return 0.0;
                }
            }

        }

        [RuleInterfaceVisible("l_pE", "double", false, "l_pE")]
        public double l_pE { get; set; }
        [RuleInterfaceVisible("l_sE", "double", false, "l_sE")]
        public double l_sE { get; set; }
        [RuleInterfaceVisible("I_E", "double", false, "I_E")]
        public double I_E { get; set; }

        [RuleInterfaceVisible("AreaFactor", "double", false, "No elements times bending efficiency")]
        public double AreaFactor
        {
            get
            {
                //An element that is a virtual mirrored element or an element existing at a symmetric CS, has a doubling (symmetric) factor of 1.0. 
                //(The total area of the CSM wil anyway be doubled, all elements gets a doubling factor)
                if (this.IsDamageAnalysisOnSymmetricCS)
                {
                    // BendingEfficiency is a percentage. Example: 80 gives 0.8 here, and 1.6 on
                    // the other branch for a panel with two instances.
                    return this.BendingEfficiency / 100;
                }
                else
                {
                    return _panel.getNoOfInstances() * this.BendingEfficiency / 100;
                }
            }
        }

        [RuleInterfaceVisible("Area", "double", false, "Area")]
        public double Area
        {
            get
            {
                // Uses the PSM and mirroring rules of both component properties, so a modified
                // element reports stiffener area only.
                return AreaPlate + AreaStiffener;
            }
        }

        [RuleInterfaceVisible("AreaTotalMu", "double", false, "AreaTotalMu")]
        public double AreaTotalMu { get; set; }
        [RuleInterfaceVisible("z_i", "double", false, "z_i")]
        public double z_i { get; set; }

        [RuleInterfaceVisible("HogOrSag", "string", false, "HogOrSag")]
        public string HogOrSag
        {
            get
            {
                return _hogOrsag;
            }
            set
            {
                _hogOrsag = value;
            }
        }
        [RuleInterfaceVisible("Chi_i", "double", false, "Chi_i")]
        public double Chi_i { get; set; }

        [RuleInterfaceVisible("z_NA", "double", false, "z_NA")]
        public double z_NA
        {
            get
            {
                return _z_NA;
            }
            set
            {
                this._z_NA = value;
            }
        }

        [RuleInterfaceVisible("Epsilon_i", "double", false, "Epsilon_i")]
        public double Epsilon_i { get; set; }
        [RuleInterfaceVisible("Sigma_i", "double", false, "Sigma_i")]
        public double Sigma_i { get; set; }

        #endregion

        #region public prop

        public double BendingEfficiency { get; set; }
        public bool MirroredAboutCL { get; set; }

        public double StartCurveDistance { get; set; }
        public double EndCurveDistance { get; set; }

        public bool IsVirtualMirroredElement { get; set; }

        public bool IsDamageAnalysisOnSymmetricCS { get; set; }

        public MStiffener ModifiedStiffenerForPSM { get; set; }

        #endregion public prop

        #region public mathods
        public MPanel Panel
        {
            get
            {
                return _panel;
            }
            set
            {
                _panel = value;
            }
        }

        public List<HgStiffener> StiffenersOnElement
        {
            get
            {
                return _stiffenersOnElement;
            }
            set
            {
                this._stiffenersOnElement = value;
            }
        }

        public void SetStiffener(MStiffener stiffener)
        {
            HgStiffener hgStiffener = stiffener.GetAnalysisObject(MEnumAnalysisObjectType.GlobalULS) as HgStiffener;
            if (hgStiffener != null)
            {
                _stiffener = hgStiffener;
            }
        }

        public void SetStartPoint(MPoint point)
        {
            _startPoint = point;
        }

        public void SetEndPoint(MPoint point)
        {
            _endPoint = point;
        }

        /// <summary>
        /// Returns false, with all outputs left at zero, when the main stiffener has no plate or
        /// that plate has no GlobalULS object. Otherwise it fills inertia and the neutral-axis
        /// distances to the plate side (l_pE) and the stiffener tip (l_sE). The PSM branch fills
        /// values only for girders; other groups return true with zeros.
        /// </summary>
        public bool GetMomentOfInertia(double flangeBreadth, out double Inertia, out double neutralAxis, out double l_pE, out double l_sE)
        {
            Inertia = 0.0;
            neutralAxis = 0.0;
            l_pE = 0.0;
            l_sE = 0.0;

            MPlate mPlate = _stiffener.MStiffener.GetPlate();

            if (mPlate == null)
                return false;

            HgPlate HgPlate = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.GlobalULS) as HgPlate;

            if (HgPlate == null)
                return false;

            if (ModifiedStiffenerForPSM == null)
            {
                _stiffener.GetMomentOfInertia(_corrosionFraction, flangeBreadth, out Inertia, out neutralAxis);

                // Distance from the neutral axis to the plate's outer face, less half the scaled
                // plate corrosion. Example: NA 50, thickness 12, fraction 50, addition 2 give 50 +
                // 12 − 0.5·0.5·2 = 61.5 mm.
                l_pE = neutralAxis + mPlate.Thickness - 0.5 * (_corrosionFraction / 100) * HgPlate.GetCorrosionAddition(_stiffener.MStiffener.Position);
                // Converts the web angle from degrees to radians. The sine gives the vertical
                // projection of hw + tf, so a web at 90 degrees counts its full height.
                double angle = _stiffener.MStiffener.webPlateAngle() * Math.PI / 180.0;
                l_sE = Math.Sin(angle) * (hw_net50 + tf_net50) - neutralAxis; //Height of stiffener - eksentrisitet h_w
            }
            else
            {
                if (this.ModifiedStiffenerForPSM != null && StiffenerGroup == MEnumStiffenerGroup.Girder)
                {
                    // A library profile is rebuilt from the modified stiffener's dimensions, so
                    // its section properties can be computed separately from the panel.
                    StiffenerProfile modifiedStiffenerTemporary = Library.GetProfile(new IdentificationData((ProfileType)ModifiedStiffenerForPSM.Properties.StType, ModifiedStiffenerForPSM.Properties.RussianCode,
                    ModifiedStiffenerForPSM.Properties.h, ModifiedStiffenerForPSM.Properties.bf, ModifiedStiffenerForPSM.Properties.tw, ModifiedStiffenerForPSM.Properties.tf));

                    double corrosionAdditionWebInMilliMeter = _stiffener.CorrosionAdditionWeb; //[mm]
                    double corrosionAdditionPlateInMilliMeter = HgPlate.GetCorrosionAddition(_stiffener.MStiffener.Position); //[mm]

                    modifiedStiffenerTemporary.CorrosionAdditionFlangeInMilliMeter = (_corrosionFraction / 100) * corrosionAdditionWebInMilliMeter;
                    modifiedStiffenerTemporary.CorrosionAdditionWebInMilliMeter = (_corrosionFraction / 100) * corrosionAdditionPlateInMilliMeter;
                    // With a vertical web, zero plate width and zero effective width, the attached
                    // plate adds nothing, so the results describe the profile alone.
                    modifiedStiffenerTemporary.WebSlopeAngleInDegrees = 90.0;
                    modifiedStiffenerTemporary.CorrosionAdditionPlateInMilliMeter = 0.0;
                    modifiedStiffenerTemporary.PlateBruttoThicknessInMilliMeter = 0.5;
                    modifiedStiffenerTemporary.PlateTotalWidthInMillimeter = 0.0;
                    modifiedStiffenerTemporary.PlateEffectiveWidthInMilliMeter = 0.0;

                    // Converts m4 to cm4 (factor 10^8).
                    Inertia = modifiedStiffenerTemporary.ResultsFromCalculation.IyyInMeter4 * Math.Pow(10.0, 8.0); //[cm4]
                    neutralAxis = modifiedStiffenerTemporary.ResultsFromCalculation.GravityCentreZInMillimeter; //[mm]

                    // Without attached plate, the plate-side distance is the neutral axis height
                    // itself.
                    l_pE = neutralAxis;

                    l_sE = hw_net50 + tf_net50 - neutralAxis; //Height of stiffener - eksentrisitet h_w
                }
            }
            return true;
        }

        /// <summary>
        /// Splits the net plate area, scaled by AreaFactor, into tension and compression parts
        /// around the given neutral axis, then adds each non-buckling stiffener on the element. In
        /// sagging, material above the axis is in compression; in hogging, the opposite. Always
        /// returns true. It needs PrepareElement first, or the plate part is zero and no stiffeners
        /// are counted.
        /// </summary>
        public bool GetSpecialArea(bool isSagging, double neutralAxis, out double tensionArea, out double compressionArea)
        {

            if (neutralAxis < zEndPoint && neutralAxis < zStartPoint) //NA (neutral axis) is below element
            {
                if (isSagging)
                {
                    tensionArea = 0.0;
                    compressionArea = AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                }
                else
                {
                    tensionArea = AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                    compressionArea = 0.0;
                }
            }
            else if (neutralAxis > zEndPoint && neutralAxis > zStartPoint)//NA (neutral axis) is above element
            {
                if (!isSagging)
                {
                    tensionArea = 0.0;
                    compressionArea = AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                }
                else
                {
                    tensionArea = AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                    compressionArea = 0.0;
                }
            }
            else
            {
                // Incase the length is zero, the curve is OK...Avoid divide by zero.
                double deltaZ = Math.Abs(zEndPoint - zStartPoint);
                // Despite the name, this is the vertical extent above the neutral axis.
                double deltaY = Math.Max(zStartPoint, zEndPoint) - neutralAxis;

                // A horizontal element lying across the axis has no vertical extent to split, so
                // all of its plate area counts as compression.
                if (deltaZ < MConst.TOLERANCE)
                {
                    tensionArea = 0.0;
                    compressionArea = AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                }
                else if (isSagging)
                {
                    // Example: z from 1000 to 2000 with NA at 1200 gives deltaZ 1000 and deltaY
                    // 800. Sagging then puts 20% in tension and 80% in compression.
                    tensionArea = (deltaZ - deltaY) / deltaZ * AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                    compressionArea = deltaY / deltaZ * AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                }
                else
                {
                    tensionArea = deltaY / deltaZ * AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                    compressionArea = (deltaZ - deltaY) / deltaZ * AreaFactor * _netPlateAreaCutOutAreaExcluded; //[cm^2]
                }
            }

            foreach (HgStiffener hgStiffener in _stiffenersOnElement)
            {
                if (!hgStiffener.MStiffener.IsBucklingStiffener)
                {
                    double area = AreaFactor * hgStiffener.Area / 100; //[cm^2]

                    // A stiffener on the centreline of a two-instance panel would be counted twice
                    // through AreaFactor, so it is halved, unless the element is mirrored about
                    // CL.
                    if (_panel.getNoOfInstances() == 2 && hgStiffener.MStiffener.Position.Y < MConst.TOLERANCE && !MirroredAboutCL)
                    {
                        area /= 2;
                    }

                    // && binds tighter than ||. A stiffener exactly at the axis goes to
                    // compression in sagging and to tension in hogging.
                    if (isSagging && hgStiffener.MStiffener.Position.Z >= neutralAxis || !isSagging && hgStiffener.MStiffener.Position.Z < neutralAxis)
                    {
                        compressionArea += area;
                    }
                    else
                    {
                        tensionArea += area;
                    }
                }
            }

            // Halves both totals. This undoes the doubling of the plate area for mirrored elements
            // and also halves the stiffener contributions.
            if (MirroredAboutCL)
            {
                compressionArea = compressionArea / 2.0;
                tensionArea = tensionArea / 2.0;
            }

            return true;
        }


        /// <summary>
        /// StartCurveDistance, EndCurveDistance and MirroredAboutCL must be set first, since both
        /// helpers read them.
        /// </summary>
        public void PrepareElement()
        {
            calculateNetPlateAreaCutOutAreaExcluded();
            setStiffenersOnElement();
        }

        #endregion

        #region helperFunctions

        private void calculateNetPlateAreaCutOutAreaExcluded()
        {
            // The helper returns mm2, which is converted to cm2 on the next line.
            CapacityModelHelper.CalculateNetPlateArea(_panel, StartCurveDistance, EndCurveDistance, _corrosionFraction, out _netPlateAreaCutOutAreaExcluded);
            _netPlateAreaCutOutAreaExcluded = _netPlateAreaCutOutAreaExcluded / 100; // [mm2] => [cm2]

            if (MirroredAboutCL)
            {
                _netPlateAreaCutOutAreaExcluded = 2.0 * _netPlateAreaCutOutAreaExcluded;
            }
        }


        private void setStiffenersOnElement()
        {
            // ToList takes a snapshot of the panel's stiffeners to iterate over.
            foreach (MStiffener mStiffener in _panel.Stiffeners.ToList())
            {
                double endCurveDistance = _panel.CurveDistanceForNode(_panel.EndNode);
                // The slice is half-open, [start, end). A stiffener exactly at EndCurveDistance is
                // taken only when that is also the panel's end node, so one on an interior
                // boundary belongs to the next element alone. The | in the following test does not
                // short-circuit, but both operands are plain values already computed.
                bool stOnEndNode = Math.Abs(mStiffener.CurveDistance - this.EndCurveDistance) < MConst.TOLERANCE && Math.Abs(endCurveDistance - mStiffener.CurveDistance) < MConst.TOLERANCE;
                if ((mStiffener.CurveDistance >= StartCurveDistance && mStiffener.CurveDistance < EndCurveDistance) | stOnEndNode)
                {
                    HgStiffener hgStiffener = mStiffener.GetAnalysisObject(MEnumAnalysisObjectType.GlobalULS) as HgStiffener;
                    if (hgStiffener != null)
                    {
                        _stiffenersOnElement.Add(hgStiffener);
                    }
                }
            }
        }

        /// <summary>
        ///  Returns the stiffener StType.
        ///  Used for identifying if it is a girder element later on.
        /// </summary>
        public int StiffenerStType()
        {
            // Uses the same precedence as StiffenerGroup: modified stiffener, then main stiffener,
            // then 0.
            if (_stiffener != null && this.ModifiedStiffenerForPSM == null)
            {
                return _stiffener.MStiffener.Properties.StType;
            }
            else if (this.ModifiedStiffenerForPSM != null)
            {
                return this.ModifiedStiffenerForPSM.Properties.StType;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the clone shares the panel, stiffener,
        /// MPoint objects and the stiffener list; adding to one list changes both.
        /// </summary>
        public MultiStepElement CloneMultiStepElement()
        {
            return (MultiStepElement)this.MemberwiseClone();
        }

        /// <summary>
        /// Weights each plate by its overlap with the slice times its thickness, and each stiffener
        /// on the element by web height times web thickness, then divides the summed yield·area by
        /// the total area.
        /// </summary>
        private double CalculateAverageReHforPSMmodifiedStiffener()
        {
            if (this.ModifiedStiffenerForPSM == null)
            {
                return 0.0;
            }

            MPanelIterator<MPlate> it = _panel.Plates.InitIterator();
            bool foundEndCurveDistance = false;
            double area = 0.0;
            double sigmaA = 0.0;

            while (it.Current() != null && !foundEndCurveDistance)
            {

                MPlate mPlate = it.Current();

                // Iteration stops at the first plate starting beyond EndCurveDistance, so plates
                // after it are never visited.
                if (mPlate.CurveDistance > EndCurveDistance)
                {
                    foundEndCurveDistance = true;
                    break;
                }

                // Plates ending at or before StartCurveDistance are skipped.
                if (mPlate.getEndCurveDistance() > StartCurveDistance)
                {
                    double startPointLocal = Math.Max(mPlate.CurveDistance, StartCurveDistance);
                    double endPointLocal = Math.Min(mPlate.getEndCurveDistance(), EndCurveDistance);

                    double thickness = mPlate.Thickness;
                    // Example: plate 0–1000, slice 600–1500, thickness 12 give (1000 − 600) · 12 =
                    // 4800 mm2.
                    double areaCurrentPlate = (endPointLocal - startPointLocal) * thickness;

                    area += areaCurrentPlate;
                    sigmaA += areaCurrentPlate * mPlate.Material.SigmaF;
                }

                it++;
            }

            foreach (HgStiffener mStiffener in this._stiffenersOnElement)
            {
                double areaCurrentPlate = mStiffener.MStiffener.Properties.h * mStiffener.MStiffener.Properties.tw;

                area += areaCurrentPlate;
                sigmaA += areaCurrentPlate * mStiffener.MStiffener.Material.SigmaF;
            }

            double sigmaRehA = sigmaA / area;
            return sigmaRehA;
        }
        #endregion helperFunctions
    }

    /// <summary>
    /// A named list of elements with no behaviour beyond List.
    /// </summary>
    public class ListMultiStepElement : List<MultiStepElement>
    {
        public ListMultiStepElement()
        {
        }
    }
}
