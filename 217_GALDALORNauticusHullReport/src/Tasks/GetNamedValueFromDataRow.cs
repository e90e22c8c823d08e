/* file: Tasks/GetNamedValueFromDataRow.cs */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    /// <summary>
    /// Resolves a dotted member path such as "Section.Items[2].Value" against an object by
    /// reflection. The result, or a placeholder string, is written to the context. Simple values
    /// pass through without using the path.
    /// </summary>
    public class GetNamedValueFromDataRow : Task
    {
        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "Value Name")]
        public string ValueName { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "Data Row")]
        public string DataRowObject { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "Value Object")]
        public string ValueObject { get; set; }
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // ValueName may name a context variable that holds the path. When that variable is
            // missing or is not a string, the property text itself is used as the path.
            string valueName = context[ValueName] as string ?? ValueName;
            object dataRow = context[DataRowObject];
            object valueObj = null;

            if (dataRow != null && !string.IsNullOrEmpty(valueName))
            {
                // For these simple types the path is ignored and the row itself is the value.
                // Booleans alone are converted, becoming the strings "True" or "False".
                if (dataRow is string)          //  So  basic type.
                    valueObj = dataRow;
                else if (dataRow is Double)
                    valueObj = dataRow;
                else if (dataRow is Int32)
                    valueObj = dataRow;
                else if (dataRow is Single)
                    valueObj = dataRow;
                else if (dataRow is Boolean)    //  bool
                    valueObj = dataRow.ToString();
                else if (dataRow is DateTime)
                    valueObj = dataRow;
                else if (dataRow is Brix.Units.Quantity)
                    valueObj = dataRow;
                else
                {
                    //  An advanced type to be investigated further.
                    bool foundObject = false;

                    // "A.B[1].C" splits into the tokens "A", "B[1]" and "C". Each token is
                    // resolved against the result of the one before.
                    string[] valueNames = valueName.Trim().Split('.'); //  It may contain submembers seperated by '.'
                    //  Find the first child by name which is the first token.
                    object currentObj = dataRow;    //  The member reached so far along the path.

                    // Each token moves currentObj one member deeper; valueObj keeps the value
                    // reached, and a break part way leaves it null.
                    for (int iel = valueNames.GetLowerBound(0); iel <= valueNames.GetUpperBound(0); iel++)
                    {
                        foundObject = false;    //  Reset for each round in the enumeration.
                        int idx = 0;
                        bool isIndxed = false;
                        string valName = valueNames[iel];  //  First element, or any following, to be searched by complex type name.

                        // Only tokens containing "Item" are trimmed. Any other token keeps its
                        // spaces, and spaces then take part in the exact name match.
                        if (valName.Contains("Item"))
                            valName = valName.Trim();
                        // For "B[3]": idxStart is 2, idxLength is 1, idx is 3 and valName is "B".
                        // For "[2]" the name is empty, so the index applies to the current object.
                        // "B[]" uses index 0. A non-numeric index such as "B[x]" makes
                        // Convert.ToInt32 throw.
                        if (valName.Contains("["))
                        {
                            isIndxed = true;
                            int idxStart = valName.IndexOf("[") + 1;
                            int idxLength = valName.IndexOf("]") - idxStart;
                            string idxString = "0";
                            if (idxStart > 0 && idxLength > 0)
                                idxString = valName.Substring(idxStart, idxLength);
                            idx = Convert.ToInt32(idxString);
                            if (idxStart > 1)
                                valName = valName.Substring(0, idxStart - 1);
                            else
                                valName = string.Empty;
                        }

                        //  Get any property or field
                        if (!string.IsNullOrEmpty(valName))
                        {
                            // Lookup order is public properties, then public fields, then public
                            // methods. The first member whose name matches exactly, with the same
                            // case, wins.
                            Type dataType = currentObj.GetType();
                            PropertyInfo[] dataProperties = dataType.GetProperties();
                            if (dataProperties.Count() > 0)
                            {
                                foreach (var pi in dataProperties)
                                {
                                    if (pi.Name == valName)
                                    {
                                        // An indexed "Item" or "Count" token is marked found but
                                        // not read. The index then applies to the current object,
                                        // so "Item[2]" on a list yields its third element.
                                        if (!isIndxed || ((valName != "Item") && (valName != "Count")))
                                            currentObj = pi.GetValue(currentObj, null);
                                        foundObject = true;
                                        break;
                                    }
                                }
                            }

                            if (!foundObject)
                            {
                                FieldInfo[] dataFields = dataType.GetFields();
                                if (dataFields.Count() > 0)
                                {
                                    foreach (var pi in dataFields)
                                    {
                                        if (pi.Name == valName)
                                        {
                                            currentObj = pi.GetValue(currentObj);
                                            foundObject = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!foundObject)
                            {
                                //  If not found try to check the member methods 
                                MethodInfo[] dataMethods = dataType.GetMethods();
                                if (dataMethods.Count() > 0)
                                {
                                    foreach (var mi in dataMethods)
                                    {
                                        if (mi.Name == valName)
                                        {
                                            // A matching method is not invoked. The current object
                                            // becomes the method's native entry pointer, a
                                            // non-null IntPtr, so the walk carries on from it.
                                            currentObj = mi.MethodHandle.GetFunctionPointer();
                                            foundObject = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        //  If array get indexed instance.
                        if (isIndxed && currentObj is IEnumerable)
                        {
                            IEnumerator enumerator = ((IEnumerable)currentObj).GetEnumerator();
                            // Moves idx + 1 times, so index 0 stops on the first element. Past the
                            // end, the member counts as not found.
                            bool moved = true;
                            for (int i = 0; i <= idx && moved; i++)
                                moved = enumerator.MoveNext();
                            currentObj = moved ? enumerator.Current : null;
                            foundObject = moved;
                        }

                        // A lookup that fails, or a member whose value is null, ends the walk with
                        // valueObj null.
                        if (currentObj != null && foundObject)
                            valueObj = currentObj;
                        else
                        {
                            valueObj = null;
                            break;
                        }
                    }

                    // Descriptive text is produced only when the last token was not found. "A.B"
                    // missing on a row gives "Data_for_A.B_not_found_in_" followed by the row's
                    // ToString text.
                    if (!foundObject)
                        valueObj = "Data_for_" + valueName + "_not_found_in_" + (dataRow != null ? dataRow.ToString() : "");
                }
            }
            else
            {
                // A null row or an empty path is logged, and the value becomes "DataNotFound".
                RuleErrorList.Add(context,
                    "Error in task GetNamedValueFromDataRow: data value " + valueName + " not found", 
                    "Error in Word report template file", MessageType.Error);
                valueObj = "DataNotFound";
            }

            // valueObj can only be null here when a member was found but its value was null. The
            // other failure paths have already set a string.
            if (valueObj == null)
            {
                RuleErrorList.Add(context,
                    "Error in task GetNamedValueFromDataRow: value item for " + valueName + " is not found",
                    "Error in Word report template file", MessageType.Error);

                // A row whose ToString text equals this exact string gets "N/A" instead of
                // "DataNotFound".
                if (dataRow.ToString() == "Scripting.MinHullGirderSectionReqTable")
                    valueObj = "N/A";
                else
                    valueObj = "DataNotFound";
            }

            //  Results:
            context[ValueObject] = valueObj;
        }

        //  Static function returns the value's property value.
        public static void Execute(string valueName, object dataRow, out object valueObj)
        {
            // This is the same resolution without a context. valueName is the path itself, and no
            // error is ever logged, so callers only see the placeholder strings.
            valueObj = null;
            if (dataRow != null && !string.IsNullOrEmpty(valueName))
            {
                if (dataRow is string)          //  So  basic type.
                    valueObj = dataRow;
                else if (dataRow is Double)
                    valueObj = dataRow;
                else if (dataRow is Int32)
                    valueObj = dataRow;
                else if (dataRow is Single)
                    valueObj = dataRow;
                else if (dataRow is Boolean)    //  bool
                    valueObj = dataRow.ToString();
                else if (dataRow is DateTime)
                    valueObj = dataRow;
                else if (dataRow is Brix.Units.Quantity)
                    valueObj = dataRow;
                else
                {
                    //  An advanced type to be investigated further.
                    bool foundObject = false;

                    // Tokens are handled as in ExecuteTask. Spaces are trimmed only for tokens
                    // that contain "Item".
                    string[] valueNames = valueName.Trim().Split('.'); //  It may contain submembers seperated by '.'
                    //  Find the first child by name which is the first token.
                    object currentObj = dataRow;    //  The member reached so far along the path.

                    for (int iel = valueNames.GetLowerBound(0); iel <= valueNames.GetUpperBound(0); iel++)
                    {
                        foundObject = false;    //  Reset for each round in the enumeration.
                        int idx = 0;
                        bool isIndxed = false;
                        string valName = valueNames[iel];  //  First element, or any following, to be searched by complex type name.

                        if (valName.Contains("Item"))
                            valName = valName.Trim();
                        if (valName.Contains("["))
                        {
                            isIndxed = true;
                            int idxStart = valName.IndexOf("[") + 1;
                            int idxLength = valName.IndexOf("]") - idxStart;
                            string idxString = "0";
                            if (idxStart > 0 && idxLength > 0)
                                idxString = valName.Substring(idxStart, idxLength);
                            idx = Convert.ToInt32(idxString);
                            if (idxStart > 1)
                                valName = valName.Substring(0, idxStart - 1);
                            else
                                valName = string.Empty;
                        }

                        //  Get any property or field
                        if (!string.IsNullOrEmpty(valName))
                        {
                            // Properties are tried first, then fields, then methods, each by exact
                            // name.
                            Type dataType = currentObj.GetType();
                            PropertyInfo[] dataProperties = dataType.GetProperties();
                            if (dataProperties.Count() > 0)
                            {
                                foreach (var pi in dataProperties)
                                {
                                    if (pi.Name == valName)
                                    {
                                        if (!isIndxed || ((valName != "Item") && (valName != "Count")))
                                            currentObj = pi.GetValue(currentObj, null);
                                        foundObject = true;
                                        break;
                                    }
                                }
                            }

                            if (!foundObject)
                            {
                                //  If not a property, some datasource used a FieldInfo
                                FieldInfo[] dataFields = dataType.GetFields();
                                if (dataFields.Count() > 0)
                                {
                                    foreach (var fi in dataFields)
                                    {
                                        if (fi.Name == valName)
                                        {
                                            currentObj = fi.GetValue(currentObj);
                                            foundObject = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!foundObject)
                            {
                                //  If still not found try to check the member methods 
                                MethodInfo[] dataMethods = dataType.GetMethods();
                                if (dataMethods.Count() > 0)
                                {
                                    foreach (var mi in dataMethods)
                                    {
                                        if (mi.Name == valName)
                                        {
                                            // The method's entry pointer is taken as the value;
                                            // the method is not called.
                                            currentObj = mi.MethodHandle.GetFunctionPointer();
                                            foundObject = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        //  If array get indexed instance.
                        if (isIndxed && currentObj is IEnumerable)
                        {
                            IEnumerator enumerator = ((IEnumerable)currentObj).GetEnumerator();
                            bool moved = true;
                            // With idx 2, MoveNext runs three times. On a two-element list the
                            // third call returns false, so the member counts as not found and gets
                            // the descriptive text below.
                            for (int i = 0; i <= idx && moved; i++)
                                moved = enumerator.MoveNext();
                            currentObj = moved ? enumerator.Current : null;
                            foundObject = moved;
                        }

                        // A null member stops the walk but keeps foundObject true. The placeholder
                        // then comes from the null check at the end.
                        if (currentObj != null && foundObject)
                            valueObj = currentObj;
                        else
                        {
                            valueObj = null;
                            break;
                        }
                    }

                    // This text appears only when the failing token was not found at all.
                    if (!foundObject)
                        valueObj = "Data_for_" + valueName + "_not_found_in_" + (dataRow != null ? dataRow.ToString() : "");
                }
            }
            else
            {
                //  Null or undefined in the ..Word/Reports/Configuration/Template or ..Word/Reports/Document/Template file.
                valueObj = "DataNotFound";
            }

            // This is reached only for a found member whose value was null. The fixed type-name
            // text gives "N/A"; anything else gives "DataNotFound".
            if (valueObj == null)
            {
                if (dataRow.ToString() == "Scripting.MinHullGirderSectionReqTable")
                    valueObj = "N/A";
                else
                    valueObj = "DataNotFound";
            }
        }
    }
}
