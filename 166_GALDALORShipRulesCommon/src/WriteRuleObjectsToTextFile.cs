/*
 * Writes a collection found in the execution context to a separator-delimited text file, with a
 * header line of member names followed by one line per item. The three properties hold names of
 * context variables rather than values: ExecuteTask looks up the path, the separator and the
 * collection by those names. The collection is accepted as an object array, an ArrayList, a
 * Dictionary<int, List<double>> (which has its own writer) or an IList from the rule-object
 * storage, tried in that order. Both writers check the target directory and delete any existing
 * file before writing the whole text at once.
 */
using Weldetec.TaskExecution;
using GALDALOR.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace GALDALOR.ShipRules.Common
{
    public class WriteRuleObjectsToTextFile : Task
    {
        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Text file name")]
        public String CalcOutputTextFile { get; set; }

        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Seperator")]
        public String ItemsSeperatorChar { get; set; }
  
        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Array name")]
        public String ItemsListArrayName { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            // The base task body runs first, before any input is read.
            base.ExecuteTask(context);

            // Do some input data parameter checks...
            if (string.IsNullOrEmpty(CalcOutputTextFile))
            {
                // An empty property falls back to a default variable name, which is then used as
                // the context key.
                CalcOutputTextFile = "calcOutputTextFile";
            }


            if (string.IsNullOrEmpty(ItemsSeperatorChar))
            {
                ItemsSeperatorChar = "itemsSeperatorChar";
            }

            if (string.IsNullOrEmpty(ItemsListArrayName))
            {
                ItemsListArrayName = "itemsListArrayName";
            }

            // A value that is not a string yields null here, which triggers the fallbacks below.
            string calcOutputTextFileVal = context[CalcOutputTextFile] as string;

            string itemsSeperatorChar = context[ItemsSeperatorChar] as string;

            var itemsListArrayNameObjectList = context[ItemsListArrayName] as object[];

            if (string.IsNullOrEmpty(calcOutputTextFileVal))
            {
                // The property text itself becomes the value, so a property can hold a literal
                // path instead of a variable name.
                calcOutputTextFileVal = CalcOutputTextFile; // This might be a meaningfull fallback;
            }

            if (string.IsNullOrEmpty(itemsSeperatorChar))
            {
                itemsSeperatorChar = ItemsSeperatorChar; // This might be a meaningfull fallback;
            }

            if (itemsListArrayNameObjectList == null)
            {
                // The second accepted form is an ArrayList, copied into an object array so one
                // writer serves both forms.
                ArrayList arrList = context[ItemsListArrayName] as ArrayList;
                if (arrList != null)
                {
                    itemsListArrayNameObjectList = arrList.ToArray();
                }
            }

            if (itemsListArrayNameObjectList == null)
            {
                // Is the data structure of the type Dictionary<int, List<double>> ...
                Dictionary<int, List<double>> hunkDict = context[ItemsListArrayName] as Dictionary<int, List<double>>;
                // The dictionary form is written by its own method and ends the task here, so the
                // later fallbacks are skipped.
                if (hunkDict != null)
                {
                    SaveDictionaryListToTextFile(hunkDict, calcOutputTextFileVal, itemsSeperatorChar);

                    return;
                }
            }

            if (itemsListArrayNameObjectList == null)
            {
                // The last form is any IList that the rule-object storage resolves for this name,
                // copied into an object array.
                IList ils = RuleObjectsStorageContext.GetObjectEnumerator(context, ItemsListArrayName).Collection as IList;
                if (ils != null)
                {
                    itemsListArrayNameObjectList = new object[ils.Count];
                    ils.CopyTo(itemsListArrayNameObjectList, 0);
                }
            }

            if (itemsListArrayNameObjectList == null)
            {
                // Reached only when none of the four forms matched.
                throw new MelvenixException(Name + ": " + ItemsListArrayName + " array not set!", null, null, MessageType.Error);
            }

            SaveToTextFile(itemsListArrayNameObjectList, calcOutputTextFileVal, itemsSeperatorChar);
        }

        /// <summary>
        /// The columns come from the first item's type: its public properties first, then its
        /// public fields. Every later item is read through those same members, so all items must be
        /// of that type or a type derived from it.
        /// </summary>
        protected void SaveToTextFile(object[] itemsObjectListVal, String calcOutputTextFile, String itemsSeperatorChar)
        {
            CheckFilePath(calcOutputTextFile);

            int arrayLowerBound = itemsObjectListVal.GetLowerBound(0);
            int arrayUpperBound = itemsObjectListVal.GetUpperBound(0);

            var sb = new StringBuilder();

            // An empty array still produces a file, left empty after the old file is deleted.
            if (itemsObjectListVal.Length > 0)
            {
                Type type = itemsObjectListVal[arrayLowerBound].GetType();

                PropertyInfo[] propertyInfo = type.GetProperties();

                FieldInfo[] fieldInfo = type.GetFields();

                for (int i = arrayLowerBound; i <= arrayUpperBound; i++)
                {
                    var itemHeader = string.Empty;

                    object item = itemsObjectListVal[i];

                    if (i == arrayLowerBound)
                    {
                        foreach (PropertyInfo aPropertyInfo in propertyInfo)
                        {
                            itemHeader += aPropertyInfo.Name + itemsSeperatorChar;
                        }

                        foreach (FieldInfo aFieldInfo in fieldInfo)
                        {
                            itemHeader += aFieldInfo.Name + itemsSeperatorChar;
                        }

                        // Removes the trailing separator; for example, members A and B with ";"
                        // give "A;B;", which becomes "A;B".
                        itemHeader = itemHeader.Substring(0, itemHeader.Length - itemsSeperatorChar.Length);

                        sb.AppendLine(itemHeader);

                        // The same string variable is reused to build the first item's data line.
                        itemHeader = string.Empty;
                    }

                    foreach (PropertyInfo aPropertyInfo in propertyInfo)
                    {
                        // Each value is formatted by AddObjectValueToString, so doubles use
                        // invariant culture and nulls become empty cells.
                        object propertyVal = aPropertyInfo.GetValue(item, null);
                        itemHeader += AddObjectValueToString(propertyVal) + itemsSeperatorChar;
                    }

                    foreach (FieldInfo aFieldInfo in fieldInfo)
                    {
                        object propertyVal = aFieldInfo.GetValue(item);
                        itemHeader += AddObjectValueToString(propertyVal) + itemsSeperatorChar;
                    }

                    itemHeader = itemHeader.Substring(0, itemHeader.Length - itemsSeperatorChar.Length);

                    sb.AppendLine(itemHeader);
                }
            }

            using (var writer = new StreamWriter(calcOutputTextFile))
            {
                writer.Write(sb.ToString());
            }
        }

        /// <summary>
        /// Save the List<double> dictionary items to a text file
        /// </summary>
        protected void SaveDictionaryListToTextFile(Dictionary<int, List<double>> itemsDictionary, String calcOutputTextFile, String itemsSeperatorChar)
        {
            // Writes one line per key with no header: the key, then each value in list order, in
            // the dictionary's enumeration order; for example, key 3 with [1.5, 2] and "," gives
            // "3,1.5,2".
            CheckFilePath(calcOutputTextFile);

            var sb = new StringBuilder();
            foreach (KeyValuePair<int, List<double>> keyElem in itemsDictionary)
	        {
                var itemHeader = string.Empty;
                itemHeader += keyElem.Key.ToString() + itemsSeperatorChar;
                foreach (double listElem in keyElem.Value)
                {
                    itemHeader += AddObjectValueToString(listElem) + itemsSeperatorChar;
                }

		        itemHeader = itemHeader.Substring(0, itemHeader.Length - itemsSeperatorChar.Length);
                sb.AppendLine(itemHeader);

            }

            using (var writer = new StreamWriter(calcOutputTextFile))
            {
                writer.Write(sb.ToString());
            }
        }

        /// <summary>
        /// A bare file name has no directory part, so GetDirectoryName returns empty and the name
        /// is rejected; only a path to an existing directory passes.
        /// </summary>
        private void CheckFilePath(String calcOutputTextFile)
        {
            String directoryName = Path.GetDirectoryName(calcOutputTextFile);

            if (string.IsNullOrEmpty(directoryName))
            {
                throw new MelvenixException(Name + ": " + calcOutputTextFile + ": no valid path exist!", null, null, MessageType.Error);
            }

            if (!Directory.Exists(directoryName))
            {
                throw new MelvenixException(Name + ": " + calcOutputTextFile + ": path does not exist!", null, null, MessageType.Error);
            }

            // An existing file is deleted before the new text is built into it.
            if(File.Exists(calcOutputTextFile))
                File.Delete(calcOutputTextFile);
        }

        /// <summary>
        /// Doubles are formatted with invariant culture, so the decimal mark is always "." whatever
        /// the locale; null becomes an empty cell, and anything else uses its own ToString.
        /// </summary>
        private string AddObjectValueToString(object objItem)
        {
            if(objItem is double)
                return ((double)objItem).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (objItem == null)
                return string.Empty;
  	        return objItem.ToString();
        }
    }
}
