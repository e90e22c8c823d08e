/*
 * Collects bearing positions, pressures and Sommerfeld numbers for one operating condition and
 * prints them as a column table, converting lengths and pressures through the supplied
 * UnitQuantity and NumberFormats. Each row is added with a group index. When
 * IsMultipleSupportBearing is set, consecutive rows sharing an index form one bearing, and the
 * mean of their pressures is printed under the group. A blank line separates groups wherever the
 * index changes between neighbouring rows.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    using System.Globalization;
    using System.Text;

    /// <summary>
    ///     Result class for bearing pressure
    /// </summary>
    public class BearingPressureResult
    {
        /// <summary>
        ///     List of shaft positions
        /// </summary>
        private readonly List<double> _positions = new List<double>();

        /// <summary>
        ///     List of bearing pressures
        /// </summary>
        private readonly List<double> _pressures = new List<double>();

        /// <summary>
        ///     List of bearing names
        /// </summary>
        private readonly List<string> _bearingNames = new List<string>();

        /// <summary>
        ///     Currently selected unit system
        /// </summary>
        private readonly UnitQuantity _unit;
        /// <summary>
        /// Each row carries a group index, and consecutive rows with equal indexes form one group
        /// for averaging and spacing. The rows of a group must therefore be added next to each
        /// other.
        /// </summary>
        private readonly List<int> _indexes = new List<int>();

        /// <summary>
        ///     The name of the result
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// Supplies the format strings for the position and pressure columns.
        /// </summary>
        private readonly NumberFormats _numbers;

        private readonly List<double> _sommerfeldNumbers = new List<double>();
        private readonly OperatingCondition _operatingCondition;

        /// <summary>
        ///     Creates a new instance of the <see cref="BearingPressureResult" /> class
        /// </summary>
        public BearingPressureResult(OperatingCondition oc, string resultName, UnitQuantity unitType, NumberFormats numberFormats)
        {
            this._name = resultName;
            this._unit = unitType;
            this._operatingCondition = oc;
            this._numbers = numberFormats;
        }

        /// <summary>
        ///     Adds a new row for the shaft in the report
        /// </summary>
        /// <param name="bearingName">Bearing description</param>
        /// <param name="position">Shaft position</param>
        /// <param name="pressure">Bearing pressure</param>
        public void AddResultRow(int idx, string bearingName, double position, double pressure, double sommerfeldNum)
        {
            // The five lists stay parallel because each call appends to all of them.
            this._indexes.Add(idx);
            this._bearingNames.Add(bearingName);
            this._positions.Add(position);
            this._pressures.Add(pressure);
            this._sommerfeldNumbers.Add(sommerfeldNum);
        }

        public string GetRichtTextResult()
        {
            var sb = new StringBuilder();

            sb.Append(this._name.ToUpper() + " - OPERATING CONDITION " + this._operatingCondition.Index.ToString() + " (" + this._operatingCondition.Name.ToUpper() + ")\r\n");
            sb.Append("---------------------------------------------------------------------------------------\r\n");

            // Header
            sb.Append(" ".PadRight(20));
            sb.Append("Position".PadRight(20));
            sb.Append("Pressure".PadRight(20));
            sb.AppendLine("Sommerfeld Number".PadRight(20));
            sb.Append(" ".PadRight(20));
            sb.Append(this._unit.LengthLargeUnitSymbol.PadRight(20));                       
            sb.Append(this._unit.PressureUnitSymbol.PadRight(20));
            sb.AppendLine("-".PadRight(20));
            sb.AppendLine();
            // Running count and pressure sum for the current group, reset whenever a group's mean
            // is printed.
            var bearingsCount = 0;
            var pressureSum = 0.0;
            for (var i = 0; i < this._bearingNames.Count; i++)
            {
                // Name, position and pressure
                sb.Append(SaUtilities.FormattedString(this._bearingNames[i], 20).PadRight(20));
                sb.Append(this._unit.LengthLargeUId(this._positions[i]).ToString(this._numbers.FormatOf(NumberFormats.NumberFormatTypes.DimensionLarge)).PadRight(20));
                string displayBpVal = this._unit.PressureUId(this._pressures[i]).ToString(this._numbers.FormatOf(NumberFormats.NumberFormatTypes.Pressure));
                sb.Append(displayBpVal.PadRight(20));
                // Sommerfeld numbers are printed raw in the invariant culture, unlike the
                // formatted position and pressure columns.
                sb.AppendLine(this._sommerfeldNumbers[i].ToString(CultureInfo.InvariantCulture).PadRight(20));

                pressureSum += this._pressures[i];
                bearingsCount++;


                // A group ends when the next row has a different index. The last row has no next
                // row, so it is handled by the else branch.
                if (i < this._bearingNames.Count - 1 && this._indexes[i + 1] != this._indexes[i])
                {
                    // With the flag off, the sum and count are never reset or printed; only the
                    // blank separator line is written.
                    if (this.IsMultipleSupportBearing)
                    {
                        sb.Append(" ".PadLeft(40));
                        // Example: pressures of 0.4 and 0.6 in one group print a mean of 0.5. The
                        // 40-space indent places it under the pressure column.
                        sb.AppendLine(this._unit.PressureUId(pressureSum / bearingsCount).ToString(this._numbers.FormatOf(NumberFormats.NumberFormatTypes.Pressure)).PadRight(60));
                        pressureSum = 0;
                        bearingsCount = 0;
                    }
                    sb.AppendLine();
                }
                else if (this.IsMultipleSupportBearing && i == this._bearingNames.Count - 1)
                {
                    sb.Append(" ".PadLeft(40));
                    sb.AppendLine(this._unit.PressureUId(pressureSum / bearingsCount).ToString(this._numbers.FormatOf(NumberFormats.NumberFormatTypes.Pressure)).PadRight(15));
                }
            }

            return sb.ToString();

        }

        /// <summary>
        /// The caller sets this before GetRichtTextResult; it decides whether group means are
        /// printed.
        /// </summary>
        public bool IsMultipleSupportBearing { get; set; }
    }
}
