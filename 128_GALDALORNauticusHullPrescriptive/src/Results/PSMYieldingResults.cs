/*
 * Collects the results of a PSM yielding check. It holds summary requirements for section modulus,
 * web area and flange area with their rule status strings, plus one detailed record per load case.
 * Callers fill the summary properties directly. AddDetailedResults wraps each load case's values
 * in a PSMYieldingResultsDetailed and appends it to a list created on the first call. No summary
 * value is computed from that list, while each detailed record derives Zmax and Amax from its own
 * stored components on every read.
 */
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results
{
    //This class is used for collecting all the calculated results belonging to PSM yielding calculation. For example, yielding check result for the rlevant tunnel side, minimum required thickness of the tunnel side, etc.
    // This calss may used for seprating the results belonging to PSM yielding.

    public class PSMYieldingResults
    {
        //This property is used for storing design pressure
        private double designPressure;

        public double DesignPressure
        {
            get { return designPressure; }
            set { designPressure = value; }
        }

        //This property is used for storing the name of design case for, for which the tunnel section modulus is maximum
        private string dimensioningDesignCaseZ = ""; 

        /// <summary>
        /// Starts as an empty string, so reading it before any assignment gives empty rather than
        /// null; the setter accepts null without checking.
        /// </summary>
        public string DimensioningDesignCaseZ {
            get { return dimensioningDesignCaseZ; }
            set { dimensioningDesignCaseZ = value; }
        }

        /// <summary>
        /// This is the first of three section modulus requirements, and with Z2_req and Z3_req it
        /// parallels the Z1, Z2 and Z3 fields of each detailed record.
        /// </summary>
        private double _Z1_req;

        public double Z1_req
        {
           get { return _Z1_req; }
           set { _Z1_req = value; }
        }

        private double _Z2_req;

        public double Z2_req
        {
           get { return _Z2_req; }
           set { _Z2_req = value; }
        }

        private double _Z3_req;

        public double Z3_req
        {
           get { return _Z3_req; }
           set { _Z3_req = value; }
        }

        private double _Zmax_req;

        /// <summary>
        /// This value is stored, not computed: unlike the detailed record's Zmax, it does not
        /// follow Z1_req, Z2_req or Z3_req and only changes when a caller assigns it.
        /// </summary>
        public double Zmax_req
        {
           get { return _Zmax_req; }
           set { _Zmax_req = value; }
        }

        //This property is used for storing the name of design case for, for which the required web area is maximum
        private string dimensioningDesignCaseA = "";

        public string DimensioningDesignCaseA {
            get { return dimensioningDesignCaseA; }
            set { dimensioningDesignCaseA = value; }
        }
        /// <summary>
        /// Area requirements come in two components only, A1 and A3, the same pair that MaxA
        /// compares in the detailed record.
        /// </summary>
        private double _A1_req;

        public double A1_req
        {
           get { return _A1_req; }
           set { _A1_req = value; }
        }

        private double _A3_req;

        public double A3_req
        {
           get { return _A3_req; }
           set { _A3_req = value; }
        }

        private double _Amax_req;

        public double Amax_req
        {
           get { return _Amax_req; }
           set { _Amax_req = value; }
        }

        private double _tw_min_gr_impact;

        /// <summary>
        /// AddDetailedResults does not touch this property; it passes its own tw_min_gr_impact
        /// argument into the detailed record, which exposes it as Tw_min_net_impact.
        /// </summary>
        public double Tw_min_gr_impact
        {
           get { return _tw_min_gr_impact; }
           set { _tw_min_gr_impact = value; }
        }

        /// <summary>
        /// Defaults to string.Empty so an unset status reads as empty rather than null.
        /// </summary>
        private string ruleStatusAandZ = string.Empty;

        //This property is used for storing the yielding check result on the tunnek side with regards to requirement on A and Z
        public string RuleStatusAandZ {
            get { return ruleStatusAandZ; }
            set { ruleStatusAandZ = value; }
        }

        //This property is used for storing maximum allowable flange area
        private double maxFlangeArea;

        /// <summary>
        /// No comparison between ActFlangeArea and MaxFlangeArea happens here;
        /// RuleStatusMaxFlangeArea holds whatever outcome the caller assigns.
        /// </summary>
        public double MaxFlangeArea {
            get { return maxFlangeArea; }
            set { maxFlangeArea = value; }
        }

        //This property is used for storing the actual flange area of the tunnel side
        private double actFlangeArea;

        public double ActFlangeArea {
            get { return actFlangeArea; }
            set { actFlangeArea = value; }
        }

        //This property is used for storing the yielding check result on the tunnek side with regards to requirement on flange area
        private string ruleStatusMaxFlangeArea = string.Empty;

        public string RuleStatusMaxFlangeArea {
            get { return ruleStatusMaxFlangeArea; }
            set { ruleStatusMaxFlangeArea = value; }
        }

        /// <summary>
        /// Stays null until AddDetailedResults runs or the setter assigns a list, so readers must
        /// allow for null. After an assigned list, later adds go into that same list object; after
        /// an assigned null, the next add starts a fresh list.
        /// </summary>
        List<PSMYieldingResultsDetailed> _resultsDetailed;
        public List<PSMYieldingResultsDetailed> ResultsDetailed
        {
            get { return _resultsDetailed; }
            set { _resultsDetailed = value; }
        }

        /// <summary>
        /// Only stores the value; the formula in the summary below is not evaluated by this class.
        /// </summary>
        private double p_dls;

        /// <summary>
        /// Formula {CsPsiLS * P_ls + PdLS} 
        /// </summary>
        public double P_dls
        {
            get { return p_dls; }
            set { p_dls = value; }
        }
        

        /// <summary>
        /// Builds a detailed record from its arguments and appends it, with no validation or
        /// duplicate check, and leaves all summary properties unchanged. Most parameters are
        /// doubles passed by position, so swapping c_t and c_s, or z1 and z3, still compiles and
        /// stores the values in the wrong fields.
        /// </summary>
        public void AddDetailedResults(string loadScenario, string loadCondition,
                                        string loadCase, string acceptanceCriteria,
                                        string designLoadSet, double draught, double c_t, double c_s,                                        
                                        double pressure, double pressureStatic, double pressureDynamic,
                                        double z1, double z2, double z3, 
                                        double a1, double a3, double tw_min_gr_impact)
        {
            // Arguments go in the constructor's exact order: draught, c_t, c_s, then pressure,
            // static and dynamic pressure, then the Z and A components.
            PSMYieldingResultsDetailed detailedResult = new PSMYieldingResultsDetailed(loadScenario, loadCondition,
                                                                                        loadCase, acceptanceCriteria, designLoadSet,
                                                                                        draught, c_t, c_s, pressure, pressureStatic, pressureDynamic,
                                                                                        z1, z2, z3, 
                                                                                        a1, a3, tw_min_gr_impact
                                                                                        );

            // Lazy creation lets an object with no load cases keep a null list instead of an empty
            // one.
            if (_resultsDetailed==null)
                _resultsDetailed = new List<PSMYieldingResultsDetailed>();

            _resultsDetailed.Add(detailedResult);
        }
    }

    /// <summary>
    /// Holds one row of yielding results for a single load scenario, condition, case and design
    /// load set, with the pressures and the per-case requirements; every field stays settable after
    /// construction.
    /// </summary>
    public class PSMYieldingResultsDetailed
    {
        private string _loadScenario;
        private string _loadCondition;
        private string _loadCase;
        private string _acceptanceCriteria;
        private string _designLoadSet;
        private double _pressure;
        private double _p_static;
        private double _p_dynamic;
        private double _Z1;
        private double _Z2;
        private double _Z3;
        private double _A1;
        private double _A3;
        private double _tw_min_net_impact;
        private double _draught;

        private double _C_t;
        private double _C_s;

        /// <summary>
        /// Copies each argument into its field without checks; pressure is stored as given and is
        /// not compared with p_static plus p_dynamic.
        /// </summary>
        public PSMYieldingResultsDetailed(string loadScenario, string loadCondition,
                                            string loadCase, string acceptanceCriteria,
                                            string designLoadSet, double draught, 
                                            double c_t, double c_s,
                                            double pressure, double p_static, double p_dynamic,
                                            double z1, double z2, double z3, 
                                            double a1, double a3, double tw_min_net_impact
                                            )
        {
            _loadScenario = loadScenario;
            _loadCondition = loadCondition;
            _loadCase = loadCase;
            _acceptanceCriteria = acceptanceCriteria;
            _designLoadSet = designLoadSet;
            // These two factors are exposed later as C_t1 and C_s1.
            _C_t = c_t;
            _C_s = c_s;
            _pressure = pressure;
            _p_static = p_static;
            _p_dynamic = p_dynamic;
            _Z1 = z1;
            _Z2 = z2;
            _Z3 = z3;
            _A1 = a1;
            _A3 = a3;
            _tw_min_net_impact = tw_min_net_impact;
            _draught = draught;            
        }

        public string LoadScenario
        {
            get { return _loadScenario; }
            set { _loadScenario = value; }
        }

        public string LoadCondition
        {
            get { return _loadCondition; }
            set { _loadCondition = value; }
        }

        public string LoadCase
        {
            get { return _loadCase; }
            set { _loadCase = value; }
        }

        public string AcceptanceCriteria
        {
            get { return _acceptanceCriteria; }
            set { _acceptanceCriteria = value; }
        }

        public string DesignLoadSet
        {
            get { return _designLoadSet; }
            set { _designLoadSet = value; }
        }

        public double P_static
        {
            get { return _p_static; }
            set { _p_static = value; }
        }

        public double P_dynamic
        {
            get { return _p_dynamic; }
            set { _p_dynamic = value; }
        }
        
        public double Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }

        /// <summary>
        /// Recomputed on every read through MaxZ, so changing Z1, Z2 or Z3 changes Zmax at once; it
        /// has no setter.
        /// </summary>
        public double Zmax
        {
            get { return MaxZ(); }
        }

        public double Z1
        {
            get { return _Z1; }
            set { _Z1 = value; }
        }

        public double Z2
        {
            get { return _Z2; }
            set { _Z2 = value; }
        }

        public double Z3
        {
            get { return _Z3; }
            set { _Z3 = value; }
        }

        public double Amax
        {
            get { return MaxA(); }
        }

        public double A1
        {
            get { return _A1; }
            set { _A1 = value; }
        }

        public double A3
        {
            get { return _A3; }
            set { _A3 = value; }
        }

        public double Tw_min_net_impact
        {
            get { return _tw_min_net_impact; }
            set { _tw_min_net_impact = value; }
        }

        public double Draught
        {
            get { return _draught; }
            set { _draught = value; }
        }

        public double C_t1
        {
            get { return _C_t; }
            set { _C_t = value; }
        }

        public double C_s1
        {
            get { return _C_s; }
            set { _C_s = value; }
        }

        //Public methods

        public double MaxZ()
        {
            // Nested Math.Max over the three components; for example Z1 = 120, Z2 = 95, Z3 = 140
            // gives Max(Max(120, 95), 140) = 140, and if any component is NaN the result is NaN.
            return System.Math.Max(System.Math.Max(Z1, Z2), Z3);
        }

        public double MaxA()
        {
            // For example A1 = 8.5 and A3 = 9.2 gives 9.2; a NaN in either gives NaN.
            return System.Math.Max(A1, A3);
        }
    }
}
