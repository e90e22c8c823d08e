using System;
using System.Collections.Generic;

using GALDALOR.NMCP.Common.Core;


namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Driving member result data
    /// </summary>
    [Serializable]
    public class DrivingMemberResult
    {

        #region Constructor
        public DrivingMemberResult()
        {
            // The chart dictionaries start empty and not null, so consumers can index them by
            // series without null checks.
            this.XValues = new Dictionary<int, List<double>>();
            this.YValues = new Dictionary<int, List<double>>();
            this.Labels = new Dictionary<int, string>();

            this.ChartTitle = string.Empty;
        }

        #endregion

        #region Y_M
        /// <summary>
        /// mean stress and residual stress influence Factor: Y_M
        /// </summary>
        public double YmFactor { get; set; }
        #endregion

        #region M320

        /// <summary>
        /// Contact stress
        /// </summary>
        public double SigmaH { get; set; }
        /// <summary>
        /// Root strress
        /// </summary>
        public double SigmaF { get; set; }
        /// <summary>
        /// Safety factor contact stress, SH
        /// </summary>
        public double SafetyFactorH { get; set; }
        /// <summary>
        /// Safety factor root stress, SF
        /// </summary>
        public double SafetyFactorF { get; set; }
        /// <summary>
        /// Safety factor subsurface fatigue, SHcr
        /// </summary>
        public double SafetyFactorSubsurf { get; set; }
        /// <summary>
        /// Life cycle
        /// </summary>
        public double LoadCycles { get; set; }
        /// <summary>
        /// Test contact limit stress
        /// </summary>
        public double Sig_HR { get; set; }
        /// <summary>
        /// Life factor root strength, YNT
        /// </summary>
        public double AH { get; set; }
        /// <summary>
        /// Static condition for time longer than 1E7 cycle
        /// </summary>
        public bool BStatic { get; set; }
        /// <summary>
        /// Endurance condition for time longer than and equal to 5E6 cycle
        /// </summary>
        public bool BEndurance { get; set; }
        /// <summary>
        /// Limited life condition for between tims 1E4 and 5E6 cycle
        /// </summary>
        public bool BLimLife
        {
            get
            {
                // This is derived only. Static and endurance are taken as mutually exclusive, and
                // neither flag means limited life.
                return !BStatic && !BEndurance;
            }
        }
        /// <summary>
        /// The number of fatigue life segments
        /// </summary>
        public int NLife
        {
            get
            {
                // Limited life needs two life segments on the chart, and every other condition
                // uses one.
                if(!this.BLimLife)
                    return 1;
                else
                    return 2;
            }
        }
        /// <summary>
        /// x values of pivot points in chart
        /// </summary>
        public Dictionary<int, List<double>> XValues
        {
            get;
            set;
        }
        /// <summary>
        /// y values of pivot points in chart
        /// </summary>
        public Dictionary<int, List<double>> YValues
        {
            get;
            set;
        }
        /// <summary>
        /// label for each chart series
        /// </summary>
        public Dictionary<int, string> Labels
        {
            get;
            set;
        }
        /// <summary>
        /// Core hardness
        /// </summary>
        public double CoreHardness 
        {
            get; 
            set; 
        }
        /// <summary>
        /// gear temperature
        /// </summary>
        public double TExtreme 
        {
            get; 
            set;
        }

        #endregion

        #region MELVENIX OS-C101
        /// <summary>
        /// chart title
        /// </summary>
        public string ChartTitle
        {
            get;
            set;
        }

        /// <summary>
        /// core hardness factor, C_H "Z_C"
        /// </summary>
        public double CHD_C { get; set; }
        /// <summary>
        /// hardness ratio factor for pinion wheel contact stress
        /// </summary>
        public double NHD_C { get; set; }

        /// <summary>
        /// hardness ratio factor for pinion wheel contact stress "Z_NHD" "Z_W"
        /// </summary>
        public double Z_V_factor { get; set; }//"Z_V"
        public double Z_W_factor { get; set; }//"Z_W"

        /// <summary>
        /// Reference value of lubricant film thickness "Z_X_e_min"
        /// </summary>
        public double Z_X_factor { get; set; }//"Z_X"

        /// <summary>
        /// Minimum lubricant film thickness "X_EMin"
        /// </summary>
        public double X_Emin { get; set; }//"X_EMin"
        /// <summary>
        /// load influence factor on root strength, Y_FR
        /// </summary>
        public double Y_F_factor { get; set; }//"Y_F"

        /// <summary>
        /// life factor root strength "Y_NT"
        /// </summary>
        public double Y_N_factor { get; set; }
        /// <summary>
        /// Relative surface factor of root fillet
        /// </summary>
        public double Y_drelT { get; set; }//"Y_dRelT"
        /// <summary>
        /// Relative surface factor
        /// </summary>
        public double Y_RrelT { get; set; }//"Y_RrelT"

        /// <summary>
        /// Max permissible contact stress "Sig_HP"
        /// </summary>
        public double Sigma_HP { get; set; }
        /// <summary>
        /// Max permissible bending stress root fillet "Sig_FP"
        /// </summary>
        public double Sigma_FP { get; set; }
        /// <summary>
        /// Permissible static bending stress for case 3 "Sig_HP3e6"
        /// </summary>
        public double Sigma_FP3e6 { get; set; }//"Sig_FP"
        /// <summary>
        /// limited fatigue bending stress Sig_FPst
        /// </summary>
        public double Sigma_FPst { get; set; }

        /// <summary>
        /// static permissible contact stress 
        /// </summary>
        public double StaticPermissibleContactStress { get; set; }//"Sig_HP"

        /// <summary>
        /// reference permissible contact stress
        /// </summary>
        public double RefPermissibleContactStress { get; set; }//"Z_N_Sig_HP_ref"


        /// <summary>
        /// Speed factor Z_V*ZN
        /// </summary>
        public double SetZ_N_factor { get; set; }//"Z_N"
        /// <summary>
        /// Cycloid mesh deformation factor
        /// </summary>
        public double Y_DT_factor { get; set; }//"Y_DT"
        public double iYDtCriteria { get; set; }
        /// <summary>
        /// size factor Z_X*X_YX
        /// </summary>
        public double Y_X_factor { get; set; }//"Y_X"

        /// <summary>
        /// Lead relief following tooth deflection
        /// </summary>
        public double Y_C_factor { get; set; }//"Y_C"
        #endregion

    }
}
