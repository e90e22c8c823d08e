/*
 * A read-only view of lubrication settings: slope definitions and viscosity grade as strings, oil
 * temperatures and head pressure as unit values, a groove count, and start and end angles for four
 * oil grooves.
 */
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal interface ILubrication
    {
        string ShaftSlopeDefinition { get; }
        string BearingSlopeDefinition { get; }
        string ViscosityGrade { get; }
        Temperature OilTemperatureInlet { get; }
        Temperature MaxOilfilmTemperature { get; }
        Pressure OilHeadPressure { get; }
        int NumberOfOilGrooves { get; }
        Angle StartPosOilGroove1 { get; }
        Angle EndPosOilGroove1 { get; }
        Angle StartPosOilGroove2 { get; }
        Angle EndPosOilGroove2 { get; }
        Angle StartPosOilGroove3 { get; }
        Angle EndPosOilGroove3 { get; }
        Angle StartPosOilGroove4 { get; }
        Angle EndPosOilGroove4 { get; }
        bool LubricationAnalysis { get; }
    }
}
