/*
 * Describes a named data column with a description and a value type, shown by its Title; equality
 * and hashing use only Name.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class DataField
    {
        public DataField(string name, string description, Type type)
        {
            Name = name;
            Description = description;
            Type = type;
        }

        public string Name { get; }
        public string Description { get; }
        public Type Type { get; }
        /// <summary>
        /// A blank description gives just the name; otherwise, for example, "Depth" with "m" gives
        /// "Depth(m)".
        /// </summary>
        public string Title => string.IsNullOrWhiteSpace(Description) ? Name : $"{Name}({Description})";

        public override string ToString()
        {
            return Title;
        }

        public override bool Equals(object obj)
        {
            return string.Equals(Name, (obj as DataField)?.Name);
        }

        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }
    }
}
