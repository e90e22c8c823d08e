/*
 * Computes a beam's end offsets. Each offset is the node's eccentricity vector plus the vector
 * from the section's centre of gravity to its shear centre, which depends on the beam axis and the
 * orientation. An offset whose squared length is below 1e-6 times the section area is replaced by
 * the default vector.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements
{
    public class EccentricitiesCalculator
    {
        public void ConvertBeamEccentricities(GELREF1 elementProperties, GBEAMG beamProperties,
            Vector3D orientationVector, GELMNT1 element, SesamModelWrapper sesam,
            out Vector3D wa, out Vector3D wb)
        {
            var beamVector = element.GetBeamVector(sesam);
            var shearCenterPositionVector = beamProperties.GetCenterOfGravityToShearCenterVector(beamVector,
                orientationVector);

            Vector3D eccentricityVectorA = elementProperties.GetEccentricityVectorForNode(sesam, (int)NodeNumbers.A);
            Vector3D eccentricityVectorB = elementProperties.GetEccentricityVectorForNode(sesam, (int)NodeNumbers.B);
            wa = (eccentricityVectorA + shearCenterPositionVector);
            wb = (eccentricityVectorB + shearCenterPositionVector);
            // Take an area of 0.01, which gives a threshold of 1e-8. An offset of length 1e-5
            // (squared 1e-10) is dropped, while one of length 1e-3 (squared 1e-6) is kept.
            wa = ZeroIfSmall(wa, beamProperties.AREA);
            wb = ZeroIfSmall(wb, beamProperties.AREA);
        }

        private Vector3D ZeroIfSmall(Vector3D WA, double area)
        {
            // This is done to avoid problems with single floating point precission of the nastran file
            const double epsilon = 1e-6;
            if (WA.LengthSquared < epsilon*area)
            {
                return default(Vector3D);
            }

            return WA;
        }
    }
}
