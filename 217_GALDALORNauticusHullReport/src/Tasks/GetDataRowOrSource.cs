/*
 * Resolves a report value's data object from one of three sources, chosen by the config item's
 * SourceType. The Context source walks a dotted path through the execution context and then
 * through the objects' public properties. The HDF5 source takes the result array held on the
 * config item, and the XmlFile source takes the inner XML of an XPath navigator stored in the
 * context. ExecuteTask reads its inputs from context keys named by its properties and writes the
 * result and an array flag back under the keys named by DataRowObject and IsArrayData. The static
 * Execute repeats the same resolution over a dynamic data pool and returns the results through ref
 * and out parameters.
 */
using System;
using System.Collections;
using System.Linq;
using GALDALOR.Common;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{

    /// <summary>
    /// Task to Get DataRow or Source
    /// </summary>
    public class GetDataRowOrSource : Weldetec.TaskExecution.Task
    {
        #region Properties, Persistent for task

        /// <summary>
        /// Value Name  reference
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.Class, "Value Name")]
        public string ValueName { get; set; }


        /// <summary>
        /// Value Config Item  input
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.Class, "ValueConfigItem")]
        public string ValueConfigItem { get; set; }


        /// <summary>
        /// Data Row Object
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.Class, "DataRowObject")]
        public string DataRowObject { get; set; }


        /// <summary>
        /// IsArray Data
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.Class, "IsArrayData")]
        public string IsArrayData { get; set; }

        #endregion

        /// <summary>
        /// Method that executes the task.
        /// After execution is done, the object should be valid.
        /// </summary>
        /// <param name="context">The execution <see cref="IExecutionContext"/>.</param>
        protected override void ExecuteTask(IExecutionContext context)
        {
            // Checking for cancellation
            base.ExecuteTask(context);

            //Input assignment
            var configItem = context[ValueConfigItem] as ConfigItem;
            // ValueName serves two ways: as a context key whose stored string is the path, or,
            // when that key holds no string, as the literal path itself.
            string valueName = context[ValueName] as string ?? ValueName;

            // Output assignment
            object dataRowObject = null;

            // With no config item in the context, a default ConfigItem is used, so the branch
            // taken depends on that type's default SourceType.
            if (configItem == null)
            {
                configItem = new ConfigItem();
            }

            // An empty or null path skips every source and goes to the error branch below; no
            // output is written in that case because the task throws.
            if (!string.IsNullOrEmpty(valueName))
            {
                switch (configItem.SourceType)
                {
                    case SourceTypeEnum.Context:
                        {
                            // For "Ship.Hull.Length" the context key is "Ship". A dot at index 0
                            // gives an index that is not above 0, so the whole string, dot
                            // included, is used as the key.
                            int indexValueName = valueName.IndexOf(".");
                            string valueObjectName = valueName;
                            if (indexValueName > 0)
                                valueObjectName = valueName.Substring(0, indexValueName);
                            object dataRowObjectFirst = null;
                            // The key is tried in the current context, then OuterContext, then
                            // RootContext, and the first non-null value wins; any exception from
                            // these lookups is treated as not found.
                            try
                            {
                                dataRowObjectFirst = context[valueObjectName];
                                if (dataRowObjectFirst == null && context.OuterContext != null)
                                {
                                    dataRowObjectFirst = context.OuterContext[valueObjectName];
                                }
                                if (dataRowObjectFirst == null && context.RootContext != null)
                                {
                                    dataRowObjectFirst = context.RootContext[valueObjectName];
                                }
                            }
                            catch (Exception)
                            {
                                dataRowObjectFirst = null;
                            }
                            if (dataRowObjectFirst != null)
                            {
                                // Segment 0 is the context key already resolved, so the property
                                // walk starts at index 1.
                                string[] valuePropertyList = valueName.Trim().Split('.');
                                int i = 1;
                                dataRowObject = dataRowObjectFirst;
                                object outObject = dataRowObjectFirst;
                                // dataRowObject always holds the last object resolved
                                // successfully, so a failed segment leaves the deepest reached
                                // object as the result.
                                while (i <= valuePropertyList.GetUpperBound(0))
                                {
                                    bool outObjectChanged = false;
                                    string valueProperty = valuePropertyList[i];
                                    if (!string.IsNullOrEmpty(valueProperty))
                                    {
                                        // Only public properties are searched, and names must
                                        // match exactly, case included.
                                        var propertyInfoList = outObject.GetType().GetProperties();
                                        if (propertyInfoList.Count() > 0)
                                        {
                                            // Looking through sub object for the correct object
                                            foreach (var propertyInfo in propertyInfoList)
                                            {
                                                if (propertyInfo.Name == valueProperty)
                                                {
                                                    // If the property value is null, outObject becomes
                                                    // null and the check below ends the walk at this
                                                    // segment.
                                                    outObject = propertyInfo.GetValue(outObject, null);
                                                    outObjectChanged = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    ++i;
                                    // Both operands are evaluated here, which gives the same
                                    // result as && since neither has side effects; the walk
                                    // continues only when a property was found and its value is
                                    // non-null.
                                    if (outObject != null & outObjectChanged == true)
                                    {
                                        dataRowObject = outObject;
                                    }
                                    else
                                    {
                                        // i has already been advanced, so this joins the failed
                                        // segment with all later ones. For "Ship.Hull.X.Y" failing
                                        // at "X", the result is "X.Y"; an empty segment in "A..B"
                                        // gives ".B".
                                        for (int j = i; j <= valuePropertyList.GetUpperBound(0); ++j)
                                        {
                                            valueProperty = valueProperty + "." + valuePropertyList[j];
                                        }
                                        valueName = valueProperty;
                                        // The unresolved remainder is written back under the
                                        // ValueName key, replacing the path stored there for later
                                        // tasks.
                                        context[ValueName] = valueName;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    case SourceTypeEnum.Hdf5DataBase:
                        {
                            // Pointed to Hdf5 database results
                            if (configItem.ResultArray != null)
                            {
                                // The array is returned as is; no path walk is done for this
                                // source, so valueName only has to be non-empty.
                                dataRowObject = configItem.ResultArray;
                            }
                            break;
                        }
                    case SourceTypeEnum.XmlFile:
                        {
                            // Pointed to XML file, get data inner XML path
                            var navigator = context[configItem.FileName] as System.Xml.XPath.XPathNavigator;
                            // InnerXml is a string, so this source always yields an IsArrayData
                            // flag of false.
                            if (navigator != null)
                                dataRowObject = navigator.InnerXml;
                            break;
                        }
                }// End of swich
            }
            else
            {
                // The error is recorded before the throw so that it is reported even though the
                // exception stops the task.
                RuleErrorList.Add(context, "Error in task GetDataRowOrSource: ReportDocument not found",
                    "Error in Word report template file", MessageType.Error);
                throw new MelvenixException(Name + ": GetDataRowOrSource failed!", null, null, MessageType.Error);

            }

            // Null is stored when nothing was resolved, clearing any earlier value under this key.
            context[DataRowObject] = dataRowObject;

            //Is Array Data
            var isArrayData = dataRowObject is IEnumerable && !(dataRowObject is string);
            // The property itself is overwritten with the default key, so later runs of this
            // instance reuse "isArrayData".
            if (string.IsNullOrEmpty(IsArrayData))
                IsArrayData = "isArrayData";
            // Strings are excluded even though they implement IEnumerable, so a text value is not
            // treated as rows of characters.
            context[IsArrayData] = isArrayData;

        }

        /// <summary>
        /// Tasks Execute method
        /// </summary>
        /// <param name="dataPool">The IWeldetecDataPool dataPool.</param>
        /// <param name="configItem">Input parameter: (ConfigItem) ValueConfigItem </param>
        /// <param name="valueName">Output parameter: (string) valueName </param>
        /// <param name="errorList">The execution RuleErrorList.</param>
        /// <param name="dataRowObject">Output parameter: (object) Data row object Result</param>
        /// <param name="isArrayData">Output parameter: (bool) Data row object  is IsArray Data</param>
        public static void Execute(dynamic dataPool,
            dynamic configItem,
            ref string valueName,
            RuleErrorList errorList,
            out object dataRowObject,
            out bool isArrayData)
        {
            // declare outputs
            dataRowObject = null;

            // configItem is dynamic, so SourceType, ResultArray and FileName are bound at run
            // time. A member missing on the passed object throws then, not at compile time.
            if (configItem == null)
            {
                // Replacing the dynamic parameter keeps the later member accesses bound against a
                // real ConfigItem instead of null.
                configItem = new ConfigItem();
            }

            // Unlike ExecuteTask, an empty path here only adds a message; execution falls through
            // with dataRowObject null and isArrayData false.
            if (!string.IsNullOrEmpty(valueName))
            {
                switch (configItem.SourceType)
                {
                    case SourceTypeEnum.Context:
                        {
                            int indexValueName = valueName.IndexOf(".");
                            string valueObjectName = valueName;
                            if (indexValueName > 0)
                                valueObjectName = valueName.Substring(0, indexValueName);
                            object dataRowObjectFirst = null;
                            try
                            {
                                // The dynamic indexer and OuterContext and RootContext members are
                                // bound at run time; a pool without them throws, and the catch
                                // turns that into not found.
                                dataRowObjectFirst = dataPool[valueObjectName];
                                if (dataRowObjectFirst == null && dataPool.OuterContext != null)
                                {
                                    dataRowObjectFirst = dataPool.OuterContext[valueObjectName];
                                }
                                if (dataRowObjectFirst == null && dataPool.RootContext != null)
                                {
                                    dataRowObjectFirst = dataPool.RootContext[valueObjectName];
                                }
                            }
                            catch (Exception)
                            {
                                dataRowObjectFirst = null;
                            }
                            if (dataRowObjectFirst != null)
                            {
                                // The same walk as in ExecuteTask: start at segment 1, keep the
                                // deepest non-null object, and stop at the first missing property
                                // or null value.
                                string[] valuePropertyList = valueName.Trim().Split('.');
                                int i = 1;
                                dataRowObject = dataRowObjectFirst;
                                object outObject = dataRowObjectFirst;
                                while (i <= valuePropertyList.GetUpperBound(0))
                                {
                                    bool outObjectChanged = false;
                                    string valueProperty = valuePropertyList[i];
                                    if (!string.IsNullOrEmpty(valueProperty))
                                    {
                                        var propertyInfoList = outObject.GetType().GetProperties();
                                        if (propertyInfoList.Count() > 0)
                                        {
                                            // Looking through sub object for the correct object
                                            foreach (var propertyInfo in propertyInfoList)
                                            {
                                                if (propertyInfo.Name == valueProperty)
                                                {
                                                    outObject = propertyInfo.GetValue(outObject, null);
                                                    outObjectChanged = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    ++i;
                                    // A found property with a null value also ends the walk,
                                    // leaving the previous object as the result.
                                    if (outObject != null & outObjectChanged == true)
                                    {
                                        dataRowObject = outObject;
                                    }
                                    else
                                    {
                                        // The failed segment plus the later segments become the
                                        // new path; for "A.B.C" failing at "B", valueName becomes
                                        // "B.C".
                                        for (int j = i; j <= valuePropertyList.GetUpperBound(0); ++j)
                                        {
                                            valueProperty = valueProperty + "." + valuePropertyList[j];
                                        }
                                        // Only the ref parameter carries the remainder back;
                                        // nothing is written into the data pool.
                                        valueName = valueProperty;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    case SourceTypeEnum.Hdf5DataBase:
                        {
                            // Pointed to Hdf5 database results
                            if (configItem.ResultArray != null)
                            {
                                dataRowObject = configItem.ResultArray;
                            }
                            break;
                        }
                    case SourceTypeEnum.XmlFile:
                        {
                            // Pointed to XML file, get data inner XML path
                            var navigator = dataPool[configItem.FileName] as System.Xml.XPath.XPathNavigator;
                            // FileName is used as a key into the data pool, not opened as a file;
                            // a missing or non-navigator value leaves the result null.
                            if (navigator != null)
                                dataRowObject = navigator.InnerXml;
                            break;
                        }
                }// End of swich
            }
            else
            {
                // No exception is thrown here, so callers must check errorList to tell a missing
                // path from a source that resolved to null.
                errorList.Add(new Message("Error in task GetDataRowOrSource: ReportDocument not found",
                    "Error in Word report template file",MessageType.Error));
              

            }


            //Is Array Data
            isArrayData = dataRowObject is IEnumerable && !(dataRowObject is string);


        }

    }
}
