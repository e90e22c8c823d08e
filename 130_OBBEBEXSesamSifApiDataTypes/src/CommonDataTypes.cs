using System.Collections.Generic;
using System.Globalization;
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// ToHeaderString gives the header and ToDataString the values. Both take the culture from the
    /// caller, which decides decimal and list separators in the output.
    /// </summary>
    public interface IWriteDataTypes
    {
        /// <summary>
        ///     Representation of the object in a comman separated list of strings terminated by cr line feed.
        ///     This is used to generate output of syntax and declarations as Sif files and h file outputs.
        /// </summary>
        string ToHeaderString(CultureInfo cultureInfo);
        /// <summary>
        ///     Representation of the object in a comman separated list of strings terminated by cr line feed.
        ///     This is used to generate output of syntax and declarations as Sif files and h file outputs.
        /// </summary>
        string ToDataString(CultureInfo cultureInfo);
    }
    #region General methods

    public interface IBasicStressResult
    {
        int NumberOfResultPoints { get; }
        List<IPoint> ResultPoints { get; }
        CoreDefinitions.RdstressCompRef[] StressComponents { get; }
        double[] Sigma { get; }
    }

    /// <summary>
    /// The members marked new hide the non-generic IProvider ones with typed results. A caller
    /// using the base IProvider interface gets those, not these.
    /// </summary>
    public interface IProvider<out T> : IProvider where T : Card
    {
        new T GetCardBy1Id(int firstId);
        new T GetCardBy2Id(int firstId, int secondId);
        new T GetCardByReference(System.Func<T, bool> predicate);
    }

    public interface IModelUnits
    {
        int Id { get; }
        double LengthConversionFactor { get; }
        double ForceConversionFactor { get; }
        double TemperatureConversionFactor { get; }
    }

    /// <summary>
    /// Each value is written as its digits, one digit per DOF index, and the digit count gives the
    /// number of DOFs: 123456 stands for six, 345 for three. These values are fixed by the digit
    /// pattern and cannot be renumbered freely.
    /// </summary>
    public enum DegreesOfFreedomCode
    {
        DofsStandard = 123456,
        DofsTranslational = 123,
        DofsMembrane = 12,
        DofsPlate = 345
    }
    /// <summary>
    /// Only Displacements is given a value (1); the rest follow in order up to ReactionForces = 7.
    /// Inserting a member would shift every value after it.
    /// </summary>
    public enum TypesOfValuesForOrdinate
    {
        Displacements = 1,
        Velocities,
        Accelerations,
        Stresses,
        Strains,
        StructuralForces,
        ReactionForces
    }

    #endregion

    #region Interfaces for Nodes
    public interface INodalSpecification
    {
        int NodeNumber { get; }

        int ExternalNodeNumber { get; }

        int NumberOfDegreesOfFreedom { get; }

        DegreesOfFreedomCode DegreesOfFreedom { get; }
    }

    public interface INodalBoundaryConditions
    {
        int NodeNumber { get; }

        int NumberOfDegreesOfFreedom { get; }

        CoreDefinitions.BoundaryConditionCodes[] BoundaryConditionCodes { get; }
    }
    #endregion


    #region Interfaces matching SesamCore

    public interface ICardComparer<in T> where T : Card, new()
    {
        bool Compare(T toCompare, T compareWith);
    }



    /// <summary>
    /// Describes that the class are capable of comparing it self to another object by value.
    /// </summary>
    /// <typeparam name="T">Same type as the parameter object</typeparam>
    public interface IByValueComparable<in T>
    {
        /// <summary>
        /// Comparison by value with default policy set by the class.
        /// </summary>
        /// <param name="compareTo">Compared two this object should not be changed by this method</param>
        /// <returns>True if the objects are same by value</returns>
        bool CompareToByValue(T compareTo);
    }

    /// <summary>
    /// GetSifDataArray and InitializeSif carry the card as a flat double array. The field order in
    /// that array is defined by each implementing type.
    /// </summary>
    public interface ISifDataType : ISesamCoreSerialize, ISesamCoreName
    {
        double[] GetSifDataArray();
        void InitializeSif(double[] dataArray);

        /// <summary>
        /// Used to finish up SifData type.
        /// </summary>
        void FinishDataType();

        /// <summary>
        /// Used to finish up properties in SifData type.
        /// </summary>
        void FinishProperties();

    }
    #endregion

}
