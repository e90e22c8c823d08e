/*
 * Uses reflection to find public properties that carry TaskPropertyAttribute and sorts them by the
 * role the attribute declares, to build input, output and UI property lists for tasks.
 * GetTaskPropertyEntries is the common source: it pairs each public property with its
 * TaskPropertyAttribute and drops properties without one, and the other methods filter that
 * sequence by EnumTaskPropertyType. GetInputData and GetOutputData also match entries to a
 * TaskReference's parameters by property name and attach each match as Ref.
 */
using Weldetec.TaskExecution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Marks a task property with its data-flow role and the widget type and label used to show it.
    /// </summary>
    public class TaskPropertyAttribute : System.Attribute
    {
        private EnumTaskPropertyType _propertyType;
        public EnumTaskPropertyType TaskPropertyType
        {
            get
            {
                return _propertyType;
            }
            set
            {
                _propertyType = value;
            }
        }

        private EnumUiType _UiType = EnumUiType.String;
        public EnumUiType UiType
        {
            get
            {
                return _UiType;
            }
            set
            {
                _UiType = value;
            }
        }

        private string _UiName = "";
        public string UiName
        {
            get
            {
                return _UiName;
            }
            set
            {
                _UiName = value;
            }
        }

        public TaskPropertyAttribute(EnumTaskPropertyType propertyType, EnumUiType uiType, string uiName)
        {
            _propertyType = propertyType;
            _UiType = uiType;
            _UiName = uiName;
        }
    }

    /// <summary>
    /// Ref stays null until GetInputData or GetOutputData finds a task parameter with the same
    /// name.
    /// </summary>
    public class UserTaskPropertyEntry
    {
        public DataObjectReference Ref { get; set; }

        public PropertyInfo PropInfo { get; set; }

        public TaskPropertyAttribute Attribute { get; set; }
    }

    public class TaskHelper
    {
        /// <summary>
        /// Get input parameters
        /// </summary>
        public static List<UserTaskPropertyEntry> GetInputProperties(Task task)
        {
            List<UserTaskPropertyEntry> inProps = GetInputPropertiesFromType(task.GetType());
            return inProps;
        }

        /// <summary>
        /// Find intput properties
        /// </summary>
        /// <param name="taskType">The type of Task</param>
        /// <returns>Retur input properties</returns>
        public static List<UserTaskPropertyEntry> GetInputPropertiesFromType(Type taskType)
        {
            // InputAndOutputContext counts as both input and output, so such a property appears in
            // this list and in GetOutputProperties.
            return GetTaskPropertyEntries(taskType)
                .Where(entry => entry.Attribute.TaskPropertyType == EnumTaskPropertyType.InputValue 
                             || entry.Attribute.TaskPropertyType == EnumTaskPropertyType.InputFromContext
                             || entry.Attribute.TaskPropertyType == EnumTaskPropertyType.InputAndOutputContext)
                .ToList();
        }

        public static List<UserTaskPropertyEntry> GetInputData(TaskReference taskRef)
        {
            List<UserTaskPropertyEntry> inProps = GetInputPropertiesFromType(taskRef.Task.GetType());
            foreach (UserTaskPropertyEntry propEntry in inProps)
            {
                // Matching is an exact, case-sensitive name comparison, and the first match wins.
                // When nothing matches, Find yields null and Ref is left unset.
                DataObjectReference parameter = taskRef.TaskParameters.Find(delegate(DataObjectReference tmpParameter) { return tmpParameter.Name == propEntry.PropInfo.Name; });
                if (parameter != null)
                {
                    propEntry.Ref = parameter;
                }
            }
            return inProps;
        }

        public static List<UserTaskPropertyEntry> GetOutputProperties(Task task)
        {
            return GetTaskPropertyEntries(task.GetType())
                .Where(entry => entry.Attribute.TaskPropertyType == EnumTaskPropertyType.OutputToContext || entry.Attribute.TaskPropertyType == EnumTaskPropertyType.InputAndOutputContext)
                .ToList();
        }

        public static List<UserTaskPropertyEntry> GetOutputData(TaskReference taskRef)
        {
            List<UserTaskPropertyEntry> outProps = GetOutputProperties(taskRef.Task as Task);
            foreach ( UserTaskPropertyEntry propEntry in outProps)
            {
                DataObjectReference property = taskRef.TaskParameters.Find(delegate(DataObjectReference tmpProperty) { return tmpProperty.Name == propEntry.PropInfo.Name;  });
                if (property != null)
                {
                    propEntry.Ref = property;
                }
            }
            return outProps;
        }

        public static List<UserTaskPropertyEntry> GetUiProperties(Task task)
        {
            // Every attributed property except those marked Undefined is shown in the UI,
            // including inputs, outputs and the rule-service slot.
            List<UserTaskPropertyEntry> uiProps = GetTaskPropertyEntries(task.GetType()).Where(entry => entry.Attribute.TaskPropertyType != EnumTaskPropertyType.Undefined).ToList();
            return uiProps;
        }

        /// <summary>
        /// Returns the first CurrentRuleService property in reflection order, or null when the type
        /// has none.
        /// </summary>
        public static UserTaskPropertyEntry GetCurrentRuleServiceEntry(ITask task)
        {
            foreach (UserTaskPropertyEntry entry in GetTaskPropertyEntries(task.GetType()))
            {
                if (entry.Attribute.TaskPropertyType == EnumTaskPropertyType.CurrentRuleService)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the task property attribute of a property
        /// </summary>
        public static TaskPropertyAttribute GetTaskPropertyAttribute(PropertyInfo propInfo)
        {
            // Returns null when the property has no such attribute, and only the first one when it
            // has several.
            Object[] taskProps = propInfo.GetCustomAttributes(typeof(TaskPropertyAttribute), false);
            return taskProps.FirstOrDefault() as TaskPropertyAttribute;
        }

        public static IEnumerable<UserTaskPropertyEntry> GetTaskPropertyEntries(Type type)
        {
            // GetProperties yields public instance and static properties, including inherited
            // ones. The query is lazy, so each enumeration builds new entries, and a Ref set on
            // one result list is not seen in another.
            PropertyInfo[] props = type.GetProperties();
            return props.Select(property => new UserTaskPropertyEntry
            {
                Attribute = GetTaskPropertyAttribute(property),
                PropInfo = property,
            }).Where(a => a.Attribute != null);
        }

        /// <summary>
        /// Without the attribute this returns false and leaves the outputs at Undefined and an
        /// empty name.
        /// </summary>
        public static bool GetTaskUiTypeAndName(PropertyInfo propInfo, out EnumUiType uiType, out string uiName)
        {
            uiType = EnumUiType.Undefined;
            uiName = "";
            TaskPropertyAttribute attribute = GetTaskPropertyAttribute(propInfo);
            if (attribute == null)
                return false;

            uiType = attribute.UiType;
            uiName = attribute.UiName;
            return true;
        }
    }
}
