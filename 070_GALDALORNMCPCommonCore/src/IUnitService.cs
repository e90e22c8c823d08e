using System;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Definition of the UnitService.
    ///
    /// Registration of a unit for a quantity provides a user with a way to
    /// get a unit name and quantity value in a specified unit (but same viewpoint).
    ///
    /// All pairs must be registered with the UnitService.
    /// </summary>
    public interface IUnitService
    {
        /// <summary>
        /// Gets the unit for a corresponding quantity type.
        /// 
        /// If a unit has been registered for the type, that unit is returned;
        /// otherwise the default input unit of the type is returned.
        /// </summary>
        /// <returns></returns>
        Quantity GetUnit(Type type);


        /// <summary>
        /// Gets the unit for a corresponding quantity type.
        /// 
        /// If a unit has been registered for the type, that unit is returned;
        /// otherwise the default input unit of the type is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T GetUnit<T>() where T : Quantity;


        /// <summary>
        /// Gets a double in the currently specifed UnitService unit.
        /// 
        /// For example, if Inch has been registered as the unit for a
        /// length quantity, the returned value will be a double value in
        /// inches instead of the normal value of meters.
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        double? GetDisplayUnitAmount(Quantity quantity);
        /// <summary>
        /// Same conversion as GetDisplayUnitAmount, but a null quantity returns 0 instead of
        /// throwing.
        /// </summary>
        double GetDisplayUnitAmount2(Quantity quantity);


        /// <summary>
        /// Gets the unit name corresponding to a Quantity's unit type.  This can be 
        /// defaulted to a registered unit or the default unit for 
        /// the passed unit type.
        /// 
        /// For example, if Inch has been registered with the name &quot;in&quot;
        /// for a quantity type, the returned name would be &quot;in&quot;.
        /// 
        /// If the user does not register a unit for the passed type, the
        /// display name of the default input unit is returned.
        /// </summary>
        /// <returns></returns>
        string GetUnitName(Type type);


        /// <summary>
        /// Gets the unit name corresponding to a Quantity's unit type.  This can be 
        /// defaulted to a registered unit or the default unit for 
        /// the passed unit type.
        /// 
        /// For example, if Inch has been registered with the name &quot;in&quot;
        /// for a quantity type, the returned name would be &quot;in&quot;.
        /// 
        /// If the user does not register a unit for the passed type, the
        /// display name of the default input unit is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        string GetUnitName<T>() where T : Quantity;


        /// <summary>
        /// Gets the display value of the quantity in its current unit, followed by the unit name
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        string GetFullUnitName(Quantity quantity);
        /// <summary>
        /// The format string is applied to the converted double with double.ToString, so it must be
        /// a valid numeric format; the unit name follows after a single space.
        /// </summary>
        string GetFullUnitName(Quantity quantity, string stringFormat);


        /// <summary>
        /// Register a desired unit for a certain unit type. This will determine what unit
        /// is going to be used for representation for a certain quantity type through all
        /// the applications. 
        ///
        /// Example:
        /// RegisterUnit(Inch.Instance, &quot;in&quot;);
        ///
        /// For Inch, the default registered unit would be in with format specification.
        /// 
        /// Also note that this will add the unit to the UnitLookupCache with the specified
        /// desired unit name if not already exist.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="desiredUnit"></param>
        /// <returns></returns>
        void RegisterUnit<T>(T desiredUnit) where T : Quantity;
        /// <summary>
        /// Registers desiredUnit under desiredUnitName for the type argument T, replacing any
        /// earlier registration for T. The name is added to UnitLookupCache only if no unit of T is
        /// already found under it. Null desiredUnit or a null or empty name throws
        /// ArgumentNullException.
        /// </summary>
        void RegisterUnit<T>(T desiredUnit, string desiredUnitName) where T : Quantity;
    }
}
