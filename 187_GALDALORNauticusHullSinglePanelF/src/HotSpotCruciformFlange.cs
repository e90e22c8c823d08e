/*
 * Models a cruciform flange hot spot with thickness, angle, fillet weld length and Km, Kp inputs.
 * GenieData creates it for cruciform Flange hotspots outside fine mesh. NewDefaultHotSpot builds
 * one with a two by two element grid.
 */
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;



namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class HotSpotCruciformFlange : HotSpotBase
    {
        public HotSpotCruciformFlange()
        {
            // GenieData sets this to true afterwards, but only for RoundedHopperKnuckleJoint
            // joints.
            IsBentHopperKnuckle = false;
            Type = FEMFatigueHotSpotType.CruciformFlange;
            SNClass = SNCurveClass.D;
            JointCategory = 1;
            Kp = 1;  //Thickness factor for weld classes-> is used to increase the stress from the weld toe to compensate for the thickness effect
            Km= 1;  //Thickness factor for stesses -> This one modifies the stresses

        }

        public bool IsBentHopperKnuckle { get; set; }
        public double ExtendedFilletWeldLength { get; set; }
        public double AngleBetweenPlates { get; set; }
        public double Thickness_t1_net50 { get; set; }
        public double Thickness_t2_net50 { get; set; }
        public double Thickness_ta { get; set; }
        public double Km { get; set; }
        public double Kp { get; set; }

        public static HotSpotCruciformFlange NewDefaultHotSpot()
        {
            HotSpotCruciformFlange hs = new HotSpotCruciformFlange();
            // The four elements are added already in the order SortElementList produces. Their
            // element numbers stay 0 and their stress lists empty until filled.
            hs.nu = 2;
            hs.nv = 2;
            hs.ElementList = new List<FEMFatigueElement>();
            FEMFatigueElement e1 = new FEMFatigueElement() { u = 0, v = 0};
            hs.ElementList.Add(e1);
            FEMFatigueElement e2 = new FEMFatigueElement() { u = 1, v = 0 };
            hs.ElementList.Add(e2);
            FEMFatigueElement e3 = new FEMFatigueElement() { u = 0, v = 1 };
            hs.ElementList.Add(e3);
            FEMFatigueElement e4 = new FEMFatigueElement() { u = 1, v = 1 };
            hs.ElementList.Add(e4);
            return hs;

        }
    }
}
