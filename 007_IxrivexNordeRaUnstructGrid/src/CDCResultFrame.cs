using System;

namespace Ixrivex.NordeRa.UnstructGrid
{
    /// <summary>
    /// Contains the current result of an UnstructGrid instance
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// No result
        /// </summary>
        NO_RESULT_TYPE = 7,

        /// <summary>
        /// Scalar result
        /// </summary>
        SCALAR = 1,

        /// <summary>
        /// Vector result
        /// </summary>
        VECTOR = 2,

        /// <summary>
        /// Displacements result
        /// </summary>
        DISPLACEMENT = 3,

        /// <summary>
        /// Symmetric tensor result
        /// </summary>
        SYMMETRIC_TENSOR = 4,

        /// <summary>
        /// Elementvisibilty, not a result
        /// </summary>
        VISIBILITY = 5,

        /// <summary>
        /// Elementresults 
        /// </summary>
        ELEMENT =  6,

        /// <summary>
        /// Value 99 marks a type that could not be identified, which is separate from
        /// NO_RESULT_TYPE (7), meaning there is no result at all. The numbers are not in
        /// declaration order, so code that casts from stored integers must use these exact values.
        /// </summary>
        UNKNOWN_RESULT_TYPE = 99
    };

    /// <summary>
    /// Contains the result derivation operation of the result
    /// </summary>
    public enum DeriveOperation
    {
        /// <summary>
        /// Not derived
        /// </summary>
        NOT_DERIVED = 0,

        /// <summary>
        /// X Component of a vector. 
        /// </summary>
        X_COMPONENT = 1,

        /// <summary>
        /// Y Component of a vector. 
        /// </summary>
        Y_COMPONENT = 2,

        /// <summary>
        /// Z Component of a vector. 
        /// </summary>
        Z_COMPONENT = 3,

        /// <summary>
        /// Magnitude of a vector
        /// </summary>
        MAGNITUDE = 4,

        /// <summary>
        /// XX Component of a symmetric tensor.
        /// </summary>
        XX_COMPONENT = 5,

        /// <summary>
        /// YY Component of a symmetric tensor.
        /// </summary>
        YY_COMPONENT = 6,

        /// <summary>
        /// ZZ Component of a symmetric tensor.
        /// </summary>
        ZZ_COMPONENT = 7,

        /// <summary>
        /// XY Component of a symmetric tensor.
        /// </summary>
        XY_COMPONENT = 8,

        /// <summary>
        /// YZ Component of a symmetric tensor.
        /// </summary>
        YZ_COMPONENT = 9,

        /// <summary>
        /// ZX Component of a symmetric tensor.
        /// </summary>
        ZX_COMPONENT = 10,

        /// <summary>
        /// von Mises value of a symmetric tensor.
        /// </summary>
        VON_MISES = 11,

        /// <summary>
        /// Primary principal of a symmetric tensor.
        /// </summary>
        FIRST_PRINCIPAL = 12,

        /// <summary>
        /// Secondary principal of a symmetric tensor.
        /// </summary>
        SECOND_PRINCIPAL = 13,

        /// <summary>
        /// Third principal of a symmetric tensor.
        /// </summary>
        THIRD_PRINCIPAL = 14,

        /// <summary>
        /// The direction of the first principal.
        /// </summary>
        FIRST_PRINCIPAL_VECTOR = 15,

        /// <summary>
        /// The direction of the second principal.
        /// </summary>
        SECOND_PRINCIPAL_VECTOR = 16,

        /// <summary>
        /// The direction of the third principal.
        /// </summary>
        THIRD_PRINCIPAL_VECTOR = 17,

        /// <summary>
        /// Vector with length = sqrt(DX^2 + DY^2 + DZ^2).
        /// In this case the results must be of DISPLACEMENT type.
        /// </summary>
        DISPLACEMENT_VECTOR = 18,

        /// <summary>
        /// Value 99 is set apart from the real operations 0 to 18 so that new operations can take
        /// 19 and up without a clash.
        /// </summary>
        UNKNOWN_DERIVE_OPERATION = 99
    };

    /// <summary>
    /// Enum describing the simulation type used to produce the results
    /// </summary>
    public enum SimulationType
    {
        /// <summary>
        /// Values 0 to 7 run without gaps and OTHER comes last. A new simulation kind added after
        /// OTHER would need its own value, and renumbering would change how stored integers are
        /// read.
        /// </summary>
        SIMULATION_TYPE_STRUCTURAL      = 0,  // Linear static structural
        SIMULATION_TYPE_THERMAL         = 1,  // Thermal
        SIMULATION_TYPE_ELECTRIC        = 2,  // Electric fields
        SIMULATION_TYPE_MAGNETIC        = 3,  // Magnetic fields
        SIMULATION_TYPE_FLUID           = 4,  // Fluid flow
        SIMULATION_TYPE_ACOUSTIC        = 5,  // Acoustics
        SIMULATION_TYPE_DIFFUSION       = 6,  // Diffusion
        SIMULATION_TYPE_OTHER           = 7   // "Other" simulation type
    }

    /// <summary>
    /// Enum describing the calculation steps leading to the results
    /// </summary>
    public enum SolutionType
    {
        /// <summary>
        /// STATIC and STEADY_STATE both describe steady-state solutions but keep separate values,
        /// so code that checks for steady state must test for both.
        /// </summary>
        SOLUTION_TYPE_STATIC        = 0,  // Static (steady state)
        SOLUTION_TYPE_STEADY_STATE  = 1,  // Steady state
        SOLUTION_TYPE_VIBRATION     = 2,  // Vibration
        SOLUTION_TYPE_BUCKLING      = 3,  // Buckling
        SOLUTION_TYPE_TRANSIENT     = 4,  // Transient
        SOLUTION_TYPE_SUPERELEMENT  = 5,  // Superelement
        SOLUTION_TYPE_FREQRESPONSE  = 6,  // Frequency response
        SOLUTION_TYPE_COMPLEXEIGEN  = 7,  // Complex eigenvalue
        SOLUTION_TYPE_QUASISTATIC   = 8,  // Quasistatic
        SOLUTION_TYPE_OUTPUT        = 9,  // For output-only results
        /// <summary>
        /// SINGULAR marks a solution whose values are not physically realistic.
        /// </summary>
        SOLUTION_TYPE_SINGULAR      = 10, // Unrealistic solution (e.g. singularity in front of reentrant corners)
        SOLUTION_TYPE_OTHER         = 11  // "Other" solution type
    }

    /// <summary>
    /// Only the numeric values are given here, so code that stores or exchanges strain types
    /// depends on these numbers, and renumbering them would misread older values. NO_STRAIN_TYPE
    /// follows the 99 convention of the other enums.
    /// </summary>
    public enum StrainType
    {
        /// <summary>
        /// Values start at 1, so the default value 0 of a StrainType field matches no named member.
        /// </summary>
        ENGINEERING_STRAIN       = 1,
        STANDARD_STRAIN          = 2,
        NO_STRAIN_TYPE           = 99
    }
}
