using System.Text;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Assembles the card block of a WADAM analysis: the full block and the block of model cards.
/// </summary>
internal static class WadamCardBlockBuilder
{
    internal static (string Full, string Context) Build(WadamAnalysis analysis)
    {
        var sbFull = new StringBuilder();
        var sbContext = new StringBuilder();

        // Empty cards are skipped so neither block gains stray content; non-model cards go only to
        // the full block.
        void AppendCard(string card, bool isModelCard = true)
        {
            if (string.IsNullOrEmpty(card))
                return;

            sbFull.Append(card);
            if (isModelCard)
                sbContext.Append(card);
        }

        // The control and wave cards open the input, the model cards (tank densities, additional mass) follow in both
        // outputs, and IEND closes it.
        var databaseUnits = analysis.DatabaseUnits;
        AppendCard(IWADAM.GetCardBlock(), false);
        AppendCard(WADAMA1.GetCardBlock(analysis, databaseUnits), false);
        AppendCard(WADAMA2.GetCardBlock(analysis, databaseUnits), false);
        AppendCard(WADAMA3.GetCardBlock(), false);
        AppendCard(HYDWAVE.GetCardBlock(analysis, databaseUnits), false);
        AppendCard(HYDTDENS.GetCardBlock(analysis, databaseUnits));
        // The additional mass block is a model card and so appears in both outputs.
        AppendCard(AdditionalMassMatrix.GetCardBlock(analysis));
        AppendCard(MultibodyStiffness.GetCardBlock(analysis));
        AppendCard(IEND.GetCardBlock(analysis), false);

        return (sbFull.ToString(), sbContext.ToString());
    }
}
