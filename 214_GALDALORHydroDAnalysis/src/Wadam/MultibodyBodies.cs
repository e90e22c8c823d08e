/*
 * Holds the multibody card block entry point, writers that take a StringBuilder for restoring,
 * damping and coupled matrices, a matrix accumulator and the body kind enum. As shown,
 * GetCardBlock and WriteMultibodyBodies return null, every writer and AccumulateMatrix leave their
 * arguments unchanged, and GetDiffractionWadamCard returns 0, so no state passes between them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using GALDALOR.Commons.Mathematics;
using GALDALOR.HydroD.HydroModeling;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Formatters = GALDALOR.Sesam.Commons.IO.Formatters;
using Matrix = GALDALOR.Commons.Mathematics.Matrix;
using System.Runtime.CompilerServices;
using Matrix3D = OBBEBEX.One.Geometry.Matrix3D;
using WaveHeading = QuantityTypes.Angle;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class MultibodyBodies
{
    public static readonly string CardName = "MultibodyBodies";

    /// <summary>
    /// Returns null for any analysis and units; the ref counter m_TDSIFNAM_no comes back unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits, ref int m_TDSIFNAM_no)
    {
        return null;
    }

    /// <summary>
    /// Appends nothing to sb; the same holds for the four multibody matrix writers below.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void WriteRestoringMatrixSingleBodyWithFixedLids(WadamAnalysis wadamAnalysis,
        DatabaseUnits databaseUnits, StringBuilder sb)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void WriteDampingMatrices(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits,
        MultiBodyModel mbm, StringBuilder sb)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void WriteRestoringMatrices(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits,
        MultiBodyModel mbm, StringBuilder sb)
    {
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void WriteCoupledRestoring(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits,
        MultiBodyModel mbm, StringBuilder sb)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void WriteCoupledDampingMatrices(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits,
        MultiBodyModel mbm, StringBuilder sb)
    {
    }

    /// <summary>
    /// Leaves dict unchanged, adding no entry for key and no values from array.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AccumulateMatrix(Dictionary<Tuple<int, int>, double[,]> dict, Tuple<int, int> key, double[,] array)
    {
    }

    /// <summary>
    /// Returns null; the ref values m_TDSIFNAM_no and bodyNumber are left as passed, damping
    /// defaults to 0.0 and multiBody to null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string WriteMultibodyBodies(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits,
        ref int m_TDSIFNAM_no, ref int bodyNumber, BodyType bodyType, int superElementNo, bool symmetryXZ,
        bool symmetryYZ, Matrix3D inputToGlobal, Matrix3D bodyToGlobal, Matrix massMatrix, double damping = 0.0,
        Body multiBody = null)
    {
        return null;
    }

    /// <summary>
    /// Body kinds accepted by WriteMultibodyBodies and GetDiffractionWadamCard.
    /// </summary>
    public enum BodyType
    {
        RegularBody,
        InternalLid,
        ExternalLid,
        DampingSurface,
        UndefBodyType
    }

    /// <summary>
    /// Returns 0 whatever the body type and analysis.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetDiffractionWadamCard(BodyType bodyType, WadamAnalysis analysis)
    {
        return 0;
    }
}
