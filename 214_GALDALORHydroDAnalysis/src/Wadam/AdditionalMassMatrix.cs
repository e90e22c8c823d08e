/*
 * Turns the global mass matrix of a WADAM analysis into ADDMASS text cards. GetCardBlock fetches
 * the matrix once, then appends, for each body from 1 to BodyCount, the six rows that
 * WriteMassMatrix reads from that body's diagonal block.
 */
using System.Globalization;
using System.Text;
using GALDALOR.Commons.Mathematics;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Writes the additional mass matrix cards of each body.
/// </summary>
public class AdditionalMassMatrix
{
    public static string GetCardBlock(WadamAnalysis wadamAnalysis)
    {
        var globalMassMatrix = wadamAnalysis.GetGlobalMassMatrix();
        // With no global matrix no card is written, and the card block builder skips the empty
        // string.
        if (globalMassMatrix is null)
            return string.Empty;

        var sb = new StringBuilder();
        for (int body = 1; body <= wadamAnalysis.BodyCount; body++)
        {
            sb.Append(WriteMassMatrix(body, wadamAnalysis, globalMassMatrix));
        }

        return sb.ToString();
    }

    public static string WriteMassMatrix(int body, WadamAnalysis wadamAnalysis, Matrix globalMassMatrix)
    {
        // Each body owns a 6x6 block on the diagonal of the global matrix.
        var offset = (body - 1) * 6;
        var sb = new StringBuilder();

        for (int row = 0; row < 6; row++)
        {
            sb.Append("ADDMASS ")
              .Append(body.ToString(CultureInfo.InvariantCulture))
              .Append(' ')
              .Append((row + 1).ToString(CultureInfo.InvariantCulture));

            for (int col = 0; col < 6; col++)
            {
                // Entries use invariant scientific format with six decimals; body 2, row 1 reads
                // entries [6,6] through [6,11].
                sb.Append(' ')
                  .Append(globalMassMatrix[offset + row, offset + col].ToString("E6", CultureInfo.InvariantCulture));
            }

            sb.Append('\n');
        }

        return sb.ToString();
    }
}
