/*
 * Lists the ways the bolt pretightening can be calculated. Each option has a display text set
 * through ParameterDescription, and that text names the method it stands for.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public enum CalculationMethods
    {
        [ParameterDescription(DisplayName = "Calculated pretightening (from torque)")]
        FromTorque,
        [ParameterDescription(DisplayName = "Calculated pretightening (simplified, Mt=0.2*F*Ds)")] 
        SimplifiedMethod,
        [ParameterDescription(DisplayName = "Calculated pretightening (from chord/angle)")]
        FromChordOrAngle
    }
}
