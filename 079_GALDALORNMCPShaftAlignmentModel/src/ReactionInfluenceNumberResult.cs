/*
 * Renders a reaction influence number matrix for one operating condition as fixed-width text. Each
 * AddResultRow call supplies a description and a space-separated row of numbers. The report prints
 * the matrix in column blocks of at most five, repeating every description row in each block.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class ReactionInfluenceNumberResult
    {
        private readonly string _name;
        private readonly OperatingCondition _operatingCondition;
        private readonly List<string> _descriptions = new List<string>();
        private readonly List<double> _positions = new List<double>();
        private readonly List<string> _rows = new List<string>();
        public ReactionInfluenceNumberResult(OperatingCondition oc, string resultName)
        {
            _name = resultName;
            _operatingCondition = oc;
        }
        public void AddResultRow(string description, double position, string row)
        {
            _descriptions.Add(description);
            _positions.Add(position);
            _rows.Add(row);
        }
        public string GetRichtTextResult()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(_name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" + _operatingCondition.Name.ToUpper() + ")\r\n");
            sb.AppendLine("Units used:" + UnitSettingMgr.GetUnitHeaderName("Stiffness (reaction influence number)"));
            sb.AppendLine("NOTE: The unloaded support point is not considered in reaction influence number");
            sb.Append("---------------------------------------------------------------------------------------\r\n");

            var index = 0;  // max 5 SPs
            while (index < _descriptions.Count)
            {
                var maxLength = 0;
                foreach (var des in _descriptions)
                {
                    if (des.Length > maxLength)
                        maxLength = des.Length;
                }
                // The row label width follows the longest description: under 10 gets two extra
                // characters, over 18 is capped at 20, and 10 to 18 is kept as is. For example, a
                // longest description of 7 gives 9, and 25 gives 20.
                if (maxLength < 10) maxLength += 2; else if (maxLength > 18) maxLength = 20;
                sb.Append(" ".PadLeft(maxLength));
                // This block holds five columns, or whatever remains; for example, seven
                // descriptions give a block of 5 and then a block of 2.
                var offset = _descriptions.Count - index > 5 ? 5 : _descriptions.Count - index;
                for (int i = index; i < index + offset; i++)
                {
                    sb.Append(SaUtilities.FormattedString(_descriptions[i], 13).Trim().PadLeft(14));
                }
                sb.AppendLine();
                sb.AppendLine();

                for (int i = 0; i < _descriptions.Count; i++)
                {
                    sb.Append((SaUtilities.FormattedString(_descriptions[i], maxLength)).PadRight(maxLength));
                    // Each row must hold at least as many numbers, separated by single spaces, as
                    // there are descriptions, because column k reads token k. A doubled space
                    // would produce an empty token that double.Parse rejects.
                    var ss = _rows[i].Split(' ');
                    for (var k = index; k < index + offset; k++)
                    {
                        // Each token's decimal separator is normalised before parsing. The value
                        // is then taken in newtons per millimetre and scaled by one thousandth
                        // before display.
                        var strResult = UnitSettingMgr.GetDisplayNumber(double.Parse(UnitQuantity.FixDecimalSeparator(ss[k])) * ReactionInfluenceNumber.NewtonPerMillimeter / 1000, "Stiffness (reaction influence number)"); 
                        sb.Append(strResult.PadLeft(14));
                    }
                    sb.AppendLine();
                }
                sb.AppendLine();
                index = index + offset;
            }
            return sb.ToString();
        }
    }
}
