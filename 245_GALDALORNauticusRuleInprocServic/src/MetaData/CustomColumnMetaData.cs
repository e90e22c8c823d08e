/*
 * Column metadata built in code rather than from a metadata row. Every property is a plain value
 * the caller sets, starting from visible, one decimal and a target column of -1.
 */
using System.Collections;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
    public class CustomColumnMetaData : IColumnMetaData
    {
        public ColumnVisibilityEnum ColumnVisibility { get; set; } = ColumnVisibilityEnum.Visible;

        public int NumberOfDecimals { get; set; } = 1;

        public int TargetColumn { get; set; } = -1;

        public string CustomFormat { get; set; } = "";

        public CustomColumnMetaData(string propertyName, System.Type properType)
	    {
            PropertyName = propertyName;
            // The display name starts as the property name until the caller overrides it.
            DisplayName = propertyName;
            PropertyType = properType;
        }

        public string PropertyName { get; }

        public System.Type PropertyType { get; }

        public string DisplayName { get; set; }

        public ColumnTypeEnum ColumnType { get; set; }

        public string Description { get; set; }

        public string DisplayFormat
        {
            // Same rule as the imported columns: the default of 1 gives N1, and -2 gives E2.
            get { return NumberOfDecimals < 0 ? $"E{-NumberOfDecimals}" : $"N{NumberOfDecimals}"; }
        }

        public bool IsDefaultPlotColumn { get; set; }

        public bool IsColorPlottable { get; set; }

        public bool IsProfilePlottable { get; set; }

        public IComparer CustomComparer { get; set; }

        /// <summary>
        /// Never assigned, so it keeps the default value of PlotFlags.
        /// </summary>
        public PlotFlags CustomPlotFlags { get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
