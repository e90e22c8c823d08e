using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Button column of a loading condition's hull girder load curve: the cell's value is the curve's type
    /// string ("shipType,condition,hogOrSag[,index]"), the button shows the curve's description, which the
    /// prescriptive-load command finds among the ship's curves.
    /// </summary>
    public class DataGridViewHGLoadCurveColumn : DataGridViewButtonColumn
    {
        /// <summary>The command that finds the curves; without it the buttons show no description.</summary>
        public CommonCommand_PrescriptiveLoads loadCmd;

        /// <summary>Show the curve's description only, nothing when the curve has none.</summary>
        [DefaultValue(false)]
        public bool ShowDescriptionOnly { get; set; }

        public override object Clone()
        {
            var column = (DataGridViewHGLoadCurveColumn)base.Clone();
            column.loadCmd = loadCmd;
            column.ShowDescriptionOnly = ShowDescriptionOnly;
            return column;
        }
    }

    public abstract class DataGridViewHGLoadCurveCell : DataGridViewButtonCell
    {
        protected CommonCommand_PrescriptiveLoads loadCmd => (OwningColumn as DataGridViewHGLoadCurveColumn)?.loadCmd;

        /// <summary>The description of the curve of the given type string.</summary>
        protected abstract string GetDescription(string typeString);

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            string typeString = value as string ?? string.Empty;
            string description = GetDescription(typeString);
            if ((OwningColumn as DataGridViewHGLoadCurveColumn)?.ShowDescriptionOnly == true || description != string.Empty)
                return description;
            return typeString;
        }
    }
}
