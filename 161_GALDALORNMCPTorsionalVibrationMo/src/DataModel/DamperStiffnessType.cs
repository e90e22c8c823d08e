/*
 * Eight damper stiffness kinds with explicit values zero to seven, marked with
 * ScriptableType(true).
 */
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [ScriptableType(true)]
    public enum DamperStiffnessType
    {
        Steel = 0,
        Viscous = 1,
        Rubber = 2,
        Hydraulic = 3,
        Elastic = 4,
        Proportional = 5,
        DVIS = 6,
        FluidFriction = 7,
    }
}
