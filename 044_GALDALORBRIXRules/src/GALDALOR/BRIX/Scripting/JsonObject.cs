/*
 * Holds a name-to-value property bag that scripts read and write through the IDynamicObject
 * members, and offers no callable methods. ToString renders the bag as brace-wrapped text with one
 * quoted-name pair per line.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using BindingFlags = System.Reflection.BindingFlags;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Scripting
{
    public class JsonObject: IDynamicObject
    {
        #region Private Fields
        /// <summary>
        /// Keys use the default string comparer, so names are case-sensitive; stored values may be
        /// null.
        /// </summary>
        private Dictionary<string, object> _values;

        public IEnumerable<string> Properties { get { return _values.Keys; } }
        #endregion

        #region Constructors
        public JsonObject()
        {
            _values = new Dictionary<string, Object>();
        }

        #endregion

        #region IDynamic Implementation
        public object GetProperty(string propertyName)
        {
            // A missing name returns null, the same as a name stored with a null value;
            // HasProperty tells the two apart.
            if (_values.ContainsKey(propertyName)) return _values[propertyName];
            return null;
        }

        public void SetProperty(string propertyName, object value)
        {
            // A repeated name replaces the earlier value rather than failing on a duplicate key.
            if (_values.ContainsKey(propertyName))
                _values[propertyName] = value;
            else
                _values.Add(propertyName, value);
        }

        public bool HasProperty(string propertyName)
        {
            return _values.ContainsKey(propertyName);
        }

        public bool HasMethod(string methodName)
        {
            return false;
        }

        public object InvokeMethod(string methodName, object[] arguments)
        {
            throw new InvalidOperationException("JsonObject has no methods");
        }
        #endregion

        public override string ToString()
        {
            StringBuilder json = new StringBuilder();
            json.AppendLine("{");
            foreach (KeyValuePair<string, object> jsonPair in _values)
            {
                // Doubles use the invariant culture so the decimal separator is a point, e.g. 1.5
                // prints as 1.5 and not 1,5. Other values go through the format's default
                // conversion with no quotes added, and a null value prints as nothing after the
                // colon.
                if (jsonPair.Value is Double)
                    json.AppendFormat("\t\"{0}\" : {1}", jsonPair.Key, ((Double)jsonPair.Value).ToString(CultureInfo.InvariantCulture));
                else
                    json.AppendFormat("\t\"{0}\" : {1}", jsonPair.Key, jsonPair.Value);
                json.AppendLine();
            }
            json.AppendLine("}");
            return json.ToString();
        }
    }
}
