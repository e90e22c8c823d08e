/*
 * Fills in one element of a Word report according to the content type that
 * GetNameFromDocumentChild reads from it. The element's name picks the data: optional content
 * looks it up by the part before the first dot, searching this context, then the outer context,
 * then the root context. Table kinds go to their table task, images to UpdateImage, and headers
 * are left as they are. Any other type resolves a data row and writes the named value into the
 * element.
 */
using System;

using Weldetec.TaskExecution;

using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.Hull.Report.Tasks;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using GALDALOR.ShipRules.Common;


namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
    public class TaskUpdateDocItem : TaskDiagramBase
    {
        /// <summary>
        /// Always returns true. nextDocChild is assigned only on the table branches and is
        /// otherwise left as the caller passed it.
        /// </summary>
        public static bool RunLinkCompiled(IExecutionContext dataPool, dynamic currDocItem, WordprocessingDocument reportDoc, System.Drawing.Rectangle? pictureSize, string picturePath, bool deleteContentControl, ref OpenXmlElement nextDocChild, RuleErrorList errorList)
        {
            ConfigList configList = null;
            string name;
            string contentType;
            ConfigItem configItem;
            // These values are read from dataPool before dispatch. Changes that the table tasks
            // make through ref stay in these locals, and nothing here stores them back into
            // dataPool.
            object parentObj = dataPool["parentObj"];
            object dataNode;
            object tableData = dataPool["tableData"];
            object currentRow = dataPool["currentRow"];
            object cellItem = dataPool["CellItem"];
            object dummy = dataPool["dummy"];
                bool tableDataAdded = false;

                // Sets name, contentType and configItem from the element. An empty name skips all
                // updating.
                GetNameFromDocumentChild.ExecuteStatic(currDocItem, ref configList, out name, out contentType, out configItem, errorList);

                if (!string.IsNullOrEmpty(name))
                {
                    if (contentType == "OptionalContent")
                    {
                        // Only the first segment is used for lookup. For "Hull.Frame" that is
                        // "Hull", while ".Frame" (dot at index 0) or a name with no dot is used
                        // whole.
                        int dotIndex = name.IndexOf(".");
                        string name0 = name;
                        if (dotIndex > 0)
                        {
                            name0 = name.Substring(0, dotIndex);
                        }
                        try
                        {
                            // A null result falls through to the next context. Any exception
                            // during lookup counts as not found, so dataNode may reach
                            // RemoveOptionalContent as null.
                            dataNode = dataPool[name0];
                            if (dataNode == null)
                            {
                                dataNode = dataPool.OuterContext[name0];
                            }
                            if (dataNode == null)
                            {
                                dataNode = dataPool.RootContext[name0];
                            }
                        }
                        catch (Exception)
                        {
                            dataNode = null;
                        }
                        RemoveOptionalContent.Execute(ref dataNode, ref name, currDocItem, errorList);
                    }
                    else if (contentType == "TableHeader" || contentType == "ChapterHeader" || contentType == "GroupHeader")
                    {
                        // Header content types need no update at this level.
                        ;
                    }
                    else if (contentType == "Table" || contentType == "GroupTable" || contentType == "GroupedGroupTable")
                    {
                        // Each table kind gets its own task. GroupedGroupTable and GroupTable take
                        // no pictureSize or deleteContentControl.
                        if (contentType == "GroupedGroupTable")
                        {
                            TaskUpdateGroupedGroupTable.RunLinkCompiled(dataPool, ref configList, configItem, 
                                currDocItem, parentObj, reportDoc, picturePath, ref tableData, ref tableDataAdded, ref name, out nextDocChild, errorList);
                        }
                        else if (contentType == "GroupTable")
                        {
                            TaskUpdateGroupTable.RunLinkCompiled(dataPool, ref configList, configItem, 
                                currDocItem, parentObj, reportDoc, picturePath, ref currentRow, ref tableData, ref tableDataAdded, ref name, out nextDocChild, errorList);
                        }
                        else 
                        {
                            TaskUpdateTable.RunLinkCompiled(dataPool, ref cellItem, ref configList, configItem, 
                                currDocItem, parentObj, reportDoc, pictureSize, picturePath, deleteContentControl, ref currentRow, ref dummy, ref tableData, ref tableDataAdded, ref name, out nextDocChild, errorList);
                        }
                    }
                    else if (contentType == "Image")
                    {
                        UpdateImage.Execute(reportDoc, currDocItem as SdtElement, picturePath, false, ref pictureSize, errorList);
                    }
                    else
                    {
                        // Overwrites parentObj and tableDataAdded with the row chosen for this
                        // item and may change name before the value lookup.
                        GetDataRowOrSource.Execute(dataPool, configItem, ref name, 
                            errorList, out parentObj, out tableDataAdded);

                        GetNamedValueFromDataRow.Execute(name, parentObj, out dataNode);

                        OpenXmlElement updatedDocItem;
                        UpdateValue.Execute(currDocItem, dataNode, "", deleteContentControl, errorList, out updatedDocItem);
                        // Replaces the local reference with the element UpdateValue returns.
                        currDocItem = updatedDocItem;
                    }
                }
            return true;
        }
    }
}
