/*
 * Channel section that reuses the single-flange base for its fields and constructor. It adds its
 * own eleven-slot field layout and a GchanGbeamgCalculator built around this instance.
 */
using System;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GCHAN : SingleFlangeSectionBase
    {        
        public GCHAN(int geono, double totalHeight, double webThickness, double flangeWidth, double flangeThickness, int webOrientation) : base(geono, totalHeight, webThickness, flangeWidth, flangeThickness, webOrientation)
        {
        }

        public override double[] GetFields()
        {
            // Index 7 is never assigned and stays 0.0, so K sits at index 8, with NLOBY and NLOBZ
            // at 9 and 10.
            var fieldsToReturn = new double[11];

            fieldsToReturn[0] = GEONO;
            fieldsToReturn[1] = HZ;
            fieldsToReturn[2] = TY;
            fieldsToReturn[3] = BY;
            fieldsToReturn[4] = TZ;
            fieldsToReturn[5] = SFY;
            fieldsToReturn[6] = SFZ;            
            fieldsToReturn[8] = K;
            fieldsToReturn[9] = NLOBY;
            fieldsToReturn[10] = NLOBZ;

            return fieldsToReturn;
        }

        public override IGbeamgCalculator GetGbeamgCalculator()
        {
            return new GchanGbeamgCalculator(this);
        }

        [Obsolete("Please use the other cstr")]
        public GCHAN() { }
    }
}
