/*
 * Renders the ship's cross section at a given x position into a PNG file for a report, optionally
 * coloured by one column of a result table. ExecuteTask resolves each input through the execution
 * context, where several properties are keys whose context value is used when present and whose
 * own text is used otherwise. It then builds the output path under an Images folder, picks the
 * picture size and drawing mode, and calls SavePicture. SavePicture prepares a ResultPlot sheet,
 * binds the table column for plate or stiffener mode, draws into a bitmap and writes it. Any
 * exception is logged to RuleErrorList and not rethrown.
 */
using System;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks
{
    /// <summary>
    /// Task for creating images
    /// </summary>
    public class CreateImage : Task
    {

        /// <summary>
        /// Each property holds a context key name marked as input from the context; ExecuteTask
        /// replaces some empty ones with fixed default key names.
        /// </summary>
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "CrossSectionComp")]
        public string CrossSectionComp { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PictureName")]
        public string PictureName { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PicturePath")]
        public string PicturePath { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PictureSize")]
        public string PictureSize { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "XPosition")]
        public string XPosition { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "TableRowNumber")]
        public string TableRowNumber { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "TableName")]
        public string TableName { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "TableColumnName")]
        public string TableColumnName { get; set; }
        [GALDALOR.ShipRules.Common.TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "DrawingMode")]
        public string DrawingMode { get; set; }
        /// <summary>
        /// Execution of the task.
        /// </summary>
        /// <param name="context">The execution context.</param>
        protected override void ExecuteTask(IExecutionContext context)
        {
            try
            {
                base.ExecuteTask(context);

                //default input
                if (string.IsNullOrEmpty(CrossSectionComp))
                    CrossSectionComp = "crossSectionComp";
                // Empty keys fall back to fixed default names; TableName, TableColumnName and
                // DrawingMode get no default, so leaving them empty means no table, the
                // MinRemFatLife column and DrawMode.None.
                if (string.IsNullOrEmpty(PictureName))
                    PictureName = "pictureName";
                if (string.IsNullOrEmpty(PicturePath))
                    PicturePath = "picturePath";
                if (string.IsNullOrEmpty(PictureSize))
                    PictureSize = "pictureSize";
                if (string.IsNullOrEmpty(XPosition))
                    XPosition = "xPosition";
                if (string.IsNullOrEmpty(TableRowNumber))
                    TableRowNumber = "tableRowNumber";

                //parameters
                CrossSectionComponent crosssectioncomp = context[CrossSectionComp] as CrossSectionComponent ?? new CrossSectionComponent();
                // A string stored under the key wins; when the key holds no string, the key text
                // is used literally, so PictureName "Hull" with no context entry gives a file
                // named Hull.
                string pictureName = context[PictureName] as string ?? PictureName;
                string picturePath = context[PicturePath] as string ?? PicturePath;
                // A separator is appended only to paths longer than one character that do not
                // already end in a slash or backslash, so "C:\out" becomes "C:\out/" while
                // "C:\out\" and a one-character path stay as they are.
                if (!string.IsNullOrEmpty(picturePath) && picturePath.Length > 1)
                    if (!picturePath.EndsWith(@"\") && !picturePath.EndsWith(@"/"))
                        picturePath = picturePath + @"/";


                // -999 marks that no row number was supplied; only a boxed long or int under the
                // key replaces it, and any other type leaves it unchanged.
                long tableRowNumber = -999;
                if (context[TableRowNumber] is Int64)
                    tableRowNumber = (Int64)context[TableRowNumber];
                if (context[TableRowNumber] is int)
                    tableRowNumber = (int)context[TableRowNumber];

                //printing path
                string checkpath = picturePath;
                // When the parent folder exists, pictures go to its Images subfolder, created on
                // first use; when it does not, an error is recorded and the task carries on with
                // the unchanged path.
                if (Directory.Exists(checkpath))
                {
                    picturePath = picturePath + @"Images/";
                    if (!Directory.Exists(picturePath))
                        Directory.CreateDirectory(picturePath);

                }
                else
                {
                    //problem parent path
                    RuleErrorList.Add(context, $"Error in task CreateImage: parent Path for pictures not found: {checkpath}", "Error when updating Word report template file", MessageType.Error);
                }

                string path = picturePath + pictureName;

                // Only positive row numbers become part of the file name: name "Hull" with row 3
                // gives "Hull3.png", while the -999 default or 0 gives "Hull.png".
                if (tableRowNumber > 0)
                    path = path + tableRowNumber + ".png";
                else
                    path += ".png";

                //run
                if (!string.IsNullOrEmpty(PictureName))
                {
                    // A missing Ship is replaced by an empty one, so the cross-section lookup
                    // below is made on an object.
                    Ship ship = context["Ship"] as Ship ?? new Ship();
                    string xpos = context[XPosition] as string ?? XPosition;

                    var crs = ship.CrossSections.GetCrossectionAtPos(xpos);
                    var rect = new Rectangle();
                    // Only a Rectangle stored under the PictureSize key is honoured; otherwise an
                    // 800 by 640 rectangle at the origin is used and written back under that key,
                    // so later reads of the same key find it.
                    if (context[PictureSize] is Rectangle)
                        rect = (Rectangle)context[PictureSize];
                    else
                    {
                        rect = new Rectangle(0, 0, 800, 640);
                        context[PictureSize] = rect;
                    }
                    DrawMode drawmode = DrawMode.None;
                    // The mode comes from the context string under the DrawingMode key, or from
                    // the key text itself; only the exact, case-sensitive strings "Plates" and
                    // "Stiffeners" switch away from DrawMode.None.
                    if (!string.IsNullOrEmpty(DrawingMode))
                    {
                        string drawmodestring = context[DrawingMode] as string;
                        if (string.IsNullOrEmpty(drawmodestring))
                            drawmodestring = DrawingMode;
                        if (drawmodestring == "Plates")
                            drawmode = DrawMode.PlateMode;
                        else if (drawmodestring == "Stiffeners")
                            drawmode = DrawMode.StiffenerMode;
                    }

                  MTable table = null;
                    // The table is looked up only when TableName is set, and it stays null if the
                    // context entry is missing or is not an MTable.
                    if(TableName!=null && !string.IsNullOrEmpty(TableName))
                        table = context[TableName] as MTable;

                  string columnname = "MinRemFatLife";
                    // When TableColumnName is set, its context string is used, and if that is
                    // empty the key text itself becomes the column name; when it is not set,
                    // MinRemFatLife remains.
                    if (!string.IsNullOrEmpty(TableColumnName))
                        columnname = context[TableColumnName] as string;
                    if (string.IsNullOrEmpty(columnname))
                        columnname = TableColumnName;

                    SavePicture(context,rect, path, drawmode,crs, crosssectioncomp,table,columnname);
                }
                else
                {
                    RuleErrorList.Add(context, $"Error in task CreateImage: ReportDocumentItem or picture not found", $"Error in updating Word report template file", MessageType.Error);
                }
            }
            catch (Exception ex)
            {
                // Any exception from input handling, drawing or saving ends the task here and is
                // recorded with its message instead of being rethrown.
                Console.WriteLine("Fail to create image for report.");
                RuleErrorList.Add(context, "Fail to create image for report.", ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// Draws the cross section into a bitmap of rect's size and saves it as a PNG at path. In
        /// DrawMode.None the sheet only selects the cross section and clears its view case. In
        /// plate or stiffener mode it binds the sheet to the table, makes columnNameToPlot the
        /// current column, gives a dummy column a numeric range and generates plate or stiffener
        /// graphics before drawing.
        /// </summary>
        private void SavePicture(IExecutionContext context, Rectangle rect, string path, DrawMode drawMode,
            MCrossSection currentCrS, CrossSectionComponent sectionComponent,MTable nauticusHullMTable,
            string columnNameToPlot)
        {
            var resultPlot = new ResultPlot();
            {
                resultPlot.PlotType = EnumPlotType.GlobalPlot;
                resultPlot.ScanningType = EnumScanningType.ScanElementsOnly;
                resultPlot.Sheet = new Sheet();
                resultPlot.Sheet.DrawRect = rect;
            }

            if (drawMode == DrawMode.None)
            {
                resultPlot.Sheet.OnSelectObject(currentCrS, null);
                resultPlot.Sheet.ViewCase = null;
            }
            else
            {
                MStatus status = null;

                if (currentCrS != null)
                {
                    if (currentCrS.StatusList != null)
                    {
                        // Plate mode takes the first status of the cross section and stiffener
                        // mode the second, when the list is long enough; otherwise a new status of
                        // the matching object type is built around the table.
                        if (drawMode == DrawMode.PlateMode)
                        {
                            if (currentCrS.StatusList.Count > 0)
                            {
                                status = currentCrS.StatusList[0];
                            }
                        }

                        if (drawMode == DrawMode.StiffenerMode)
                        {
                            if (currentCrS.StatusList.Count > 1)
                            {
                                status = currentCrS.StatusList[1];
                            }
                        }
                    }
                }

                if (status == null)
                {
                    status = new MStatus();
                    if (drawMode == DrawMode.PlateMode)
                        status.ObjectType = MStatusObjectTypes.Plate;
                    if (drawMode == DrawMode.StiffenerMode)
                        status.ObjectType = MStatusObjectTypes.Stiffener;

                    status.StatusTable = nauticusHullMTable;

                }

                // Plate and stiffener mode need a table: with a null table, the TableInfo access
                // below throws a NullReferenceException, which ExecuteTask's handler records.
                resultPlot.Sheet.OnSelectObject(nauticusHullMTable, null);

                // Without TableInfo the index stays 0 and only an error entry is added; a column
                // name unknown to the table gives -1, which stops the picture with an exception.
                int columnIndex = 0;
                if (nauticusHullMTable.TableInfo != null)
                {
                    columnIndex = nauticusHullMTable.TableInfo.Columns.GetColumnIndex(columnNameToPlot);
                }
                else
                {
                    RuleErrorList.Add(context, $"Error in task CreateImage: Table info is not found", $"Error in updating Word report template file", MessageType.Error);
                }
                if (columnIndex == -1)
                    throw new Exception("Column " + columnNameToPlot + " has not been found.");

                
                if (nauticusHullMTable.TableInfo != null)
                {
                    nauticusHullMTable.TableInfo.CurrentColumn = columnIndex;
                    // A negative row ID column is reset to point at the first column.
                    if (nauticusHullMTable.TableInfo.RowIDColumn < 0)
                                          nauticusHullMTable.TableInfo.RowIDColumn = 0;
                }
                

                if (drawMode != DrawMode.None)
                {
                    if (nauticusHullMTable.TableInfo != null)
                    {

                        MColumn column = (nauticusHullMTable.TableInfo.Columns)[columnIndex];

                        // A dummy column is turned numeric with a range of 0 to 50, narrowed to 0
                        // to 1.25 when the column name contains "D_"; the change is made on the
                        // table object taken from the context, so it outlasts this task.
                        if (column.ColumnType == MEnumColumnType.Dummy)
                        {
                            column.ColumnType = MEnumColumnType.Numeric;
                            column.Min = 0;
                            column.Max = 50;
                            if (columnNameToPlot.Contains("D_"))
                                column.Max = 1.25;
                        }
                    }
                }


                if (drawMode == DrawMode.PlateMode)
                {
                    resultPlot.GeneratePlateGraphics(currentCrS, nauticusHullMTable);
                }

                if (drawMode == DrawMode.StiffenerMode)
                {
                    resultPlot.GenerateStiffenerGraphics(currentCrS, nauticusHullMTable);
                }         
            }

            // The bitmap is cleared to white before drawing, so areas the sheet leaves untouched
            // come out white rather than transparent in the PNG.
            var bmp = new Bitmap(rect.Width, rect.Height);
            Graphics graph = Graphics.FromImage(bmp);

            graph.Clear(Color.White);
            resultPlot.Sheet.DrawCrossSectionWithMode(graph, rect, drawMode, currentCrS, sectionComponent);
            bmp.Save(path, ImageFormat.Png);
            graph.Dispose();
            bmp.Dispose();
        }
    }
}
