using System;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent
{
    /// <summary>
    /// Holds section totals and derives the section moduli; Centroid, MomentY and MomentZ must be
    /// set before CompleteCalculation is called.
    /// </summary>
    public class HgCrossSectionalSelectedData
    {
        private GALDALOR.Nauticus.Hull.CrossSection.MCrossSection _mCrossSection;
        public double zDeckMean;                              // mean z-coordinate value for the deck
        public GALDALOR.Nauticus.Hull.CrossSection.MPoint DeckCLPoint;            // Coordinates of the deck point at the CL 
        public GALDALOR.Nauticus.Hull.CrossSection.MPoint DeckKnuckle;            // Coordinates of the deck point at the inner knuckle
        public double zDeckLine;                              // z-coordinate value of the deck line
        public double SectionModulusAtBottom;       // section modulus of the section at its bottom
        public double SectionModulusAtDeckLine;     // section modulus of the section at the deck line
        public double SectionModulusAtDeckCL;       // section modulus of the section at the deck CL
        public double SectionModulusAtDeckMid;      // section modulus of the section at the deck mid point
        public double SectionModulusAtSide;         // section modulus of the section at the side
        public double Area;                             // Area of the cross section
        public GALDALOR.Nauticus.Hull.CrossSection.MPoint Centroid;                 // centroid of the section
        public double MomentY;                          // moment of inertia about the horizontal axis
        public double MomentZ;                          // moment of inertia about the vertical axis
        public double MomentYZ;                         // product of inertia
        private double heightBottom;
        private double breadthSide;

        public HgCrossSectionalSelectedData(GALDALOR.Nauticus.Hull.CrossSection.MCrossSection mCrossSection)
        {
            _mCrossSection = mCrossSection;
        }

        /// <summary>
        /// calculates the sectional modulus at a given height starting from a base vertical area moment and
        /// the Centroid position; its task is to copy the calculated values in the passed reference variables Re calculated value
        /// is sent back by reference
        /// </summary>
        public bool CalculateSectionModulusAtHeight(double height, out double SectionModulus)
        {
            // A height equal to Centroid.Z divides by zero and gives infinity. The factor 10 turns
            // cm^4 over mm into cm^3.
            SectionModulus = 10 * MomentY / System.Math.Abs(Centroid.Z - height); // copy value back

            return true;
        }

        //---------------------------------------------------------------------------
        public void CompleteCalculation(double D, double B)
        {
            MMinMax minmax = new MMinMax();   // find maximum heights and widths of section
            _mCrossSection.FindMinMax(ref minmax);

            _mCrossSection.FindDeckAtCL(out DeckCLPoint, out DeckKnuckle);      // get heights of deckline at CL and joint with side shell
            // D is in metres, so the factor 1000 gives mm; the mean lies between the deck at CL
            // and at the side.
            zDeckMean = 0.5 * (DeckCLPoint.Z + D * 1000);   // calculate deckline height at middle point
            zDeckLine = D * 1.0e3;

            double breadth;
            double Ycg = Centroid.Y;      // shell is to the left of section;

            heightBottom = minmax.minZ;

            // The larger distance from the centroid to a side is taken as the breadth lever, and a
            // near tie goes to the max-Y side.
            if (System.Math.Abs(Ycg - minmax.minY) > System.Math.Abs(minmax.maxY - Ycg) + MConst.TOLERANCE)
            {              // shell is to the right of section;
                breadth = System.Math.Abs(Ycg - minmax.minY);
                breadthSide = minmax.minY;
            }
            else
            {
                breadth = System.Math.Abs(minmax.maxY - Ycg);
                breadthSide = minmax.maxY;
            }

            // A level 1/1000 mm or less past the centroid gives zero instead of dividing by a
            // near-zero lever.
            SectionModulusAtBottom = Centroid.Z - heightBottom < 0.001 ? 0 : 10 * MomentY / System.Math.Abs(Centroid.Z - heightBottom);
            SectionModulusAtDeckLine = zDeckLine - Centroid.Z < 0.001 ? 0 : 10 * MomentY / System.Math.Abs(zDeckLine - Centroid.Z);
            SectionModulusAtDeckCL = DeckCLPoint.Z - Centroid.Z < 0.001 ? 0 : 10 * MomentY / (DeckCLPoint.Z - Centroid.Z);
            SectionModulusAtDeckMid = zDeckMean - Centroid.Z < 0.001 ? 0 : 10 * MomentY / (zDeckMean - Centroid.Z);
            SectionModulusAtSide = breadth < MConst.TOLERANCE ? 0 : 10 * MomentZ / breadth;
        }

    }

}
