/*
 * Section type built on the single-flange base. It supplies a ten-value field layout and a
 * GlsecGbeamgCalculator wrapping this instance.
 */
using System;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GLSEC : SingleFlangeSectionBase
    {
        public GLSEC(int geono, double totalHeight, double webThickness, double flangeWidth, double flangeThickness, int webOrientation) : base(geono, totalHeight, webThickness, flangeWidth, flangeThickness, webOrientation)
        {
        }

        public override double[] GetFields()
        {
            // Unlike GCHAN there is no empty slot here: K follows SFZ directly, then NLOBY and
            // NLOBZ.
            return new double[]
                {
                    GEONO, HZ, TY, BY, TZ, SFY, SFZ, K,
                    NLOBY, NLOBZ
                };
        }

        public override IGbeamgCalculator GetGbeamgCalculator()
        {
            return new GlsecGbeamgCalculator(this);
        }

        [Obsolete("Please use the other cstr")]
        public GLSEC() { }
    }
}
