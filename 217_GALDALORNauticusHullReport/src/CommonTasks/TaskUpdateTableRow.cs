/*
 * Fills the cells of one Word table row from a data row. For each cell it walks the child elements
 * in order, asks GetNameFromDocumentChild for each element's name and type, and fetches the named
 * value from dataRow. It then applies that value as optional content, as a PNG image or as plain
 * text. currDocItem follows the latest non-null element so that optional-content removal acts on
 * the current position. After each cell's walk, its border is fixed.
 */
using System;
using System.IO;
using Weldetec.TaskExecution;

using DocumentFormat.OpenXml.Wordprocessing;
using System.Drawing;
using DocumentFormat.OpenXml;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using OpenXmlTable = DocumentFormat.OpenXml.Wordprocessing.Table;
using OpenXmlTableCell = DocumentFormat.OpenXml.Wordprocessing.TableCell;
using OpenXmlTableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
using GALDALOR.Nauticus.Hull.Report.Tasks;

namespace GALDALOR.Nauticus.Hull.Report.CommonTasks
{
    public class TaskUpdateTableRow
    {
        /// <summary>
        /// Returns true on every path shown; problems go into errorList instead of being thrown.
        /// pictureSize is passed by ref through to UpdateImage, so a size set by one image carries
        /// over to later images in the same row.
        /// </summary>
        public static bool RunLinkCompiled(dynamic dataRow,
                                dynamic currDocItem, dynamic deleteContentControl,
                                ref ConfigList configList, dynamic parentObj,
                                dynamic reportDoc, dynamic rowCells,
                                String picturePath, dynamic rowNo, RuleErrorList errorList,
                                Rectangle? pictureSize = null)
        {
            dynamic value = null;
            String itemName;
            String itemType;
            ConfigItem configItem;

            for (int i = 0; i < rowCells.Count; i++) //go thru table cells in the row
            {
                dynamic rowCell = rowCells[i];
                // The same deleteContentControl value is used for every cell and only reaches
                // UpdateValue.
                bool isLastCellofRow = deleteContentControl;

                itemName = itemType = "";
                configItem = null;

                bool allChildElementsVisited = false;

                dynamic childItem = rowCell; //current document item to check

                // A null cell skips the walk, but FixTableCellBorder is still called with it.
                if (childItem == null)
                    allChildElementsVisited = true;

                if (childItem != null)
                    currDocItem = rowCell;

                while (!allChildElementsVisited) //checking the cell has any contentcontrol.
                {
                    GetNameFromDocumentChild.ExecuteStatic(childItem, ref configList, out itemName, out itemType, out configItem, errorList);

                    if (!String.IsNullOrEmpty(itemName))
                    {
                        if (itemType == "OptionalContent")
                        {
                            //table const. content
                            GetNamedValueFromDataRow.Execute(itemName, dataRow, out value);
                            String valueStr = value as String;

                            // The returned string replaces value; a value that is not a string
                            // goes in as null.
                            RemoveOptionalContent.Execute(ref parentObj, ref valueStr, currDocItem, errorList);
                            value = valueStr;
                        }
                        else if (itemType == "Image" || itemType == "Picture")
                        {
                            String currentFilePath = string.Empty;
                            Boolean isFileNameExisted = true; //can't use the file name directly, need to append the row number
                            GetNamedValueFromDataRow.Execute(itemName, dataRow, out value);

                            String valueVal = value as String;
                            // An existing .png path taken from the data row is used as is, and
                            // isFileNameExisted stays true.
                            if (valueVal != null && File.Exists(valueVal) && Path.GetExtension(valueVal).ToLower() == ".png") //file level path, has the extension.
                            {
                                currentFilePath = valueVal;
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(picturePath))
                                {
                                    String imageFolder = picturePath;
                                    // Only a folder longer than one character gets a "/" separator
                                    // appended before "Images/".
                                    if (imageFolder.Length > 1)
                                    {
                                        if (!imageFolder.EndsWith("\\") && !imageFolder.EndsWith("/"))
                                        {
                                            imageFolder += "/";
                                        }
                                    }
                                    imageFolder += "Images/";

                                    String picName = itemName;
                                    // Example: picturePath "C:\rep", itemName "Logo" and rowNo 3
                                    // give "C:\rep/Images/Logo3.png". If picturePath is empty,
                                    // only the row number and extension remain, such as "3.png".
                                    currentFilePath = System.IO.Path.Combine(imageFolder, picName);
                                }

                                // A negative rowNo means the row is not numbered, so the name ends
                                // in plain ".png" and UpdateImage is told the name has no row
                                // suffix.
                                if (rowNo < 0)
                                {
                                    currentFilePath += ".png";
                                    isFileNameExisted = false;
                                }
                                else
                                {
                                    currentFilePath += rowNo + ".png";
                                }
                            }

                            UpdateImage.Execute(reportDoc, childItem, currentFilePath, isFileNameExisted,
                                                    ref pictureSize, errorList);
                        }
                        else 
                        {
                            GetNamedValueFromDataRow.Execute(itemName, dataRow, out value);
                            UpdateValue.Execute(childItem, value, "", isLastCellofRow, errorList, out OpenXmlElement titleRun);
                            if (titleRun != null)
                            {
                                // When UpdateValue reports an inserted run, the walk continues
                                // from that run so the next child is found after it.
                                childItem = titleRun;
                            }
                        }
                    }

                    // allChildElementsVisited is set here, and it is what ends the while loop for
                    // this cell.
                    GetNextDocumentChild.Execute(childItem, rowCell, errorList, out OpenXmlElement nextChild, out allChildElementsVisited);
                    childItem = nextChild;

                    // A null next child leaves currDocItem on the last element that was visited.
                    if (childItem != null)
                        currDocItem = childItem;
                }

                FixTableCellBorder.ExecuteStatic(rowCell);

            } //for ea table row

            return true;
        }
    }
}
