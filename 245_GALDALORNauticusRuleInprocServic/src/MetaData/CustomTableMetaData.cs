/*
 * Table metadata over a caller-supplied column list. The list is copied into an array at
 * construction, so later changes to the source sequence are not seen.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
    public class CustomTableMetaData : ITableMetaData
    {
        private readonly IColumnMetaData[] _columnsMetaData;

        public IEnumerable<IColumnMetaData> ColumnsMetaData => _columnsMetaData;

        public CustomTableMetaData(IEnumerable<IColumnMetaData> columnsMetaData)
        {
            _columnsMetaData = columnsMetaData.ToArray();
        }
    }
}
