/*
 * Gathers namespaces, named values and global objects, then runs a script through its own
 * RuleManager. RunScript binds each PropertyEntry by name into the manager's context on every
 * call, then passes the namespaces and globals to RunJScript. BuildRuleContext is not called here,
 * so the script sees these values plus whatever the context already held.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class PropertyEntry
    {
        public string Name = "";
        /// <summary>
        /// Type is kept with the entry, but RunScript binds only Name and Value.
        /// </summary>
        public Type Type;
        public object Value;
    }

    public class HullScriptHost
    {
        public HullComponent HullComponent;
        public List<string> NameSpaces = new List<string>();
        public List<PropertyEntry> PropertyEntries = new List<PropertyEntry>();
        public List<object> Globals = new List<object>();
        RuleManager _manager = new RuleManager();

        public HullScriptHost()
        {
        }


        public void AddNameSpace(string nameSpace)
        {
            NameSpaces.Add(nameSpace);
        }

        public void AddProperty(string name, Type type, object value)
        {
            PropertyEntry entry = new PropertyEntry();
            entry.Name = name;
            entry.Type = type;
            entry.Value = value;
            PropertyEntries.Add(entry);
        }

        public void AddGlobal(object global)
        {
            Globals.Add(global);
        }

        public void RunScript(string script)
        {
            try
            {
                foreach (PropertyEntry entry in PropertyEntries)
                    _manager.AddToContext(entry.Name, entry.Value);


                _manager.RunJScript(script, NameSpaces, Globals.ToArray());
            }
            catch (Exception ex)
            {
                // The message is written to the console and then rethrown as a MelvenixException.
                Console.WriteLine("Classic script failed: " + 
                    ex.Message);
                throw new Common.MelvenixException(ex.Message, null, null, MessageType.Error);
            }
        }
    }
}
