/*
 * Collects one row per rotor position per condition and turns a chosen set of conditions into a
 * fixed-width text table. Rows are added either as a ready row or through AddResultRow, and the
 * table shows them in the order they were added. Each length and force value is taken as
 * millimetres or newtons and converted to the user's display units through UnitSettingMgr. Any row
 * whose ReachedStator flag has been set adds a warning line below the table. Magnetic stiffness
 * and deflections are stored in each row but are not printed.
 */
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class ShaftGeneratorReactionsSelectedConditionsResult
    {
        private readonly string _name;
        private readonly List<ShaftGeneratorConditionRow> _rows = new List<ShaftGeneratorConditionRow>();

        public string Name
        {
            get { return _name; }
        }

        public List<ShaftGeneratorConditionRow> Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Constructor for the result class
        /// </summary>
        /// <param name="resultName">The name of the result</param>
        public ShaftGeneratorReactionsSelectedConditionsResult(string resultName)
        {
            _name = resultName;
        }

        /// <summary>
        /// Adds a result row that holds all key values from one single magnetic force calculation for a rotor position
        /// </summary>
        /// <param name="conditionIndex">Condition index</param>
        /// <param name="conditionName">Condition name</param>
        /// <param name="rotorIndex">Rotor index</param>
        /// <param name="position">Rotor position</param>
        /// <param name="magneticStiffness">Magnetic stiffness in the position</param>
        /// <param name="balanceOffsetVertical">The balance offset vertically</param>
        /// <param name="balanceOffsetHorizontal">The balance offset horizontally</param>
        /// <param name="eccentricityVertical">The rotor eccentricity vertically</param>
        /// <param name="eccentricityHorizontal">The rotor eccentricity horizontally</param>
        /// <param name="magneticForceVertical">Magnetic pull force vertically</param>
        /// <param name="magneticForceHorizontal">Magnetic pull force horizontally</param>
        public void AddResultRow(int conditionIndex, string conditionName,
            int rotorIndex, double position, double magneticStiffness, double balanceOffsetVertical,
            double balanceOffsetHorizontal, double eccentricityVertical, double eccentricityHorizontal, double magneticForceVertical,
            double magneticForceHorizontal)
        {
            // This overload has no deflection inputs, so both deflection values are stored as
            // zero.
            _rows.Add(new ShaftGeneratorConditionRow(conditionIndex, conditionName,
                rotorIndex, position, magneticStiffness, balanceOffsetVertical,
                balanceOffsetHorizontal, 0, 0, eccentricityVertical, eccentricityHorizontal, magneticForceVertical, magneticForceHorizontal)
            );
        }

        /// <summary>
        /// Adds a row of data to the class.
        /// </summary>
        /// <param name="row"></param>
        public void AddRow(ShaftGeneratorConditionRow row)
        {
            _rows.Add(row);
        }

        /// <summary>
        /// Generates rich text result string for a group of conditions in the list supplied
        /// </summary>
        /// <param name="conditionIndices"></param>
        /// <returns></returns>
        public string GetRichTextResultForConditions(List<int> conditionIndices)
        {
            // FindAll keeps insertion order and does not sort. Rows of one condition therefore
            // stay together in the table only if they were added together.
            var rows = _rows.FindAll(r => conditionIndices.Contains(r.ConditionIndex));
            // No matching rows gives an empty string, not a header with no data.
            if (rows.Count == 0)
                return "";
            return FormatRows(rows);
        }

        private string FormatRows(List<ShaftGeneratorConditionRow> rows)
        {
            StringBuilder answer = new StringBuilder();
            // The title and dashed rule use explicit CRLF, while AppendLine uses
            // Environment.NewLine; both give CRLF on Windows.
            answer.Append(Name.ToUpper() + "\r\n");
            answer.Append("---------------------------------------------------------------------------------------------\r\n");
            answer.AppendLine("Description of columns:\r\n");
            answer.AppendLine("OffsetV:   Stator vertical offset");
            answer.AppendLine("OffsetH:   Stator horizontal offset");
            answer.AppendLine("Ecc.V:     Rotor vertical eccentricity");
            answer.AppendLine("Ecc.H:     Rotor horizontal eccentricity");
            answer.AppendLine("ForceV:    Vertical magnetic pull force (positive: upwards; negative: downwards)");
            answer.AppendLine("ForceH:    Horizontal magnetic pull force (positive: port side; negative: starboard side)");
            answer.AppendLine( );
            // The 19 blank characters match the widths of the "Cond" and "Rotor" label columns (10
            // + 9). The other widths (10, 11, 11, 10, 10, 11, 11) must stay equal to the PadLeft
            // widths of the unit row and the data rows, or the columns lose alignment.
            answer.AppendLine("".PadRight(19) + "Position".PadLeft(10) + "OffsetV".PadLeft(11) + "OffsetH".PadLeft(11) + "Ecc.V".PadLeft(10) + "Ecc.H".PadLeft(10) + "ForceV".PadLeft(11) + "ForceH".PadLeft(11));
            // Prints the display unit name under each column header. These category names must
            // match the ones passed to GetDisplayNumber for the same column below.
            answer.AppendLine("".PadRight(19) + UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10) +
                UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(11) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(11) +
                UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10) +
                UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(11) + UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(11));
            answer.AppendLine();

            // -1 means no row has been written yet, so no blank line comes before the first row.
            // For condition indices 1, 1, 2, a single blank line goes before the first row of
            // condition 2. If the indices run 1, 2, 1, a blank line comes before each change.
            int prevConditionIndex = -1;
            foreach (var row in rows)
            {
                if (prevConditionIndex != -1 && row.ConditionIndex != prevConditionIndex)
                    answer.AppendLine();
                prevConditionIndex = row.ConditionIndex;

                // Each raw value is multiplied by a millimetre or newton unit, so stored values
                // are read as mm and N. GetDisplayNumber then gives the number in the chosen
                // display unit. Magnetic stiffness and deflections are left out of the table.
                answer.AppendLine(
                    SaUtilities.FormattedString("Cond " + row.ConditionIndex.ToString(), 10).PadRight(10) +
                    SaUtilities.FormattedString("Rotor " + row.RotorIndex.ToString(), 10).PadRight(9) +
                    UnitSettingMgr.GetDisplayNumber(row.Position * GALDALOR.Brix.Units.Length.Millimeter, "Length (large)").PadLeft(10) +
                    UnitSettingMgr.GetDisplayNumber(row.BalanceOffsetVertical * GALDALOR.Brix.Units.Length.Millimeter, "Length (very small)").PadLeft(11) +
                    UnitSettingMgr.GetDisplayNumber(row.BalanceOffsetHorizontal * GALDALOR.Brix.Units.Length.Millimeter, "Length (very small)").PadLeft(11) +
                    UnitSettingMgr.GetDisplayNumber(row.EccentricityVertical * GALDALOR.Brix.Units.Length.Millimeter, "Length (very small)").PadLeft(10) +
                    UnitSettingMgr.GetDisplayNumber(row.EccentricityHorizontal * GALDALOR.Brix.Units.Length.Millimeter, "Length (very small)").PadLeft(10) +
                    UnitSettingMgr.GetDisplayNumber(row.MagneticForceVertical * GALDALOR.Brix.Units.Force.Newton, "Forces and loads").PadLeft(11) +
                    UnitSettingMgr.GetDisplayNumber(row.MagneticForceHorizontal * GALDALOR.Brix.Units.Force.Newton, "Forces and loads").PadLeft(11));
            }

            // Warnings are collected in a second pass, so they appear together after the whole
            // table instead of between data rows.
            List<string> stringToWrite = new List<string>();
            foreach (var row in rows)
            {
                // ReachedStator is not set by any constructor; it stays false unless a caller sets
                // it after the row is created.
                if (row.ReachedStator)
                {
                    string positionText = UnitSettingMgr.GetDisplayString(row.Position * GALDALOR.Brix.Units.Length.Millimeter,
                        "Length (large)", true, false);
                    string warningText = string.Format("Warning: The rotor at position of {0} in condition {1} ({2}) has reached the stator.",
                        positionText, row.ConditionIndex, row.ConditionName);
                    // The warning text has position, condition index and condition name but not
                    // the rotor index. Two flagged rows that match on those three values give one
                    // warning line, not two.
                    if (!stringToWrite.Contains(warningText))
                        stringToWrite.Add(warningText);
                }
            }

            // The extra spacing is added only when at least one warning exists, so a result with
            // no flagged rows ends straight after the table.
            if (stringToWrite.Count > 0)
            {
                answer.AppendLine();

                foreach (var line in stringToWrite)
                {
                    answer.AppendLine(line);
                    answer.AppendLine();
                }
            }

            answer.AppendLine();
            return answer.ToString();
        }
    }

    /// <summary>
    /// Class for holding information on one condition row - sagging condition, elastic condition or shaft generator condition
    /// </summary>
    public class ShaftGeneratorConditionRow
    {
        /// <summary>
        /// Every value except ReachedStator has a private setter, so a row's data can only be set
        /// through the constructor. ReachedStator is left open so it can be flagged after the row
        /// is built.
        /// </summary>
        public int ConditionIndex { get; private set; }
        public string ConditionName { get; private set; }
        public int RotorIndex { get; private set; }
        public double Position { get; private set; }
        public double MagneticStiffness { get; private set; }
        public double BalanceOffsetVertical { get; private set; }
        public double BalanceOffsetHorizontal { get; private set; }
        public double DeflectionVertical { get; private set; }
        public double DeflectionHorizontal { get; private set; }
        public double EccentricityVertical { get; private set; }
        public double EccentricityHorizontal { get; private set; }
        public double MagneticForceVertical { get; private set; }
        public double MagneticForceHorizontal { get; private set; }

        public bool ReachedStator { get; set; }



        /// <summary>
        /// The arguments are assigned in the order they are declared. The three vertical/horizontal
        /// pairs (offset, deflection, eccentricity) plus the force pair are easy to swap by mistake
        /// when calling this constructor by position.
        /// </summary>
        public ShaftGeneratorConditionRow(int conditionIndex, string conditionName, int rotorIndex,
        double position, double magneticStiffness, double balanceOffsetVertical,
        double balanceOffsetHorizontal, double deflectionVertical, double deflectionHorizontal, double eccentricityVertical, double eccentricityHorizontal, double magneticForceVertical,
        double magneticForceHorizontal )
        {
            ConditionIndex = conditionIndex;
            ConditionName = conditionName;
            RotorIndex = rotorIndex;
            Position = position;
            MagneticStiffness = magneticStiffness;
            BalanceOffsetVertical = balanceOffsetVertical;
            BalanceOffsetHorizontal = balanceOffsetHorizontal;
            DeflectionVertical = deflectionVertical;
            DeflectionHorizontal = deflectionHorizontal;
            EccentricityVertical = eccentricityVertical;
            EccentricityHorizontal = eccentricityHorizontal;
            MagneticForceVertical = magneticForceVertical;
            MagneticForceHorizontal = magneticForceHorizontal;
        }
    }
}
