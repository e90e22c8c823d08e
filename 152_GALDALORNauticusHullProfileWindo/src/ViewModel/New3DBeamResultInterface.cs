/*
 * A mutable property bag of section result values in which each double carries its unit in its
 * name: square, cubic, fourth-power or sixth-power metres, or millimetres. A separate flag goes
 * with CwInMeter6.
 */
namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public class New3DBeamResultInterface
    {
        /// <summary>
        /// Every double starts at 0.0, the same value an unfilled result reads as; only
        /// CwIsCalculated starts at a non-default value.
        /// </summary>
        public New3DBeamResultInterface()
        {
            AxialAreaXInMeter2 = 0.0;
            ShearAreaYInMeter2 = 0.0;
            ShearAreaZInMeter2 = 0.0;

            IxxInMeter4 = 0.0;
            IyyInMeter4 = 0.0;
            IzzInMeter4 = 0.0;
            IyzInMeter4 = 0.0;
            WxInMeter3 = 0.0;
            WyTopInMeter3 = 0.0;
            WyBotInMeter3 = 0.0;
            WzTopInMeter3 = 0.0;
            WzBotInMeter3 = 0.0;

            // The positions from here on are in millimetres, while the areas and moduli above are
            // in metre powers, so callers must convert; for example, 250 here equals 0.25 m.
            YnaInMillimeter = 0.0;
            ZnaInMillimeter = 0.0;
            ZnaTopInMillimeter = 0.0;
            ZnaBotInMillimeter = 0.0;

            ShearCenterYInMillimeter = 0.0;
            ShearCenterZInMillimeter = 0.0;
            YMaxTopInMillimeter = 0.0;
            YMinTopInMillimeter = 0.0;
            YMaxBotInMillimeter = 0.0;
            YMinBotInMillimeter = 0.0;

            CwInMeter6 = 0.0;
            // This is true even though CwInMeter6 is still 0.0, so the flag alone does not show
            // that a value has been filled in.
            CwIsCalculated = true;
        }


        /// <summary>
        /// The setters are public and unchecked, so negative or NaN values are stored as given.
        /// </summary>
        public double AxialAreaXInMeter2 { get; set; }
        public double ShearAreaYInMeter2 { get; set; }
        public double ShearAreaZInMeter2 { get; set; }

        public double IxxInMeter4 { get; set; }
        public double IyyInMeter4 { get; set; }
        public double IzzInMeter4 { get; set; }
        public double IyzInMeter4 { get; set; }
        public double WxInMeter3 { get; set; }
        public double WyTopInMeter3 { get; set; }
        public double WyBotInMeter3 { get; set; }
        public double WzTopInMeter3 { get; set; }
        public double WzBotInMeter3 { get; set; }

        public double YnaInMillimeter { get; set; }
        public double ZnaInMillimeter { get; set; }
        public double ZnaTopInMillimeter { get; set; }
        public double ZnaBotInMillimeter { get; set; }
         

        public double ShearCenterYInMillimeter { get; set; }
        public double ShearCenterZInMillimeter { get; set; }
        public double YMaxTopInMillimeter { get; set; }
        public double YMinTopInMillimeter { get; set; }
        public double YMaxBotInMillimeter { get; set; }
        public double YMinBotInMillimeter { get; set; }
        public double CwInMeter6 { get; set; }
        public bool CwIsCalculated { get; set; }

    }

}
