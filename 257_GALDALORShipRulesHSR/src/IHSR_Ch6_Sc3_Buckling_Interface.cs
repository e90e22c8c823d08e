/*
 * A settable-property contract for buckling inputs and results, with no behaviour. It mixes
 * several value types: double for stresses and factors, bool switches, short counts, char codes
 * for each edge, and a string.
 */
namespace GALDALOR.ShipRules.HSR
{
    public interface IHSR_Ch6_Sc3_Buckling_Interface
    {
        #region "Properties"
        double S { get; set; }
        double F1 { get; set; }
        double SigmaX { get; set; }
        double KsiX { get; set; }
        double SigmaY { get; set; }
        double KsiY { get; set; }
        double Tau { get; set; }
        double p { get; set; }
        bool long_stiff { get; set; }
        bool trans_stiff { get; set; }
        /// <summary>
        /// num_long and num_trans are short, so their range is smaller than int's.
        /// </summary>
        short num_long { get; set; }
        short num_trans { get; set; }
        /// <summary>
        /// Each edge takes a single char code, and the interface does not limit which characters
        /// are allowed.
        /// </summary>
        char bc_left { get; set; }
        char bc_right { get; set; }
        char bc_upper { get; set; }
        char bc_lower { get; set; }
        double kapx { get; set; }
        double Kx { get; set; }
        double kapy { get; set; }
        double Ky { get; set; }
        double kaptau { get; set; }
        double Ktau { get; set; }
        double kapTor { get; set; }
        double KTor { get; set; }
        bool C1_manual { get; set; }
        double C1 { get; set; }
        double SigmaE { get; set; }
        double Lambda { get; set; }
        double LambdaC { get; set; }
        double SigmaB { get; set; }
        double M0 { get; set; }
        double M1 { get; set; }
        double SigmaKiT { get; set; }
        double e_sigma { get; set; }
        double e_tau { get; set; }
        string boundaryCurved { get; set; }
        double E_plate { get; set; }
        char StiffenerPlateEndConditions { get; set; }
        char PressureApplicationSide { get; set; }
        int IsCurvedSingleFieldLocatedWithinPlanePartialOrTotalField { get; set; }
        int NumberOfElementaryPlatePanelBreadths { get; set; }
        #endregion
    }
}
