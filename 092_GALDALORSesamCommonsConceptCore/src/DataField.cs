/*
 * Holds a data field's name, description and type, and builds the display title that ToString
 * returns.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;

    public class DataField
    {
        public DataField(string name, string description, Type type)
        {
            this.Name = name;
            this.Description = description;
            this.Type = type;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// Returns Name alone when Description is null or whitespace, else Name with Description in
        /// parentheses: "Force" and "axial" give "Force(axial)".
        /// </summary>
        public string Title { get
        {
            if (string.IsNullOrWhiteSpace(this.Description))
            {
                return this.Name;
            }

            return $"{this.Name}({this.Description})";
        }
}
    
        public override string ToString()
        {
            return this.Title;
        }
    }
}
