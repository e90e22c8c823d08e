/*
 * Finds the table inside a block content control and picks out two template rows for later tasks
 * that fill the table. The first row is treated as the header and skipped. The second becomes the
 * group row template and the third the data row template; any further rows are ignored. The table
 * and both rows are stored in the context under the keys named by the string properties. If the
 * content control is not found, a critical error is added and an exception is thrown.
 */
using System.Linq;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;
using DocumentFormat.OpenXml.Wordprocessing;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    public class UpdateGroupTable : Task
    {
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "TableContentControl")]
        public string TableContentControl { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "TableObject")]
        public string TableObject { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "TableGroupRowTemplate")]
        public string TableGroupRowTemplate { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Item, "TableDataRowTemplate")]
        public string TableDataRowTemplate { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // The context value must be a block-level SdtBlock; any other type is treated the same
            // as a missing value.
            var tableContentCtrl = context[TableContentControl] as SdtBlock;
            Table table;
            TableRow groupRowTemplate;
            TableRow dataRowTemplate;
            if (tableContentCtrl != null)
            {
                // Only the first table placed directly inside the content control is used.
                table = tableContentCtrl.SdtContentBlock.GetFirstChild<Table>();

                groupRowTemplate = null;
                dataRowTemplate = null;
                var headerRowDone = false;
                var groupRowDone = false;
                // Rows are read in document order. Example: a table with a header row and a single
                // group row leaves dataRowTemplate null; a table with only one row leaves both
                // templates null.
                foreach (var element in table.ChildElements.Where(child => child is TableRow))
                {
                    if (!headerRowDone)
                    {
                        headerRowDone = true;
                        continue;
                    }
                    if (!groupRowDone)
                    {
                        groupRowTemplate = (TableRow)element;
                        groupRowDone = true;
                        continue;
                    }
                    dataRowTemplate = (TableRow)element;
                    break;
                }
            }
            else
            {
                RuleErrorList.Add(context, "Error in task UpdateGroupTable: ReportDocumentItem or value not found",
                    "Error in updating Word report template file", MessageType.Critical);
                throw new MelvenixException(Name + ": UpdateReportDocumentValue failed!", null, null, MessageType.Critical);
            }

            // The stored rows are the same objects that stay in the table; nothing is cloned or
            // removed here.
            context[TableObject] = table;
            context[TableGroupRowTemplate] = groupRowTemplate;
            context[TableDataRowTemplate] = dataRowTemplate;
        }

    }
}
