using System;
using GALDALOR.HydroD.Analysis;

/// <summary>
/// Compatibility extensions for the moved <see cref="GlobalResponseFileType"/> enum.
/// </summary>
public static class GlobalResponseFileTypeHelper
{
    /// <summary>
    /// Returns the result file extension (including dot) for the specified global response result type.
    /// </summary>
    public static string GetResultFileExtension(this GlobalResponseFileType type)
    {
        // The extension is the enum name with a leading dot, in the same case. A value outside the
        // four members, such as a cast integer, throws.
        return type switch
        {
            GlobalResponseFileType.globres => ".globres",
            GlobalResponseFileType.globresv => ".globresv",
            GlobalResponseFileType.globresa => ".globresa",
            GlobalResponseFileType.globresCoeff => ".globresCoeff",
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null),
        };
    }

    /// <summary>
    /// Returns the MELVENIX.Sesam.Commons.UnitConverter ReadFormat string for the specified file type.
    /// Call-site specific fields such as headerstring are appended separately.
    /// </summary>
    public static string GetPostrespReadFormat(this GlobalResponseFileType type)
    {
        // The four formats share one layout and differ only in the count and data field for the
        // quantity. Call sites must append headerstring and similar fields.
        return type switch
        {
            GlobalResponseFileType.globres =>
                "NTIME, NPFORCE, NDOF, NPLAT, NLOR, TIME, FORCE, MAP, LOR",
            GlobalResponseFileType.globresv =>
                "NTIME, NPVELOCITY, NDOF, NPLAT, NLOR, TIME, VELOCITY, MAP, LOR",
            GlobalResponseFileType.globresa =>
                "NTIME, NPACCELERATION, NDOF, NPLAT, NLOR, TIME, ACCELERATION, MAP, LOR",
            GlobalResponseFileType.globresCoeff =>
                "NTIME, NPGLOBRESCOEFF, NDOF, NPLAT, NLOR, TIME, GLOBRESCOEFF, MAP, LOR",
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null),
        };
    }
}
