/*
 * Adapts one RowMetaData row of imported results into IColumnMetaData for a table view. The
 * constructor fixes the display name, the color-plot switch and the plot flags once. Most other
 * properties read the row live, and their setters discard assigned values. TableMetaDataImport
 * creates one instance per metadata row, pairing it by position with a property of the data row
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
    public class ColumnMetaDataImport : IColumnMetaData
    {
        private readonly RowMetaData _metaData;
        /// <summary>
        /// Starts true. Only DisableColorPlotForTable turns it off, and nothing turns it back on.
        /// </summary>
        private bool _isColorPlotEnabledForTable = true;

        public ColumnMetaDataImport(string propertyName, Type properType, RowMetaData metaData)
        {
            PropertyName = propertyName;
            PropertyType = properType;
            _metaData = metaData;
            // The display name and the color-plot check both use the raw metadata name, so
            // WarningMessage is matched before it becomes Message.
            DisplayName = GetDisplayName(_metaData.Name);
            // Default plot columns keep color plotting even when they are named WarningMessage or
            // LimitType.
            if (!IsDefaultPlotColumn)
                SetColorPlottable(_metaData.Name);

            // Plot flags are computed once from CustomFormat, which this step expects to be
            // non-null on the row.
            CustomPlotFlags = GetPlotFlags(CustomFormat);
        }

        /// <summary>
        /// Leaves the row metadata unset, so members that read it need the other constructor.
        /// </summary>
        public ColumnMetaDataImport()
        {
        }

        public string PropertyName { get; set; }

        [XmlIgnore]
        public Type PropertyType { get; set; }

        public string DisplayName { get; set; }

        public ColumnTypeEnum ColumnType
        {
            get
            {
                // Only the Target column type maps to Target; ProfilePlot and every other type
                // show as Normal.
                return (_metaData.ColumnType == EnumColumnType.Target) ? ColumnTypeEnum.Target : ColumnTypeEnum.Normal;
            }
            set
            {
            }
        }

        public ColumnVisibilityEnum ColumnVisibility
        {
            get
            {
                // Visible and DefaultPlotColumn both map to Visible, SystemColumn maps to System,
                // and anything else maps to Hidden.
                return _metaData.ColumnVisible == EnumColumnVisible.Visible || _metaData.ColumnVisible == EnumColumnVisible.DefaultPlotColumn ? ColumnVisibilityEnum.Visible :
                    _metaData.ColumnVisible == EnumColumnVisible.SystemColumn ? ColumnVisibilityEnum.System :
                        ColumnVisibilityEnum.Hidden;
            }
            set
            {
            }
        }

        private void SetColorPlottable(string metaDataName)
        {
            switch (metaDataName)
            {
                case "WarningMessage":
                case "LimitType":
                    DisableColorPlotForTable();
                    break;
            }
        }

        public int NumberOfDecimals
        {
            get { return _metaData.NumberOfDecimals; }
            set { }
        }

        public int TargetColumn
        {
            get { return _metaData.TargetColumn; }
            set { }
        }

        public string Description
        {
            get { return _metaData.Description; }
            set
            {
            }
        }

        [XmlIgnore]
        public string CustomFormat
        {
            get { return _metaData.CustomFormat; }
        }

        public string DisplayFormat
        {
            // Negative decimals choose scientific notation: -3 gives E3, while 2 gives N2.
            get { return NumberOfDecimals < 0 ? $"E{-NumberOfDecimals}" : $"N{NumberOfDecimals}"; }
            set
            {
            }
        }

        [XmlIgnore]
        public bool IsDefaultPlotColumn
        {
            get { return _metaData.ColumnVisible == EnumColumnVisible.DefaultPlotColumn; }
        }

        public void DisableColorPlotForTable()
        {
            _isColorPlotEnabledForTable = false;
        }

        [XmlIgnore]
        public bool IsColorPlottable
        {
            // Needs the table-level switch on and a string, double or int property type. A bool
            // column, for example, is never color plottable.
            get { return _isColorPlotEnabledForTable && (PropertyType == typeof(string) || PropertyType == typeof(double) || PropertyType == typeof(int)); }
        }

        [XmlIgnore]
        public bool IsProfilePlottable
        {
            get { return _metaData.ColumnType == EnumColumnType.ProfilePlot; }
        }

        /// <summary>
        /// No constructor assigns it, so it stays null.
        /// </summary>
        [XmlIgnore]
        public IComparer CustomComparer { get; }

        private static string GetDisplayName(string metaDataName)
        {
            // Replacements run in order on substrings: Max_Counter becomes Max Counter, then Max
            // Count. Some targets insert a line break to give two-line headers.
            return metaDataName
                .Replace("_", " ")
                .Replace("WarningMessage", "Message")
                .Replace("ObjectSummary", "Imported Objects")
                .Replace("CountSummary", "Summary")
                .Replace("Counter", "Count")
                .Replace("NumberOfLimits", "No of\nCurves")
                .Replace("SurfaceName", "Name")
                .Replace("LimitType", "Limit\nType")
                .Replace("IsRootCause", "Root Cause")
                .Replace("PlateName", "Plate Name")
                .Replace("UseBoundingBox", "Uses\nBoundingBox")
                .Replace("UseContourBounds", "Uses\nContour bounds")
                .Replace("NumberOfIntPoints", "No of\n Intersections")
                .Replace("Count1", "OCX File")
                .Replace("Count2", "Imported")
                .Replace("ObjectCount", "Number of Patches (Faces)");
        }

        public PlotFlags CustomPlotFlags { get; }

        private static PlotFlags GetPlotFlags(string customFormat)
        {
            // Tokens are OR-combined, so Min;Status gives Min | Status, and unknown tokens add
            // None.
            return customFormat.Split(';').Select(ToPlotFlag).Aggregate((PlotFlags aggregate, PlotFlags current) => aggregate | current);
        }

        private static PlotFlags ToPlotFlag(string arg)
        {
            switch (arg)
            {
                case "Min":
                    return PlotFlags.Min;
                case "Max":
                    return PlotFlags.Max;
                case "Abs":
                    return PlotFlags.Abs;
                case "Status":
                    return PlotFlags.Status;
                default:
                    return PlotFlags.None;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
