/*
 * Collects axial natural frequencies for one operating condition and renders them as a fixed-width
 * text table. Callers first add rows with AddResultRow, which also derives a critical frequency
 * for each row. GetRichtTextResult then builds the report from the three parallel lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class AxialVibrationNaturalFrequencyResult
    {
        private readonly string _name;
        private readonly OperatingCondition _operatingCondition;

        /// <summary>
        /// The three lists are parallel: index i in each belongs to the same mode, because
        /// AddResultRow appends to all of them together.
        /// </summary>
        private readonly List<double> _axialFrequency = new List<double>();
        private readonly List<double> _orders = new List<double>();
        private readonly List<double> _criticalFrequency = new List<double>();

        public AxialVibrationNaturalFrequencyResult(OperatingCondition oc, string resultName)
        {
            _name = resultName;
            _operatingCondition = oc;
        }

        public void AddResultRow(double order, double axialFrequency)
        {
            _orders.Add(order);
            _axialFrequency.Add(axialFrequency);
            // The critical frequency is the axial frequency divided by the order; for example, 600
            // at order 4 gives 150. An order of zero gives infinity or NaN from double division
            // instead of throwing.
            _criticalFrequency.Add(axialFrequency / order);
        }

        public string GetRichtTextResult()
        {
            var sb = new StringBuilder();

            sb.Append(_name.ToUpper() + "\r\nOPERATING CONDITION " + _operatingCondition.Index.ToString() + " (" + _operatingCondition.Name.ToUpper() + ")\r\n");
            sb.Append("---------------------------------------------------------------------------------------\r\n");
            // Only the first row's order is printed, so the header assumes every row shares it.
            // With no rows added, this index throws ArgumentOutOfRangeException.
            sb.Append("ORDER: " + _orders[0] + "\r\n");
            sb.AppendLine("MODE".PadRight(7) + "FREQUENCY".PadLeft(20) + "CRITICAL SPEED".PadLeft(20));
            sb.AppendLine("    ".PadRight(7) + "[cpm]".PadLeft(20) + UnitSettingMgr.GetUnitHeaderName("Rotational speed").PadLeft(20));
            sb.AppendLine();

            for (int i = 0; i < _orders.Count; i++)
            {
                var mode = (i + 1).ToString(CultureInfo.InvariantCulture);
                var frequency = _axialFrequency[i].ToString("F2");
                // The critical value is treated as rpm and converted to the chosen rotational
                // speed unit, matching the header that comes from the same unit setting.
                var cs = UnitSettingMgr.GetDisplayNumber(_criticalFrequency[i] * RotationalSpeed.rpm, "Rotational speed");

                sb.AppendLine(mode.PadRight(7) + frequency.PadLeft(20) + cs.PadLeft(20));
            }

            return sb.ToString();
        }
    }
}
