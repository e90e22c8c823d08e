/*
 * Lists the shaft-line input as a fixed-width text table, followed by a total mass. The table
 * shows each shaft element in position order, any bearings at its position and any concentrated
 * mass or propeller it carries. GetRichTextResult walks DataModel.ElementsByPosition, and for each
 * element scans the bearings until one lies beyond it, printing matching bearing rows before the
 * element's own row. Element masses, nonzero concentrated masses and propeller masses are summed
 * into one Mass quantity as the rows are written. Values are converted to display units through
 * UnitSettingMgr by quantity category.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    using MathNet.Numerics.Integration;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.ShaftAlignment.Solver;

    /// <summary>
    ///     Result class for compressed input table
    /// </summary>
    public class InputDataCompressedTable
    {
        #region Private members

        /// <summary>
        ///     Name of result.
        /// </summary>
        private readonly string _name;

        /// <summary>
        ///     DataModel.
        /// </summary>
        private readonly DataModel _dataModel;

        #endregion Private members

        /// <summary>
        /// Constructor for InputDataCompressedTable
        /// </summary>
        /// <param name="resultName">Result name</param>
        /// <param name="dataModel">Data model</param>
        public InputDataCompressedTable(string resultName, DataModel dataModel)
        {
            this._name = resultName;
            this._dataModel = dataModel;
        }

        /// <summary>
        /// Get rich text result
        /// </summary>
        /// <returns>Result as a string</returns>
        public string GetRichTextResult()
        {
            var sb = new StringBuilder();
            sb.Append(this._name.ToUpper() + "\r\n");
            sb.Append("---------------------------------------------------------------------------------------\r\n");
            sb.AppendLine();
            sb.AppendLine("Input :");

            sb.AppendLine(
                "Id".PadRight(6) + "Description".PadRight(15)
                + "Position".PadRight(11) + "Length".PadRight(9) + "DoAft".PadRight(9) + "DoFwd".PadRight(9) + "DiAft".PadRight(8) + "DiFwd".PadRight(8) + "Mass".PadRight(9) + "StiffVer"); 
            sb.AppendLine(
                "[-]".PadRight(6) + "[-]".PadRight(15)
                + UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(11) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(9)
                + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(9) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(9)
                + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(8) + UnitSettingMgr.GetUnitHeaderName("Length (small)").Trim().PadRight(8) 
                + UnitSettingMgr.GetUnitHeaderName("Mass").Trim().PadRight(9)+ UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").Trim());


            // Starts from a default Mass and grows with each element's calculated mass, each
            // nonzero concentrated mass and each propeller's mass in air.
            var totMass = new Mass();
            foreach (var shaft in this._dataModel.ElementsByPosition)
            {
                // The early break relies on Bearings being ordered by position. A bearing is
                // printed only when its position exactly equals an element's position.
                foreach (var bearing in this._dataModel.Bearings)
                {
                    if(bearing.Position > shaft.Position)
                        break;

                    if (bearing.Position == shaft.Position)
                    {
                        var bearingId = "".PadRight(6);
                        var bearingDescr = SaUtilities.FormattedString(bearing.Description, 15).PadRight(15);
                        // Padding to 63 covers Position (11) plus the columns from Length to Mass
                        // (9+9+9+8+8+9 = 52), so the stiffness lands in the StiffVer column.
                        var bearingPos = UnitSettingMgr.GetDisplayNumber(bearing.Position, "Length (large)").PadRight(63);
                        // A vertical structural stiffness of zero is shown as the word "stiff"
                        // instead of a number.
                        var stiffness = bearing.StiffnessStructuralVertical.Amount.AreEqual(0) ? "stiff" : UnitSettingMgr.GetDisplayNumber(bearing.StiffnessStructuralVertical, "Stiffness (pedestal)");
                        sb.AppendLine(bearingId + bearingDescr + bearingPos + stiffness);
                    }
                }

                var id = shaft.Index.ToString(CultureInfo.InvariantCulture).PadRight(6);
                var descr = SaUtilities.FormattedString(shaft.Description, 15).PadRight(15);
                var pos = UnitSettingMgr.GetDisplayNumber(shaft.Position, "Length (large)").PadRight(11);
                var length = UnitSettingMgr.GetDisplayNumber(shaft.Length, "Length (small)").PadRight(9);
                var doAft = UnitSettingMgr.GetDisplayNumber(shaft.DiameterOuterAft, "Length (small)").PadRight(9);
                var doFwd = UnitSettingMgr.GetDisplayNumber(shaft.DiameterOuterFwd, "Length (small)").PadRight(9);
                var diAft = UnitSettingMgr.GetDisplayNumber(shaft.DiameterInner, "Length (small)").PadRight(8);
                var diFwd = UnitSettingMgr.GetDisplayNumber(shaft.DiameterInnerFwd, "Length (small)").PadRight(8);
                // For these element types, the forward inner diameter column repeats the aft inner
                // diameter. The exact type comparison does not match subclasses.
                if ((shaft.GetType() == typeof(Flange)) || (shaft.GetType() == typeof(ShrinkFit)) || (shaft.GetType() == typeof(Spacerring)) || (shaft.GetType() == typeof(Joint)))
                {
                    diFwd = diAft;
                }

                var totMVal = UnitSettingMgr.GetDisplayNumber(shaft.MassCalculated, "Mass").PadRight(9);
                totMass += shaft.MassCalculated;
                sb.AppendLine(id + descr + pos + length + doAft + doFwd + diAft + diFwd + totMVal);

                // A concentrated mass row appears only when the mass exists and is nonzero. It is
                // labelled "External mass" when the mass name is empty.
                if (shaft.MassConcentrated != null)
                {
                    if(shaft.MassConcentrated.Amount.AreEqual(0) == false)
                    {
                        id = "".PadRight(6);
                        descr = shaft.MassName == "" ? SaUtilities.FormattedString("External mass", 15).PadRight(15) : SaUtilities.FormattedString(shaft.MassName, 15).PadRight(15);
                        var posVal = shaft.PositionFwd;

                        if (shaft is ShrinkFit)
                        {
                            // For a shrink fit, the mass is placed at its midpoint; for example, a
                            // forward end at 5.0 m with a length of 0.4 m gives 4.8 m.
                            posVal = shaft.PositionFwd - shaft.Length / 2;
                        }

                        // Padding to 54 (11 + 9+9+9+8+8) skips the Length to DiFwd columns, so the
                        // mass value falls in the Mass column.
                        pos = UnitSettingMgr.GetDisplayNumber(posVal, "Length (large)").PadRight(54);
                        totMVal = UnitSettingMgr.GetDisplayNumber(shaft.MassConcentrated, "Mass");
                        sb.AppendLine(id + descr + pos + totMVal);
                        totMass += shaft.MassConcentrated;
                    }
                }

                if (shaft.Propeller != null)
                {
                    var prop = shaft.Propeller;
                    id = "".PadRight(6);
                    descr = SaUtilities.FormattedString(prop.Name, 15).PadRight(15);
                    // The propeller position's raw amount is multiplied by Length.Meter, so it is
                    // read as metres.
                    pos = UnitSettingMgr.GetDisplayNumber((prop.Position.Amount * Length.Meter), "Length (large)").PadRight(54);
                    totMVal = UnitSettingMgr.GetDisplayNumber(prop.MassInAir, "Mass");
                    sb.AppendLine(id + descr + pos + totMVal);
                    totMass += prop.MassInAir;
                }
            }

            var strMass = UnitSettingMgr.GetDisplayNumber(totMass, "Mass");
            // The total row leaves every column except Mass empty, using the same widths as the
            // header.
            sb.AppendLine("Total".PadRight(6) + "".PadRight(15) + "".PadRight(11) + "".PadRight(9) + "".PadRight(9) + "".PadRight(9) + "".PadRight(8) + "".PadRight(8) + strMass);
            return sb.ToString();
        }
    }
}
