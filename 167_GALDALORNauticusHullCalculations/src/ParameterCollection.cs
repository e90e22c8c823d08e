/*
 * Holds a calculation's named input parameters as an ordered list of CalcProperty entries, each
 * carrying a key, a required flag, a description and a value. Entries keep the order they were
 * added in and are found by key with a linear search. The collection can be enumerated, and
 * ToShortString flattens it to one line of text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// One parameter entry; every member is settable, so both the collection's key setter and
    /// outside code can change it in place.
    /// </summary>
    public class CalcProperty
    {
        public CalcProperty(string key, bool required, string description, object value = null)
        {
            this.Key = key;
            this.Required = required;
            this.Description = description;
            this.Value = value;
        }

        public string Key { get; set; }

        public bool Required { get; set; }

        public string Description { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// True for any non-null value except an empty string; a string of only spaces still counts
        /// as defined.
        /// </summary>
        public bool IsDefined
        {
            get
            {
                return this.Value != null && (!(this.Value is string) || !string.IsNullOrEmpty((string)this.Value));
            }
        }
    }

    public class ParameterCollection : IEnumerable<CalcProperty>
    {
        /// <summary>
        /// Duplicate keys are possible because both Add overloads append without checking; lookups
        /// by key then reach only the first entry with that key.
        /// </summary>
        private readonly List<CalcProperty> _properties;
        

        public ParameterCollection()
        {
            this._properties = new List<CalcProperty>();
        }

        public void Add(string key, bool required = false, string description = "", object val = null)
        {
            this._properties.Add(new CalcProperty(key, required, description, val));
        }

        public void Add(CalcProperty prop)
        {
            this._properties.Add(prop);
        }

        /// <summary>
        /// Getter and setter both match the first entry with an exactly equal key and throw
        /// KeyNotFoundException when there is none, so the setter cannot add new keys.
        /// </summary>
        public CalcProperty this[string key]
        {
            get {
                int index = this._properties.FindIndex(property => property.Key == key);
                if(index >= 0)
                {
                    return this._properties[index];
                }
                throw new KeyNotFoundException();
            }
            set {
                int index = this._properties.FindIndex(property => property.Key == key);
                if(index >= 0 && this._properties[index].Key == key)
                {
                    // Copies fields into the stored object instead of swapping it, so a reference
                    // already held to that CalcProperty sees the new values; the Key of the passed
                    // value is ignored.
                    this._properties[index].Description = value.Description;
                    this._properties[index].Required = value.Required;
                    this._properties[index].Value = value.Value;
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
        }

        public bool ContainsKey(string key)
        {
            return this._properties.Any(prop => prop.Key == key);
        }

        public CalcProperty this[int index]
        {
            get
            {
                // Only a negative index is turned into KeyNotFoundException; an index at or past
                // Count still fails inside the list with the list's own exception.
                if (index >= 0)
                {
                    return this._properties[index];
                }
                throw new KeyNotFoundException();
            }
        }


        public int Count
        {
            get { return this._properties.Count; }
        }

        public string ToShortString()
        {
            var stringBuilder = new StringBuilder();
            foreach (var parameter in this)
            {
                // Leaves out these four keys and writes the rest as Key<Value> with no separator;
                // for example A = 3 and B = null give "A<3>B<>".
                if (parameter.Key != "VesselId" && parameter.Key != "XPos" && parameter.Key != "ResultFile" && parameter.Key != "CrossSectionXmlFile")
                {
                    stringBuilder.Append(parameter.Key + "<" + parameter.Value?.ToString() + ">");
                }
            }
            return stringBuilder.ToString();
        }

        public IEnumerator<CalcProperty> GetEnumerator()
        {
            return this._properties.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
