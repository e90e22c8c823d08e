/*
 * Keeps a session's user variables as trees of name, type and value copied from data object
 * references, and can start a script file with a header line. When a value changes, the matching
 * entry is found by walking the reference's parent chain through the trees or, failing that, by a
 * depth-first search by name. Each entry writes itself as script assignments, choosing quoting, a
 * decimal suffix, array literals or nested member prefixes from its .NET type name. Type names are
 * resolved with Type.GetType, so only full names such as System.Double count as simple types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    [Serializable]
    public class TaskSession
    {
        public List<TaskVariableEntry> UserVariables = new List<TaskVariableEntry>();

        public string ScriptFile { get; set; }

        public string TestScript { get; set; }

        [XmlIgnore] 
        public DataObjectReference ContextCopy { get; set; }

        public void WriteScriptFile(string directory)
        {
            return;
        }

        public void NewScriptFile(string directory)
        {
            // File.CreateText overwrites any existing file at directory combined with ScriptFile,
            // which leaves only the header line.
            using (var writer = File.CreateText(Path.Combine(directory, ScriptFile)))
            {
                WriteHeader(writer);
            }
            return;
        }

        private void WriteHeader(StreamWriter writer)
        {
            writer.WriteLine("// " + ScriptFile);
        }

        public void AddVariable(DataObjectReference refObj)
        {
            TaskVariableEntry variableEntry = new TaskVariableEntry();
            // Copies the whole reference tree by value, so later edits to refObj do not reach this
            // entry.
            variableEntry.CopyFrom(refObj);
            UserVariables.Add(variableEntry);
        }

        public void VariableValueChanged(DataObjectReference refObj, string name, string value)
        {
            TaskVariableEntry variableEntry = null;
            // first check if refObj is a parameter in an item
            if (!CheckIfRuleType(refObj, out variableEntry))
            {
                variableEntry = FindVariable(name); 
            }
            if (variableEntry != null)
            {
                variableEntry.Value = value;
            }
        }

        private bool CheckIfRuleType(DataObjectReference refObj, out TaskVariableEntry found)
        {
            found = null;
            // refObj can be the output/input of a rule
            if (refObj.Parent == null)
            {
                return false;
            }
            // if my parent has a parent then we could be an output/input of rule to test
            if (refObj.Parent.Parent == null)
            {  // me = parameter, my parent = rule item, my parent parent = rule testitem
                TaskVariableEntry foundParent = FindVariable(refObj.Parent.Name);
                if (foundParent == null)
                {
                    return false;
                }
                found = foundParent.FindVariable(refObj.Name);
                return true;
            }
            else
            {
                // me = parameter, my parent = rule item, my parent parent = Inputs / Outputs, myparentparent = some array  ?
                if (refObj.Parent.Parent.Parent == null)
                {
                    return false;
                }
                else if (TaskVariableEntry.IsObjectArray(refObj.Parent.Parent.Parent.Type))
                {
                    TaskVariableEntry foundNested = FindVariable(refObj.Parent.Parent.Name);
                    if (foundNested == null)
                    {
                        return false;
                    }
                    TaskVariableEntry foundRuleParent = foundNested.FindVariable(refObj.Parent.Name);
                    if (foundRuleParent == null)
                    {
                        return false;
                    }
                    found = foundRuleParent.FindVariable(refObj.Name);
                    return true;
                }
            }
            return false;
        }

        public void VariableValueChanged(DataObjectReference refObj, string name, string value, string typeString)
        {
            TaskVariableEntry variableEntry = null;
            // first check if refObj is a parameter in an item
            if (!CheckIfRuleType(refObj, out variableEntry))
            {
                variableEntry = FindVariable(name);
            }

            if (variableEntry != null)
            {
                variableEntry.Value = value;
                // Unlike the three-argument overload, this one also overwrites the entry's Type.
                variableEntry.Type = typeString;
            }
        }

        public TaskVariableEntry FindVariable(string name)
        {
            TaskVariableEntry variableEntry = null;
            // Searches each top-level tree depth first and returns the first match. It returns
            // null when nothing matches, including when the list is empty.
            foreach (TaskVariableEntry entry in UserVariables)
            {
                variableEntry = entry.FindVariable(name);
                if (variableEntry != null)
                {
                    return variableEntry;
                }
            }
            return variableEntry;
        }

        public void DeleteVariable(string name)
        {
            TaskVariableEntry variableEntry = FindVariable(name);
            if (variableEntry != null)
            {
                // Only a top-level entry can be removed this way. A name matching a nested child
                // yields an entry that is not in UserVariables, so Remove leaves the list
                // unchanged.
                UserVariables.Remove(variableEntry);
            }
        }
    }

    [Serializable]
    public class TaskVariableEntry
    {
        /// <summary>
        /// Nested members. For an object array, Children[0] holds the elements and each element's
        /// Children hold its fields.
        /// </summary>
        private List<TaskVariableEntry> _children = new List<TaskVariableEntry>();
        public string Name { get; set; }  // Variable
        public string Type { get; set; }  // Type .Net: string, double, int
        public string Value { get; set; }

        public List<TaskVariableEntry> Children
        {
            get => _children;
            set => _children = value;
        }

        public void WriteScriptFile(StreamWriter writer, string prefix)
        {
            // A type name that Type.GetType cannot resolve, such as "double" rather than
            // "System.Double", gives null and falls through to the nested object branch.
            if (IsSimpleType(Type))
            {
                if (IsString(Type))
                {
                    writer.WriteLine(prefix + Name + " = \"" + Value + "\";");
                    return;
                }
                if (IsDouble(Type))
                {
                    // A double value without a dot gets ".0", so "3" is written as "3.0" and "2.5"
                    // is kept as it is.
                    string outputValue = Value;
                    if (!Value.Contains("."))
                        outputValue = Value + ".0";
                    writer.WriteLine(prefix + Name + " = " + outputValue + ";");
                    return;
                }
                writer.WriteLine(prefix + Name + " = " + Value + ";");
                return;
            }
            if (IsObjectArray(Type))
            {
                // Each element becomes its own variable Item0, Item1 and so on, with its fields
                // written under that prefix, and the array literal then lists them. Two elements
                // end in "var Name = [Item0, Item1];".
                int count = Children[0].Children.Count;
                for (int i = 0; i < count; i++)
                {
                    TaskVariableEntry item = Children[0].Children[i];
                    string itemName = "Item" + i;
                    writer.WriteLine("var " + itemName + " = new " + item.Type + ";");
                    foreach (TaskVariableEntry child in item.Children)
                    {
                        child.WriteScriptFile(writer, prefix + itemName + ".");
                    }
                }
                writer.Write("var " + Name + " = [");
                for (int i = 0; i < count; i++)
                {
                    string itemName = "Item" + i;
                    if (i < (count - 1))
                    {
                        writer.Write(itemName + ", ");
                    }
                    else
                    {
                        writer.WriteLine(itemName + "];");
                    }
                }
                writer.WriteLine("");
                return;
            }
            // A named object declares itself and extends the prefix. Name "Hull" with Type
            // "HullData" writes "var Hull = new HullData;", and a child Length of type
            // System.Double with value "3" then writes "Hull.Length = 3.0;". An empty name passes
            // the prefix to the children unchanged.
            if (Name.Length > 0)
            {
                prefix = prefix + Name + ".";
                writer.WriteLine("var " + Name + " = new " + Type + ";");
            }
            foreach (TaskVariableEntry child in Children)
            {
                child.WriteScriptFile(writer, prefix);
            }
        }

        public TaskVariableEntry FindVariable(string name)
        {
            // Checks this entry before its children, so among duplicate names the one met first in
            // a pre-order walk wins.
            if (Name == name)
            {
                return this;
            }
            foreach (TaskVariableEntry child in Children)
            {
                TaskVariableEntry found = child.FindVariable(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static bool IsSimpleType(string strType)
        {
            return IsSimpleType(System.Type.GetType(strType));
        }

        public static bool IsSimpleType(Type type)
        {
            // Only double, int and string count as simple; any other type, or null, does not.
            if (type == typeof(double) || type == typeof(int) || type == typeof(string))
            {
                return true;
            }
            return false;
        }

        public static bool IsString(string strType)
        {
            return IsString(System.Type.GetType(strType));
        }

        public static bool IsString(Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return false;
        }

        public static bool IsDouble(string strType)
        {
            return IsDouble(System.Type.GetType(strType));
        }

        public static bool IsDouble(Type type)
        {
            if (type == typeof(double) )
            {
                return true;
            }
            return false;
        }

        public static bool IsObjectArray(string strType)
        {
            return IsObjectArray(System.Type.GetType(strType));
        }

        public static bool IsObjectArray(Type type)
        {
            if (type == typeof(object[]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The recursive copy appends to any existing Children rather than replacing them.
        /// </summary>
        public void CopyFrom(DataObjectReference objectToCopy)
        {
            Name = objectToCopy.Name;
            Value = objectToCopy.Value;
            Type = objectToCopy.Type;
            foreach (DataObjectReference member in objectToCopy.Children)
            {
                TaskVariableEntry newEntry = new TaskVariableEntry();
                newEntry.CopyFrom(member);
                Children.Add(newEntry);
            }
        }
    }
}
