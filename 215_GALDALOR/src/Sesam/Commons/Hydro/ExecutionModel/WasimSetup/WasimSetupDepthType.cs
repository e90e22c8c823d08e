/*
 * Declares two setup enums, for depth and global origin, whose zero defaults are Infinite and
 * Midship.
 */
using System.Security.Cryptography;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.WasimSetup;

public enum WasimSetupDepthType
{
    Infinite,
    SpecifiedInLocation
}

public enum WasimSetupGlobalOriginType
{
    Midship,
    AboveInputOrigin
}
