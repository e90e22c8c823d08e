/*
 * Describes a GBARM section by its height, top and bottom widths, shear factors and NLOB values,
 * and hands itself to GbarmGbeamgCalculator to derive beam properties.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    using System;

    using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

    public class GBARM : ISectionProfileWithPhysicalProperties
    {
        /// <summary>
        /// Leaves SFY and SFZ at 0, whereas the four-argument constructor sets both to 1; NAME
        /// stays null with either constructor.
        /// </summary>
        [Obsolete("Please use the other cstr")]
        public GBARM()
        {
            this.GEONO = 0;
            this.HZ = 0.0;
            this.BT = 0.0;
            this.BB = 0.0;
            this.SFY = 0.0;
            this.SFZ = 0.0;
            this.NLOBY = 0.0;
            this.NLOBZ = 0.0;
        }

        /// <summary>
        /// Arguments come in the order height, bottom width, top width, and are stored in HZ, BB
        /// and BT.
        /// </summary>
        public GBARM(int geono, double totalHeight, double bottomWidth, double topWidth)
        {
            this.GEONO = geono;
            this.HZ = totalHeight;
            this.BB = bottomWidth;
            this.BT = topWidth;
            this.SFY = 1;
            this.SFZ = 1;
            this.NLOBY = 0;
            this.NLOBZ = 0;
        }

        public int GEONO { get; set; }

        public double HZ;

        public double BT;

        public double BB;

        public double SFY;

        public double SFZ;

        public double NLOBY;

        public double NLOBZ;

        public string NAME;

        /// <summary>
        /// Returns GEONO converted to double, followed by HZ, BT, BB, SFY, SFZ, NLOBY and NLOBZ. BT
        /// comes before BB here, unlike in the constructor arguments, and NAME is not included.
        /// </summary>
        public double[] GetFields() => new[]
                                           {
                                               this.GEONO, this.HZ, this.BT, this.BB, this.SFY, this.SFZ, this.NLOBY, this.NLOBZ
                                           };

        /// <summary>
        /// The calculator keeps a reference to this object, so field changes made before
        /// CalculateGbeamg is called affect its result.
        /// </summary>
        public IGbeamgCalculator GetGbeamgCalculator() => new GbarmGbeamgCalculator(this);
    }
}
