/*
 * Holds a tree of named groups, each with an optional value, an array of objects and child groups,
 * and reports whether any group anywhere in the tree holds objects. GroupTable keeps the top-level
 * entries, and GroupEntry nests further entries the same way.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    public class GroupTable
    {
        public List<GroupEntry> GroupEntries
        {
            get { return _groupEntries; }
        }

        /// <summary>
        /// Appends a new top-level entry and returns it so the caller can add child entries. Names
        /// are not checked for duplicates.
        /// </summary>
        public GroupEntry AddGroupEntry(string name, object[] objects)
        {
            GroupEntry newEntry = new GroupEntry();
            newEntry.Name = name;
            newEntry.Objects = objects;
            _groupEntries.Add(newEntry);

            return newEntry;
        }

        public GroupEntry AddGroupEntry(string name, string value, object[] objects)
        {
            GroupEntry newEntry = new GroupEntry();
            newEntry.Name = name;
            newEntry.Value = value;
            newEntry.Objects = objects;
            _groupEntries.Add(newEntry);

            return newEntry;
        }

        /// <summary>
        /// True when any top-level entry or one of its descendants holds at least one object; an
        /// empty table gives false.
        /// </summary>
        public bool AnyResults()
        {
            return GroupEntries.Any( entry => entry.AnyResults());
        }

        private List<GroupEntry> _groupEntries = new List<GroupEntry>();
    }

    public class GroupEntry
    {
        public object[] Objects
        {
            get { return _objects; }
            set { _objects = value; }
        }

        public List<GroupEntry> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Adds a child entry without a value and returns it, so nesting can continue from the
        /// result.
        /// </summary>
        public GroupEntry AddGroupEntry(string name, object[] objects)
        {
            GroupEntry me = new GroupEntry();
            me.Name = name;
            me.Objects = objects;
            _entries.Add(me);
            return me;
        }

        public bool AnyResults()
        {
            // Recursive: an entry with a null or empty array still counts if a descendant has
            // objects. For example, a parent with no objects and a child with two gives true.
            return ((Objects != null && Objects.Any()) || Entries.Any(entry => entry.AnyResults()));
        }

        private object[] _objects;
        private List<GroupEntry> _entries = new List<GroupEntry>();
        private string _name = "";
        private string _value = "";
    }
}
