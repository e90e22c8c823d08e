/*
 * Wraps a model plate for hull girder calculations, registers itself on that plate and holds the
 * plate's parts. Thickness and corrosion queries find the ship's rule set through the
 * cross-section's hull girder object. For 1A1, GALRETO and OBBEBEX rules they use only the parts
 * covering a given point; for CSR rules they use all parts; any other rule set gives 0. Net
 * thickness is the smallest part value and corrosion addition the largest.
 */
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent;

[RuleInterfaceVisible("HgPlate", "object", false, "The HgPlate object type")]
public class HgPlate : MAnalysisObject
{
    private MPlate _mPlate;

    [RuleInterfaceVisible("HgPlatePart", "System.Collections.ArrayList", false, "List with plate parts")]
    private List<HgPlatePart> _hgPlateParts;

    public MPlate MPlate { get => _mPlate; set => _mPlate = value; }
    public List<HgPlatePart> HgPlateParts { get => _hgPlateParts; set => _hgPlateParts = value; }

    /// <summary>
    /// Adds itself to the plate's analysis objects. The part list starts empty, and thickness and
    /// corrosion queries return 0 until parts are added.
    /// </summary>
    public HgPlate(MPlate plate)
    {
        _mPlate = plate;
        AnalysisObjectType = MEnumAnalysisObjectType.HullGirderCalc;
        plate.AnalysisObjects.Add(this);
        _hgPlateParts = [];
    }

    public MPoint GetMidtPoint()
    {
        // Averages the curve lengths of both end points and maps the result back onto the panel
        // curve. For example, 2.0 and 6.0 give the point at 4.0, so the midpoint follows the curve
        // rather than a chord.
        double d1 = MPlate.Panel.curLen(MPlate.StartPoint);
        double d2 = MPlate.Panel.curLen(MPlate.EndPoint);
        MPoint poi = new();
        MPlate.Panel.curNewPoint((d1 + d2) / 2, ref poi);
        return poi;
    }

    public double Get_t_net(double corrosionFraction, MPoint position)
    {
        // The cross-section must hold an HgCrossSection under HullGirderCalc. Its ship's rule
        // flags choose the branch.
        Ship ship = (MPlate.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection).HullModelShip;
        if (ship.ApplicableRules.Is1A1 || ship.ApplicableRules.IsGALRETO || ship.ApplicableRules.IsOBBEBEX_Offshore || ship.ApplicableRules.IsOBBEBEX_RUNAV)
        {
            double pos = MPlate.Panel.curLen(position);
            double t_net = 0;
            bool processedFirst = false;
            foreach (HgPlatePart plPart in HgPlateParts)
            {
                // A part matches when pos lies in its curve span, widened by the tolerance and by
                // the plate's start and end offsets. A point on a boundary can therefore match two
                // parts, and the thinner one wins.
                if ((plPart.CurveDistance - MConst.TOLERANCE - MPlate.ActualStartPntCurveDistanceOffset <= pos) && (plPart.GetEndCurveDistance() + MConst.TOLERANCE + MPlate.ActualEndPointCurveDistanceOffset >= pos))
                {
                    // The first match seeds t_net so the minimum is not held at the initial 0.
                    // With no match, 0 is returned.
                    if (!processedFirst)
                    {
                        t_net = plPart.GetThickness(corrosionFraction);
                        processedFirst = true;
                    }
                    else
                    {
                        if (plPart.GetThickness(corrosionFraction) < t_net)
                        {
                            t_net = plPart.GetThickness(corrosionFraction);
                        }
                    }
                }
            }
            return t_net;
        }
        else if (ship.ApplicableRules.IsCSR || ship.ApplicableRules.IsCSRTank || ship.ApplicableRules.IsCSRBulk)
        {
            double t_net = 0;

            bool processedFirst = false;
            // Position is ignored here, and the thinnest part over the whole plate is returned.
            foreach (HgPlatePart plPart in HgPlateParts)
            {
                if (!processedFirst)
                {
                    t_net = plPart.GetThickness(corrosionFraction);
                    processedFirst = true;
                }
                else
                {
                    if (plPart.GetThickness(corrosionFraction) < t_net)
                    {
                        t_net = plPart.GetThickness(corrosionFraction);
                    }
                }
            }
            return t_net;
        }
        else
        {
            return 0;
        }
    }

    public double GetCorrosionAddition(MPoint point)
    {
        Ship ship = (MPlate.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection).HullModelShip;

        if (ship.ApplicableRules.Is1A1 || ship.ApplicableRules.IsGALRETO || ship.ApplicableRules.IsOBBEBEX_Offshore || ship.ApplicableRules.IsOBBEBEX_RUNAV)
        {
            double pos = MPlate.Panel.curLen(point);
            double corrAdd = 0;

            foreach (HgPlatePart plPart in HgPlateParts)
            {
                if ((plPart.CurveDistance - MConst.TOLERANCE - MPlate.ActualStartPntCurveDistanceOffset <= pos) && (plPart.GetEndCurveDistance() + MConst.TOLERANCE + MPlate.ActualEndPointCurveDistanceOffset >= pos))
                {
                    // Because the search starts from 0, no match or only non-positive additions
                    // give 0.
                    if (plPart.CorrosionAddition > corrAdd)
                    {
                        corrAdd = plPart.CorrosionAddition;
                    }
                }
            }
            return corrAdd;
        }
        else if (ship.ApplicableRules.IsCSR || ship.ApplicableRules.IsCSRTank || ship.ApplicableRules.IsCSRBulk)
        {
            double maxCorrosion = 0;
            foreach (HgPlatePart plPart in HgPlateParts)
            {
                if (plPart.CorrosionAddition > maxCorrosion)
                {
                    maxCorrosion = plPart.CorrosionAddition;
                }
            }
            return maxCorrosion;
        }
        return 0;
    }

    public double GetEfficiency()
    {
        // Any efficiency type other than Bending uses the shear efficiency.
        if ((MPlate.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection).EfficiencyType == MEnumEfficiencyType.Bending)
        {
            return MPlate.BendingEfficiency;
        }
        else
        {
            return MPlate.ShearEfficiency;
        }
    }
}
