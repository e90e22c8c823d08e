using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class MultibodyStiffness
{
    /// <summary>
    /// Card name for the multibody stiffness block.
    /// </summary>
    public static readonly string CardName = "MultibodyStiffness";
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis)
    {
        // The stiffness coupling two bodies of a multibody model (its coupled restoring matrices, in database units),
        // as restoring matrix cards between the two bodies; none for a single body.
        var model = wadamAnalysis.GetMultiBodyModel();
        if (model == null)
            return string.Empty;
        var units = wadamAnalysis.DatabaseUnits;
        var sb = new System.Text.StringBuilder();
        foreach (var coupling in model.GetCoupledRestoringMatrices())
        {
            var matrix = coupling.RestoringMatrixTable.ToArray(units.StiffnessUnit, units.ForceUnit, units.MomentUnit);
            W1MATRIX.WriteCard(wadamAnalysis, coupling.Body1.Value.GetBodyNumber(), coupling.Body2.Value.GetBodyNumber(), W1MATRIX.RestoringMatrixType, matrix, sb);
        }
        return sb.ToString();
    }
}
