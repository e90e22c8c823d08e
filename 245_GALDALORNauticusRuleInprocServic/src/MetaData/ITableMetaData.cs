using System.Collections.Generic;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
  /// <summary>
  ///   Provides the necessary meta-data information for result sets.
  /// </summary>
  public interface ITableMetaData
  {
    /// <summary>
    ///   Gets the names of the columns as they will appear in the result sets.
    /// </summary>
    IEnumerable<IColumnMetaData> ColumnsMetaData { get; }
  }
}
