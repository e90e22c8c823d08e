/*
 * Builds column metadata for a result table by pairing each metadata row, in order, with a
 * property of the first data row's type. It then decides table-wide which columns may be color
 * plotted. An empty data set gives no columns, and the static helpers name the specific data sets
 * that get special plotting rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
    public class TableMetaData : ITableMetaData
    {
        private readonly IColumnMetaData[] _columnsMetaData;

        [XmlIgnore]
        public IEnumerable<IColumnMetaData> ColumnsMetaData => _columnsMetaData;

        /// <summary>
        /// Exposes only ColumnMetaData entries for XML; assigned lists are discarded.
        /// </summary>
        public List<ColumnMetaData> ColumnsMetaDataXml
        {
            get => _columnsMetaData.OfType<ColumnMetaData>().ToList();
            set { }
        }

        public TableMetaData(IDataSet dataSet, IDataSet metaDataSet)
        {
            var firstDataRow = dataSet.FirstOrDefault();
            if (firstDataRow == null)
            {
                _columnsMetaData = new IColumnMetaData[] { };
                return;
            }
            // Sorting by MetadataToken gives a stable property order, since reflection does not
            // guarantee one. Metadata row n is then matched to property n.
            var itemProperties = firstDataRow.GetType().GetProperties().OrderBy(a => a.MetadataToken).ToArray();

            // More metadata rows than properties is an error; fewer is allowed. For example, three
            // rows over five properties leave the last two properties without a column.
            if (metaDataSet.OfType<RowMetaData>().Count() > itemProperties.Count())
            {
                var type = firstDataRow.GetType();
                throw new IndexOutOfRangeException("Meta data do not match result dataset! " +
                                                    type.FullName + " from " + type.Assembly.Location +
                                                    " has " + itemProperties.Count() + "items. Meta has " +
                                                    metaDataSet.OfType<RowMetaData>().Count());
            }
            _columnsMetaData = metaDataSet.OfType<RowMetaData>().Select((metaData, index) =>
                 new ColumnMetaData(itemProperties[index].Name, itemProperties[index].PropertyType, metaData)
            ).ToArray();
            // For the two named data sets only default plot columns stay color plottable, and the
            // later rules are skipped.
            if (IsOnlyPlotDefaultColumn(dataSet.Name))
            {
                foreach (var columns in _columnsMetaData)
                {
                    if (columns.IsDefaultPlotColumn)
                        continue;
                    ((ColumnMetaData)columns).DisableColorPlotForTable();
                }
                return;
            }

            // If no default plot column is also color plottable, no column of the table may be
            // color plotted.
            if (!_columnsMetaData.Any(a => a.IsDefaultPlotColumn && a.IsColorPlottable))
            {
                foreach (var column in _columnsMetaData)
                {
                    ((ColumnMetaData)column).DisableColorPlotForTable();
                }
                return;
            }

            // Tables with a profile-plottable column lose color plotting unless their display name
            // is the one allowed below.
            if (!IsColorPlottableForProfilePlot(dataSet.DisplayName) &&
                _columnsMetaData.Any(column => column.IsProfilePlottable))
            {
                foreach (var column in _columnsMetaData)
                {
                    ((ColumnMetaData)column).DisableColorPlotForTable();
                }
            }
        }

        public TableMetaData()
        {
            _columnsMetaData = new IColumnMetaData[] { };
        }

        public static bool IsColorPlottableForProfilePlot(string displayName)
        {
            return displayName == "Hull girder equivalent stress";
        }

        public static bool IsOnlyPlotDefaultColumn(string iName)
        {
            return iName == "Sigma_hgS11A" || iName == "Tau_hgS11A";
        }
    }

}
