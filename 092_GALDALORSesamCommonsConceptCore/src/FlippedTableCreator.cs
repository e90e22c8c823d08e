/*
 * Builds one Word table with rows and columns swapped: each table column becomes a row that starts
 * with its formatted header, and each data item becomes a column. Splitter columns are dropped.
 * The item count is capped so that no row holds more than 63 cells. The grid and the rows are
 * appended with no row marked as a repeating header.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GALDALOR.Sesam.Commons.ApplicationCore;

    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Wordprocessing;

    using WordTable = DocumentFormat.OpenXml.Wordprocessing.Table;

    public class FlippedTableCreator : TableCreator
    {
        /// <summary>
        /// Maximum column in table per page
        /// </summary>
        private const int MaxColumnNumber = 63;

        public FlippedTableCreator(TableViewValueConverter converter) : base(converter)
        { }

        /// <summary>
        /// Ignores the base's column blocks and its duplicate-first-column setting, and returns a
        /// single table every time.
        /// </summary>
        public override IEnumerable<WordTable> CreateContent(Table concept)
        {
            var table = this.CreateTable();

            // also remove splitter, not needed in flipped tables.
            var columns = concept.Columns.Where(column => string.CompareOrdinal(column.DataField, "Splitter") != 0).ToList();
            // Columns whose DataField is "Splitter" are removed above, the same name
            // SplitterDataField uses.
            table.AppendChild(this.CreateTableGrid(concept, columns));
            this.CreateTableRows(concept, columns).ForEach(c => table.AppendChild(c));

            return new List<WordTable> { table };
        }

        protected override TableGrid CreateTableGrid(Table concept, IList<TableColumn> blockColumns)
        {
            var tableGrid = new TableGrid();
            var actualDataSource = concept.GetActualDataSource();
            tableGrid.AppendChild(new GridColumn());
            // Makes one grid column for the header cells plus one per item, up to 62, to match the
            // cells of each row: 100 items give 63 grid columns. With no data source, only the
            // header column is made.
            for (var i = 0; actualDataSource != null && i < MaxColumnNumber - 1 && i < actualDataSource.Items.Count; i++)
            {
                var gridColumn = new GridColumn();
                tableGrid.AppendChild(gridColumn);
            }

            return tableGrid;
        }

        protected override IEnumerable<TableRow> CreateTableRows(Table concept, IList<TableColumn> blockColumns)
        {
            var allRows = new List<TableRow>();
            var actualDataSource = concept.GetActualDataSource();
            if (actualDataSource == null)
            {
                return allRows;
            }

            // With a data source, makes one row per remaining column. With none, the table has a
            // grid and no rows.
            allRows.AddRange(blockColumns.Select(t => this.CreateTableRow(concept, t)));

            return allRows;
        }

        private TableRow CreateTableRow(Table concept, TableColumn column)
        {
            var itemRow = new TableRow();
            itemRow.AppendChild(this.CreateTableCell(column.Width, column.GetFormattedHeader()));

            var actualDataSource = concept.GetActualDataSource();
            if (actualDataSource == null)
            {
                throw new InvalidOperationException("The items source of the concept is null.");
            }

            // Takes at most the first 62 items, the same cap the grid uses, so every row has as
            // many cells as the grid has columns.
            for (var i = 0; i < MaxColumnNumber - 1 && i < actualDataSource.Items.Count; i++)
            {
                var item = actualDataSource.Items[i];

                // Values go through the same converter as the unflipped table, with the column as
                // its parameter.
                var value = WordReportGenerator.GetPropertyValue(item, column.PropertyName);
                var formattedValue = this.Converter.Convert(value, typeof(string), column, System.Globalization.CultureInfo.CurrentCulture);
                itemRow.AppendChild(this.CreateTableCell(column.Width, formattedValue));
            }

            return itemRow;
        }
    }
}
