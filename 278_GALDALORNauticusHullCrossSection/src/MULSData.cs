/*
 * Holds double and int values, most paired as full and ballast cases, plus eight 20-element
 * arrays. Each coordinate array (y for the Bott arrays, z for the Side arrays) is paired with a pd
 * array, for full and for ballast. The class is exposed to COM through a dual class interface.
 * Every array element can also be reached through an indexed Set_ or Get_ method.
 */
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection {
    [Guid("B9C5D799-7879-45fa-850F-028B77EC6729")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MULSData {
        public double Ms_full;
        public double Ms_ballast;
        public double Mw_full;
        public double Mw_ballast;
        public double Mwh_full;
        public double Mwh_ballast;
        public double Qs_full;
        public double Qs_ballast;
        public double Qw_full;
        public double Qw_ballast;
        public double av_full;
        public double av_ballast;
        public double MwLinear_full;
        public double MwLinear_ballast;
        public double Gamma_nc_full;
        public double Gamma_nc_ballast;
        public double QwLinear_full;
        public double QwLinear_ballast;
        public double Gamma_ncs_full;
        public double Gamma_ncs_ballast;
        public double FawFull;
        public double FawBallast;
        public double sigma_aFull;
        public double sigma_aBallast;
        public double sigma_aFullDyn;
        public int useSigma_a2;
        public double sigma_a2Full;
        public double sigma_a2Ballast;
        public int CTFillingFull;
        public int CTFillingBallast;
        public int WBFillingFull;
        public int WBFillingBallast;
        public int CorrProtection;
        public double Tfull;
        public double Tballast;
        public double sigma_v2BottFull;
        public double sigma_v2BottBallast;

        /// <summary>
        /// Each array starts with 20 zeros. The fields are public, so a caller can replace an array
        /// with one of another length, and the accessors then follow the new length.
        /// </summary>
        public double[] yPdBottFull = new double[20];
        public double[] pdBottFull = new double[20];
        public double[] yPdBottBallast = new double[20];
        public double[] pdBottBallast = new double[20];
        public double[] zPdSideFull = new double[20];
        public double[] pdSideFull = new double[20];
        public double[] zPdSideBallast = new double[20];
        public double[] pdSideBallast = new double[20];


        /// <summary>
        /// Writes one element with no check of its own: an i outside the array's bounds, 0 to 19 by
        /// default, throws IndexOutOfRangeException. The other Set_ methods follow the same rule.
        /// </summary>
        public void Set_yPdBottFull(int i, double value) => yPdBottFull[i] = value;

        public void Set_pdBottFull(int i, double value) => pdBottFull[i] = value;

        public void Set_yPdBottBallast(int i, double value) => yPdBottBallast[i] = value;

        public void Set_pdBottBallast(int i, double value) => pdBottBallast[i] = value;

        public void Set_zPdSideFull(int i, double value) => zPdSideFull[i] = value;

        public void Set_pdSideFull(int i, double value) => pdSideFull[i] = value;

        public void Set_zPdSideBallast(int i, double value) => zPdSideBallast[i] = value;

        public void Set_pdSideBallast(int i, double value) => pdSideBallast[i] = value;

        /// <summary>
        /// Reads one element under the same bounds rule as the setters; elements never written read
        /// as 0.
        /// </summary>
        public double Get_yPdBottFull(int i) => yPdBottFull[i];

        public double Get_pdBottFull(int i) => pdBottFull[i];

        public double Get_yPdBottBallast(int i) => yPdBottBallast[i];

        public double Get_pdBottBallast(int i) => pdBottBallast[i];

        public double Get_zPdSideFull(int i) => zPdSideFull[i];

        public double Get_pdSideFull(int i) => pdSideFull[i];

        public double Get_zPdSideBallast(int i) => zPdSideBallast[i];

        public double Get_pdSideBallast(int i) => pdSideBallast[i];
    }
}
