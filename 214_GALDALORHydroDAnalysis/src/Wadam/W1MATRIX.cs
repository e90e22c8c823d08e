using GALDALOR.Commons.Mathematics;
using Formatters = GALDALOR.Sesam.Commons.IO.Formatters;
using System.Text;
using System.Runtime.CompilerServices;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class W1MATRIX
{
    public static readonly string CardName = "W1MATRIX";
    /// <summary>
    /// Integer matrix type codes: restoring is 34, damping 35 and mass 11.
    /// </summary>
    public const int RestoringMatrixType = 34;
    public const int DampingMatrixType = 35;
    public const int MassMatrixType = 11;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void WriteCard(WadamAnalysis wadamAnalysis, int bodyI, int bodyJ, int matrixType, double[,] matrix, StringBuilder sb)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string WriteCard(WadamAnalysis wadamAnalysis, int body, int matrixType, Matrix matrix)
    {
        // Returns null for every body and matrix type.
        return null;
    }
}
