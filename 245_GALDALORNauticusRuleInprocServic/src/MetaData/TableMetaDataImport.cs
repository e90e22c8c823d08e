/*
 * Builds imported-results column metadata by pairing each metadata row, in order, with a property
 * of the first data row's type. Unlike TableMetaData, it makes ColumnMetaDataImport columns,
 * checks no row count and applies no table-wide color rules, leaving those to each column.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
    public class TableMetaDataImport : ITableMetaData
    {
        private readonly IColumnMetaData[] _columnsMetaData;

        [XmlIgnore]
        public IEnumerable<IColumnMetaData> ColumnsMetaData => _columnsMetaData;

        public List<ColumnMetaData> ColumnsMetaDataXml
        {
            get => _columnsMetaData.OfType<ColumnMetaData>().ToList();
            set { }
        }

        public TableMetaDataImport(IDataSet dataSet, IDataSet metaDataSet)
        {
            var firstDataRow = dataSet.FirstOrDefault();
            if (firstDataRow == null)
            {
                _columnsMetaData = new IColumnMetaData[] { };
                return;
            }
            // Property order comes from MetadataToken, so metadata row n maps to property n. An
            // empty data set yields no columns above.
            var itemProperties = firstDataRow.GetType().GetProperties().OrderBy(a => a.MetadataToken).ToArray();
            _columnsMetaData = metaDataSet.OfType<RowMetaData>().Select((metaData, index) =>
                new ColumnMetaDataImport(itemProperties[index].Name, itemProperties[index].PropertyType, metaData)
            ).ToArray();
        }

        public TableMetaDataImport()
        {
            _columnsMetaData = new IColumnMetaData[] { };
        }
    }
}
