/*
 * Declares the fixed option sets used by the pitch mechanism model: crank pin mounting, notch
 * shape, thread making and size, thrust estimation method, weld type and class, and servo
 * location. Most members carry a ParameterDescription attribute whose DisplayName gives a readable
 * label in place of the member name.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using MathNet.Numerics.LinearAlgebra.Double;
using GALDALOR.NMCP.ControllablePitchMechanism.ViewModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Each member has an explicit integer value, so adding or reordering members leaves the
    /// existing numbers unchanged.
    /// </summary>
    public enum TypeOfCrankPinEnum
    {
        [ParameterDescription(DisplayName = "Fixed in crank disk")]
        FixedInCrankDisk = 0,
        [ParameterDescription(DisplayName = "Fixed in cross head")]
        FixedInCrossHead = 1,
    };
    public enum TypeOfNotchEnum
    {
        /// <summary>
        /// Fillet has no ParameterDescription, unlike RadialBoring, so it has no separate display
        /// label here.
        /// </summary>
        Fillet = 0,
        [ParameterDescription(DisplayName = "Radial boring")]
        RadialBoring = 1,
    };
    public enum ThreadTypeEnum
    {
        Rolled = 0, Machined = 1
    };

    /// <summary>
    /// The label for ThrustAccToCN415 is "CG 0039", so the text a user sees differs from the member
    /// name.
    /// </summary>
    public enum ThrustEstMethodEnum
    {
        [ParameterDescription(DisplayName = "CG 0039")]
        ThrustAccToCN415 = 0,
        [ParameterDescription(DisplayName = "B-series data")]
        ThrustAccToBseriesData = 1
    }
    public enum WeldTypeEnum
    {
        [ParameterDescription(DisplayName = "Butt weld, grinding + NDT")]
        ButtWeldGrindingNDT = 0,
        [ParameterDescription(DisplayName = "Butt weld, general")]
        ButtWeldGeneral = 1,
        [ParameterDescription(DisplayName = "Transverse butt weld, grinding + NDT")]
        TransverseButtWeldGrindingNDT = 2,
        [ParameterDescription(DisplayName = "Other weld")]
        OtherWeld = 3
    };
    public enum WeldClassEnum
    {
        [ParameterDescription(DisplayName = "Class C")]
        ClassC = 0,
        [ParameterDescription(DisplayName = "Class D")]
        ClassD = 1,
        [ParameterDescription(DisplayName = "Class F")]
        ClassF = 2,
        [ParameterDescription(DisplayName = "Class W")]
        ClassW = 3
    };
    /// <summary>
    /// The values are consecutive positions from 0 to 35, not diameters. For example, M24 is 10 and
    /// M125 is 35, so casting to int gives an index and never the size in millimetres.
    /// </summary>
    public enum ThreadSizeEnum
    {
        M5 = 0,
        M6 = 1,
        M8 = 2,
        M10 = 3,
        M12 = 4,
        M14 = 5,
        M16 = 6,
        M18 = 7,
        M20 = 8,
        M22 = 9,
        M24 = 10,
        M27 = 11,
        M30 = 12,
        M33 = 13,
        M36 = 14,
        M39 = 15,
        M42 = 16,
        M45 = 17,
        M48 = 18,
        M52 = 19,
        M56 = 20,
        M60 = 21,
        M64 = 22,
        M68 = 23,
        M72 = 24,
        M76 = 25,
        M80 = 26,
        M85 = 27,
        M90 = 28,
        M95 = 29,
        M100 = 30,
        M105 = 31,
        M110 = 32,
        M115 = 33,
        M120 = 34,
        M125 = 35,
    }
    public enum SystemTypeEnum
    {
        [ParameterDescription(DisplayName = "Servo - in hub ")]
        ServoLocatedinHub = 0,
        [ParameterDescription(DisplayName = "External servo ")]
        ExternalServoType = 1,
    }
}
