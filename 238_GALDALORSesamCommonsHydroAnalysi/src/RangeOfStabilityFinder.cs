using OBBEBEX.One.Geometry;
using OBBEBEX.Sesam.Commons.Optimization;
using GALDALOR.Sesam.Commons.Optimization;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis;

/// <summary>
/// A class to determine the range of stability of the input load case
/// </summary>
public class RangeOfStabilityFinder
{
    /// <summary>
    /// Find the range of stability for the specified rotation axis
    /// </summary>
    public double FindRangeOfStability(ILoadCase loadCase, Vector3D rotationVector)
    {
        // Every trial position starts from this frame: a rotation about the Z axis through a point
        // on the waterline at WaterlineZ.
        Matrix3D initialTransform = new AxisRotation(Vector3D.UnitZ).ToMatrix3D(new Point3D(0, 0, loadCase.WaterlineZ));
        double startAngle = 0;
        double FindAngle(double a) => FindPotentialMinimum(loadCase, rotationVector, initialTransform, a);
        // The first search starts at angle 0 and finds where the potential-energy slope is zero,
        // which is the stable equilibrium. The second search starts from that equilibrium and
        // looks for the next zero slope, the energy maximum. 0.98 is passed as the relaxation
        // value to both searches.
        double minimum = FindAngle(startAngle);
        double FindBackAngle(double x) => FindPotentialMaximum(loadCase, rotationVector, initialTransform, x);
        double maximum = FindBackAngle(minimum);
        
        // The range is the angle between the two stationary points, converted to degrees. For
        // example, a minimum at 0.05 rad and a maximum at 1.10 rad give 1.05 rad, about 60.2
        // degrees.
        double rangeOfStabilityDeg = RadianAngle.RadToDeg(System.Math.Abs(maximum - minimum));

        return rangeOfStabilityDeg;
    }

    private static double FindPotentialMaximum(ILoadCase loadCase, Vector3D rotationVector, Matrix3D initialTransform, double startAngle)
    {
        // Returns the forward-difference slope of the potential energy with a 1 degree step, negated,
        // over the same step as the minimum search (so both stationary points carry the same offset).
        double FindMaximumEnergyConfiguration(double angleInRad)
        {
            // Calculate potential by the angle step
            AxisRotation axisRotation = AxisRotation.FromAxisAngleRotation(rotationVector, angleInRad);
            FloatingPosition oldPosition = FloatingPosition.Create(axisRotation, initialTransform);

            // Writing Trim and Heel changes the shared load case. After the search it is left in
            // the last trial position.
            loadCase.Trim = oldPosition.Trim;
            loadCase.Heel = oldPosition.Heel;

            (Point3D buoyancyPos, double buoyancyVolume, _) = BuoyancyProperties.CalculateBuoyancyProperties(loadCase);
            // Potential energy is -g * rho * V * zB. For example, g 9.81, rho 1025 and V 1000 with
            // zB -2 give about 2.01e7.
            double oldPotentialEnergy = -loadCase.Gravity * (loadCase.WaterDensity * buoyancyVolume) * buoyancyPos.Z;

            // Calculate potential energy for the angle step
            AxisRotation rotation = AxisRotation.FromAxisAngleRotation(rotationVector, RadianAngle.DegToRad(1));
            FloatingPosition tildedPosition = FloatingPosition.Create(rotation, oldPosition.Transform);

            loadCase.Trim = tildedPosition.Trim;
            loadCase.Heel = tildedPosition.Heel;

            (Point3D tildedBuoyancyPos, double tildedBuoyancyVolume, _) = BuoyancyProperties.CalculateBuoyancyProperties(loadCase);
            double tildedPotentialEnergy = -loadCase.Gravity * (loadCase.WaterDensity * tildedBuoyancyVolume) * tildedBuoyancyPos.Z;

            // Calculate the derivative of the potential energy
            double pMinimumDerived = (oldPotentialEnergy - tildedPotentialEnergy) / RadianAngle.DegToRad(1);
            return pMinimumDerived;
        }

        const double tolerance = NewtonMethod.DefaultTolerance;
        const double relaxationFactor = NewtonMethod.DefaultRelaxationFactor;

        double maximumAngle = NewtonMethod.FindMinimumByBisection(
            value: relaxationFactor,
            func: FindMaximumEnergyConfiguration,
            guess: startAngle,
            tolerance: tolerance * 0.1,
            throwOnError: true);

        return maximumAngle;
    }

    private static double FindPotentialMinimum(ILoadCase loadCase, Vector3D rotationVector, Matrix3D initialTransform, double startAngle)
    {
        // The slope of the maximum search, not negated: from the trial angle to 1 degree beyond it.
        double FindMinimumEnergyConfiguration(double angleInRad)
        {
            // Calculate potential by the angle step
            AxisRotation axisRotation = AxisRotation.FromAxisAngleRotation(rotationVector, angleInRad);
            FloatingPosition oldPosition = FloatingPosition.Create(axisRotation, initialTransform);

            loadCase.Trim = oldPosition.Trim;
            loadCase.Heel = oldPosition.Heel;

            (Point3D buoyancyPos, double buoyancyVolume, _) = BuoyancyProperties.CalculateBuoyancyProperties(loadCase);
            double oldPotentialEnergy = -loadCase.Gravity * (loadCase.WaterDensity * buoyancyVolume) * buoyancyPos.Z;

            // Calculate potential energy for the angle step
            AxisRotation rotation = AxisRotation.FromAxisAngleRotation(rotationVector, RadianAngle.DegToRad(1));
            FloatingPosition tildedPosition = FloatingPosition.Create(rotation, oldPosition.Transform);

            loadCase.Trim = tildedPosition.Trim;
            loadCase.Heel = tildedPosition.Heel;

            (Point3D tildedBuoyancyPos, double tildedBuoyancyVolume, _) = BuoyancyProperties.CalculateBuoyancyProperties(loadCase);
            double tildedPotentialEnergy = -loadCase.Gravity * (loadCase.WaterDensity * tildedBuoyancyVolume) * tildedBuoyancyPos.Z;

            // Calculate the derivative of the potential energy
            double pMinimumDerived = (tildedPotentialEnergy - oldPotentialEnergy) / RadianAngle.DegToRad(1);
            return pMinimumDerived;
        }

        const double tolerance = NewtonMethod.DefaultTolerance;
        const double relaxationFactor = NewtonMethod.DefaultRelaxationFactor;

        double minimumAngle = NewtonMethod.FindMinimumByBisection(
            value: relaxationFactor,
            func: FindMinimumEnergyConfiguration,
            guess: startAngle,
            tolerance: tolerance * 0.1,
            throwOnError: true);

        return minimumAngle;
    }
}
