/*
 * Tube section described by its inner and outer diameter. The constructor derives the wall
 * thickness, and GpipeGbeamgCalculator later reads DY and T from this instance.
 */
using System;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GPIPE : ISectionProfileWithPhysicalProperties
    {
        public int GEONO { get; set; }
        public double DI;
        public double DY;
        public double T;
        public double SFY;
        public double SFZ;
        public double NCIR;
        public double NRAD;
        public string NAME;

        public double[] GetFields()
        {
            return new double[]
                {
                    GEONO, DI, DY, T, SFY, SFZ, NCIR, NRAD
                };
        }

        public IGbeamgCalculator GetGbeamgCalculator()
        {
            return new GpipeGbeamgCalculator(this);
        }

        public GPIPE(int geono, double diameterInside, double diameterOutside)
        {
            GEONO = geono;
            DI = diameterInside;
            DY = diameterOutside;
            // The wall thickness is half the diameter difference, so DI 0.8 and DY 1.0 give T 0.1.
            // NCIR and NRAD are not set here and stay 0.
            T = (diameterOutside - diameterInside) / 2;
            SFY = 1;
            SFZ = 1;
        }

        [Obsolete("Please use the other cstr")]
        public GPIPE() { }
    }
}
