/*
 * Collects the shaft generator results of one operating condition row by row and prints only that
 * condition; the condition given to the constructor supplies the index and name stamped on every
 * row.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// The shaft generator reactions of one condition: one row per rotor position (rotors numbered
    /// from 1 in the order added), written like the selected-conditions report.
    /// </summary>
    public class ShaftGeneratorReactionsSummary : ShaftGeneratorReactionsSelectedConditionsResult
    {
        private readonly OperatingCondition _oc;

        public ShaftGeneratorReactionsSummary(OperatingCondition oc, string resultName) : base(resultName)
        {
            _oc = oc;
        }

        public void AddResultRow(double position, double magneticStiffness, double balanceOffsetVertical,
            double balanceOffsetHorizontal, double deflectionVertical, double deflectionHorizontal,
            double eccentricityVertical, double eccentricityHorizontal, double magneticForceVertical,
            double magneticForceHorizontal)
        {
            // The rotor number is the row count before adding plus one, so the first call gives
            // rotor 1 and the third gives rotor 3.
            AddRow(new ShaftGeneratorConditionRow(_oc.Index, _oc.Name, Rows.Count + 1, position, magneticStiffness,
                balanceOffsetVertical, balanceOffsetHorizontal, deflectionVertical, deflectionHorizontal,
                eccentricityVertical, eccentricityHorizontal, magneticForceVertical, magneticForceHorizontal));
        }

        public void SetRotorReachedStator(int row)
        {
            // Takes a zero-based index into Rows, so rotor 1 is row 0.
            Rows[row].ReachedStator = true;
        }

        public string GetRichTextResult()
        {
            return GetRichTextResultForConditions(new List<int> { _oc.Index });
        }
    }
}
