/*
 * Decides how a results grid cell is marked, returning a ResultState built from the row object's
 * properties, which are read by reflection on the cell's DataContext. GetStateForResultType picks
 * a strategy by the name of the result type. Each strategy either handles a few named columns
 * itself or falls back to GetStateColumn. GetStateColumn uses the column's IColumnMetaData, taken
 * from the column Header, to check yes/no text, to check requirement columns against their target
 * value, or to check target values against all requirements that point at them.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters
{
    using System;
    using System.Linq;
    using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.StatusPlot;
    using GALDALOR.Nauticus.RuleInprocService.MetaData;
    using System.Windows;
    using System.Windows.Controls;

    public static class ResultStateHelper
    {
        /// <summary>
        /// Maps text starting with "No" to NotOk and text starting with "Yes" to Ok. A missing
        /// property, a non-string value, text shorter than two characters or any other text gives
        /// NotSet.
        /// </summary>
        private static ResultState GetStateIsOk(string name, FrameworkElement cell)
        {
            ResultState resultState = ResultState.NotSet;
            string? isOk = cell.DataContext.GetType().GetProperty(name)?.GetValue(cell.DataContext) as string;
            if (isOk is not null && isOk.Length >= 2)
            {
                resultState = isOk.StartsWith("No") ? ResultState.NotOk : isOk.StartsWith("Yes") ? ResultState.Ok : ResultState.NotSet;
            }

            return resultState;
        }

        /// <summary>
        /// Yields NotOk when the double named by nameAct is below the double named by nameReq, and
        /// Ok otherwise. The result is NotSet unless both are doubles and the nameReq value is
        /// positive. For example, 0.6 against 0.8 gives NotOk and 0.9 against 0.8 gives Ok.
        /// </summary>
        private static ResultState GetStateCompareLess(string nameReq, string nameAct, FrameworkElement cell)
        {
            ResultState resultState = ResultState.NotSet;
            object? valueReq = cell.DataContext.GetType().GetProperty(nameReq)?.GetValue(cell.DataContext);
            if (valueReq is double valueReqAsDouble)
            {
                if (valueReqAsDouble > 0.0)
                {
                    object? valueAct = cell.DataContext.GetType().GetProperty(nameAct)?.GetValue(cell.DataContext);
                    if (valueAct is double valueActAsDouble)
                    {
                        resultState = valueActAsDouble < valueReqAsDouble ? ResultState.NotOk : ResultState.Ok;
                    }
                }
            }

            return resultState;
        }

        /// <summary>
        /// The numeric comparison is made only when the yes/no property reads NotOk, so an Ok or
        /// unset flag always gives NotSet.
        /// </summary>
        private static ResultState GetStateIsOkAndCompareLess(string nameIsOk, string nameReq, string nameAct, DataGridCell cell)
        {
            ResultState resultState = ResultState.NotSet;

            if (GetStateIsOk(nameIsOk, cell) == ResultState.NotOk)
            {
                resultState = GetStateCompareLess(nameReq, nameAct, cell);
            }

            return resultState;
        }

        /// <summary>
        /// True only for a double property holding NaN; the fatigue path treats such a row as
        /// having no calculation.
        /// </summary>
        private static bool GetStateNoCalculation(string name, FrameworkElement cell)
        {
            object? valueReq = cell.DataContext.GetType().GetProperty(name)?.GetValue(cell.DataContext);
            if (valueReq is double valueReqAsDouble)
            {
                return double.IsNaN(valueReqAsDouble);
            }

            return false;
        }

        /// <summary>
        /// Treats the cell's column as a requirement and compares its positive value with the
        /// actual value in the column at index TargetColumn of ColumnsMetaData, which must be a
        /// valid index. With PlotFlags.Max the requirement is an upper limit, otherwise it is a
        /// lower one. For example, a Max of 100 with an actual 120 marks the cell Requirement, and
        /// a minimum of 100 with an actual 80 does the same.
        /// </summary>
        private static ResultState GetStateRequiredColumn(ITableMetaData tableMetaData, IColumnMetaData metaDataColumn, FrameworkElement cell)
        {
            ResultState resultState = ResultState.NotSet;

            object? value = cell.DataContext.GetType().GetProperty(metaDataColumn.PropertyName)?.GetValue(cell.DataContext);
            if (value is double valueAsDouble)
            {
                if (valueAsDouble > 0)
                {
                    string targetColumnPropertyName = tableMetaData.ColumnsMetaData.ElementAt(metaDataColumn.TargetColumn).PropertyName;
                    object? valueActual = cell.DataContext.GetType().GetProperty(targetColumnPropertyName)?.GetValue(cell.DataContext);
                    if (valueActual is double valueActualAsDouble)
                    {
                        if (metaDataColumn.CustomPlotFlags == PlotFlags.Max)
                        {
                            if (valueActualAsDouble > valueAsDouble)
                            {
                                resultState = ResultState.Requirement;
                            }
                        }
                        else
                        {
                            if (valueActualAsDouble < valueAsDouble)
                            {
                                resultState = ResultState.Requirement;
                            }
                        }
                    }
                }
            }

            return resultState;
        }

        private static ResultState GetStateTargetColumn(ITableMetaData tableMetaData, IColumnMetaData metaDataColumn, FrameworkElement cell)
        {
            ResultState resultState = ResultState.NotSet;

            // Requirement columns store this position of the cell's own column in their
            // TargetColumn.
            int indexOfTargetProperty = tableMetaData.ColumnsMetaData.ToList().FindIndex((c) => c.PropertyName == metaDataColumn.PropertyName);
            if (indexOfTargetProperty < 0)
            {
                return resultState;
            }

            // Starts from the open range [0, +infinity]. Each Target column pointing here narrows
            // it, keeping the largest minimum and the smallest Max limit, and minimums of zero or
            // less have no effect. For example, minimums 5 and 8 with a Max of 20 give [8, 20].
            double valueRequiredMin = 0.0;
            double valueRequiredMax = double.PositiveInfinity;
            foreach (IColumnMetaData searchColumn in tableMetaData.ColumnsMetaData)
            {
                if (searchColumn.ColumnType == ColumnTypeEnum.Target && searchColumn.TargetColumn == indexOfTargetProperty)
                {
                    object? requiredValueAsDouble = cell.DataContext.GetType().GetProperty(searchColumn.PropertyName)?.GetValue(cell.DataContext);
                    if (requiredValueAsDouble is double requiredDouble)
                    {
                        if (searchColumn.CustomPlotFlags == PlotFlags.Max)
                        {
                            if (requiredDouble < valueRequiredMax)
                            {
                                valueRequiredMax = requiredDouble;
                            }
                        }
                        else
                        {
                            if (requiredDouble > valueRequiredMin)
                            {
                                valueRequiredMin = requiredDouble;
                            }
                        }
                    }
                }
            }

            if (valueRequiredMin <= 0.0 && valueRequiredMax >= double.PositiveInfinity)
            {
                // No requirement to check for, so return NotSet.
                return resultState;
            }

            object? value = cell.DataContext.GetType().GetProperty(metaDataColumn.PropertyName)?.GetValue(cell.DataContext);
            if (value is double valueAsDouble)
            {
                // A value outside the range is NotOk, while a value inside stays NotSet rather
                // than Ok. With [8, 20], the values 7 and 21 are NotOk and 10 is unmarked.
                resultState = valueAsDouble < valueRequiredMin || valueAsDouble > valueRequiredMax ? ResultState.NotOk : ResultState.NotSet;
            }

            return resultState;
        }

        /// <summary>
        /// The order of checks matters. String columns that are targets, or that
        /// StatusPlotBuilder.IsRequirementColumnByName accepts, are read as yes/no text first. Then
        /// Target columns with a target index are checked as requirements, and every other column
        /// is checked as a target of requirements.
        /// </summary>
        private static ResultState GetStateColumn(ITableMetaData tableMetaData, IColumnMetaData metaDataColumn, FrameworkElement cell)
        {
            if (metaDataColumn is null)
            {
                return ResultState.NotSet;
            }

            if (metaDataColumn.PropertyType == typeof(string))
            {
                if (metaDataColumn.ColumnType == ColumnTypeEnum.Target || StatusPlotBuilder.IsRequirementColumnByName(metaDataColumn))
                {
                    return GetStateIsOk(metaDataColumn.PropertyName, cell);
                }
            }

            if (metaDataColumn.ColumnType == ColumnTypeEnum.Target && metaDataColumn.TargetColumn >= 0)
            {
                return GetStateRequiredColumn(tableMetaData, metaDataColumn, cell);
            }
            else
            {
                return GetStateTargetColumn(tableMetaData, metaDataColumn, cell);
            }
        }

        private static ResultState GetStateBuckling(DataGridCell cell, ITableMetaData tableMetaData)
        {
            ResultState resultState = ResultState.NotSet;
            // The header is cast directly, so a Buckling grid column whose Header is not
            // IColumnMetaData throws here, unlike in GetState.
            IColumnMetaData metaDataColumn = (IColumnMetaData)cell.Column.Header;
            // Both eta columns use the same condition: isOK reads No and eta_all is below a
            // positive eta_act. That condition gives NotOk on the eta_act cell and marks the
            // eta_all cell as Requirement.
            switch (metaDataColumn.PropertyName)
            {
                case "eta_act":
                    resultState = GetStateIsOkAndCompareLess("isOK", metaDataColumn.PropertyName, "eta_all", cell);
                    break;

                case "eta_all":
                    if (GetStateIsOkAndCompareLess("isOK", "eta_act", metaDataColumn.PropertyName, cell) == ResultState.NotOk)
                    {
                        resultState = ResultState.Requirement;
                    }

                    break;

                default:
                    resultState = GetStateColumn(tableMetaData, metaDataColumn, cell);
                    break;
            }

            return resultState;
        }

        private static ResultState GetStatePositionPlateSummary(DataGridCell cell, ITableMetaData tableMetaData)
        {
            ResultState resultState = ResultState.NotSet;
            IColumnMetaData metaDataColumn = (IColumnMetaData)cell.Column.Header;
            // Rel_t_req is marked NotOk only from the isOK text; a Yes or unset flag leaves it
            // NotSet.
            if (metaDataColumn.PropertyName == "Rel_t_req")
            {
                if (GetStateIsOk("isOK", cell) == ResultState.NotOk)
                {
                    resultState = ResultState.NotOk;
                }
            }
            else
            {
                resultState = GetStateColumn(tableMetaData, metaDataColumn, cell);
            }

            return resultState;
        }

        private static ResultState GetStateFatigue(DataGridCell cell, ITableMetaData tableMetaData)
        {
            // A NaN in D_HS1 or D_HS2 leaves every cell of that row unmarked.
            if (GetStateNoCalculation("D_HS1", cell) || GetStateNoCalculation("D_HS2", cell))
            {
                return ResultState.NotSet;
            }

            return GetState(cell, tableMetaData);
        }

        private static ResultState GetState(DataGridCell cell, ITableMetaData tableMetaData)
        {
            IColumnMetaData? metaDataColumn = cell.Column.Header as IColumnMetaData;
            return GetStateColumn(tableMetaData, metaDataColumn, cell);
        }

        /// <summary>
        /// This is an extension on the row's Type. The exact names PositionPlateSummary and
        /// StiffenerFinalResults are matched first. Any other name containing Buckling uses the
        /// buckling rules, and the rest fall to the generic column check.
        /// </summary>
        public static ResultState GetStateForResultType(this Type resultType, DataGridCell cell, ITableMetaData tableMetaData)
        {
            ResultState resultState = resultType.Name switch
                                      {
                                          "PositionPlateSummary" => GetStatePositionPlateSummary(cell, tableMetaData),
                                          "StiffenerFinalResults" => GetStateFatigue(cell, tableMetaData),
                                          _ => resultType.Name.Contains("Buckling") ? GetStateBuckling(cell, tableMetaData) : GetState(cell, tableMetaData),
                                      };

            return resultState;
        }
    }
}
