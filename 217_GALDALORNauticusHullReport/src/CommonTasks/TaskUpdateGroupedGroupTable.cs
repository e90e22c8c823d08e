/*
 * Fills a Word table with three nested levels of rows. For each group in the data source it copies
 * a header row and a group template row; for each entry of that group, an entry row; and for each
 * object of that entry, an object row. UpdateTable first finds the table and its template rows.
 * GetDataRowOrSource then resolves the data, TaskUpdateTableRow fills every copied row, and
 * FinishTableUpdate runs last with the same templates.
 */
using System;
using System.Collections;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.Hull.Report.Tasks;
using GALDALOR.ShipRules.Common;
using Weldetec.TaskExecution;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{

    public class TaskUpdateGroupedGroupTable: TaskDiagramBase
    {
        public static bool RunLinkCompiled(
IExecutionContext dataPool, ref ConfigList configList,
ConfigItem groupConfig, object currDocItem, object parentObj,
object reportDoc, object picturePath,
ref object tableData,
ref bool isArrayData,
ref string valueName,
out DocumentFormat.OpenXml.OpenXmlElement nextDocChildAfterTable,
RuleErrorList errorList)
{
bool isContinue = true;
object tableHeaderRow = null;
TableRow templateRow1 = null;
TableRow templateRow2 = null;
object templateRow3 = null;
 dynamic currentItem = null;
 dynamic entries = null;
 dynamic entry = null;
System.Collections.ArrayList rowDataArray = null;
System.Collections.ArrayList groupRowData = null;
System.Collections.ArrayList entryRowData = null;
System.Collections.ArrayList headerRowData = null;
 object tableDataArray = null;
 dynamic groupItem = null;
 dynamic subItem = null;
 DocumentFormat.OpenXml.Wordprocessing.TableRow genRow = null;
 Table currTable = null;
int rowIndex = 0;
   // This must run first, because every later step uses the table and template rows it returns; it
   // also yields the element after the table, which is passed back to the caller.
   UpdateTable.Execute((dynamic)currDocItem, TableDesignType.GroupedGroupTable, errorList, out currTable, out templateRow1, out templateRow2, out tableHeaderRow, out templateRow3, out nextDocChildAfterTable);
GetDataRowOrSource.Execute(dataPool, groupConfig, ref valueName, errorList, out tableDataArray, out isArrayData);
// If the source is null or not array data, only the finish step runs.
if ((dynamic)tableDataArray != null && isArrayData)
{
    // Arrays are counted by Length and other collections by Count, both through dynamic dispatch;
    // the same pattern is used for entries and objects.
    int groupCount = (int)((tableDataArray is Array) ? ((dynamic)tableDataArray).Length : ((dynamic)tableDataArray).Count);
    for(int index3 = 0; index3 < groupCount; index3++)
    {
        groupItem = null;
        groupItem = ((dynamic)tableDataArray)[index3];
        // A header copy is requested once per group, before that group's own row.
        CopyTableDataRow.Execute(currTable, (dynamic)tableHeaderRow, ref genRow, errorList, out headerRowData);
        CopyTableDataRow.Execute(currTable, templateRow1, ref genRow, errorList, out groupRowData);
        if (groupRowData != null)
        {
            rowDataArray = groupRowData;
            currentItem = groupItem;
// rowIndex counts groups only, so the entry and object rows under the second group are all passed
// 2.
rowIndex++;
            TaskUpdateTableRow.RunLinkCompiled(currentItem, currDocItem, isContinue, ref configList, (dynamic)parentObj, (dynamic)reportDoc, rowDataArray, (dynamic)picturePath, rowIndex, errorList, null);

            // Entries is bound at runtime, so a group object without that member throws instead of
            // being skipped.
            entries = groupItem.Entries;
if (entries != null)
{
    int entryCount = (int)((entries is Array) ? entries.Length : entries.Count);
    for(int index4 = 0; index4 < entryCount; index4++)
    {
        entry = null;
        entry = entries[index4];
        CopyTableDataRow.Execute(currTable, templateRow2, ref genRow, errorList, out entryRowData);
        if (entryRowData != null)
        {
            rowDataArray = entryRowData;
            currentItem = entry;
            TaskUpdateTableRow.RunLinkCompiled(currentItem, currDocItem, isContinue, ref configList, (dynamic)parentObj, (dynamic)reportDoc, rowDataArray, (dynamic)picturePath, rowIndex, errorList, null);

            // tableData is a ref parameter, so after the loops the caller holds the Objects of the
            // last entry processed.
            tableData = entry.Objects;
            if ((dynamic)tableData != null)
            {
                int objectCount = (int)((tableData is Array) ? ((dynamic)tableData).Length : ((dynamic)tableData).Count);
                for(int index5 = 0; index5 < objectCount; index5++)
                {
                    subItem = null;
                    subItem = ((dynamic)tableData)[index5];
                    // rowDataArray is reused as the target here; when the copy gives null, that
                    // object is skipped.
                    CopyTableDataRow.Execute(currTable, (dynamic)templateRow3, ref genRow, errorList, out rowDataArray);
                    if (rowDataArray != null)
                    {
                        currentItem = subItem;
                        TaskUpdateTableRow.RunLinkCompiled(currentItem, currDocItem, isContinue, ref configList, (dynamic)parentObj, (dynamic)reportDoc, rowDataArray, (dynamic)picturePath, rowIndex, errorList, null);
                    }
                }
            }
        }
    }
}
        }
    }
}

// This runs whether or not any data was found, and the method returns true either way, with errors
// collected in errorList.
FinishTableUpdate.Execute(ref currTable, ref templateRow1, ref templateRow2, ref tableHeaderRow, ref templateRow3, errorList);
return true;
}
    }
}
