/*
 * Connects numeric text boxes and DataGridView columns to the current unit settings. Each box or
 * column names its number kind as a NumberFormatTypes value or name (in FormatType or Tag), or,
 * for grid columns, as a unit-type string in Tag. That kind chooses the unit symbol shown in
 * labels and headers and the conversion applied to values. Grid values are held in stored
 * (database) units: GetFormattedCellValue turns them into display units through
 * FormattedDoubleValue while a cell is formatted, and SaveFormattedCellValue converts a typed
 * number back. Columns tagged with a string go through Quantity and UnitSettingMgr instead.
 * SetResultCategory fills a result category combo box from a filter choice.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public static class CellStyles
    {

        /// <summary>
        /// Only the form's direct child controls are visited; a TextBoxNumeric placed inside a
        /// panel or group box sits in that container's Controls collection and is not reached. Each
        /// match is handled by FormatNumericInputField with the same unit settings.
        /// </summary>
        static public void FormatNumericInputFields(Form dlg, UnitQuantity unit, NumberFormats formats)
        {
            foreach (Control c in dlg.Controls)
            {
                if (c is TextBoxNumeric)
                {
                    FormatNumericInputField((TextBoxNumeric)c, unit, formats);
                }
            }
        }

        /// <summary>
        /// Sets the unit label of one numeric text box from the NumberFormatTypes name stored in
        /// its FormatType string. An empty FormatType leaves the box untouched. A name that is not
        /// an enum member ends in a plain Exception quoting the text. So does a null FormatType,
        /// which passes the empty check and then makes Enum.Parse throw. Enum.Parse is called
        /// without ignoreCase, so the name must match the member's case exactly.
        /// </summary>
        static public void FormatNumericInputField(TextBoxNumeric tbn, UnitQuantity unit, NumberFormats formats)
        {
            // Decimals and ScientificFormat are read before parsing and written back after it
            // succeeds, so the box keeps the precision and notation it had on entry.
            int decimals = tbn.Decimals;
            bool sciFmt = tbn.ScientificFormat;

            if (tbn.FormatType != "")
            {
                NumberFormats.NumberFormatTypes fmt;

                try
                {
                    fmt = (NumberFormats.NumberFormatTypes)Enum.Parse(typeof(NumberFormats.NumberFormatTypes), tbn.FormatType);
                }
                catch
                {
                    throw new Exception("Unable to convert number format '" + tbn.FormatType + "'");
                }

                tbn.Decimals = decimals;
                tbn.ScientificFormat = sciFmt;

                // Types in the first group keep whatever Unit the box already has, as do members
                // not named in the switch, such as Slope or Density. DimensionSmall and Offset
                // both show the small length symbol; for example, an Offset box gets
                // unit.LengthSmallUnitSymbol.
                switch (fmt)
                {
                    case NumberFormats.NumberFormatTypes.DimensionLarge:
                    case NumberFormats.NumberFormatTypes.DimensionVerySmall:
                    case NumberFormats.NumberFormatTypes.Clearance:
                    case NumberFormats.NumberFormatTypes.Stress:
                    case NumberFormats.NumberFormatTypes.Pressure:
                    case NumberFormats.NumberFormatTypes.Power:
                    case NumberFormats.NumberFormatTypes.Viscosity:
                        break;
                    case NumberFormats.NumberFormatTypes.DimensionSmall:
                    case NumberFormats.NumberFormatTypes.Offset:
                        tbn.Unit = unit.LengthSmallUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.Stiffness:
                        tbn.Unit = unit.StiffnessUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.ReactionInfluenceNumber:
                        tbn.Unit = unit.ReactionInfluenceNumberUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.Moment:
                        tbn.Unit = unit.MomentUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.Load:
                        tbn.Unit = unit.LoadUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.Mass:
                        tbn.Unit = unit.MassUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.Inertia:
                        tbn.Unit = unit.InertiaUnitSymbol;
                        break;
                    case NumberFormats.NumberFormatTypes.BendingStiffness:
                        tbn.Unit = unit.BendingStiffnessUnitSymbol;
                        break;
                }
            }

        }

        /// <summary>
        /// Converts an edited grid cell from the display unit back to the stored unit and writes
        /// the result into the same cell. The column kind is read from Tag.ToString(), so a boxed
        /// NumberFormatTypes value and a string holding the same member name select the same
        /// branch.
        /// </summary>
        static public void SaveFormattedCellValue(DataGridView dgv, DataGridViewCellEventArgs e, UnitQuantity unit)
        {
            // The helper is called with its full namespace because this class is also named
            // CellStyles, and an unqualified call would resolve to this class. Columns whose
            // default style format is not numeric keep the value as typed.
            if (!(GALDALOR.NMCP.Common.Win.CellStyles.IsNumericDataGridViewColumn(dgv.Columns[e.ColumnIndex].DefaultCellStyle.Format)))
            {
                return;
            }

            // A negative row index refers to the header row, which holds no value to convert.
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridViewColumn col = dgv.Columns[e.ColumnIndex];

            // set value to 0 if the cell is empty
            double value;
            bool result;
            if (dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
            {
                value = 0.0;
                result = true;
            }
            else
            {
                // double.TryParse uses the current culture. Text that does not parse leaves result
                // false, and the cell keeps its typed content unconverted.
                result = double.TryParse(dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out value);
            }
            if (result)
            {
                // A null Tag leaves type empty, which matches no named branch and falls through to
                // the small length conversion at the end.
                string type = ""; if (col.Tag != null) { type = col.Tag.ToString(); }

                if (type == NumberFormats.NumberFormatTypes.Pressure.ToString())
                {
                    // For example, typing 2.5 in a Pressure column replaces the cell value with
                    // unit.PressureDatabase(2.5), the same pressure expressed in the stored unit.
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.PressureDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.Stiffness.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.StiffnessDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.BendingStiffness.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.BendingStiffnessDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.ReactionInfluenceNumber.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.ReactionInfluenceNumberDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.Moment.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.MomentDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.Load.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.LoadDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.Mass.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.MassDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.Inertia.ToString())
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.InertiaDatabase(value);
                }
                else if (type == NumberFormats.NumberFormatTypes.Density.ToString())
                {
                    // UnitQuantity has no inverse of DensityUId; the conversion is a plain factor,
                    // so the typed value is divided by the factor for one stored unit.
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value / unit.DensityUId(1.0);
                }
                else
                {
                    // Every kind not matched above, including DimensionLarge, DimensionVerySmall,
                    // Slope and an empty type, is converted as a small length.
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = unit.LengthSmallDatabase(value);
                }
            }
        }

        /// <summary>
        /// Handler for generic unit-parsing on CellParsing event for UoM DataGridView cells
        /// </summary>
        /// <param name="dgv">DataGridView whose parsing event to handle</param>
        /// <param name="e">event args from DataGridView.CellParsing</param>
        static public void CellParsing(DataGridView dgv,  DataGridViewCellParsingEventArgs e)
        {
            // Only columns whose Tag is a string naming a unit type for UnitSettingMgr are parsed
            // here; columns with a NumberFormatTypes Tag are left untouched.
            DataGridViewColumn col = dgv.Columns[e.ColumnIndex];

            GALDALOR.NMCP.Common.Core.Localization localizer = new GALDALOR.NMCP.Common.Core.Localization();
            double res;
            // The raw text first passes through the localizer's FormatDecimalSeparator and is then
            // parsed with the current culture. If that fails, or the Tag is not a string,
            // ParsingApplied is left unset and the grid applies its default parsing.
            bool isNumeric = double.TryParse(localizer.FormatDecimalSeparator(e.Value.ToString(), null), out res);

            if ((col.Tag is string) && isNumeric)
            {
                // Parse the value to a Quantity & pass it on
                string unitType = col.Tag as string;
                // The number is rebuilt with the current unit name appended; for example, 12.5
                // with a unit name of mm gives "12.5 mm". Both res.ToString() and Quantity.Parse
                // use the current culture, so the decimal separator written here is the one read
                // back.
                string valTxt = res.ToString() + " " + UnitSettingMgr.GetUnitName(unitType);
                try
                {
                    // Only FormatException is caught and reported as unparsed. Any other exception
                    // from Quantity.Parse passes out to the grid.
                    e.Value = Quantity.Parse(valTxt, e.DesiredType, System.Globalization.CultureInfo.CurrentCulture);
                    e.ParsingApplied = true;
                }
                catch (FormatException) { e.ParsingApplied = false; }
            }
        }

        /// <summary>
        /// Refreshes a numeric text box's unit label after the unit settings change. Tag must hold
        /// a boxed NumberFormatTypes value, because a Tag of another type, such as a string, makes
        /// the cast throw. A null Tag leaves the box unchanged.
        /// </summary>
        public static void UnitSymbolChanged(TextBoxNumeric textBox, UnitQuantity unit)
        {
            if (textBox.Tag != null)
            {
                NumberFormats.NumberFormatTypes fmtType = (NumberFormats.NumberFormatTypes)(textBox.Tag);
                // The checks are separate ifs, but a value equals at most one member, so at most
                // one assignment runs. Stress shares the pressure symbol, and Offset shares the
                // small length symbol. DimensionVerySmall, Clearance and Power have no line here
                // and keep their current label, whereas HeaderTextChanged gives DimensionVerySmall
                // the small length symbol.
                if (fmtType == NumberFormats.NumberFormatTypes.DimensionLarge) { textBox.Unit = unit.LengthLargeUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.DimensionSmall) { textBox.Unit = unit.LengthSmallUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Load) { textBox.Unit = unit.LoadUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Mass) { textBox.Unit = unit.MassUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Inertia) { textBox.Unit = unit.InertiaUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Moment) { textBox.Unit = unit.MomentUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Offset) { textBox.Unit = unit.LengthSmallUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Pressure) { textBox.Unit = unit.PressureUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Slope) { textBox.Unit = unit.SlopeUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Stiffness) { textBox.Unit = unit.StiffnessUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.BendingStiffness) { textBox.Unit = unit.BendingStiffnessUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.ReactionInfluenceNumber) { textBox.Unit = unit.ReactionInfluenceNumberUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Stress) { textBox.Unit = unit.PressureUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Viscosity) { textBox.Unit = unit.ViscosityUnitSymbol; }
                if (fmtType == NumberFormats.NumberFormatTypes.Density) { textBox.Unit = unit.DensityUnitSymbol; }
            }
        }

        /// <summary>
        /// Rewrites the header of every tagged column so it ends with the current unit. A
        /// NumberFormatTypes Tag takes the matching symbol from unit, and a string Tag takes the
        /// unit name from UnitSettingMgr in square brackets. Columns with a null Tag or a Tag of
        /// another type are skipped.
        /// </summary>
        public static void HeaderTextChanged(DataGridView dgv, UnitQuantity unit)
        {
            for (int col = 0; col < dgv.Columns.Count; col++)
            {
                if (dgv.Columns[col].Tag != null)
                {
                    if (dgv.Columns[col].Tag is NumberFormats.NumberFormatTypes)
                    {
                        NumberFormats.NumberFormatTypes type = (NumberFormats.NumberFormatTypes)dgv.Columns[col].Tag;
                        // Everything from the first '[' onward is cut off before the new unit is
                        // appended, so a bracketed unit from an earlier call is replaced rather
                        // than repeated. The text appended in this branch is a space and the
                        // symbol, with no bracket of its own.
                        if (dgv.Columns[col].HeaderText.Contains("[")) { int idx = dgv.Columns[col].HeaderText.IndexOf("["); dgv.Columns[col].HeaderText = dgv.Columns[col].HeaderText.Substring(0, idx); }
                        // Stress uses the pressure symbol, and DimensionSmall, DimensionVerySmall
                        // and Offset all use the small length symbol.
                        if (type == NumberFormats.NumberFormatTypes.DimensionLarge) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.LengthLargeUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.DimensionSmall || type == NumberFormats.NumberFormatTypes.DimensionVerySmall) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.LengthSmallUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Load) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.LoadUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Mass) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.MassUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Inertia) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.InertiaUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Moment) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.MomentUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Offset) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.LengthSmallUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Pressure) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.PressureUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Slope) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.SlopeUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Stiffness) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.StiffnessUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.BendingStiffness) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.BendingStiffnessUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.ReactionInfluenceNumber) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.ReactionInfluenceNumberUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Stress) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.PressureUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Viscosity) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.ViscosityUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Density) { dgv.Columns[col].HeaderText += " "; dgv.Columns[col].HeaderText += unit.DensityUnitSymbol; }
                    }
                    else if (dgv.Columns[col].Tag is string)
                    {
                        string unitType = (string)dgv.Columns[col].Tag;
                        if (dgv.Columns[col].HeaderText.Contains("[")) { int idx = dgv.Columns[col].HeaderText.IndexOf("["); dgv.Columns[col].HeaderText = dgv.Columns[col].HeaderText.Substring(0, idx); }
                        // For example, a header "Load" whose Tag names a unit type with unit name
                        // kN becomes "Load [kN]".
                        dgv.Columns[col].HeaderText += " [";
                        dgv.Columns[col].HeaderText += UnitSettingMgr.GetUnitName(unitType);
                        dgv.Columns[col].HeaderText += "]";
                    }
                }
            }
        }

        /// <summary>
        /// Works like HeaderTextChanged, but puts the unit on a second header line. The appended
        /// separator is a line break, and the text cut off before appending starts at the first
        /// "\n[" rather than at a bare '['.
        /// </summary>
        public static void HeaderTextChangedTwoRowHeader(DataGridView dgv, UnitQuantity unit)
        {
            for (int col = 0; col < dgv.Columns.Count; col++)
            {
                if (dgv.Columns[col].Tag != null)
                {
                    if (dgv.Columns[col].Tag is NumberFormats.NumberFormatTypes)
                    {
                        NumberFormats.NumberFormatTypes type = (NumberFormats.NumberFormatTypes)dgv.Columns[col].Tag;
                        // A '[' that is not preceded by a line break stays in the header, so a
                        // one-line unit suffix written by HeaderTextChanged is kept here.
                        if (dgv.Columns[col].HeaderText.Contains("\n[")) { int idx = dgv.Columns[col].HeaderText.IndexOf("\n["); dgv.Columns[col].HeaderText = dgv.Columns[col].HeaderText.Substring(0, idx); }
                        if (type == NumberFormats.NumberFormatTypes.DimensionLarge) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.LengthLargeUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.DimensionSmall || type == NumberFormats.NumberFormatTypes.DimensionVerySmall) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.LengthSmallUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Load) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.LoadUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Mass) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.MassUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Inertia) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.InertiaUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Moment) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.MomentUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Offset) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.LengthSmallUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Pressure) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.PressureUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Slope) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.SlopeUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Stiffness) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.StiffnessUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.BendingStiffness) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.BendingStiffnessUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.ReactionInfluenceNumber) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.ReactionInfluenceNumberUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Stress) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.PressureUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Viscosity) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.ViscosityUnitSymbol; }
                        if (type == NumberFormats.NumberFormatTypes.Density) { dgv.Columns[col].HeaderText += "\n"; dgv.Columns[col].HeaderText += unit.DensityUnitSymbol; }
                    }
                    else if (dgv.Columns[col].Tag is string)
                    {
                        string unitType = (string)dgv.Columns[col].Tag;
                        if (dgv.Columns[col].HeaderText.Contains("\n[")) { int idx = dgv.Columns[col].HeaderText.IndexOf("\n["); dgv.Columns[col].HeaderText = dgv.Columns[col].HeaderText.Substring(0, idx); }
                        // For example, "Load" with unit name kN becomes "Load\n[kN]", shown on two
                        // lines.
                        dgv.Columns[col].HeaderText += "\n[";
                        dgv.Columns[col].HeaderText += UnitSettingMgr.GetUnitName(unitType);
                        dgv.Columns[col].HeaderText += "]";
                    }
                }
            }
        }
		
        /// <summary>
        /// Formats a stored cell value for display. A null value returns without setting
        /// FormattingApplied, which leaves the grid's default handling in place. Every other value
        /// that passes the numeric check ends as a string with FormattingApplied set, so the grid
        /// uses it as it is and does not apply the column's Format string afterwards.
        /// </summary>
        public static void GetFormattedCellValue(DataGridView dgv, DataGridViewCellFormattingEventArgs e, UnitQuantity unit, NumberFormats formats)     
        {
         if (e.Value == null)
         {
             return;
         }
            // The method goes on when the column style format is numeric or the value is a double;
            // only when both tests fail is the value left to the grid.
            if (!(GALDALOR.NMCP.Common.Win.CellStyles.IsNumericDataGridViewColumn(e.CellStyle.Format)) && !(e.Value is double))
            {
                return; 
            }
            
		
            if (dgv.Columns[e.ColumnIndex].Tag != null)
            {
               
                if (dgv.Columns[e.ColumnIndex].Tag is NumberFormats.NumberFormatTypes)
                {
                    NumberFormats.NumberFormatTypes type = (NumberFormats.NumberFormatTypes)dgv.Columns[e.ColumnIndex].Tag;
                    // formats.FormatOf supplies the format string for this kind, which the
                    // x.ToString call below uses.
                    string fmt = formats.FormatOf(type);
                    
                    // HACK Converting any input value to 'double' seems necessary to make the N1 Output format work
                    double x = 0.0;
                    // Only double and Quantity values are converted; for a Quantity only its
                    // Amount is used. Any other value type in such a column leaves x at 0.0, so
                    // the cell shows zero in the chosen format.
                    if (e.Value is double)
                    {
                        x = FormattedDoubleValue((double)e.Value, unit, type);
                    }
                    if (e.Value is Quantity)
                    {
                        x = FormattedDoubleValue((e.Value as Quantity).Amount, unit, type);
                    }
                    e.Value = x.ToString(fmt);
               }
                else if (dgv.Columns[e.ColumnIndex].Tag is string)
                {
                    string unitType = dgv.Columns[e.ColumnIndex].Tag as string;
                    
                    if (e.Value is Quantity)
                    {
                        Quantity valQ = e.Value as Quantity;
                        // In a string-tagged column, a Quantity value goes to
                        // UnitSettingMgr.GetDisplayNumber with the column's unit type. Other
                        // values pass through unchanged and are only turned into text below.
                        e.Value = UnitSettingMgr.GetDisplayNumber(valQ, unitType);
                    }
                }
            }
           

            // A column with a null Tag also reaches this line, so its value is shown through its
            // plain ToString.
            e.Value = e.Value.ToString();
            e.FormattingApplied = true;
        }
    
        static double FormattedDoubleValue(double d, UnitQuantity unit, NumberFormats.NumberFormatTypes formatType)
        {
            double x;
            if (formatType == NumberFormats.NumberFormatTypes.Moment)
            {
                x = unit.MomentUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.Pressure)
            {
                x = unit.PressureUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.Density)
            {
                x = unit.DensityUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.Load)
            {
                x = unit.LoadUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.Mass)
            {
                x = unit.MassUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.Inertia)
            {
                x = unit.InertiaUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.Stiffness)
            {
                x = unit.StiffnessUId(Convert.ToDouble(d));
            }
            else if (formatType == NumberFormats.NumberFormatTypes.BendingStiffness)
            {
                x = unit.BendingStiffnessUId(Convert.ToDouble(d));
            }
            else
            {
                x = unit.LengthSmallUId(Convert.ToDouble(d));
            }

            return x;
        }

        /// <summary>
        /// Appends result type names to the category combo box according to the filter text. The
        /// first entry of Results.ResultFilterItems adds every name, the second adds only names
        /// ModelUtilities.IsOpenShaftResults accepts, and the third adds only names it rejects.
        /// Text matching none of the three adds nothing. The box is not cleared first, so existing
        /// entries remain and a repeated call adds the names again.
        /// </summary>
        public static void SetResultCategory(ToolStripComboBox tscbCategory, string resultFilterText, List<string> resultTypes)
        {
            if (resultFilterText == Results.ResultFilterItems[0])
            {
                foreach (var item in resultTypes) { tscbCategory.Items.Add(item); }
            }
            else if (resultFilterText == Results.ResultFilterItems[1])
            {
                foreach (var item in resultTypes)
                {
                    if (ModelUtilities.IsOpenShaftResults(item)) tscbCategory.Items.Add(item);
                }
            }
            else if (resultFilterText == Results.ResultFilterItems[2])
            {
                foreach (var item in resultTypes)
                {
                    if (!ModelUtilities.IsOpenShaftResults(item)) tscbCategory.Items.Add(item);
                }
            }
        }
    }
}
