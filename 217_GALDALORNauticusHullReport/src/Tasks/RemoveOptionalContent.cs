/* file: Tasks/RemoveOptionalContent.cs */
using System;
using System.Linq;
using System.Reflection;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;

using DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    /// <summary>
    /// Evaluates a dotted path to a value. Unless the value is true, as a bool or the string
    /// "True", the content of a content control is emptied; the control itself stays.
    /// </summary>
    public class RemoveOptionalContent : Task
    {
        public const string ControlType = "OptionalContent";

        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "ContentControl")]
        public string ContentControl { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "ValueName")]
        public string ValueName { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            //  Result:
            string testValueName = context[ValueName] as string;

            // No path means nothing is removed.
            if (string.IsNullOrEmpty(testValueName))
                return;

            object parentObj = null;

            // The first token names a context variable, so "Hull.HasDeck" looks up "Hull". A path
            // starting with '.' uses the whole string as the variable name.
            int idx = testValueName.IndexOf(".");
            string element = testValueName;
            if (idx > 0)
                element = testValueName.Substring(0, idx);
            
            bool foundObject = false;
            try
            {
                // The variable is looked up in this context, then the outer context, then the root
                // context. Any exception counts as not found.
                parentObj = context[element];
                if (parentObj == null)
                    parentObj = context.OuterContext[element];
                if (parentObj == null)
                    parentObj = context.RootContext[element];
            }
            catch (Exception)
            {
                parentObj = null;
            }

            // A variable missing in all three contexts leaves the content untouched and logs
            // nothing.
            if (parentObj != null)
            {
                foundObject = true;

                string[] valueNames = testValueName.Trim().Split('.'); //  It may contain submembers seperated by '.'
                //  Find the first child by name which is the first token.

                object obj = parentObj;
                object testObj = parentObj;

                //  Walk the members.
                int iel = 1;
                // Token 0 already chose the object, so the walk starts at 1. Only public
                // properties are matched: fields, methods and indices are not handled here.
                while (iel <= valueNames.GetUpperBound(0))
                {
                    foundObject = false;    //  Reset for each round in the enumeration.
                    string valueName = valueNames[iel];  //  First element, or any following, to be searched by complex type name.

                    //  Get any property or field
                    if (!string.IsNullOrEmpty(valueName))
                    {
                        PropertyInfo[] properties = testObj.GetType().GetProperties();
                        if (properties.Count() > 0)
                        {
                            foreach (var property in properties)
                            {
                                if (property.Name == valueName)
                                {
                                    testObj = property.GetValue(testObj, null);
                                    foundObject = true;
                                    break;
                                }
                            }
                        }
                    }

                    // When a token fails, the unresolved tail from that token on is written back
                    // to the ValueName variable. With "Hull.Deck.HasX" and Deck null, it becomes
                    // "Deck.HasX".
                    iel++;
                    if (testObj != null && foundObject)
                    {
                        obj = testObj;
                    }
                    else
                    {
                        //  //  Can't go deeper, check the rest of the string.
                        string remaingValueName = valueName;
                        for (int i = iel; i <= valueNames.GetUpperBound(0); i++)
                            remaingValueName = remaingValueName + "." + valueNames[i];

                        testValueName = remaingValueName;
                        context[ValueName] = testValueName;
                        break;
                    }
                }

                // A property that exists but is null keeps foundObject true, so that case is not
                // logged. Only a missing property name is.
                if (!foundObject)
                {
                    RuleErrorList.Add(context,
                        string.Format("Error in task RemoveOptionalContet: Value item for {0} is not found.", testValueName),
                        "Error in Word report template file", MessageType.Error);
                }

                // obj holds the last non-null value reached. If the walk stopped early this is an
                // object rather than true, so the content is removed. "True" is matched
                // case-sensitively.
                if ((obj is bool && (bool)obj == true) || (obj is string && (string)obj == true.ToString()))
                    return;

                //  If value depicates to exclude this content, remove all children.
                SdtBlock cntCtrl = context[ContentControl] as SdtBlock;
                if (cntCtrl == null)
                    return;

                // Only the content children go. The control and its properties stay, so the
                // emptied control remains in the document.
                cntCtrl.SdtContentBlock.RemoveAllChildren();  
            }
            
            return;
        }



        //  Static function
        public static void Execute(ref object parentObj, ref string valueName, object contentControl, RuleErrorList errorList)
        {
            // This is the same test without a context. The caller supplies the object for the
            // first token, and token 0 is skipped unread.
            if (string.IsNullOrEmpty(valueName))
                return;

            object dataObj = null;

            // A null parentObj leaves the content untouched and logs nothing.
            if (parentObj != null)
            {
                bool foundObject = true;

                string[] valueNames = valueName.Trim().Split('.'); //  It may contain submembers seperated by '.'
                //  Find the first child by name which is the first token.

                dataObj = parentObj;
                object testObj = parentObj;

                //  Walk the members.
                int iel = 1;
                while (iel <= valueNames.GetUpperBound(0))
                {
                    foundObject = false;    //  Reset for each round in the enumeration.
                    string valName = valueNames[iel];  //  First element, or any following, to be searched by complex type name.

                    //  Get any property or field
                    if (!string.IsNullOrEmpty(valName))
                    {
                        PropertyInfo[] properties = testObj.GetType().GetProperties();
                        if (properties.Count() > 0)
                        {
                            foreach (var property in properties)
                            {
                                if (property.Name == valName)
                                {
                                    testObj = property.GetValue(testObj, null);
                                    foundObject = true;
                                    break;
                                }
                            }
                        }
                    }

                    iel++;
                    if (testObj != null && foundObject)
                    {
                        dataObj = testObj;
                    }
                    else
                    {
                        //  Can't go deeper, check the rest of the string.
                        string remaingValueName = valName;
                        for (int i = iel; i <= valueNames.GetUpperBound(0); i++)
                            remaingValueName = remaingValueName + "." + valueNames[i];

                        // The ref valueName receives the unresolved tail, so the caller can see
                        // where resolution stopped.
                        valueName = remaingValueName;
                        break;
                    }
                }

                if (!foundObject)
                {
                    errorList.Add(new Message(string.Format("Error in task RemoveOptionalContet: Value item for {0} is not found.", valueName),
                            "Error in Word report template file", MessageType.Error));
                }

                // A value that is true as a bool or the string "True" keeps the content.
                if ((dataObj is bool && (bool)dataObj == true) || (dataObj is string && (string)dataObj == true.ToString()))
                    return;

                // A null control means there is nothing to empty.
                if (contentControl == null)
                    return;   

                // Unlike ExecuteTask, this version also empties run controls.
                SdtBlock block = contentControl as SdtBlock;
                if (block != null)
                {
                    block.SdtContentBlock.RemoveAllChildren();
                    return;
                }

                SdtRun run = contentControl as SdtRun;
                if (run != null)
                {
                    run.SdtContentRun.RemoveAllChildren();
                    return;
                }

                // A control of any other type is left as it is and reported.
                errorList.Add(new Message("Error in task RemoveOptionalContet: Content control is not of type SdtBlock or SdtRun.",
                        "Error in Word report template file", MessageType.Error));
            }
        }
    }
}
