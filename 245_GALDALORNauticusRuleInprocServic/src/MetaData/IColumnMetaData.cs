using System;
using System.Collections;

namespace GALDALOR.Nauticus.RuleInprocService.MetaData
{
  /// <summary>
  /// Target marks a column holding the target value that another column's TargetColumn index refers
  /// to.
  /// </summary>
  public enum ColumnTypeEnum
  {
    Normal,
    Target,
    // the import results grid (105): a value relative to its target column, and a result column
    RelativeValue,
    Result
  }

  /// <summary>
  /// System visibility is separate from Hidden; the interface itself gives no further meaning to
  /// the difference.
  /// </summary>
  public enum ColumnVisibilityEnum
  {
    System,
    Visible,
    Hidden
  }

  /// <summary>
  /// Values are single bits, so several flags can be combined, for example Min | Abs = 5.
  /// </summary>
  [Flags]
  public enum PlotFlags
  {
    None = 0,
    /// <summary>
    /// Bit 0, value 1.
    /// </summary>
    Min = 1 << 0x00,
    /// <summary>
    /// Bit 1, value 2.
    /// </summary>
    Max = 1 << 0x01,
    /// <summary>
    /// Bit 2, value 4.
    /// </summary>
    Abs = 1 << 0x02,
    /// <summary>
    /// Bit 3, value 8; None (0) means no custom plot settings.
    /// </summary>
    Status = 1 << 0x03,
    // the import results grid (105): the colour scale turned round, and a value that must stay below its criterion
    Inverted = 1 << 0x04,
    ToLessThanCriterion = 1 << 0x05,
    // the results tree (157): the ratio plotted as value over target instead of target over value
    AbsoluteRatio = 1 << 0x06
  };

  /// <summary>
  ///   Provides the necessary meta-data information for columns in result sets.
  /// </summary>
  public interface IColumnMetaData
  {
    /// <summary>
    ///   Gets the name of the property with the value shown in the column.
    /// </summary>
    string PropertyName { get; }

    /// <summary>
    ///   Gets the expected return type of the property value shown in the column.
    /// </summary>
    Type PropertyType { get; }

    /// <summary>
    ///   Gets the name that should be displayed to represent the column.
    ///   They will be used both in column headings and in the column name lists
    ///   in the ribbon.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    ///   Gets what kind of column this is, normal or target.
    /// </summary>
    ColumnTypeEnum ColumnType { get; }

    /// <summary>
    ///   Gets what kind of visibility the column should have by default.
    /// </summary>
    ColumnVisibilityEnum ColumnVisibility { get; }

    /// <summary>
    ///   Gets the number of decimals to use in numbers in the column.
    ///   Should be set to -1 for non-number columns.
    /// </summary>
    int NumberOfDecimals { get; }

    /// <summary>
    ///   Gets the index of the column containing the target value for this column.
    ///   If this column is a target column, the value MAY still be used to point to the target.
    ///   This value should be =-1 for columns that do not refer to a target column.
    /// </summary>
    int TargetColumn { get; }

    /// <summary>
    ///   If set, this is the Summary description that can be used when showing the data.
    /// </summary>
    string Description { get; }

    /// <summary>
    ///   If set, this is a format to apply to any input of this column before applying it
    ///   as a DisplayFormat.  This will make sense only for cases such as strings.
    /// </summary>
    string CustomFormat { get; }

    /// <summary>
    ///   Gets a custom display format to use when showing the value.
    ///   This format will be appended after any unit conversion format.
    /// </summary>
    string DisplayFormat { get; }

    /// <summary>
    ///   Gets whether this column is a default profile plot column or not, meaning
    ///   its name in the ribbon should be highlighted.
    /// </summary>
    bool IsDefaultPlotColumn { get; }

    /// <summary>
    ///   Gets whether this column can be used for color-only plots.
    ///   If not set, the plot type ColorOnly should be unavailable when this column
    ///   name is chosen in the ribbon.
    ///   Most columns will already be color-plottable by default, so a method returning
    ///   true can be used in most cases.
    /// </summary>
    bool IsColorPlottable { get; }

    /// <summary>
    ///   Gets whether this column can be used for profile-only plots.
    ///   If not set, the plot type ProfileOnly should be unavailable when this column
    ///   name is chosen in the ribbon.
    /// </summary>
    bool IsProfilePlottable { get; }

    /// <summary>
    ///   Gets the comparer to use for this column (if any custom comparer is specified).
    ///   Default is to use reflection to look for a ReferenceLessThan() or IComparable methods
    ///   on the objects in the collection, that can be sorted as wanted.
    ///   This requires the object in the objects with the property to be listed as strictly
    ///   as they can be.  This property can be used to specify other comparers such as
    ///   for sorting strings or other stuff.
    /// </summary>
    IComparer CustomComparer { get; }

    /// <summary>
    ///   Gets the custom PlotFlags to apply to the ribbon for this property.
    ///   Note that any plot settings of this column that depend on the value of other columns should
    ///   still be handled in the IRibbonController.BuildProfilePlotlineMetaData() method, as usual.
    /// </summary>
    PlotFlags CustomPlotFlags { get; }
  }
}
