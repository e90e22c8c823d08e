using QuantityTypes;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.Analysis
{
  /// <summary>
  /// Unit information used for a MultiTrusSet
  /// </summary>
  public class DatabaseUnits
  {
    private Length _lengthUnit;
    private Mass _massUnit;

    /// <summary>
    /// Fixes the length and mass units for the lifetime of the object, since the setters are
    /// private.
    /// </summary>
    public DatabaseUnits(Length lengthUnit, Mass massUnit)
    {
      LengthUnit = lengthUnit;
      MassUnit = massUnit;
    }

    public Length LengthUnit
    {
      get { return _lengthUnit; }

      private set { _lengthUnit = value; }
    }

    public Mass MassUnit
    {
      get { return _massUnit; }

      private set { _massUnit = value; }
    }

    public Time TimeUnit
    {
      // Time is always in seconds.
      get { return QuantityTypes.Time.Second; }
    }

    /// <summary>
    /// These factors always return 0 and should not be used as divisors.
    /// </summary>
    public double MeterFactor
    {
      get { return 0d; }
    }

    private double TimeSecondFactor
    {
      get { return 0d; }
    }

    public Force ForceUnit
    {
      get
      {
          // The derived units return default values and are not built from the length or mass
          // units.
          return default(Force);
      }
    }

    public double NewtonFactor
    {
      get { return 0d; }
    }

    public double KilogramFactor
    {
      get { return 0d; }
    }

    public Acceleration AccelerationUnit
    {
      get
      {
          return default(Acceleration);
      }
    }

    public Velocity VelocityUnit
    {
      get
      {
          return default(Velocity);
      }
    }

    public KinematicViscosity KinematicViscosityUnit
    {
      get
      {
          return default(KinematicViscosity);
      }
    }

    public Density DensityUnit
    {
      get
      {
          return default(Density);
      }
    }

    public Stiffness StiffnessUnit
    {
      get
      {
          return default(Stiffness);
      }
    }

    public Torque MomentUnit
    {
      get
      {
          return default(Torque);
      }
    }

    public LinearMomentum LinearMomentumUnit
    {
      get
      {
          return default(LinearMomentum);
      }
    }

    public ForceTimeLength ForceTimeLengthUnit
    {
      get
      {
        return default(ForceTimeLength);
      }
    }

    public ForceTimeDividedByLength ForceTimeDividedByLengthUnit
    {
      get
      {
        return default(ForceTimeDividedByLength);
      }
    }

    public ForceTimeSquaredLength ForceTimeSquaredLengthUnit
    {
      get
      {
        return default(ForceTimeSquaredLength);
      }
    }

    public ForceTimeSquaredDividedByLengthSquared ForceTimeSquaredDividedByLengthSquaredUnit
    {
      get
      {
        return default(ForceTimeSquaredDividedByLengthSquared);
      }
    }

    public GALDALOR.Commons.Mathematics.Matrix GetMassMatrix(
    GALDALOR.Commons.Mathematics.Matrix massMatrixInMeterKg)
    {
        // Always returns null regardless of the input.
        return null;
    }
  }
}
