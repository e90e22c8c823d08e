using GALDALOR.Nauticus.Hull.CrossSection;
using Weldetec.TaskExecution;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    public static class ULSHelper
    {
        /// <summary>
        /// Finds a MinMax object that is equal to the outer boundary of the cross-section.
        /// </summary>
        public static MMinMax GetMinMax(MCrossSection crossSection)
        {
            MMinMax mMinMax = new MMinMax();
            crossSection.FindMinMax(ref mMinMax);
            return mMinMax;
        }

        /// <summary>
        /// Checks for Dummy segments on the panel. Returns true if one or more segments are Dummy.
        /// </summary>        
        public static bool IsDummySegmentsOnPanel(MPanel panel, out bool allSegmentsAreDummy)
        {
            int dummySegments = 0;
            int allSegments = 0;
            foreach (MSegment mSegment in panel.Segments.ToList())
            {
                allSegments++;
                // A Level1Position of 199 marks a dummy segment.
                if ((int)mSegment.Level1Position == 199) // Dummy
                {
                    dummySegments++;
                }
            }

            // A panel with no segments reports allSegmentsAreDummy as true but returns false.
            allSegmentsAreDummy = dummySegments == allSegments;

            return dummySegments > 0;
        }
     

        /// <summary>
        /// Finds (and sets) the smallest yield stress above a specified rule height, D. D [m]. Falls back to 235 if none is found.
        /// </summary>       
        public static bool MinimumYieldStressAboveD(double D, MCrossSection crossSection, RuleErrorList errorList, out double minYield)
        {
            // Starts high so that the first qualifying material replaces it.
            minYield = 10000.0;
            bool setMinYield = false;

            int noPanels = crossSection.Panels.GetItemsInContainer();
            MContainerIterator<MPanel> panel = crossSection.Panels.InitIterator();

            // Advances over the panels by count, moving the iterator on by hand at the end of each
            // pass.
            for (int ip = 1; ip <= noPanels; ++ip)
            {
                MPanel aPanel = panel.Current();
                for (MPanelIterator<MPlate> aPlate = aPanel.Plates.InitIterator(); aPlate.Current() != null; ++aPlate)
                {
                    MPlate thePlate = aPlate.Current();
                    // D is in metres and the coordinates are in mm. A plate qualifies when either
                    // of its ends reaches D, within tolerance.
                    if (Math.Max(thePlate.StartPoint.Z, thePlate.EndPoint.Z) >= D * 1000.0 - MConst.TOLERANCE)
                    {
                        minYield = Math.Min(minYield, thePlate.Material.SigmaF);
                        setMinYield = true;
                    }
                }//Plates

                for (MPanelIterator<MStiffener> aStiffener = aPanel.Stiffeners.InitIterator(); aStiffener.Current() != null; ++aStiffener)
                {
                    MStiffener theStiffener = aStiffener.Current();
                    // Buckling stiffeners are left out, just as they are in the area split.
                    if (theStiffener.Position.Z >= D * 1000.0 - MConst.TOLERANCE && !theStiffener.IsBucklingStiffener)
                    {
                        minYield = Math.Min(minYield, theStiffener.Material.SigmaF);
                        setMinYield = true;
                    }
                }//Stiffeners
                ++panel;
            }//Panels

            if (!setMinYield)
            {
                minYield = 235.0;
            }

            // Always returns true, and errorList is never written to.
            return true;
        }
    }
}
