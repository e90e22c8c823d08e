/*
 * Holds bearing offsets, loads and pressures from before and after an offset optimization for one
 * operating condition, and formats them as a text report. AddResultRow appends to seven parallel
 * lists. GetRichTextResult then combines those lists with the data model's bearings: it sums the
 * squared differences between each bearing's current vertical offset and its new offset into an
 * optimization factor, appends the model's optimization information and prints one aligned row per
 * bearing. The report reads the bearing list and the row lists at the same index, so rows must
 * follow the order of DataModel.Bearings, with at least as many rows as bearings.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    using System.Collections.Generic;
    using System.Text;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.ShaftAlignment.Solver;

    /// <summary>
    ///     Result class for bearing optimization
    /// </summary>
    public class BearingOptimizationResult
    {
        #region Private members

        /// <summary>
        ///     Name of result.
        /// </summary>
        private readonly string _name;

        /// <summary>
        ///     List of descriptions
        /// </summary>
        private readonly List<string> _descriptions = new List<string>();

        /// <summary>
        ///     List of offsets
        /// </summary>
        private readonly List<double> _orgOffsets = new List<double>();

        /// <summary>
        ///     List of loads
        /// </summary>
        private readonly List<double> _orgLoads = new List<double>();

        /// <summary>
        ///     List of calculated pressures
        /// </summary>
        private readonly List<double> _orgPressures = new List<double>();

        /// <summary>
        ///     List of offsets
        /// </summary>
        private readonly List<double> _aftOffsets = new List<double>();

        /// <summary>
        ///     List of loads
        /// </summary>
        private readonly List<double> _aftLoads = new List<double>();

        /// <summary>
        ///     List of calculated pressures
        /// </summary>
        private readonly List<double> _aftPressures = new List<double>();
      
        /// <summary>
        /// The operating condition supplies only the index and name printed in the report title.
        /// </summary>
        private readonly OperatingCondition _operatingCondition;
        /// <summary>
        /// Supplies bearing positions, current vertical offsets, the offset reference flag and the
        /// optimization information text.
        /// </summary>
        private readonly DataModel _dataModel;

        #endregion Private members

        #region Построение модели и получение результатов

        /// <summary>
        ///     Constructs a new instance of the <see cref="BearingOptimizationResult" /> class
        /// </summary>
        public BearingOptimizationResult(DataModel dataModel, OperatingCondition oc, string resultName)
        {
            this._dataModel = dataModel;
            this._name = resultName;
            this._operatingCondition = oc;
        }

        /// <summary>
        /// Adds a row in the report
        /// </summary>
        /// <param name="description">Bearing description</param>
        /// <param name="orgOffset">Old offset value</param>
        /// <param name="orgLoad">Old Ioad value</param>
        /// <param name="orgPressure">Old calculated pressure value</param>
        /// <param name="aftOffset">New offset value</param>
        /// <param name="aftLoad">New Ioad value</param>
        /// <param name="aftPressure">New calculated pressure value</param>
        public void AddResultRow(string description, double orgOffset, double orgLoad, double orgPressure, double aftOffset, double aftLoad, double aftPressure)
        {
            // All seven lists grow together, so index i refers to the same bearing in each of
            // them.
            this._descriptions.Add(description);
            this._orgOffsets.Add(orgOffset);
            this._orgLoads.Add(orgLoad);
            this._orgPressures.Add(orgPressure);
            this._aftOffsets.Add(aftOffset);
            this._aftLoads.Add(aftLoad);
            this._aftPressures.Add(aftPressure);
        }

        /// <summary>
        /// Get the formatted report
        /// </summary>
        /// <returns>The report</returns>
        public string GetRichTextResult()
        {
            var sb = new StringBuilder();

            sb.Append(this._name.ToUpper() + " - OPERATING CONDITION " + this._operatingCondition.Index.ToString() + " (" + this._operatingCondition.Name.ToUpper() + ")\r\n");
            sb.Append("---------------------------------------------------------------------------------------\r\n");

            // This note is printed only when the model uses the shaft centre as the vertical
            // offset reference, so the reader knows how the offset columns are measured.
            if (this._dataModel != null && this._dataModel.UseShaftCenterAsBearingVerticalOffsetRef)
            {
                sb.AppendLine("NOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)");
                sb.AppendLine();
            }

            // Header
            sb.Append("Optimization result: Successful\r\n");

            // The factor is accumulated in the display unit of "Length (very small)", so its
            // magnitude depends on the user's unit choice.
            var optimizationFactor = 0.0;
            var offsetUnitSetting = UnitSettingMgr.FindUnitSetting("Length (very small)");

            for (var i = 0; i < this._dataModel.Bearings.Count; i++)
            {
                // Calculate optimization factor = current offset value - calculated offset value (squared)
                var currentOffset = this._dataModel.Bearings[i].OffsetVertical;
                // Stored new offsets are plain doubles in metres, so they are wrapped as a Length
                // before conversion; the current offset is already a quantity. The loop runs to
                // Bearings.Count, so having fewer rows than bearings throws.
                var calculatedOffset = this._aftOffsets[i] * Length.Meter;
                var dblCurrentOffset = currentOffset.ConvertTo(offsetUnitSetting.CurrentQuantity);
                var dblCalculatedOffset = calculatedOffset.ConvertTo(offsetUnitSetting.CurrentQuantity);
                // Example in millimetres: a current offset of 0.50 and a new offset of 0.20 add
                // (0.30)^2 = 0.09 to the factor.
                optimizationFactor += System.Math.Pow((dblCurrentOffset - dblCalculatedOffset), 2);
            }

            // The factor is formatted with the unit setting's format provider and labelled with
            // that unit squared.
            sb.Append("Optimization factor: " + optimizationFactor.ToString(offsetUnitSetting.FormatProvider) + " [" + offsetUnitSetting.Units + "^2]\r\n");
            sb.Append("Condition dependent bearing offset corrections are taken into account in the optimization,\r\n");
            sb.Append("but not listed in the 'OrgOffset' and 'NewOffset' column below.\r\n\r\n");
            // The model's optimization information text is inserted as is, between the explanatory
            // notes and the table.
            var condInfo = this._dataModel.GetOptimizationInformation();
            sb.Append(condInfo);

            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.AppendLine("Suggested offset changes");
            sb.AppendLine();
            // The column widths (12, and 11 for the loads) must match those in the unit row and in
            // each data row, or the columns will not line up.
            sb.AppendLine(
                "Description".PadRight(12) + "Position".PadRight(12)
                + "OrgOffset".PadRight(12) + "OrgLoad".PadRight(11) + "OrgPressure".PadRight(12)
                + "NewOffset".PadRight(12) + "NewLoad".PadRight(11) + "NewPressure".PadRight(12));
            sb.AppendLine(
                "[-]".PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Length (large)").Trim().PadRight(12)
                + UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Forces and loads").Trim().PadRight(11) + UnitSettingMgr.GetUnitHeaderName("Pressure").Trim().PadRight(12)
                + UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim().PadRight(12) + UnitSettingMgr.GetUnitHeaderName("Forces and loads").Trim().PadRight(11) + UnitSettingMgr.GetUnitHeaderName("Pressure").Trim().PadRight(12));

            // Rows are iterated by description count, but each position comes from Bearings[i], so
            // row i must describe the bearing at index i. Offsets, loads and pressures are stored
            // in metres, newtons and pascals and converted here to the display units.
            for (var i = 0; i < this._descriptions.Count; i++)
            {
                // Name, position and pressure

                sb.AppendLine(
                    SaUtilities.FormattedString(this._descriptions[i], 12).PadRight(12)
                    + UnitSettingMgr.GetDisplayNumber(this._dataModel.Bearings[i].Position, "Length (large)").Trim().PadRight(12) + UnitSettingMgr.GetDisplayNumber(this._orgOffsets[i] * Length.Meter, "Length (very small)").Trim().PadRight(12) + UnitSettingMgr.GetDisplayNumber(this._orgLoads[i] * Force.Newton, "Forces and loads").Trim().PadRight(11) + UnitSettingMgr.GetDisplayNumber(this._orgPressures[i] * Pressure.Pa, "Pressure").Trim().PadRight(12)
                    + UnitSettingMgr.GetDisplayNumber(this._aftOffsets[i] * Length.Meter, "Length (very small)").Trim().PadRight(12) + UnitSettingMgr.GetDisplayNumber(this._aftLoads[i] * Force.Newton, "Forces and loads").Trim().PadRight(11) + UnitSettingMgr.GetDisplayNumber(this._aftPressures[i] * Pressure.Pa, "Pressure").Trim().PadRight(12));
            }

            return sb.ToString();
        }
        #endregion
    }
}
