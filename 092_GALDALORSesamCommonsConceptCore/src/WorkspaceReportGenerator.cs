/*
 * Exports workspace concepts to an Excel workbook and then opens the file. GenerateReport decides
 * how each concept is reported: a table concept gets one sheet, a results provider gets one sheet
 * per tab of the view for each result set, and any other concept gets one sheet per tab of its
 * registered view. CreateWorkSheet adds a worksheet part and its Sheet entry, then fills the rows
 * by one of two paths. Table concepts use the grid layout in GenerateTableConceptSheetData, and
 * other concepts use tab properties through CreateRows and CreateTablePropertyRows. All value
 * cells pass through AppendValue and the CreateCell overloads. Sheet names are made valid only
 * after every sheet exists, because duplicates can only be found once all names are known.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using QuantityTypes;
using OBBEBEX.One.Geometry;
using Workbook = DocumentFormat.OpenXml.Spreadsheet.Workbook;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Provides a method for generating a report from a workspace.
    /// </summary>
    public class WorkspaceReportGenerator : ILocalizable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceReportGenerator"/> class.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="workspaceService"> The workspace service </param>
        public WorkspaceReportGenerator(ILocalizationService localizationService, IWorkspaceService workspaceService)
        {
            // The localization service also acts as the results-view lookup in GenerateReport, so
            // a service that does not implement IResultsViewProvider makes report generation a
            // no-op.
            LocalizationService = localizationService;
            // Used only to read the current workspace's display units for the unit labels in
            // column headers.
            this.workspaceService = workspaceService;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets the localization service.
        /// </summary>
        /// <value>
        /// The localization service.
        /// </value>
        public ILocalizationService LocalizationService { get; private set; }
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Generates an Excel report.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="concepts">The concepts to report on.</param>
        public void GenerateReport(IWorkspace workspace, IEnumerable <IConcept> concepts)
        {
            // A null workspace returns quietly, with no file written or opened.
            if (workspace == null)
            {
                return;
            }

            // The results-view lookup comes from the localization service object, not from a
            // separate dependency, so the report only works when that object implements both
            // interfaces.
            var resultsViewProvider = LocalizationService as IResultsViewProvider;
            if (resultsViewProvider == null)
            {
                return;
            }

            // Every failure below is traced and swallowed instead of propagated. This covers file
            // access, a null concepts sequence and reflection lookups inside the row builders. On
            // failure the caller gets no error, and the file is neither finished nor opened.
            try
            {
                // The report is named after the workspace and placed at the path the workspace
                // resolves. Any earlier report with that name is removed first, so each run starts
                // a fresh workbook.
                var filePath = workspace.GetFilePath(workspace.Name + ".xlsx");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // Create the spreadsheet document.
                using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {
                    // The workbook part and its Sheets element must exist before CreateWorkSheet
                    // runs, because each call adds a worksheet part to this workbook and appends
                    // its Sheet entry to this Sheets element.
                    WorkbookPart workbookpart = spreadsheetDocument.AddWorkbookPart();
                    workbookpart.Workbook = new Workbook();
                    var sheets = spreadsheetDocument.WorkbookPart.Workbook.AppendChild(new Sheets());

                    // The dispatch order matters: ITable is checked first, then IResultsProvider,
                    // and only then a view registered for the concept's runtime type. A concept
                    // matching an earlier case never reaches a later one, and a concept matching
                    // none produces no sheet.
                    foreach (var concept in concepts)
                    {
                        // Concept table
                        var table = concept as ITable;
                        if (table != null)
                        {
                            // Table concepts get a single sheet named after the table, with no
                            // tab, so no tab header is added to the sheet name.
                            CreateWorkSheet(workbookpart, sheets, table, table.Name, null);
                            continue;
                        }

                        // Results view
                        var resultsProvider = concept as IResultsProvider;
                        if (resultsProvider != null)
                        {
                            // The results are materialised once, so GetResults is enumerated a
                            // single time for this concept.
                            var resultsVectors = resultsProvider.GetResults().ToArray();
                            foreach (var vector in resultsVectors)
                            {
                                // A vector without sub result sets is reported from its own
                                // Results. The view is looked up by the runtime type of those
                                // results, and each tab of that view becomes a separate sheet
                                // titled with the vector title.
                                if (vector.SubResultSets == null)
                                {
                                    var resultsView1 = resultsViewProvider.GetResultsView(vector.Results.GetType());
                                    if (resultsView1 != null)
                                    {
                                        foreach (var tab in resultsView1.Tabs)
                                        {
                                            CreateWorkSheet(workbookpart, sheets, vector.Results, vector.Title, tab);
                                        }
                                    }

                                    continue;
                                }

                                // When sub result sets exist, only they are written and the parent
                                // vector's own Results are skipped. Each sub result set is matched
                                // to a view by its runtime type, and results whose type has no
                                // view are silently omitted.
                                foreach (var subVector in vector.SubResultSets)
                                {
                                    var resultsView = resultsViewProvider.GetResultsView(subVector.Results.GetType());
                                    if (resultsView != null)
                                    {
                                        foreach (var tab in resultsView.Tabs)
                                        {
                                            CreateWorkSheet(workbookpart, sheets, subVector.Results, subVector.Title, tab);
                                        }
                                    }
                                }
                            }

                            continue;
                        }

                        // Fallback for ordinary concepts: each tab of the view registered for the
                        // concept's runtime type becomes a sheet named concept name plus tab
                        // header.
                        var resultsView2 = resultsViewProvider.GetResultsView(concept.GetType());
                        if (resultsView2 != null)
                        {
                            foreach (var tab in resultsView2.Tabs)
                            {
                                CreateWorkSheet(workbookpart, sheets, concept, concept.Name, tab);
                            }
                        }
                    }

                    // Names are fixed up only after all sheets are appended. This is needed
                    // because duplicate detection has to see every name at once.
                    GenerateWorksheetName(sheets);
                    workbookpart.Workbook.Save();
                    spreadsheetDocument.Close();
                }

                // Opens the finished workbook with whatever the operating system associates with
                // the file. This is only reached after the document has been saved and disposed.
                System.Diagnostics.Process.Start(filePath);
            }
            catch (Exception ex)
            {
                // Exceptions are only traced here. The method still returns normally, so callers
                // cannot tell success from failure.
                this.TraceException(ex);
            }
        }
        #endregion Public methods

        #region Private methods
        /// <summary>
        /// Creates a new WorkSheet.
        /// </summary>
        /// <param name="workbookPart">The WorkbookPart.</param>
        /// <param name="sheets">The sheets.</param>
        /// <param name="concept">The concept.</param>
        /// <param name="conceptName">Name of the concept.</param>
        /// <param name="tab">The tab.</param>
        private void CreateWorkSheet(WorkbookPart workbookPart, Sheets sheets, object concept, string conceptName, Tab tab)
        {
            // The worksheet part is created first so that its relationship id exists for the Sheet
            // entry that links the workbook to this part.
            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            var sheetData = new SheetData();
            worksheetPart.Worksheet = new Worksheet(sheetData);

            // Creating the sheet and adding it to the sheets collection
            UInt32Value newSheetId = 1;
            // The new id is one more than the largest existing id, not the count of sheets. For
            // example, existing ids 1, 2 and 5 give 6, and an empty Sheets element gives 1.
            if (sheets.Elements<Sheet>().Any())
            {
                newSheetId = sheets.Elements<Sheet>().Select(s => s.SheetId.Value).Max() + 1;
            }

            // The name is the concept name, or concept name plus "_" plus tab header, with the
            // characters that Excel rejects in sheet names replaced by underscores. For example,
            // "Beams" with tab "Loads/Forces" becomes "Beams_Loads_Forces". Length and uniqueness
            // are handled later in GenerateWorksheetName.
            var sheet = new Sheet
            {
                Id = workbookPart.GetIdOfPart(worksheetPart),
                SheetId = newSheetId,
                Name = string.Join("_", (tab != null ? string.Format("{0}_{1}", conceptName, tab.Header) : conceptName).Split('/', '\\', ':', '?', '*', '[', ']'))
            };

            // Only a concrete Table uses the grid layout. Every other object, including an ITable
            // that is not a Table, goes through the tab-based property layout.
            var table = concept as Table;
            if (table != null)
            {
                this.GenerateTableConceptSheetData(sheetData, table);
            }
            else
            {
                GenerateSheetData(sheetData, concept, tab);
            }

            // The Sheet entry is appended only after its data is filled. This is why the id
            // calculation above does not see this sheet.
            sheets.AppendChild(sheet);
        }

        /// <summary>
        /// Generates the sheet data.
        /// </summary>
        /// <param name="sheetData">The sheet data.</param>
        /// <param name="concept">The concept.</param>
        /// <param name="tab">The tab definition.</param>
        private void GenerateSheetData(SheetData sheetData, object concept, Tab tab)
        {
            // Properties from all groups of the tab are flattened in order. Scalar properties
            // become one horizontal header and value row pair, and table properties follow as
            // their own blocks beneath.
            var properties = this.GetProperties(tab);
            var propertyList = properties as IList<Property> ?? properties.ToList();

            this.CreateRows(sheetData, concept, propertyList);

            this.CreateTablePropertyRows(sheetData, concept, propertyList);
        }

        /// <summary>
        /// Generate sheet data for table concept if workspace settings shows by column.
        /// </summary>
        /// <param name="sheetData">The sheet data.</param>
        /// <param name="table">The Table instance.</param>
        private void GenerateTableConceptSheetData(SheetData sheetData, Table table)
        {
            // Two sources are used here. GetActualItems supplies the sample item for the headers,
            // while the data source's AllItems supplies the rows that are written. Both come from
            // the table itself.
            var tableDataSource = table.GetActualDataSource();
            var itemList = table.GetActualItems();
            // Without a first item there is nothing to infer header shapes from, so an empty table
            // gives an empty sheet with no header row either.
            if (itemList == null || itemList.Count == 0)
            {
                return;
            }

            var someItem = itemList[0]; // Only get column captions based on first item. Items in a list are assumed to be similar.
            var headerRow = sheetData.AppendChild(new Row());
            foreach (TableColumn column in table.Columns)
            {
                // Splitter columns are layout-only and carry no data, so they get no header.
                if (string.Equals(column.DataField, "Splitter"))
                {
                    continue;
                }

                var header = column.Header;
                var propertyValue = WordReportGenerator.GetPropertyValue(someItem, column.PropertyName);
                // Points and vectors expand to three header cells, matching the three value cells
                // that AppendValue writes for them, so columns stay aligned.
                if (propertyValue is Point3D || propertyValue is Vector3D)
                {
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} X", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Y", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Z", header)));
                }
                else if (propertyValue is Position3D)
                {
                    // Position3D headers are always labelled in metres. The matching values are
                    // each component's raw Value, with no display-unit conversion.
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} X [m]", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Y [m]", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Z [m]", header)));
                }
                else
                {
                    // Scalar quantities get their unit label from the current workspace's display
                    // unit for that quantity type. If no workspace is current, the header carries
                    // no unit.
                    var quantity = propertyValue as IQuantity;
                    if (quantity != null)
                    {
                        var currentWorkspace = workspaceService.GetCurrentWorkspace();
                        if (currentWorkspace != null)
                        {
                            var displayUnit = currentWorkspace.GetDisplayUnit(quantity.GetType());
                            header = string.Format("{0} [{1}]", header, displayUnit);
                        }
                    }

                    headerRow.AppendChild(this.CreateCell(header));
                }
            }

            // Appending items as it is done in a grid
            if (tableDataSource.AllItems != null)
            {
                // Each item fills the current row, and a new row is started after it. For two
                // items the sheet holds a header row, two data rows and a trailing empty row.
                Row valueRow = sheetData.AppendChild(new Row());
                foreach (object item in tableDataSource.AllItems)
                {
                    foreach (TableColumn column in table.Columns)
                    {
                        // Splitter columns are skipped for values as they are for headers above, so
                        // headers and values keep the same count.
                        if (!string.Equals(column.DataField, "Splitter"))
                        {
                            this.AppendValue(valueRow, item, column.PropertyName);
                        }
                    }

                    valueRow = sheetData.AppendChild(new Row());
                }
            }
        }

        /// <summary>
        /// Gets the properties of all groups in the tab.
        /// </summary>
        /// <param name="tab">The target instance.</param>
        /// <returns>The properties of the tab.</returns>
        private IEnumerable<Property> GetProperties(Tab tab)
        {
            // ToList ensures the result is an IList, so the cast in GenerateSheetData succeeds and
            // the property sequence is not enumerated again by later steps.
            return tab.Groups.SelectMany(group => group.Properties).ToList();
        }

        /// <summary>
        /// Appends the value.
        /// </summary>
        /// <param name="rowValue">The row value.</param>
        /// <param name="concept">The concept.</param>
        /// <param name="propertyName">Name of the property.</param>
        private void AppendValue(Row rowValue, object concept, string propertyName)
        {
            // An empty property name means the object itself is the value. This happens for table
            // columns bound to the whole row object. A quantity is written as a number, and
            // anything else is written as its text.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                var quantity = concept as IQuantity;
                if (quantity != null)
                {
                    var value = quantity.Value;
                    string unit;
                    IQuantity displayUnit;
                    // When UnitProvider.Default knows a display unit for this quantity type, the
                    // number is converted to it. Otherwise the stored Value is written unchanged.
                    if (UnitProvider.Default.TryGetDisplayUnit(quantity.GetType(), out displayUnit, out unit))
                    {
                        value = quantity.ConvertTo(displayUnit);
                    }

                    rowValue.AppendChild(CreateCell(value));
                    return;
                }

                rowValue.AppendChild(CreateCell(concept.ToString()));
                return;
            }

            // References are written as their text form whatever property is named, so reflection
            // is never attempted on them.
            var reference = concept as IReference;
            if (reference != null)
            {
                rowValue.AppendChild(CreateCell(concept.ToString()));
                return;
            }

            // The property is read by name through reflection on the runtime type. A missing
            // property throws, and the exception is caught in GenerateReport.
            var value2 = concept.GetType().GetProperty(propertyName).GetValue(concept);
            if (value2 == null)
            {
                // A null value still writes an empty text cell, which keeps later cells in their
                // columns.
                rowValue.AppendChild(CreateCell(string.Empty));
                return;
            }

            // Points, vectors and positions each write three cells in X, Y, Z order, so they match
            // the three headers created for them.
            if (value2 is Point3D)
            {
                rowValue.AppendChild(CreateCell(((Point3D)value2).X));
                rowValue.AppendChild(CreateCell(((Point3D)value2).Y));
                rowValue.AppendChild(CreateCell(((Point3D)value2).Z));
            }
            else if (value2 is Vector3D)
            {
                rowValue.AppendChild(CreateCell(((Vector3D)value2).X));
                rowValue.AppendChild(CreateCell(((Vector3D)value2).Y));
                rowValue.AppendChild(CreateCell(((Vector3D)value2).Z));
            }
            else if (value2 is Position3D)
            {
                rowValue.AppendChild(CreateCell(((Position3D)value2).X.Value));
                rowValue.AppendChild(CreateCell(((Position3D)value2).Y.Value));
                rowValue.AppendChild(CreateCell(((Position3D)value2).Z.Value));
            }
            else
            {
                var quantity = value2 as IQuantity;
                if (quantity != null)
                {
                    var value = quantity.Value;
                    string unit;
                    IQuantity displayUnit;
                    // The value is converted using UnitProvider.Default. The header for the same
                    // column takes its unit label from the current workspace instead.
                    if (UnitProvider.Default.TryGetDisplayUnit(quantity.GetType(), out displayUnit, out unit))
                    {
                        value = quantity.ConvertTo(displayUnit);
                    }

                    rowValue.AppendChild(CreateCell(value));
                    return;
                }

                // Other values go through the object overload: doubles become numeric cells and
                // everything else becomes text.
                rowValue.AppendChild(CreateCell(value2));
            }
        }

        /// <summary>
        /// Creates the rows.
        /// </summary>
        /// <param name="sheetData">The sheet data.</param>
        /// <param name="concept">The concept.</param>
        /// <param name="properties">The properties.</param>
        private void CreateRows(SheetData sheetData, object concept, IEnumerable<Property> properties)
        {
            var propertyList = properties as IList<Property> ?? properties.ToList();

            // Return if the table is the only data
            if (propertyList.All(p => p is TableProperty))
            {
                return;
            }

            // Scalar properties are laid out side by side, with a single header row directly above
            // a single value row.
            var headerRow = sheetData.AppendChild(new Row());
            var valueRow = sheetData.AppendChild(new Row());
            foreach (var property in propertyList.Where(p => !(p is TableProperty)))
            {
                var header = property.Header;
                // The header shape is chosen from the property's current value on this concept, so
                // headers and values come from the same object.
                var value = concept.GetType().GetProperty(property.Name).GetValue(concept);
                if (value is Point3D || value is Vector3D)
                {
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} X", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Y", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Z", header)));
                }
                else if (value is Position3D)
                {
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} X [m]", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Y [m]", header)));
                    headerRow.AppendChild(this.CreateCell(string.Format("{0} Z [m]", header)));
                }
                else
                {
                    var quantity = value as IQuantity;
                    if (quantity != null)
                    {
                        var currentWorkspace = workspaceService.GetCurrentWorkspace();
                        if (currentWorkspace != null)
                        {
                            var displayUnit = currentWorkspace.GetDisplayUnit(quantity.GetType());
                            header = string.Format("{0} [{1}]", header, displayUnit);
                        }
                    }

                    headerRow.AppendChild(this.CreateCell(header));
                }

                // The value is written right after its header, so each property's cells line up
                // with its header cells.
                this.AppendValue(valueRow, concept, property.Name);
            }
        }

        /// <summary>
        /// Creates the rows for table properties.
        /// </summary>
        /// <param name="sheetData">The sheet data.</param>
        /// <param name="concept">The concept.</param>
        /// <param name="properties">The properties.</param>
        private void CreateTablePropertyRows(SheetData sheetData, object concept, IEnumerable<Property> properties)
        {
            // Each table property becomes its own block: a header row followed by one row per list
            // element. Blocks are stacked below the scalar rows in property order.
            foreach (var property in properties.Where(p => p is TableProperty))
            {
                Row headerRow = sheetData.AppendChild(new Row());
                Row valueRow = sheetData.AppendChild(new Row());

                var tableProperty = property as TableProperty;
                if (tableProperty != null)
                {
                    var conceptProperty = concept.GetType().GetProperty(tableProperty.Name);
                    // A property value that is not an IList, or is null, still leaves an empty
                    // header row and an empty value row in the sheet.
                    var rows = conceptProperty.GetValue(concept) as IList;
                    foreach (var column in tableProperty.TableColumns)
                    {
                        string header = column.Header;

                        // Add headers from first table row property
                        if (rows != null && rows.Count > 0)
                        {
                            var valueObject = rows[0]; 
                            // A column with no name describes the element itself rather than one
                            // of its properties. AppendValue handles the same case the same way,
                            // so headers and values agree.
                            var value = string.IsNullOrWhiteSpace(column.Name) ? valueObject : valueObject.GetType().GetProperty(column.Name).GetValue(valueObject);
                            if (value is Point3D || value is Vector3D)
                            {
                                headerRow.AppendChild(this.CreateCell(string.Format("{0} X", header))); 
                                headerRow.AppendChild(this.CreateCell(string.Format("{0} Y", header))); 
                                headerRow.AppendChild(this.CreateCell(string.Format("{0} Z", header)));
                            }
                            else if (value is Position3D)
                            {
                                headerRow.AppendChild(this.CreateCell(string.Format("{0} X [m]", header))); 
                                headerRow.AppendChild(this.CreateCell(string.Format("{0} Y [m]", header))); 
                                headerRow.AppendChild(this.CreateCell(string.Format("{0} Z [m]", header)));
                            }
                            else
                            {
                                var quantity = value as IQuantity;
                                if (quantity != null)
                                {
                                    var currentWorkspace = workspaceService.GetCurrentWorkspace();
                                    if (currentWorkspace != null)
                                    {
                                        var displayUnit = currentWorkspace.GetDisplayUnit(quantity.GetType());
                                        header = string.Format("{0} [{1}]", header, displayUnit);
                                    }
                                }

                                headerRow.AppendChild(this.CreateCell(header));
                            }
                        }
                    }

                    // Add row values
                    if (rows != null)
                    {
                        // Each element writes one cell group per column and then starts a new row,
                        // so every block ends with an empty row.
                        foreach (var row in rows)
                        {
                            foreach (var column in tableProperty.TableColumns)
                            {
                                AppendValue(valueRow, row, column.Name);
                            }

                            valueRow = sheetData.AppendChild(new Row());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new cell.
        /// </summary>
        /// <param name="cellValue">The cell value.</param>
        /// <returns>Return a cell object.</returns>
        private Cell CreateCell(string cellValue)
        {
            // Inline strings keep the text inside the cell itself, so the workbook needs no
            // shared-string table.
            var inlineStringCell = new Cell { DataType = CellValues.InlineString };
            var inlineString = new InlineString();
            var text1 = new DocumentFormat.OpenXml.Spreadsheet.Text { Text = cellValue };

            inlineString.AppendChild(text1);
            inlineStringCell.AppendChild(inlineString);

            return inlineStringCell;
        }

        /// <summary>
        /// Creates a new cell.
        /// </summary>
        /// <param name="cellValue">The cell value.</param>
        /// <returns>Returns a cell object.</returns>
        private Cell CreateCell(double cellValue)
        {
            // Excel cannot store NaN or infinity as numbers, so both are written as the text
            // "NaN".
            if (double.IsNaN(cellValue) || double.IsInfinity(cellValue))
            {
                // If double is NaN - create a string cell
                return CreateCell(double.NaN.ToString(CultureInfo.InvariantCulture));
            }

            var cell = new Cell { DataType = CellValues.Number };
            // The invariant culture keeps the decimal separator a period, as the file format
            // requires, whatever the machine's locale is.
            var cellValueObject = new CellValue { Text = cellValue.ToString(CultureInfo.InvariantCulture) };
            cell.AppendChild(cellValueObject);

            return cell;
        }

        /// <summary>
        /// Creates a new cell.
        /// If the cell is of type double, it calls the CreateCell(double cellValue) method.
        /// </summary>
        /// <param name="cellValue">The cell value.</param>
        /// <returns>Returns a cell object.</returns>
        private Cell CreateCell(object cellValue)
        {
            // Only a boxed double becomes a numeric cell. Other numeric types such as int are
            // written as text through ToString.
            return cellValue is double ? CreateCell((double)cellValue) : CreateCell(cellValue.ToString());
        }

        /// <summary>
        /// Sets valid excel worksheet names where names must be unique and worksheets
        /// <see cref="MaxWorksheetNameLength"/> characters long max.
        /// </summary>
        /// <param name="sheets">The sheets.</param>
        /// <remarks>See Excel naming rules: http://support.microsoft.com/kb/825100 </remarks>
        private void GenerateWorksheetName(Sheets sheets)
        {
            // Names longer than 31 characters are truncated first, so duplicate detection works on
            // the final, shortened names.
            foreach (var sheet in sheets.Elements <Sheet>())
            {   // Make sure names are not too long
                if (sheet.Name.Value.Length > MaxWorksheetNameLength)
                {
                    sheet.Name = sheet.Name.Value.Substring(0, MaxWorksheetNameLength).Replace("/", "_");
                }
            }

            // Sheets are grouped by exact name, and only names that occur more than once are kept
            // for renaming.
            var dupNames = from sheet in sheets.Elements<Sheet>()
                           let sheetName = sheet.Name.Value
                           group sheet by sheetName into n
                           let count = n.Count()
                           select new { Name = n.Key, Count = count };

            var dupNames1 = dupNames
                .Where(n => n.Count > 1)
                .Select(n => n.Name)
                .ToList();

            // Every sheet in a duplicate group is renamed, including the first one. Appending "_"
            // and the unique sheet id tells them apart, for example two sheets named "Beam_Forces"
            // with ids 2 and 5 become "Beam_Forces_2" and "Beam_Forces_5".
            foreach (var s in sheets.Elements<Sheet>())
            {                
                if (dupNames1.Contains(s.Name.Value))
                {
                    // A name of 28 or more characters is cut to 28 before the suffix is added, so
                    // a one-digit id gives a 30-character name.
                    if (s.Name.Value.Length >= 28)
                    {
                        s.Name = string.Format("{0}_{1}", s.Name.Value.Substring(0, 28), s.SheetId);
                    }
                    else
                    {
                        s.Name = string.Format("{0}_{1}", s.Name.Value, s.SheetId);
                    }
                }
            }
        }
        #endregion Private methods

        private readonly IWorkspaceService workspaceService;
        /// <summary>
        /// Excel's upper limit on worksheet name length, applied in GenerateWorksheetName.
        /// </summary>
        private const int MaxWorksheetNameLength = 31;
    }
}
