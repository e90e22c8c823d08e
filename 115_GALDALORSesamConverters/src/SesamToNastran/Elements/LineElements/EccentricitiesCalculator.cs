using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

/// <summary>
/// Converts Sesam beam eccentricities into Nastran offsets WA and WB, expressed relative to the
/// shear centre.
/// </summary>
public class EccentricitiesCalculator
{
    /// <summary>
    ///  Sesam - in JSON file Wa & Wb are defined as eccentricity from CoG to point where element is attached
    ///  Nastran - Wa & Wb define shift from shear centre to node where element is attached
    /// </summary>
    public void ConvertBeamEccentricities(
        Gelref1 elementProperties,
        Gbeamg beamProperties,
        Vector3D orientationVector,
        Gelmnt1 element,
        SesamModelWrapper sesam,
        out Vector3D wa, out Vector3D wb)
    {
        Vector3D beamVector = element.GetBeamVector(sesam);
        // Adding the centre-of-gravity-to-shear-centre offset moves the reference point from the
        // centre of gravity to the shear centre.
        Vector3D CoGToShear = beamProperties.GetCenterOfGravityToShearCenterVector(beamVector, orientationVector);

        wa = elementProperties.GetEccentricityVectorForNode(sesam, 0) + CoGToShear;
        wb = elementProperties.GetEccentricityVectorForNode(sesam, 1) + CoGToShear;

        wa = ZeroIfSmall(wa, beamProperties.AREA);
        wb = ZeroIfSmall(wb, beamProperties.AREA);
    }

    /// <summary>
    ///   SESAM can give very small, non-zero numbers for the eccentricities.
    ///   they don't make sense and NASTRAN is much sensitive to zero - non zero (different coordinate system)
    /// </summary>
    private Vector3D ZeroIfSmall(Vector3D WA, double area)
    {
        const double Epsilon = 0.000001;
        // The threshold scales with section area. For example, with an area of 0.01 an offset is
        // zeroed when its squared length is below 1e-8, which is a length below 1e-4.
        if (WA.LengthSquared < Epsilon * area)
        {
            WA = default(Vector3D); // Zero
        }

        return WA;
    }
}
