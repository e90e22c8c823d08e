/*
 * Holds a task's named properties as a list of string-valued entries, each with a type name, a
 * role and numeric bounds. Lookup and removal go by exact, case-sensitive name and act on the
 * first match only. A copy appends fresh entries rather than replacing the list.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    [Serializable]
    public class TaskPropertyCollection: List<TaskPropertyEntry>
    {
        // New var
        public TaskPropertyEntry Add(string varName, string varValue, string varTypeName)
        {
            TaskPropertyEntry newEntry = new TaskPropertyEntry();
            newEntry.Name = varName;
            newEntry.Value = varValue;
            newEntry.TypeName = varTypeName;
            Add(newEntry);
            return newEntry;
        }

        // Remove var
        public void Remove(string name)
        {
            TaskPropertyEntry entry = this.Find(name);
            if (entry != null)
                Remove(entry);
        }

        // Find var
        public TaskPropertyEntry Find(string name)
        {
            foreach (TaskPropertyEntry entry in this)
            {
                if (entry.Name == name)
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// Appends to the current entries and copies only Name, Value and TypeName, so description,
        /// role and bounds stay at their defaults. Because it reads Value, an entry with an empty
        /// value but an OptionalValue passes that OptionalValue on as the copy's Value.
        /// </summary>
        public void CopyFrom(TaskPropertyCollection itemToCopy)
        {
            foreach (TaskPropertyEntry entry in itemToCopy)
            {
                TaskPropertyEntry newEntry = new TaskPropertyEntry();
                newEntry.Name = entry.Name;
                newEntry.Value = entry.Value;
                newEntry.TypeName = entry.TypeName;
                Add(newEntry);
            }
        }
    }

    [Serializable]
    public class TaskPropertyEntry
    {
        private string _name;
        public string Name { get => _name; set => _name = value; }
        private string _value;
        public string Value {
            get
            {
                // A null or empty stored value falls back to OptionalValue, so after Value is set
                // to "" the getter returns OptionalValue.
                if (string.IsNullOrEmpty(_value))
                {
                    return _optionalValue; 
                }
                else
                {
                    return _value;
                }
            }
            set => _value = value; 
        }

        private string _typeName;
        public string TypeName { get => _typeName; set => _typeName = value; }  // Type .Net: string, double, int

        private string _description;
        public string Description { get => _description; set => _description = value; }

        private EnumInputResult _inputResult;
        public EnumInputResult InputResult { get => _inputResult; set => _inputResult = value; }
        private double _startValue;
        public double StartValue { get => _startValue; set => _startValue = value; }
        private double _minValue;
        public double MinValue { get => _minValue; set => _minValue = value; }
        private double _maxValue;
        public double MaxValue { get => _maxValue; set => _maxValue = value; }
        private string _optionalValue;
        public string OptionalValue { get => _optionalValue; set => _optionalValue = value; }
    }
}
