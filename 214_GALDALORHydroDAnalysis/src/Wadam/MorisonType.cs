/*
 * Integer codes for Morison element kinds, 1 to 7; as constants their values are compiled into
 * callers.
 */
using System.Runtime.CompilerServices;
namespace GALDALOR.HydroD.Analysis.Wadam;
public class MorisonType
{
    public const int Morison3DType = 1;
    public const int Morison2DType = 2;
    public const int DryMorisonType = 3;
    public const int PointMassType = 4;
    public const int AnchorType = 5;
    public const int PressureareaType = 6;
    public const int TLPType = 7;
}
