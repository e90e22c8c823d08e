/* file: Tasks/GetNameFromDocumentChild.cs */
using System;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.ShipRules.Common;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Nauticus.Hull.Report.Tasks
{
    /// <summary>
    /// Reads the alias and tag of a content control. A tag equal to "Configuration" registers the
    /// alias as a configuration in the list. Any other control with a non-empty alias is split on
    /// ':' into a configuration id and a variable name, and the tag becomes the value type.
    /// </summary>
    public class GetNameFromDocumentChild : Task
    {
        public GetNameFromDocumentChild()
        {
        }

        /// <summary>
        /// This names the context variable that holds the element to inspect. The element itself is
        /// only fetched when the task runs.
        /// </summary>
        [TaskProperty(
            EnumTaskPropertyType.InputFromContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "CurrentDocumentChild")]
        public string CurrentDocumentChild { get; set; }

        /// <summary>
        /// The ConfigList is both read and written under this name. A list created for a missing
        /// entry is stored back, so configurations registered by earlier controls are still there
        /// for later ones.
        /// </summary>
        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "DocConfigList")]
        public string DocConfigList { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "Config item")]
        public string VarConfigItem { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "ValueName")]
        public string ValueName { get; set; }

        [TaskProperty(
            EnumTaskPropertyType.OutputToContext,
            EnumUiType.ChildOfAndIncludesSelfOnly,
            "ValueType")]
        public string ValueType { get; set; }


        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            OpenXmlElement currentChild = context[CurrentDocumentChild] as OpenXmlElement;
            ConfigList configList = context[DocConfigList] as ConfigList;
            string valueName = string.Empty;
            string valueType = string.Empty;
            ConfigItem configItem = null;

            // ExecuteStatic may replace a null list with a new one, which is why the list is
            // passed by ref and written back below.
            ExecuteStatic(currentChild, ref configList, out valueName, out valueType, out configItem, context["ErrorList"] as RuleErrorList);

            //  Write back to context.
            context[DocConfigList] = configList;
            context[ValueName] = valueName;
            context[ValueType] = valueType;
            context[VarConfigItem] = configItem;
        }

        /// <summary>
        /// All three outputs start empty or null. Any element that is not a named content control
        /// therefore yields empty strings and a null config item.
        /// </summary>
        public static void ExecuteStatic(OpenXmlElement currentChild, ref ConfigList configList,
            out string valueName, out string valueType, out ConfigItem configItem, RuleErrorList errorList)
        {
            valueName = string.Empty;
            valueType = string.Empty;
            configItem = null;

            if (configList == null)
                configList = new ConfigList();

            if (currentChild != null)
            {
                SdtAlias alias = null;
                Tag tag = null;
                SdtElement sdt = currentChild as SdtElement;
                if (sdt != null)
                {
                    // Only run, block and cell content controls are read. Any other SdtElement
                    // leaves alias and tag null, so it produces nothing.
                    if (sdt is SdtRun || sdt is SdtBlock || sdt is SdtCell)
                    {
                        alias = sdt.SdtProperties.GetFirstChild<SdtAlias>();
                        tag = sdt.SdtProperties.GetFirstChild<Tag>();
                    }
                }

                string strAlias = string.Empty;
                string strTagValue = string.Empty;
                if (alias != null && alias.Val != null)
                    strAlias = alias.Val.Value;
                if (tag != null && tag.Val != null)
                    strTagValue = tag.Val.Value;

                // The comparison is exact and case-sensitive. A configuration control sets no
                // outputs; it only adds its alias to the list.
                if (strTagValue == "Configuration")
                {
                    configList.Add(strAlias);
                }
                else if (strAlias != string.Empty)
                {
                    // Alias "Hull : Length" gives config id "Hull" and value name "Length". Alias
                    // "Length" gives config id "" and value name "Length".
                    configItem = configList.GetItem(GetConfigId(strAlias));
                    valueName = GetVariableId(strAlias);
                    valueType = strTagValue;
                }
            }
            else if (errorList != null)
            {
                // A null element is reported only when an error list was supplied; otherwise it is
                // ignored silently.
                errorList.Add(new Message("Error in task GetNameFromDocumentChild: ReportDocument part not found", 
                    "Error in Word report template file", MessageType.Error));
            }
        }

        /// <summary>
        /// Returns the trimmed text before the first colon, or an empty string when there is no
        /// colon. "A:B:C" gives "A".
        /// </summary>
        private static string GetConfigId(string titleText)
        {
            string[] subStringArray = titleText.Split(':');
            if (subStringArray.Count() > 1)
                return subStringArray[0].Trim();
            else
                return string.Empty;
        }

        /// <summary>
        /// Returns the trimmed second segment, so "A:B:C" gives "B" and drops "C". Text without a
        /// colon comes back whole and untrimmed.
        /// </summary>
        private static string GetVariableId(string titleText)
        {
            string[] subStringArray = titleText.Split(':');
            if (subStringArray.Count() > 1)
                return subStringArray[1].Trim();
            else
                return titleText;
        }
    }
}
