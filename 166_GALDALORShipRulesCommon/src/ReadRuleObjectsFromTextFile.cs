/*
 * Builds a collection of rule objects from a delimited text file and publishes it on the root
 * context. ExecuteTask resolves the file path, separator and row type from context variables,
 * falling back to the property text itself. ReadFromTextFile parses the file into an MTable: the
 * first non-empty line is a header naming columns, and each later line becomes a row with cells
 * parsed to the column types. CreateCollectionFromMtable then creates one row-type instance per
 * table row and copies cells into public properties and fields of the same name through
 * ColumnToPropertyEntry. Errors are recorded in RuleErrorList rather than propagating out of
 * ExecuteTask.
 */
using Weldetec.TaskExecution;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GALDALOR.Common;
using System.Globalization;

namespace GALDALOR.ShipRules.Common
{
    public class ReadRuleObjectsFromTextFile : Task
    {
        /// <summary>
        /// Name of the context variable holding the file path; if that variable is empty, the
        /// property text itself is used as the path.
        /// </summary>
        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Text File")]
        public string ArrayInputTextFile { get; set; }
        /// <summary>
        /// Name of the context variable holding the separator, with the same fallback to the
        /// literal text; the separator is matched as a whole string, not one character.
        /// </summary>
        [TaskPropertyAttribute(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Seperator")]
        public string ItemsSeperatorChar { get; set; }
        /// <summary>
        /// Name of the context variable holding the row object or type name; if the variable is
        /// null, this text is resolved as a type name and an instance is created.
        /// </summary>
        [TaskPropertyAttribute(EnumTaskPropertyType.InputValue, EnumUiType.String, "Interface name")]
        public string ListRowInterfaceId { get; set; }
        /// <summary>
        /// Context variable that receives the built collection in the root context.
        /// </summary>
        [TaskPropertyAttribute(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.String, "Output Array name")]
        public string ItemsListArrayName { get; set; }

        /// <summary>
        /// Optional prefix for a row type given as a string; a dot is appended when missing, and
        /// the property itself is updated.
        /// </summary>
        public string InterfaceNameSpace { get; set; }


        /// <summary>
        /// Returns a table whose columns come from the row type's properties and fields when
        /// rowInterfaceObject is given, or from the header names as string columns when it is null.
        /// Cell slots are found by header name, so the file's column order may differ from the
        /// member order. On a read or parse error the error is recorded and the rows read so far
        /// are returned.
        /// </summary>
        public Nauticus.Hull.Basis.ResultDB.MTable ReadFromTextFile(
           string arrayInputTextFile, string itemsSeperatorChar, object rowInterfaceObject, Weldetec.TaskExecution.IExecutionContext context)
        {
            // A missing file throws here, outside the try block, so the exception reaches the
            // caller.
            if (File.Exists(arrayInputTextFile) == false)
            {
                throw new GALDALOR.Common.MelvenixException(
                    this.Name + ": " + arrayInputTextFile + ": file does not exist!");
            }
            // Split keeps empty items between consecutive separators, which keeps item positions
            // aligned with the header positions.
            string[] itemSeperator = new string[] { itemsSeperatorChar };
            // Counts non-empty lines read, header included; 0 means the next non-empty line is the
            // header.
            long curRowInfile = 0;
            long numOfAttributes = 0;
            // Map header position to header name, and header position to table column index.
            Dictionary<long, string> attributeNamesPerIndex = new Dictionary<long, string>();
            Dictionary<long, long> infileIndexToColumnIndexMap = new Dictionary<long, long>();

            Nauticus.Hull.Basis.ResultDB.MTable table = new Nauticus.Hull.Basis.ResultDB.MTable();

            try
            {
                using (StreamReader sr = new StreamReader(arrayInputTextFile))
                {
                    while (!sr.EndOfStream)
                    {
                        string currentRowString = sr.ReadLine();
                        // Empty lines add no row and do not increase the line counter, so the first
                        // non-empty line is taken as the header.
                        if (!string.IsNullOrEmpty(currentRowString))
                        {
                            string[] items = currentRowString.Split(itemSeperator, StringSplitOptions.None);

                            long itemCounter = 0;

                            if (curRowInfile == 0)
                            {
                                // from first row we get the attribute names that corresponds to column names
                                numOfAttributes = items.Count();
                                Console.WriteLine("Number of attributes: " + items.Count().ToString());

                                if (rowInterfaceObject == null)
                                {
                                    // make an array of strings for table rows
                                    rowInterfaceObject = new string[items.Count()];
                                    // table columns are made from the first row as string columns
                                    table = this.MakeNewStringTable(items);
                                }
                                else
                                {
                                    // if we have interface object this is done
                                    // this makes table with columns from objects properties
                                    this.MakeTableInfo(rowInterfaceObject, ref table);
                                    // With a row object, the row width is the number of properties
                                    // plus fields, not the number of header items.
                                    numOfAttributes = table.TableInfo.Columns.Count();
                                }
                            }

                            // Unfilled slots stay null, which covers values that fail to parse and
                            // members absent from the file.
                            object[] rowItems = new object[numOfAttributes];

                            // Invariant culture means a dot decimal separator: "12.5" parses to
                            // 12.5 whatever the machine locale is.
                            CultureInfo ciEnUS = CultureInfo.InvariantCulture;

                            foreach (string item in items)
                            {
                                if (curRowInfile == 0)
                                {
                                    // Each header position is remembered by name; when a column of
                                    // that name exists, the position is also mapped to its column
                                    // index.
                                    attributeNamesPerIndex.Add(itemCounter, item);
                                    // map attribute to column
                                    for (int i = 0; i < table.TableInfo.Columns.Count; i++)
                                    {
                                        if (table.TableInfo.Columns[i].Name == item)
                                        {
                                            infileIndexToColumnIndexMap.Add(itemCounter, i);
                                        }
                                    }
                                }
                                else
                                {
                                    string itemAttributeName;
                                    // Items beyond the header width find no name and are skipped.
                                    attributeNamesPerIndex.TryGetValue(itemCounter, out itemAttributeName);

                                    Console.WriteLine("Item number " + itemCounter.ToString() + " is " + itemAttributeName + " and has value " + item);
                                    if (!string.IsNullOrEmpty(itemAttributeName))
                                    {

                                        // Columns are looked up by header name; when no column has
                                        // that name, the result is null and the value is dropped.
                                        Nauticus.Hull.Basis.ResultDB.MColumn column = table.TableInfo.Columns[itemAttributeName];
                                        if (column != null)
                                        {

                                            Type itemType = column.ParameterType;
                                            Console.WriteLine("Type: " + itemType.ToString());
                                            // we have to know which index to use, for attributes
                                            // in each line of infile, since infile order might not be the same as in classes props
                                            long attributeIndex;
                                            infileIndexToColumnIndexMap.TryGetValue(itemCounter, out attributeIndex);
                                            if (attributeIndex >= 0)
                                            {
                                                if (itemType == typeof(int))
                                                {
                                                    int itemTempValue = 0;
                                                    // NumberStyles.Any also accepts thousands separators
                                                    // and signs, so "1,000" parses to 1000; a failed
                                                    // parse leaves the slot null even though the log
                                                    // line prints 0.
                                                    if (int.TryParse(item, NumberStyles.Any, ciEnUS, out itemTempValue))
                                                    {
                                                        rowItems[attributeIndex] = itemTempValue;
                                                    }
                                                    Console.WriteLine("Parsed value: " + itemTempValue.ToString(CultureInfo.InvariantCulture));
                                                }
                                                else if (itemType == typeof(long))
                                                {
                                                    long itemTempValue = 0;
                                                    if (Int64.TryParse(item, NumberStyles.Any, ciEnUS, out itemTempValue))
                                                    {
                                                        rowItems[attributeIndex] = itemTempValue;
                                                    }
                                                    Console.WriteLine("Parsed value: " + itemTempValue.ToString(CultureInfo.InvariantCulture));
                                                }
                                                else if (itemType == typeof(double))
                                                {
                                                    double itemTempValue = 0;
                                                    if (double.TryParse(item, NumberStyles.Any, ciEnUS, out itemTempValue))
                                                    {
                                                        rowItems[attributeIndex] = itemTempValue;
                                                    }
                                                    Console.WriteLine("Parsed value: " + itemTempValue.ToString(CultureInfo.InvariantCulture));
                                                }
                                                else if (itemType == typeof(bool))
                                                {
                                                    bool itemTempValue = false;
                                                    // bool.TryParse accepts only true or false in any
                                                    // letter case; "1" or "yes" leave the slot null.
                                                    if (bool.TryParse(item, out itemTempValue))
                                                    {
                                                        rowItems[attributeIndex] = itemTempValue;
                                                    }
                                                    Console.WriteLine("Parsed value: " + itemTempValue.ToString(CultureInfo.InvariantCulture));
                                                }
                                                else if (itemType.IsEnum)
                                                {
                                                    // Enum.Parse is case-sensitive and throws on an
                                                    // unknown name, which stops the rest of the file
                                                    // through the catch below.
                                                    object itemTempValue = Enum.Parse(itemType, item);

                                                    rowItems[attributeIndex] = itemTempValue;
                                                    Console.WriteLine("Parsed value: " + itemTempValue.ToString());
                                                }
                                                else
                                                {
                                                    // Other column types, strings included, keep the raw
                                                    // text.
                                                    rowItems[attributeIndex] = item;
                                                    Console.WriteLine("Parsed value: " + item);
                                                }
                                            }
                                        }
                                    }
                                }
                                itemCounter++;
                            }
                            // The header adds no row; every later non-empty line adds exactly one
                            // row, even if none of its items matched a column.
                            if (curRowInfile > 0)
                            {
                                Nauticus.Hull.Basis.ResultDB.MRow row = table.NewRow();
                                row.AddCells(rowItems);
                                table.AddRow(row);
                            }
                            curRowInfile++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is recorded with the number of lines read, and the partly filled table
                // is still returned.
                Weldetec.TaskExecution.RuleErrorList.Add(context,
                    "Could not read all input.", "Error after reading " + curRowInfile.ToString()
                    + " lines from input file: " + arrayInputTextFile + ", " + e.Message);
                Console.WriteLine("Could not read all input.",
                                 "Error after reading " + curRowInfile.ToString() + " lines from input file: " + arrayInputTextFile + ", " + e.Message, GALDALOR.Common.MessageType.Error);
            }


            // finaly read in all the items from file
            return table;
        }

        /// <summary>
        /// Each empty property first gets a fixed default variable name. Each name is then read
        /// from the context, and if the variable is empty the name itself becomes the value, so a
        /// property may hold a variable name or a literal path or separator. Example:
        /// ArrayInputTextFile "input.txt" with no such variable reads the file input.txt.
        /// </summary>
        protected override void ExecuteTask(Weldetec.TaskExecution.IExecutionContext context)
        {
            try
            {
                if (string.IsNullOrEmpty(this.ArrayInputTextFile))
                {
                    ArrayInputTextFile = "arrayInputTextFile";
                }
                if (string.IsNullOrEmpty(this.ItemsSeperatorChar))
                {
                    ItemsSeperatorChar = "itemsSeperatorChar";
                }
                if (string.IsNullOrEmpty(this.ListRowInterfaceId))
                {
                    ListRowInterfaceId = "listRowInterfaceId";
                }
                if (string.IsNullOrEmpty(this.ItemsListArrayName))
                {
                    ItemsListArrayName = "itemsListArrayName";
                }

                string arrayInputTextFile = context[this.ArrayInputTextFile] as string;
                string itemsSeperatorChar = context[this.ItemsSeperatorChar] as string;
                // The row object may be an instance, whose runtime type is used, or a type-name
                // string, resolved with InterfaceNameSpace.
                object listRowInterfaceId = context[this.ListRowInterfaceId];


                if (string.IsNullOrEmpty(arrayInputTextFile))
                {
                    arrayInputTextFile = this.ArrayInputTextFile;
                }
                if (string.IsNullOrEmpty(itemsSeperatorChar))
                {
                    itemsSeperatorChar = this.ItemsSeperatorChar;
                }

                // Only when the context has no value is the property text resolved to a type and
                // instantiated; a type that cannot be found is recorded as an error and execution
                // continues.
                if (listRowInterfaceId == null)
                {
                    Type itemType = DynamicTypeHelper.GetTypeFromAssemblies(this.ListRowInterfaceId);

                    if (itemType != null)
                    {
                        listRowInterfaceId = DynamicTypeHelper.CreateRuleObject(itemType.FullName);
                    }
                    else
                    {
                        // rule engine error
                        Weldetec.TaskExecution.RuleErrorList.Add(context, "Reading from text file: Could not get input type.",
                        "Error during reading of input file: " + arrayInputTextFile, GALDALOR.Common.MessageType.Error);
                    }
                }

                Nauticus.Hull.Basis.ResultDB.MTable itemsTable = ReadFromTextFile(
                    arrayInputTextFile, itemsSeperatorChar, listRowInterfaceId, context);

                // The collection is reset to the row count before filling and then replaces the
                // output variable in the root context.
                ObjectEnumerator list = RuleObjectsStorageContext.GetObjectEnumerator(context, this.ItemsListArrayName);
                list.ClearCollection(itemsTable.Rows.Count);
                this.CreateCollectionFromMtable(itemsTable, listRowInterfaceId, list);

                RuleObjectsStorageContext.SetToRootContext(context, this.ItemsListArrayName, list.Collection);
            }
            catch (Exception e)
            {
                Weldetec.TaskExecution.RuleErrorList.Add(context, "Error when reading from text file: ",
                    "Error when attempting to read from input file: " + e.Message);
            }
        }
        /// <summary>
        /// Adds one column per public property, then one per public field, each typed by its
        /// member. If the table already has TableInfo, it is only checked to have that many
        /// columns, and a mismatch throws.
        /// </summary>
        private void MakeTableInfo(object rowInterfaceObject, ref Nauticus.Hull.Basis.ResultDB.MTable table)
        {
            if (table == null)
            {
                table = new Nauticus.Hull.Basis.ResultDB.MTable();
            }

            Type t = GetRowInterfaceType(rowInterfaceObject);

            PropertyInfo[] ps = t.GetProperties();
            FieldInfo[] fs = t.GetFields();

            if (table.TableInfo == null)
            {
                table.TableInfo = new GALDALOR.Nauticus.Hull.Basis.ResultDB.MTableInfo();

                for (int i = 0; i < ps.Count(); i++)
                {
                    PropertyInfo info = ps[i];
                    table.TableInfo.AddColumn(info.Name, info.PropertyType);
                }
                for (int i = 0; i < fs.Count(); i++)
                {
                    FieldInfo info = fs[i];
                    table.TableInfo.AddColumn(info.Name, info.FieldType);
                }
            }
            else
            {
                int itemCount = ps.Count() + fs.Count();
                if (itemCount != table.TableInfo.Columns.Count)
                {
                    throw new ApplicationException("MTable.TableInfo do not correspond to interface object.");
                }
            }
        }
        /// <summary>
        /// Every header name becomes a string column, in header order.
        /// </summary>
        private Nauticus.Hull.Basis.ResultDB.MTable MakeNewStringTable(string[] itemNames)
        {
            Nauticus.Hull.Basis.ResultDB.MTable table = new Nauticus.Hull.Basis.ResultDB.MTable();

            table.TableInfo = new GALDALOR.Nauticus.Hull.Basis.ResultDB.MTableInfo();

            for (int i = 0; i < itemNames.Count(); i++)
            {
                table.TableInfo.AddColumn(itemNames[i], typeof(string));
            }
            return table;
        }
        /// <summary>
        /// A string argument is a type name, prefixed with InterfaceNameSpace and looked up in
        /// loaded assemblies; any other object yields its own runtime type. Throws when a type name
        /// cannot be resolved.
        /// </summary>
        private Type GetRowInterfaceType(object rowInterfaceObject)
        {
            string rowInterfaceTypeStr = string.Empty;
            Type t;
            if (rowInterfaceObject is string)
            {
                rowInterfaceTypeStr = (string)rowInterfaceObject;
                if (InterfaceNameSpace != null)
                {
                    // if namespace is not actually namespace
                    // it might be assembly
                    if (InterfaceNameSpace.EndsWith(".") == false)
                    {
                        // The property itself is changed, so the dot is appended only once across
                        // calls.
                        InterfaceNameSpace = InterfaceNameSpace + ".";
                    }
                    rowInterfaceTypeStr = InterfaceNameSpace + rowInterfaceTypeStr;
                }

                t = DynamicTypeHelper.GetTypeFromAssemblies(rowInterfaceTypeStr);

            }
            else
            {
                t = rowInterfaceObject.GetType();
            }
            if (t == null)
            {
                throw new GALDALOR.Common.MelvenixException(this.Name + ": Object type not loaded, " + rowInterfaceTypeStr);
            }
            return t;
        }
        /// <summary>
        /// Maps columns to properties first and then to fields, by member name. It then creates one
        /// instance per row with the parameterless constructor and adds it to listEnum before
        /// setting its values.
        /// </summary>
        private void CreateCollectionFromMtable(Nauticus.Hull.Basis.ResultDB.MTable table,
        object rowInterfaceObject, ObjectEnumerator listEnum)
        {
            Type t = GetRowInterfaceType(rowInterfaceObject);

            PropertyInfo[] ps = t.GetProperties();
            List<ColumnToPropertyEntry> propertyToColumnMap = new List<ColumnToPropertyEntry>();
            for (int pi = 0; pi < ps.Length; pi++)
            {
                PropertyInfo p = ps[pi];
                int columnIndex = GALDALOR.ShipRules.Common.ColumnToPropertyEntry.FindColumnIndex(table, p.Name);
                if (columnIndex >= 0)
                {
                    ColumnToPropertyEntry atemp = new ColumnToPropertyEntry();
                    atemp.PropertyInfo = p;
                    atemp.PropertyType = p.PropertyType;
                    atemp.Index = columnIndex;
                    propertyToColumnMap.Add(atemp);
                }
            }

            FieldInfo[] fs = t.GetFields();

            for (int pi = 0; pi < fs.Length; pi++)
            {
                FieldInfo p = fs[pi];
                int columnIndex = GALDALOR.ShipRules.Common.ColumnToPropertyEntry.FindColumnIndex(table, p.Name);
                if (columnIndex >= 0)
                {
                    ColumnToPropertyEntry atemp = new ColumnToPropertyEntry();
                    atemp.PropertyInfo = p;
                    atemp.PropertyType = p.FieldType;
                    atemp.Index = columnIndex;
                    propertyToColumnMap.Add(atemp);
                }
            }

            // go trough each row in table
            for (int j = 0; j < table.Rows.Count; ++j)
            {
                Nauticus.Hull.Basis.ResultDB.MRow aRow = table.Rows[j];
                // create new object instance
                object aRuleObject = Activator.CreateInstance(t);
                listEnum.Add(aRuleObject);

                // go trough each "attribute", that seems to match between the hdf & rule object
                for (int k = 0; k < propertyToColumnMap.Count; ++k)
                {
                    // get the value from row
                    object value = aRow.Cells[propertyToColumnMap[k].Index];
                    // Null cells, such as values that failed to parse, leave the member at its
                    // default.
                    if (value != null)
                    {
                        // and set it to the current rule object.. just not so elegant solution
                        if (propertyToColumnMap[k].PropertyType == typeof(double))
                        {
                            // Double cells are unboxed directly, so the cell must hold a double;
                            // int and long go through Convert.
                            propertyToColumnMap[k].SetValue(aRuleObject, (double)value, null);
                        }
                        else if (propertyToColumnMap[k].PropertyType == typeof(int))
                        {
                            propertyToColumnMap[k].SetValue(aRuleObject, Convert.ToInt32(value), null);

                        }
                        else if (propertyToColumnMap[k].PropertyType == typeof(long))
                        {
                            propertyToColumnMap[k].SetValue(aRuleObject, Convert.ToInt64(value), null);
                        }
                        else if (propertyToColumnMap[k].PropertyType == typeof(string))
                        {
                            propertyToColumnMap[k].SetValue(aRuleObject, value.ToString(), null);
                        }
                        else if (propertyToColumnMap[k].PropertyType == typeof(bool))
                        {
                            // Booleans, enums and other types are assigned as stored, since the
                            // table already holds them parsed to the column type.
                            propertyToColumnMap[k].SetValue(aRuleObject, value, null);
                        }
                        else if (propertyToColumnMap[k].PropertyType.IsEnum)
                        {
                            propertyToColumnMap[k].SetValue(aRuleObject, value, null);
                        }
                        else
                        {
                            propertyToColumnMap[k].SetValue(aRuleObject, value, null);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Holds either a PropertyInfo or a FieldInfo, so properties and fields share one mapping
        /// list; the getter is private, so values are set only through SetValue.
        /// </summary>
        private class ColumnToPropertyEntry
        {
            public ColumnToPropertyEntry()
            {
                // -1 marks an entry not yet bound to a column.
                this.Index = -1;
            }

            public object PropertyInfo { private get; set; }
            public Type PropertyType { get; set; }
            public int Index { get; set; }

            // note: attribute ref types are not the same
            public void SetValue(object obj, object value, object[] index)
            {

                // Dispatches on the stored member kind; a field ignores the index argument, and
                // any other stored object makes the call do nothing.
                if (this.PropertyInfo is System.Reflection.PropertyInfo)
                {
                    (this.PropertyInfo as System.Reflection.PropertyInfo).SetValue(obj, value, index);
                }
                else if (PropertyInfo is FieldInfo)
                {
                    (this.PropertyInfo as FieldInfo).SetValue(obj, value);
                }
            }
        }
    }
}
