/*
 * Holds a named structure and its StructurePropertyVM rows. Rows are created through AddProperty
 * with empty values and are watched, so any change to a row is raised again by the structure
 * itself. IsValid reports whether every row has a value, and Clear empties them all.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class StructureVM : Observable
    {
        public string Name { get; set; }
        public StructuralType Type { get; set; }
        public string Category { get; set; }

        private readonly List<StructurePropertyVM> _properties = new List<StructurePropertyVM>();

        public void AddProperty(string name, StructurePropertyEnum type)
        {
            StructurePropertyVM spv = new StructurePropertyVM
            {
                Name = name,
                Type = type,
                Value = string.Empty
            };
            spv.PropertyChanged += PropPropertyChanged;
            _properties.Add(spv);
        }

        private void PropPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => this);
        }

        public List<StructurePropertyVM> GetProperties()
        {
            return _properties;
        }

        public StructurePropertyVM GetProperty(string name)
        {
            // Names are matched by exact, case-sensitive string equality, and the method returns
            // null when no row matches.
            return _properties.FirstOrDefault(prop => prop.Name.Equals(name));
        }

        /// <summary>
        /// Returns false when there are no properties at all. Otherwise it stops at the first null
        /// or empty value, so it returns true only when every value is filled.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = false;
            foreach(StructurePropertyVM spv in this._properties)
            {
                isValid = !string.IsNullOrEmpty(spv.Value);
                if (!isValid)
                    break;
            }
            return isValid;
        }

        public void Clear()
        {
            foreach (StructurePropertyVM spv in this._properties)
            {
                spv.Value = string.Empty;
            }
        }
    }
}
