/*
 * Holds the SectionalMassMatrices card block entry point and helpers over a loading condition's
 * load cross sections, section plane types and single section mass matrices. As shown every
 * string-returning method returns null, sectionMassMatrixNumber is left as passed, and IsCardEmpty
 * reports true.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;
using Formatters = GALDALOR.Sesam.Commons.IO.Formatters;
using Matrix = GALDALOR.Commons.Mathematics.Matrix;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class SectionalMassMatrices
{
    public static readonly string CardName = "SectionalMassMatrices";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits)
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string GetSectionalMassFromLoadCrossSections(WadamAnalysis wadamAnalysis,
        DatabaseUnits databaseUnits, LoadingCondition lc)
    {
        return null;
    }

    /// <summary>
    /// Always reports an empty card; the out parameter must be assigned before return, so lc comes
    /// back null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsCardEmpty(WadamAnalysis wadamAnalysis, out LoadingCondition lc)
    {
        lc = null;
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string GetCardForEachPlaneType(List<LoadCrossSectionResults> loadCrossSectionsListCollection,
        SectionPlaneType type, WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits,
        LoadingCondition lc, ref int sectionMassMatrixNumber)
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string WriteSectionMassMatrix(int body, int iSec, Matrix sectionMassMatrix, ref int sectionMassMatrixNumber)
    {
        return null;
    }
}
