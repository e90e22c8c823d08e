/*
 * Shared field set and constructor for sections with one flange. Subclasses decide the GetFields
 * layout and which calculator to return, while the fields stay public and writable after
 * construction.
 */
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public abstract class SingleFlangeSectionBase : ISectionProfileWithPhysicalProperties
    {
        public int GEONO { get; set; }
        public double HZ;
        public double TY;
        public double BY;
        public double TZ;
        public string NAME;
        public double SFY;
        public double SFZ;
        public double K;
        public double NLOBY;
        public double NLOBZ;
                
        public abstract double[] GetFields();        
        public abstract IGbeamgCalculator GetGbeamgCalculator();

        /// <summary>
        /// webOrientation is stored in K as a double. SFY and SFZ default to 1, and NLOBY and NLOBZ
        /// to 0. The obsolete parameterless constructor leaves every number, GEONO included, at 0.
        /// </summary>
        public SingleFlangeSectionBase(int geono, double totalHeight, double webThickness, double flangeWidth, double flangeThickness, int webOrientation)
        {
            GEONO = geono;
            HZ = totalHeight;
            TY = webThickness;
            BY = flangeWidth;
            TZ = flangeThickness;
            SFY = 1;
            SFZ = 1;
            K = webOrientation;
            NLOBY = 0;
            NLOBZ = 0;
        }
        [System.Obsolete("Please use the other cstr")]
        public SingleFlangeSectionBase() { }
    }
}
