using System;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

/// <summary>
/// Holds the stored detail of each Point on a Surface or Intersection Curve
/// </summary>
public class CurvePointBasic
{
    /// <summary>
    /// Only ever incremented, in the constructor. ConsoleWrite therefore reports how many instances
    /// were created in this process, not how many are alive.
    /// </summary>
    private static int _numberOfInstances;

    /// <summary>
    /// Instead of the moment the curve receives a named reference plane these fields are to be used instead.
    /// By doing this - when the reference plane gets removed, or when the curve gets a new reference plane - the restrictions will continue to work properly
    /// </summary>
    public EnumIntersectPlane IntersectPlane;

    public EnumIntersectAsign IntersectAsign;
    public double IntersectValue;
    /// <summary>
    /// T and TFound are separate values; setting one does not change the other.
    /// </summary>
    public double T { get; set; }

    /// <summary>
    /// This property handles algebraic intersections value and if is needed we remove it favoring the extended properties E.G _isTStatic
    /// Old p.t => T
    /// </summary>
    public double TFound { get; set; }

    public Curve Curve;
    public double AngleIn;
    public double AngleOut;

    public CurvePointBasic()
    {
        _numberOfInstances++;
    }

    public static void ConsoleWrite()
    {
        Console.WriteLine($"CurvePointBasic _numberOfInstances={_numberOfInstances}");
    }
}
