/*
 * Decides the highlight state of one result cell in an import-results DataGrid.
 * GetStateForResultType picks a rule set from the row type's name. The rules read values by
 * reflection from the cell's DataContext, using property names from column metadata or fixed
 * strings. Generic columns go through GetStateColumn, which sends string target columns to a
 * Yes/No check, columns pointing at a target to GetStateRequiredColumn, and the rest to
 * GetStateTargetColumn. The class holds no state, so calls can come in any order.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Converters
{
    public static class ImportResultStateHelper
    {
        /// <summary>
        /// Reads a string property. Exactly "Yes" (case-sensitive) gives Root and any other string
        /// gives NoRoot. A missing property or a non-string value gives NotSet.
        /// </summary>
        private static ImportResultState GetStateIsRoot(string name, FrameworkElement cell)
        {
            var rootNodeState = ImportResultState.NotSet;
            var isRoot = cell.DataContext.GetType().GetProperty(name)?.GetValue(cell.DataContext) as string;
            if (isRoot != null)
            {
                rootNodeState = isRoot == "Yes" ? ImportResultState.Root : ImportResultState.NoRoot;
            }
            return rootNodeState;
        }

        /// <summary>
        /// Reads the flag the same way as GetStateIsRoot but maps it to Ok/NotOk. Callers rely on
        /// NotOk meaning the flag is present but is not "Yes".
        /// </summary>
        private static ImportResultState GetStateIsOk(string name, FrameworkElement cell)
        {
            var rootNodeState = ImportResultState.NotSet;
            var isRoot = cell.DataContext.GetType().GetProperty(name)?.GetValue(cell.DataContext) as string;
            if (isRoot != null)
            {
                rootNodeState = isRoot == "Yes" ? ImportResultState.Ok : ImportResultState.NotOk;
            }
            return rootNodeState;
        }

        /// <summary>
        /// Gives NotSet unless the required value is a double above zero and the actual value is a
        /// double. Otherwise an actual value below the required one gives NotOk, and anything else
        /// gives Ok. For example, required 10 and actual 8 gives NotOk, while required 0 gives
        /// NotSet whatever the actual value.
        /// </summary>
        private static ImportResultState GetStateCompareLess(string nameReq, string nameAct, FrameworkElement cell)
        {
            var rootNodeState = ImportResultState.NotSet;
            var required = cell.DataContext.GetType().GetProperty(nameReq)?.GetValue(cell.DataContext);
            if (required is double)
            {
                var valRequired = (double)required;
                if (valRequired > 0)
                {
                    var actual = cell.DataContext.GetType().GetProperty(nameAct)?.GetValue(cell.DataContext);
                    if (actual is double)
                    {
                        var valActual = (double)actual;
                        rootNodeState = valActual < valRequired ? ImportResultState.NotOk : ImportResultState.Ok;
                    }
                }
            }
            return rootNodeState;
        }

        /// <summary>
        /// The comparison only runs when the OK flag reads NotOk. A row flagged "Yes", or one
        /// without the flag, stays NotSet in every column using this rule.
        /// </summary>
        private static ImportResultState GetStateIsOkAndCompareLess(string nameIsOk, string nameReq, string nameAct, DataGridCell cell)
        {
            var state = ImportResultState.NotSet;
            if (GetStateIsOk(nameIsOk, cell) == ImportResultState.NotOk)
            {
                state = GetStateCompareLess(nameReq, nameAct, cell);
            }
            return state;
        }


        /// <summary>
        /// True only when the property is a double holding NaN. A missing property or a value of
        /// any other type counts as calculated.
        /// </summary>
        private static bool GetStateNoCalculation(string name, FrameworkElement cell)
        {
            var value = cell.DataContext.GetType().GetProperty(name)?.GetValue(cell.DataContext);
            if (value is double)
            {
                var doubleValue = (double)value;
                return double.IsNaN(doubleValue);
            }
            return false;
        }
        
        /// <summary>
        /// This function determines the state of columns which have a valid value 
        /// for the TargetColumn property of the MetaData
        /// </summary>
        private static ImportResultState GetStateRequiredColumn(ITableMetaData tableMetaData, IColumnMetaData metaDataColumn,
             FrameworkElement cell)
        {
            var rootNodeState = ImportResultState.NotSet;
            var required = cell.DataContext.GetType().GetProperty(metaDataColumn.PropertyName)?.GetValue(cell.DataContext);
            if (required is double)
            {
                var valRequired = (double)required;
                // A required value of zero or less means there is no requirement and leaves
                // NotSet. TargetColumn is a position in ColumnsMetaData, so reordering the
                // metadata changes which column is read.
                if (valRequired > 0)
                {
                    // Get name for target column
                    var columnMetaData = tableMetaData.ColumnsMetaData.ElementAt(metaDataColumn.TargetColumn);
                    // Get the actual value the query the target column property
                    var actual = cell.DataContext.GetType().GetProperty(columnMetaData.PropertyName)?.GetValue(cell.DataContext);
                    if (actual is double)
                    {
                        var valActual = (double)actual;
                        // With ToLessThanCriterion the required value is an upper limit; otherwise
                        // it is a lower limit. For example, required 12 and actual 10 gives
                        // Requirement as a lower limit but NotSet as an upper limit. A passing
                        // value stays NotSet rather than Ok.
                        if (metaDataColumn.CustomPlotFlags == PlotFlags.ToLessThanCriterion)
                        {
                            if (valActual > valRequired)
                                rootNodeState = ImportResultState.Requirement;
                        }
                        else
                        {
                            if (valActual < valRequired)
                                rootNodeState = ImportResultState.Requirement;
                        }
                    }
                }
            }
            return rootNodeState;
        }

        /// <summary>
        /// This function determines the state of target columns, i.e. the value of which other columns depend on.
        /// </summary>
        private static ImportResultState GetStateTargetColumn(ITableMetaData tableMetaData, IColumnMetaData metaDataColumn,
            FrameworkElement cell)
        {
            var state = ImportResultState.NotSet;

            // find index of the target column in the TableMetaData column list
            // it will be the same index as in the Source class copied from the excel sheet
            var index = tableMetaData.ColumnsMetaData.ToList().FindIndex(c => c.PropertyName == metaDataColumn.PropertyName);
            // Other columns refer to this column by this position. If its PropertyName is not in
            // the metadata, no column can point at it.
            if (index < 0)
                return state;

            // Lower limits combine by keeping the largest and upper limits (ToLessThanCriterion)
            // by keeping the smallest. Starting at 0 means lower limits of zero or less are
            // ignored. Starting at positive infinity means a missing upper limit never triggers.
            var requiredValue = 0.0;    // Highest required value
            var maximumValue = double.PositiveInfinity; // Lowest required alternative criterion
            double valRequired;

            // Loop throgh all column meta data objects in TAbleMetaData defined for this DataGrid
            // Find and process columns the values of which are required for the the processed column 
            // to be OK
            foreach (var metaDataColumnRequired in tableMetaData.ColumnsMetaData)
            {
                // Only Target-type columns whose TargetColumn equals this column's index count,
                // and a non-double value in one of them is skipped.
                if (metaDataColumnRequired.ColumnType == ColumnTypeEnum.Target &&
                    metaDataColumnRequired.TargetColumn == index)
                {
                    // try to get the property holding the required value from our Source object
                    var required = cell.DataContext.GetType().GetProperty(metaDataColumnRequired.PropertyName)?.GetValue(cell.DataContext);
                    if (required is double)
                    {
                        valRequired = (double)required;
                        if (metaDataColumnRequired.CustomPlotFlags != PlotFlags.ToLessThanCriterion)
                        {
                            if (valRequired > requiredValue)
                            requiredValue = valRequired;
                        }
                        else
                        {
                            if (valRequired < maximumValue)
                            maximumValue = valRequired;
                        }
                    }
                }
            }


            // Check that the value of the required column is only set if its values are evaluated
            // i.e. it has a target column set in the metadata object
            if (requiredValue <= 0 && maximumValue >= double.PositiveInfinity )
                return state;

            var actual = cell.DataContext.GetType().GetProperty(metaDataColumn.PropertyName)?.GetValue(cell.DataContext);
            if (actual is double)
            {
                var valActual = (double) actual;
                // For example, lower limits 8 and 10 with an upper limit 20 give the range 10 to
                // 20. An actual value of 9 or 21 is NotOk, while 15 stays NotSet; this rule never
                // gives Ok.
                state = ((valActual < requiredValue || valActual > maximumValue)) ? ImportResultState.NotOk : ImportResultState.NotSet;
            }
            return state;
        }

        private static ImportResultState GetStateColumn(ITableMetaData tableMetaData, IColumnMetaData metaDataColumn,
             FrameworkElement cell)
        {
            // The order of the checks matters. String target columns are caught first so they
            // never reach the numeric rules. A Target column with a negative TargetColumn falls
            // through to the target-column rule.
            if (metaDataColumn == null)
                return ImportResultState.NotSet;

            if (metaDataColumn.PropertyType == typeof(string) &&
                metaDataColumn.ColumnType == ColumnTypeEnum.Target)
            {
                return GetStateIsRoot(metaDataColumn.PropertyName, cell);
            }

            if (metaDataColumn.ColumnType == ColumnTypeEnum.Target &&
                metaDataColumn.TargetColumn >= 0)
            {
                return GetStateRequiredColumn(tableMetaData, metaDataColumn, cell);
            }

            return GetStateTargetColumn(tableMetaData, metaDataColumn, cell);
        }

        private static ImportResultState GetStateBuckling(DataGridCell cell, ITableMetaData tableMetaData)
        {
            var state = ImportResultState.NotSet;
            // The direct cast throws if the header is not IColumnMetaData, unlike the 'as' cast in
            // GetState. Both eta cases compare eta_act as the required value with eta_all as the
            // actual value, and only when isOK is not "Yes". For example, eta_act 1.2 and eta_all
            // 1.0 mark eta_act NotOk and eta_all Requirement, while eta_act 0.8 leaves both
            // NotSet.
            var columnInfo = (IColumnMetaData)cell.Column.Header;
            switch (columnInfo.PropertyName)
            {
                case "eta_act":
                    state = GetStateIsOkAndCompareLess("isOK", columnInfo.PropertyName, "eta_all", cell);
                    break;
                case "eta_all":
                    state = GetStateIsOkAndCompareLess("isOK", "eta_act", columnInfo.PropertyName, cell) == ImportResultState.NotOk
                        ? ImportResultState.Requirement : ImportResultState.NotSet;
                    break;
                default:
                    state = GetStateColumn(tableMetaData, columnInfo, cell);
                    break;
            }
            return state;
        }

        private static ImportResultState GetStatePositionPlateSummary(DataGridCell cell, ITableMetaData tableMetaData)
        {
            var state = ImportResultState.NotSet;
            var columnInfo = (IColumnMetaData)cell.Column.Header;
            // Rel_t_req is marked NotOk purely from the isOK flag; its own value is not compared.
            // Other columns use the generic rules.
            if (columnInfo.PropertyName == "Rel_t_req")
            {
                if (GetStateIsOk("isOK", cell) == ImportResultState.NotOk)
                {
                    state = ImportResultState.NotOk;
                }
            }
            else
            {
                state = GetStateColumn(tableMetaData, columnInfo, cell);
            }
            return state;
        }

        private static ImportResultState GetStateFatigue(DataGridCell cell, ITableMetaData tableMetaData)
        {
            // A NaN in either D_HS1 or D_HS2 marks the row as not calculated, so none of its cells
            // are highlighted.
            if (GetStateNoCalculation("D_HS1", cell) || GetStateNoCalculation("D_HS2", cell))
            {
                return ImportResultState.NotSet;
            }
            return GetState(cell, tableMetaData);
        }
        
        private static ImportResultState GetState(DataGridCell cell, ITableMetaData tableMetaData)
        {
            // A header that is not IColumnMetaData becomes null, which GetStateColumn turns into
            // NotSet.
            var columnInfo = cell.Column.Header as IColumnMetaData;
            return GetStateColumn(tableMetaData, columnInfo, cell);
        }

        public static ImportResultState GetStateForResultType(Type resultType, DataGridCell cell, ITableMetaData tableMetaData)
        {
            // Matching uses the type's simple Name. The two exact names are checked before the
            // case-sensitive "Buckling" substring, so an exact name always wins.
            switch (resultType.Name)
            {
                case "PositionPlateSummary":
                    return GetStatePositionPlateSummary(cell, tableMetaData);
                case "StiffenerFinalResults":
                    return GetStateFatigue(cell, tableMetaData);
                default:
                    return resultType.Name.Contains("Buckling") ? GetStateBuckling(cell, tableMetaData)
                        : GetState(cell, tableMetaData);
            }
        }
    }
}
