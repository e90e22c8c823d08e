using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results
{
    //This class is used for collecting all the calculated results belonging to PSM minimum thickness calculation. For example, all the calculated thickness for PSM web and PSM flange are stored in their corresponding property below.
    // This calss may used for seprating the results belonging to PSM minimum thickness.
    public class PSMMinThickResults
    {
        /// <summary>
        /// The setters store values as given, with no checks for range, sign or NaN, so the
        /// calculation that fills this object has to supply consistent thicknesses.
        /// </summary>
        private double _a_PSM;

        public double a_PSM
        {
           get { return _a_PSM; }
           set { _a_PSM = value; }
        }

        private double _b_PSM;

        public double b_PSM
        {
           get { return _b_PSM; }
           set { _b_PSM = value; }
        }

        private double _t_min_net_PSM;

        /// <summary>
        /// The net and gross minimum thicknesses and the web and flange values are separate fields
        /// that are never derived from one another here, so changing one does not update the
        /// others.
        /// </summary>
        public double t_min_net_PSM
        {
           get { return _t_min_net_PSM; }
           set { _t_min_net_PSM = value; }
        }

        private double _tc_PSMweb;

        public double tc_PSMweb
        {
           get { return _tc_PSMweb; }
           set { _tc_PSMweb = value; }
        }

        private double _tc_PSMflange;

        public double tc_PSMflange
        {
           get { return _tc_PSMflange; }
           set { _tc_PSMflange = value; }
        }

        private double _t_min_gr_PSMweb;

        public double t_min_gr_PSMweb
        {
           get { return _t_min_gr_PSMweb; }
           set { _t_min_gr_PSMweb = value; }
        }

        private double _t_min_gr_PSMflange;

        public double t_min_gr_PSMflange
        {
           get { return _t_min_gr_PSMflange; }
           set { _t_min_gr_PSMflange = value; }
        }

        private string _ruleStatus;

        /// <summary>
        /// This stays null until a caller sets it, unlike the status strings in PSMYieldingResults,
        /// which start out empty.
        /// </summary>
        public string RuleStatus
        {
            get { return _ruleStatus; }
            set { _ruleStatus = value; }
        }
    }
}
