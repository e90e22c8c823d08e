/*
 * Declares the units for lengths, areas, angles, fourth-power inertia values, shear flow and
 * fractions, plus a tag for how a length value was obtained.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
   public enum LengthUnit
   {
      Meter,
      Decimeter,
      Centimeter,
      Millimeter
   }
   public enum AreaUnit
   {
      SquareMeter,
      SquareDecimeter,
      SquareCentimeter,
      SquareMillimeter
   }
   public enum AngleUnit
   {
      Radians,
      Degree
   }
   public enum InertiaUnit
   {
      Meter4,
      Decimeter4,
      Centimeter4,
      Millimeter4
   }
   public enum ShearFlowUnit
   {
      NewtonOnMeter,
      KiloNewtonOnMeter,
      NewtonOnCentimeter,
      NewtonOnMillimeter
   }
   public enum FractionUnit
   {
      Fraction,
      Percentage
   }
   /// <summary>
   /// Unset is the first member, so an uninitialised field of this type reads as Unset.
   /// </summary>
   public enum LengthValueType
   {
      Unset,
      Default,
      Calculated,
      UserSpecified
   }
}
