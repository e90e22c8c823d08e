/*
 * Writes 6x6 matrices as W1MATRIX cards, one per row, each holding the matrix type, the two body
 * numbers, the row counted from 1 and that row's six values. The Matrix overload copies the
 * top-left 6x6 block and writes it for one body against itself.
 */
using GALDALOR.Commons.Mathematics;
using Formatters = GALDALOR.Sesam.Commons.IO.Formatters;
using System.Text;
using System.Runtime.CompilerServices;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class W1MATRIX
{
    public static readonly string CardName = "W1MATRIX";
    /// <summary>
    /// Codes put in each card's first field.
    /// </summary>
    public const int RestoringMatrixType = 34;
    public const int DampingMatrixType = 35;
    public const int MassMatrixType = 11;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void WriteCard(WadamAnalysis wadamAnalysis, int bodyI, int bodyJ, int matrixType, double[,] matrix, StringBuilder sb)
    {
        // One card per row of the 6x6 block: the matrix type, the two bodies, the row number and the row.
        for (int row = 0; row < 6; row++)
        {
            var data = new double[10];
            data[0] = matrixType;
            data[1] = bodyI;
            data[2] = bodyJ;
            data[3] = row + 1;
            for (int col = 0; col < 6; col++)
                data[4 + col] = matrix[row, col];
            sb.Append(Formatters.Card(CardName, data));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string WriteCard(WadamAnalysis wadamAnalysis, int body, int matrixType, Matrix matrix)
    {
        // Reads only indices 0 to 5, so the Matrix must be at least 6x6; a larger one is cut to
        // that block.
        var block = new double[6, 6];
        for (int row = 0; row < 6; row++)
            for (int col = 0; col < 6; col++)
                block[row, col] = matrix[row, col];
        var sb = new StringBuilder();
        WriteCard(wadamAnalysis, body, body, matrixType, block, sb);
        return sb.ToString();
    }
}
