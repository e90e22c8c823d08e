/*
 * Finds the Word table inside a block content control and sorts its rows into template rows that
 * later report filling can copy. ExecuteTask and the static Execute apply the same rules. Each
 * walks the table's rows in order. A row with no content control or picture becomes a heading row.
 * Other rows fill the outer, group and heading slots in turn, depending on the table design type,
 * and then become data rows. ExecuteTask reads its inputs from the execution context and writes
 * results back under keys named by its properties, while Execute returns them through out
 * parameters and adds problems to the error list it is given.
 */
using System.Collections;
using System.Linq;
using DocumentFormat.OpenXml;
using GALDALOR.Common;
using DocumentFormat.OpenXml.Wordprocessing;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    /// <summary>
    /// Each string property names a context key rather than holding data, so one task class can
    /// serve several tables in the same context.
    /// </summary>
    public class UpdateTable : Task
    {
        /// <summary>
        /// Key of the context entry that should hold the SdtBlock; a value of any other type
        /// becomes null through the as-cast, which records the "ReportDocumentItem or table not
        /// found" error.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "TableContentControl")]
        public string TableContentControl { get; set; }

        /// <summary>
        /// Key of the context entry holding the TableDesignType; ExecuteTask falls back to the key
        /// "tableType" when this is empty.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Undefined, "TableType")]
        public string TableType { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "TableObject")]
        public string TableObject { get; set; }

        /// <summary>
        /// Output key for the outer group row; defaults to "tableOuterGroupTemplate" when empty.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "TableOuterGroupTemplate")]
        public string TableOuterGroupTemplate { get; set; }

        /// <summary>
        /// Output key for the heading template, which is stored as a single TableRow or as an
        /// ArrayList of rows.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "TableHeadingRowTemplate")]
        public string TableHeadingRowTemplate { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "TableGroupRowTemplate")]
        public string TableGroupRowTemplate { get; set; }

        /// <summary>
        /// Output key for the data template, which is stored as a single TableRow or as an
        /// ArrayList of rows.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "TableDataRowTemplate")]
        public string TableDataRowTemplate { get; set; }

        /// <summary>
        /// Output key for the element that follows the content control.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.Undefined, "NextDocumentChild")]
        public string NextDocumentChild { get; set; }

        /// <summary>
        /// Reads the control and design type from the context, classifies the rows, then writes
        /// every output key, storing nulls when something was not found.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            var controlElements = context[TableContentControl] as SdtBlock;
            OpenXmlElement nextDocItem = null;

            if (string.IsNullOrEmpty(TableType))
            {
                TableType = "tableType";
            }

            // A missing entry, or one that is not a TableDesignType, counts as ItemTable.
            TableDesignType tableType = (context[TableType] is TableDesignType) ? (TableDesignType)context[TableType] : TableDesignType.ItemTable; 

            Table tableObject = null;
            TableRow outerRow = null;
            TableRow groupRow = null;
            TableRow headingRow = null;
            TableRow dataRow = null;
            ArrayList headingRowList = new ArrayList();
            ArrayList dataRowList = new ArrayList();

            if (controlElements != null)
            {
                // Only the first table directly inside the control's content block is examined.
                tableObject = controlElements.SdtContentBlock.GetFirstChild<Table>();

                // These three flags pick which slot the next control-bearing row fills: the first
                // false one, checked in the order outer, group, heading; once all are true, the
                // row is a data row.
                bool outerFound;
                bool headingRowFound = false; //some tables have multiple headings. 
                bool groupRowFound;

                // GroupedGroupTable leaves outer and group open, so its first two control rows
                // become the outer and group templates. GroupTable leaves only group open.
                // ItemTable and any other type leave both closed, so the first control row is a
                // heading unless a plain row came first.
                if (tableType == Report.ObjectModel.TableDesignType.GroupedGroupTable)
                {
                    outerFound = groupRowFound = false; //if grouped, 1st row is a group-row
                }
                else if (tableType == Report.ObjectModel.TableDesignType.GroupTable)
                {
                    outerFound = true; //no separate outer border
                    groupRowFound = false;
                }
                else
                {
                    outerFound = groupRowFound = true; //1st row is titled header
                }

                if (tableObject != null)
                {
                    // Only direct TableRow children are classified, but the checks below search
                    // each row's whole subtree.
                    foreach (OpenXmlElement element in tableObject.ChildElements.Where(child => child is TableRow))
                    {
                        var sdtControlElements = element.Descendants<SdtRun>();
                        var sdtBlockElements = element.Descendants<SdtBlock>();
                        var sdtBlockImages = element.Descendants<SdtContentPicture>();
                        //row contains any control element it coults a dataRow
                        if ((sdtControlElements.Any() || sdtBlockElements.Any() || sdtBlockImages.Any()))
                        {
                            //for data-containing row, examine our situation and store template in the right thing
                            if (!outerFound)
                            {
                                outerFound = true;
                                outerRow = (TableRow)element;
                            }
                            else if (!groupRowFound)
                            {
                                groupRowFound = true;
                                groupRow = (TableRow)element;
                            }
                            else if (!headingRowFound)
                            {
                                headingRowFound = true;
                                headingRow = (TableRow)element;
                                headingRowList.Add(headingRow);
                            }
                            else
                            {
                                dataRow = (TableRow)element;
                                dataRowList.Add(dataRow);
                            }
                        }
                        else
                        {
                            // A plain row always counts as a heading, even after data rows, and it
                            // closes the heading slot. For example, an ItemTable with a plain
                            // title row and two control rows gives one heading and two data rows.
                            headingRowFound = true;
                            headingRow = (TableRow)element;
                            headingRowList.Add(headingRow);
                        }
                    }
                }
                else
                {
                    RuleErrorList.Add(context, "Error in task UpdateTable: tableobject not found", "Error in updating Word report template file", MessageType.Error);
                }

                // Prefers the control's own next sibling and falls back to its parent's next
                // sibling, which covers a control wrapped in another element.
                nextDocItem = controlElements.NextSibling() ?? controlElements.Parent.NextSibling();
                if (nextDocItem == null)
                {
                    // As a last resort the control's own last child is used.
                    nextDocItem = controlElements.LastChild;
                }

                if (nextDocItem == null)
                {
                    RuleErrorList.Add(context, "Error in task UpdateTable: Next ReportDocumentItem not found", "Error in updating Word report template file", MessageType.Error);
                }
            }
            else
            {
                RuleErrorList.Add(context, "Error in task UpdateTable: ReportDocumentItem or table not found", "Error in updating Word report template file", MessageType.Error);
            }

            // Defaults for the output keys are set only after the search, and only for keys left
            // empty.
            if (string.IsNullOrEmpty(TableOuterGroupTemplate))
            {
                TableOuterGroupTemplate = "tableOuterGroupTemplate";
            }

            if (string.IsNullOrEmpty(TableHeadingRowTemplate))
            {
                TableHeadingRowTemplate = "tableHeadingRowTemplate";
            }

            if (string.IsNullOrEmpty(TableGroupRowTemplate))
            {
                TableGroupRowTemplate = "tableGroupRowTemplate";
            }

            if (string.IsNullOrEmpty(TableDataRowTemplate))
            {
                TableDataRowTemplate = "tableDataRowTemplate";
            }

            if (string.IsNullOrEmpty(NextDocumentChild))
            {
                NextDocumentChild = "nextDocumentChild";
            }

            // The table entry is set even when the table was not found, so a value left from an
            // earlier run under this key is replaced with null.
            context[TableObject] = tableObject;
            context[TableOuterGroupTemplate] = outerRow;
            // With two or more heading rows the whole ArrayList is stored, otherwise the single
            // row or null, so consumers must check whether they got a TableRow or a list.
            if (headingRowList.Count > 1)
            {
                context[TableHeadingRowTemplate] = headingRowList;
            }
            else
            {
                context[TableHeadingRowTemplate] = headingRow;
            }
            context[TableGroupRowTemplate] = groupRow;
            // The data template uses the same rule: two matching rows give an ArrayList, one gives
            // that TableRow, none gives null.
            if (dataRowList.Count > 1)
            {
                context[TableDataRowTemplate] = dataRowList;
            }
            else
            {
                context[TableDataRowTemplate] = dataRow;
            }
            context[NextDocumentChild] = nextDocItem;
        }

        /// <summary>
        /// Static form of the same classification for callers without an execution context; header
        /// and templateRow come out as a TableRow, an ArrayList or null, just as in the context
        /// version.
        /// </summary>
        public static void Execute(SdtBlock currDocItem, TableDesignType tableType, RuleErrorList errorList, out Table tableObject, out TableRow outerRow, out TableRow groupRow,
                                                                                                                out object header, out object templateRow, out OpenXmlElement nextDocItem)
        {
            SdtBlock controlElements = currDocItem;
            // Every out parameter is set before any branch, so a call with a null control still
            // returns all nulls alongside the recorded error.
            nextDocItem = null;
            header = null;
            tableObject = null;
            outerRow = null;
            groupRow = null;
            TableRow headerRow = null;
            TableRow dataRow = null;
            ArrayList headingRowList = new ArrayList();
            ArrayList dataRowList = new ArrayList();

            if (controlElements != null)
            {
                // tObject holds the same table as the out parameter, so the lambda below never
                // reads an out parameter.
                Table tObject = controlElements.SdtContentBlock.GetFirstChild<Table>();
                tableObject = tObject;

                bool outerFound;
                bool headingRowFound = false; //some tables have multiple headings. 
                bool groupRowFound;

                // These are the same per-type start flags as in ExecuteTask, so changes to one
                // must be mirrored in the other to keep both entry points in step.
                if (tableType == Report.ObjectModel.TableDesignType.GroupedGroupTable)
                {
                    outerFound = groupRowFound = false; //if grouped, 1st row is a group-row
                }
                else if (tableType == Report.ObjectModel.TableDesignType.GroupTable)
                {
                    outerFound = true; //no separate outer border
                    groupRowFound = false;
                }
                else
                {
                    outerFound = groupRowFound = true; //1st row is titled header
                }

                if (tableObject != null)
                {
                    foreach (OpenXmlElement element in tObject.ChildElements.Where(child => child is TableRow))
                    {
                        var sdtControlElements = element.Descendants<SdtRun>();
                        var sdtBlockElements = element.Descendants<SdtBlock>();
                        var sdtBlockImages = element.Descendants<SdtContentPicture>();
                        //row contains any control element it coults a dataRow
                        if ((sdtControlElements.Any() || sdtBlockElements.Any() || sdtBlockImages.Any()))
                        {
                            //for data-containing row, examine our situation and store template in the right thing
                            if (!outerFound)
                            {
                                outerFound = true;
                                outerRow = (TableRow)element;
                            }
                            else if (!groupRowFound)
                            {
                                groupRowFound = true;
                                groupRow = (TableRow)element;
                            }
                            else if (!headingRowFound)
                            {
                                headingRowFound = true;
                                headerRow = (TableRow)element;
                                headingRowList.Add(headerRow);
                            }
                            else
                            {
                                dataRow = (TableRow)element;
                                dataRowList.Add(dataRow);
                            }
                        }
                        else
                        {
                            headingRowFound = true;
                            headerRow = (TableRow)element;
                            headingRowList.Add(headerRow);
                        }
                    }
                }
                else
                {
                    // Errors go into the list the caller passed in, as Message objects with no
                    // context argument.
                    errorList.Add(new Message("Error in task UpdateTable: tableobject not found", "Error in updating Word report template file", MessageType.Error, null));
                }

                // Finds the element after the control by the same sibling, parent sibling, then
                // last child order as ExecuteTask.
                nextDocItem = controlElements.NextSibling() ?? controlElements.Parent.NextSibling();
                if (nextDocItem == null)
                {
                    nextDocItem = controlElements.LastChild;
                }

                if (nextDocItem == null)
                {
                    errorList.Add(new Message("Error in task UpdateTable: Next ReportDocumentItem not found", "Error in updating Word report template file", MessageType.Error, null));
                }
            }
            else
            {
                errorList.Add(new Message("Error in task UpdateTable: ReportDocumentItem or table not found", "Error in updating Word report template file", MessageType.Error, null));
            }

            // header follows the same shape rule as the context version: two or more headings give
            // the ArrayList, otherwise one TableRow or null.
            if (headingRowList.Count > 1)
            {
                header = headingRowList;
            }
            else
            {
                header = headerRow;
            }

            // templateRow is assigned on every path, which the compiler requires of an out
            // parameter before return.
            if (dataRowList.Count > 1)
            {
                templateRow = dataRowList;
            }
            else
            {
                templateRow = dataRow;
            }
        }
    }
}
