/*
 * Turns a table concept into Word tables: its columns are split into blocks, and each block
 * becomes one table with a grid, a repeating header row, item rows and total rows. Column widths
 * are converted to twips for both the grid and each cell. Every value passes through the shared
 * converter with its column as the parameter. Subclasses override the virtual grid, row and
 * content steps and reuse CreateTable and CreateTableCell.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using GALDALOR.Sesam.Commons.ApplicationCore;

    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Wordprocessing;

    using WordTable = DocumentFormat.OpenXml.Wordprocessing.Table;

    public class TableCreator
    {
        /// <summary>
        /// The converter.
        /// </summary>
        protected readonly TableViewValueConverter Converter;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableCreator"/> class.
        /// </summary>
        /// <param name="converter">The converter.</param>
        public TableCreator(TableViewValueConverter converter)
        {
            this.Converter = converter;
        }

        /// <summary>
        /// Creates the content.
        /// </summary>
        /// <param name="concept">The concept.</param>
        /// <returns>The content.</returns>
        public virtual IEnumerable<WordTable> CreateContent(Table concept)
        {
            // One Word table is produced per block of columns, in block order.
            var blocks = concept.GetColumnBlocks();
            // When the columns span several blocks and DuplicateFirstColumn is set, the first
            // column of the first block is put at the front of each block that lacks it, so every
            // table keeps that leading column: blocks [A,B] and [C,D] become [A,B] and [A,C,D].
            // The lists returned by GetColumnBlocks are changed in place.
            if (blocks.Count > 1 && concept.DuplicateFirstColumn)
            {
                var firstColumn = blocks[0][0];
                foreach (var cb in blocks.Where(cb => !cb.Contains(firstColumn)))
                {
                    cb.Insert(0, firstColumn);
                }
            }

            return blocks.Select(cb => this.CreateContent(concept, cb)).ToList();
        }

        protected virtual WordTable CreateContent(Table concept, IList<TableColumn> blockColumns)
        {
            var table = this.CreateTable();
            // Grid, header and rows must be appended in this order, because the header row is
            // found below as the first row of the table.
            table.AppendChild(this.CreateTableGrid(concept, blockColumns));
            table.AppendChild(this.CreateTableHeader(blockColumns));
            this.CreateTableRows(concept, blockColumns).ForEach(c => table.AppendChild(c));

            // Seat the table header to a header.
            TableRow tableHeader = table.GetFirstChild<TableRow>();

            // A new row may have no row properties, so they are created before the TableHeader
            // mark is added. That mark makes Word repeat this row at the top of each page the
            // table spans.
            if (tableHeader.TableRowProperties == null)
            {
                tableHeader.TableRowProperties = new TableRowProperties();
            }

            tableHeader.TableRowProperties.AppendChild(new TableHeader() { });
            return table;
        }

        /// <summary>
        /// Creates a standard table.
        /// </summary>
        /// <returns>A table.</returns>
        protected WordTable CreateTable()
        {
            var table = new WordTable();
            // Dashed top and bottom borders frame the table, and its width is set to 99 percent of
            // the available width.
            var tableProperties = new TableProperties(
                new TableBorders(
                    new TopBorder() { Val = new EnumValue<BorderValues>(BorderValues.DashSmallGap), Size = 1 },
                    new BottomBorder() { Val = new EnumValue<BorderValues>(BorderValues.DashSmallGap), Size = 1 }));
            table.AppendChild(tableProperties);
            tableProperties.TableWidth = new TableWidth() { Type = new EnumValue<TableWidthUnitValues>(TableWidthUnitValues.Pct), Width = "99%" };

            return table;
        }

        /// <summary>
        /// Creates the table cell.
        /// </summary>
        /// <param name="text">The cell text.</param>
        /// <returns>A table cell.</returns>
        protected TableCell CreateTableCell(double? width, object text)
        {
            var cell = new TableCell();
            var cellWidth = new TableCellWidth();
            // A given width is written in twips as width times 1440/96, so 96 units make one inch:
            // 100 gives "1500". Without a width, the cell is set to auto and Word sizes it.
            if (width.HasValue)
            {
                cellWidth.Type = TableWidthUnitValues.Dxa;
                cellWidth.Width = (width.Value * 1440d / 96).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                cellWidth.Type = TableWidthUnitValues.Auto;
            }

            cell.TableCellProperties = new TableCellProperties(cellWidth);
            // A null value gives an empty cell. Any other value is written through ToString.
            var content = text != null ? text.ToString() : string.Empty;

            cell.AppendChild(new Paragraph(new Run(new DocumentFormat.OpenXml.Wordprocessing.Text(content))));

            return cell;
        }

        /// <summary>
        /// Creates the table grid.
        /// </summary>
        /// <param name="concept">The concept.</param>
        /// <param name="blockColumns">The block columns.</param>
        /// <returns>A table grid.</returns>
        protected virtual TableGrid CreateTableGrid(Table concept, IList<TableColumn> blockColumns)
        {
            var tableGrid = new TableGrid();
            foreach (var bc in blockColumns)
            {
                var gridColumn = new GridColumn();
                // A column without a width still gets a grid column, with no width set, so the
                // grid count always equals the block's column count.
                if (bc.Width != null)
                {
                    // WidthPt is a measure used in the OpenXml framework.
                    // http://www.schemacentral.com/sc/ooxml/t-w_ST_TwipsMeasure.html#FragTab1
                    gridColumn.Width = (bc.Width.Value * 1440d / 96).ToString(CultureInfo.InvariantCulture);
                }

                tableGrid.AppendChild(gridColumn);
            }

            return tableGrid;
        }

        /// <summary>
        /// Creates the table rows.
        /// </summary>
        /// <param name="concept">The concept.</param>
        /// <param name="blockColumns">The block columns.</param>
        /// <returns>A list of table rows.</returns>
        protected virtual IEnumerable<TableRow> CreateTableRows(Table concept, IList<TableColumn> blockColumns)
        {
            var allRows = new List<TableRow>();
            var dataSource = concept.GetActualDataSource();
            // The data source supplies only the total items, while GetActualItems supplies the
            // item rows. When the item list is null, no rows are returned at all, not even total
            // rows.
            var items = concept.GetActualItems();
            if (items == null)
            {
                return allRows;
            }

            foreach (var item in items)
            {
                var itemRow = new TableRow();
                // Makes one cell per block column in block order, so the cells line up with the
                // grid and the header.
                foreach (var tc in blockColumns)
                {
                    var value = WordReportGenerator.GetPropertyValue(item, tc.PropertyName);
                    var formattedValue = this.Converter.Convert(value, typeof(string), tc, CultureInfo.CurrentCulture);
                    itemRow.AppendChild(this.CreateTableCell(tc.Width, formattedValue));
                }

                allRows.Add(itemRow);
            }

            // Total rows follow the item rows and are built the same way, from the data source's
            // TotalItems.
            if (dataSource.TotalItems != null)
            {
                var firstRow = true;
                foreach (var item in dataSource.TotalItems)
                {
                    var itemRow = new TableRow();
                    foreach (var tc in blockColumns)
                    {
                        var value = WordReportGenerator.GetPropertyValue(item, tc.PropertyName);
                        var formattedValue = this.Converter.Convert(value, typeof(string), tc, CultureInfo.CurrentCulture);
                        var cell = this.CreateTableCell(tc.Width, formattedValue);
                        // The dashed top border on the cells of the first total row draws a line
                        // between the last item row and the totals.
                        if (firstRow)
                        {
                            cell.TableCellProperties.TableCellBorders = new TableCellBorders(
                                                            new TopBorder() { Val = new EnumValue<BorderValues>(BorderValues.DashSmallGap), Size = 1 });
                        }

                        itemRow.AppendChild(cell);
                    }

                    // Only the first row needs border.
                    firstRow = false;
                    allRows.Add(itemRow);
                }
            }

            return allRows;
        }

        /// <summary>
        /// Creates the standard table header.
        /// </summary>
        /// <param name="blockColumns">The block columns.</param>
        /// <returns>A table row.</returns>
        private TableRow CreateTableHeader(IEnumerable<TableColumn> blockColumns)
        {
            // Each header cell shows the column's formatted header with a dashed bottom border,
            // and its width matches the column's grid width.
            var tableHeader = new TableRow();

            foreach (var tc in blockColumns)
            {
                var headerCellBorders = new TableCellBorders(                                            
                                            new BottomBorder() { Val = new EnumValue<BorderValues>(BorderValues.DashSmallGap), Size = 1 });
                var headerCell = this.CreateTableCell(tc.Width, tc.GetFormattedHeader());
                headerCell.TableCellProperties.TableCellBorders = headerCellBorders;
                tableHeader.AppendChild(headerCell);
            }

            return tableHeader;
        }
    }
}
