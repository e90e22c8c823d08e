using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.ShipRules.Common.Model.MetaData;
using Xunit;

namespace GALDALOR.Nauticus.RuleInprocService.Tests
{
    public class ResultColumnTests
    {
        /// <summary>
        /// The result tables show a column as its stored metadata row says: the default plot column is visible and
        /// highlighted, a system column is kept for the system, any other state hides it; a target column is a target.
        /// </summary>
        [Theory]
        [InlineData(EnumColumnVisible.DefaultPlotColumn, EnumColumnType.Target, ColumnVisibilityEnum.Visible, true, ColumnTypeEnum.Target)]
        [InlineData(EnumColumnVisible.Visible, EnumColumnType.Input, ColumnVisibilityEnum.Visible, false, ColumnTypeEnum.Normal)]
        [InlineData(EnumColumnVisible.SystemColumn, EnumColumnType.Input, ColumnVisibilityEnum.System, false, ColumnTypeEnum.Normal)]
        [InlineData(EnumColumnVisible.Hidden, EnumColumnType.MinMax, ColumnVisibilityEnum.Hidden, false, ColumnTypeEnum.Normal)]
        public void ColumnsAreShownAsTheirMetadataSays(EnumColumnVisible visible, EnumColumnType type, ColumnVisibilityEnum visibility,
            bool defaultPlot, ColumnTypeEnum columnType)
        {
            var row = new RowMetaData { Name = "t_net", Description = "Net thickness [mm]", ColumnVisible = visible, ColumnType = type, CustomFormat = "" };

            var column = new ColumnMetaData("t_net", typeof(double), row);

            Assert.Equal(visibility, column.ColumnVisibility);
            Assert.Equal(defaultPlot, column.IsDefaultPlotColumn);
            Assert.Equal(columnType, new ColumnMetaDataImport("t_net", typeof(double), row).ColumnType);
        }
    }
}
