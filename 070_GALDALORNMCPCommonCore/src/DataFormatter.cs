/*
 * Writes an object's serializable fields as an XML tree and reads such a tree back into an object
 * that already exists. Serialize lists the fields and hands each one to the recursive Append2XML.
 * Append2XML picks an element kind (Array, Dictionary, KeyValuePair, List, Class or Property) from
 * the value's runtime type and records the field name in a Name attribute. Deserialize(Stream,
 * object) parses that XML, and ReadFromXML sorts the target's current field values into the same
 * kinds, finds each by kind and name, and fills it in place, recursing into nested objects. The
 * single-argument Deserialize instead reads line-based name=value text and builds a new object.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// https://www.codeproject.com/Articles/38988/Custom-XML-Serialization
    /// https://stackoverflow.com/questions/22446640/custom-formatter-for-serialization-and-remoting
    /// </summary>
    public class DataFormatter : IFormatter
    {
        /// <summary>
        /// Root element tag for Serialize, so it must hold a valid XML name before writing, because
        /// CreateElement uses it directly. Reading never checks the root's tag, so a document
        /// written under one ModelType loads into any target.
        /// </summary>
        public string ModelType { get; set; }

        public DataFormatter()
        {
            // Every GetSerializableMembers call passes this context, so writing and reading list
            // the same members in the same order as long as the context is not replaced between
            // them.
            Context = new StreamingContext(StreamingContextStates.All);
        }

        // This deserializes data from a stream
        public object Deserialize(Stream serializationStream)
        {
            // Expects text whose first line is "label=TypeName", followed by one "field = value"
            // line per field, for example "T=MyNamespace.Point", then "X = 3" and "Y = 4". It
            // returns null when the stream is empty or the type name does not resolve. A first
            // line without '=' throws IndexOutOfRangeException at id[1].
            var stream = new StreamReader(serializationStream);
            var line = stream.ReadLine();

            // Get the type name
            var separator = new char[] { '=' };

            if (line != null)
            {
                var id = line.Split(separator);
                // Type.GetType finds types in the calling assembly and mscorlib by their plain
                // name; any other type needs an assembly-qualified name, or the result is null and
                // the method returns null.
                var type = Type.GetType(id[1]);

                if (type != null)
                {
                    // Get an UNINITIALIZED instance of the correct object
                    var target = FormatterServices.GetUninitializedObject(type);
                    // GetUninitializedObject skips every constructor and field initializer, so
                    // each serializable field gets its value only from the stream. That is why a
                    // field name missing below throws rather than keeping a default.
                    var fields = FormatterServices.GetSerializableMembers(target.GetType(), Context);
                    var values = new object[fields.Length];
                    var fieldValues = new StringDictionary();

                    // Now get the fieldnames and the values, place all this
                    // in a dictionary for easy access in the second iteration.
                    while (stream.Peek() >= 0)
                    {
                        // Each line is split on every '=' and only the first two pieces are used,
                        // so "Text = a=b" stores "a" for Text. Both sides are trimmed.
                        // StringDictionary keys are case-insensitive, so "x = 3" fills a field
                        // named X, and a repeated name keeps its last value. A non-empty line
                        // without '=' throws at id[1].
                        line = stream.ReadLine();

                        if (line != null)
                        {
                            id = line.Split(separator);
                        }

                        fieldValues[id[0].Trim()] = id[1].Trim();
                    }

                    // Closing the reader also closes the caller's stream.
                    stream.Close();

                    // Grab the values from the StringDictionary
                    for (var i = 0; i < fields.Length; i++)
                    {
                        var fInfo = (FieldInfo)fields[i];

                        // Every serializable field must have a line in the text; lines naming
                        // fields the type does not have are ignored.
                        if (!fieldValues.ContainsKey(fInfo.Name))
                        {
                            throw new SerializationException("Missing field value : " + fInfo.Name);
                        }

                        // Convert.ChangeType parses the trimmed text with the current culture,
                        // which suits IConvertible targets such as numbers, bool and string.
                        // Values are stored at the same index as their field, so
                        // PopulateObjectMembers pairs them by position.
                        values[i] = Convert.ChangeType(fieldValues[fInfo.Name], fInfo.FieldType);
                    }

                    // Populate the members
                    return FormatterServices.PopulateObjectMembers(target, fields, values);
                }
            }

            return null;
        }

        public void Deserialize(Stream serializationStream, object target)
        {
            var stream = new StreamReader(serializationStream);
            // The target must already exist with its arrays, dictionaries, lists and nested
            // objects allocated, because ReadFromXML only fills what it finds and skips null
            // fields. The whole stream is read into one string and parsed with no resolver set, so
            // external references in the document are not fetched.
            var doc = new XmlDocument { XmlResolver = null, InnerXml = stream.ReadToEnd() };

            ReadFromXML(target, doc.DocumentElement);
        }

        private void ReadFromXML(object target, XmlElement el)
        {
            // Categories come from the runtime type of each field's current value, not its
            // declared type. A field that is null here is therefore skipped and never read, even
            // if the XML holds data for it.
            var mi = FormatterServices.GetSerializableMembers(target.GetType(), Context);
            var data = FormatterServices.GetObjectData(target, mi);
            int cntProp = 0;
            int cntArray = 0;
            int cntClass = 0;
            int cntDictionary = 0;
            int cntKeyValuePair = 0;
            int cntList = 0;
            // The first pass only counts each category so the parallel MemberInfo and value arrays
            // can be sized; the second pass fills them. Both passes must test the types in the
            // same order, or an index overruns its array. Example: fields double X, string S,
            // int[] A and an object F give cntProp 2, cntArray 1 and cntClass 1.
            foreach (var o in data)
            {
                if (o == null)
                {
                    continue;
                }
                var t = o.GetType();
                // Every delegate type derives directly from MulticastDelegate, so event and
                // callback fields are skipped in both passes, matching Append2XML, which writes
                // nothing for them.
                if (t.BaseType == typeof(MulticastDelegate))
                {
                    continue;
                }
                if (t.IsArray)
                {
                    cntArray++;
                }
                else if (t == typeof(Dictionary<int, string>) ||
                    t == typeof(Dictionary<int, List<double>>))
                {
                    cntDictionary++;
                }
                else if (t == typeof(KeyValuePair<int, string>) ||
                    t == typeof(KeyValuePair<int, List<double>>))
                {
                    cntKeyValuePair++;
                }
                else if (t == typeof(List<double>))
                {
                    cntList++;
                }
                else if (t.IsClass && t != typeof(string))
                {
                    cntClass++;
                }
                else
                {
                    cntProp++;
                }
            }
            var miArray = new MemberInfo[cntArray];
            var miClass = new MemberInfo[cntClass];
            var miProp = new MemberInfo[cntProp];
            var miDict = new MemberInfo[cntDictionary];
            var miKeyValue = new MemberInfo[cntKeyValuePair];
            var miList = new MemberInfo[cntList];

            var value_array = new object[cntArray];
            var value_class = new object[cntClass];
            var value_prop = new object[cntProp];
            var value_dict = new object[cntDictionary];
            var value_keyvalue = new object[cntKeyValuePair];
            var value_list = new object[cntList];

            int cntProp2 = 0;
            int cntArray2 = 0;
            int cntClass2 = 0;
            int cntDictionary2 = 0;
            int cntKeyValuePair2 = 0;
            int cntList2 = 0;
            // Fills slot k of each category in field order, so miProp[k] and value_prop[k] always
            // describe the same field; mi[i] pairs with data[i] because GetObjectData returns
            // values in member order.
            for (var i = 0; i < data.Length; i++)
            {
                if (data[i] == null)
                {
                    continue;
                }
                var t = data[i].GetType();
                if (t.BaseType == typeof(MulticastDelegate))
                {
                    continue;
                }
                if (t.IsArray)
                {
                    miArray[cntArray2] = mi[i];
                    value_array[cntArray2++] = data[i];
                }
                else if (t == typeof(Dictionary<int, string>)
                    || t == typeof(Dictionary<int, List<double>>))
                {
                    miDict[cntDictionary2] = mi[i];
                    value_dict[cntDictionary2++] = data[i];
                }
                else if (t == typeof(KeyValuePair<int, string>) ||
                    t == typeof(KeyValuePair<int, List<double>>))
                {
                    miKeyValue[cntKeyValuePair2] = mi[i];
                    value_keyvalue[cntKeyValuePair2++] = data[i];
                }
                else if (t == typeof(List<double>))
                {
                    miList[cntList2] = mi[i];
                    value_list[cntList2++] = data[i];
                }
                else if (t.IsClass && t != typeof(string))
                {
                    miClass[cntClass2] = mi[i];
                    value_class[cntClass2++] = data[i];
                }
                else
                {
                    miProp[cntProp2] = mi[i];
                    value_prop[cntProp2++] = data[i];
                }
            }

            // Text numbers in this formatter are read with the current culture, which matches
            // Append2XML's ToString, since it writes with the same culture.
            var nfi = CultureInfo.CurrentCulture.NumberFormat;

            try
            {
                // Populate properties
                for (var i = 0; i < cntProp; i++)
                {
                    // Looks for a direct child Property element whose Name equals the field name.
                    // If none exists, the field keeps its current value, because value_prop still
                    // holds that value when it is written back below.
                    var xmle = (XmlElement)el.SelectSingleNode("Property[@Name='" + miProp[i].Name + "']");
                    if (xmle == null)
                    {
                        continue;
                    }

                    var type = value_prop[i].GetType();
                    if (type.IsEnum)
                    {
                        // Append2XML writes enum values by ToString as names, so Enum.Parse reads
                        // them back, including comma-joined flag names such as "Read, Write". The
                        // match is case-sensitive.
                        value_prop[i] = Enum.Parse(type, xmle.InnerText);
                        continue;
                    }

                    var value = xmle.InnerText;
                    // Both '.' and ',' become the current culture's decimal separator, so a file
                    // written under either culture parses here. Example: with ',' as separator,
                    // "1.5" becomes "1,5" and reads as 1.5; with '.', "1,5" becomes "1.5".
                    if (type == typeof(double) || type == typeof(float) || type == typeof(int))
                    {
                        value = value.Replace(".", nfi.NumberDecimalSeparator);
                        value = value.Replace(",", nfi.NumberDecimalSeparator);
                    }
                    // Integers go through double so that text such as "12.0" or "12,0" is
                    // accepted. The cast truncates toward zero, so "12.7" gives 12 and "-3.9"
                    // gives -3.
                    if (type == typeof(int))
                    {
                        // support values like 12.0
                        value = ((int)double.Parse(value)).ToString(CultureInfo.InvariantCulture);
                    }

                    // Turns the adjusted text into the field's type with the current culture, for
                    // example bool from "True", or a string unchanged.
                    value_prop[i] = Convert.ChangeType(value, type);
                }

                // Populate Members
                FormatterServices.PopulateObjectMembers(target, miProp, value_prop);

                // Populate class
                for (var i = 0; i < cntClass; i++)
                {
                    // Nested objects are reference types already held by the target, so the
                    // recursive call fills them in place and nothing needs writing back. A missing
                    // Class element leaves the object as it was.
                    var xmle = (XmlElement)el.SelectSingleNode("Class[@Name='" + miClass[i].Name + "']");
                    if (xmle == null)
                    {
                        continue;
                    }
                    ReadFromXML(value_class[i], xmle);
                }

                // Arrays keep their existing length. The j-th matching XML element fills index j,
                // items past the end are ignored, and indices with no XML item keep their values.
                for (var i = 0; i < cntArray; i++)
                {
                    if (value_array[i].GetType().GetArrayRank() == 1)
                    {
                        if (value_array[i].GetType().GetElementType() == typeof(double))
                        {
                            var value = (double[])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");

                            if (xmle != null)
                            {
                                // A Class child with the array's name is tried first. Append2XML
                                // writes each double element as a Property with the array's field
                                // name, so for arrays it wrote, the Property branch below does the
                                // work.
                                var xnl = xmle.SelectNodes("Class[@Name='" + miArray[i].Name + "']");

                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }

                                        ReadFromXML(value[j], (XmlElement)xnl[j]);
                                    }
                                }
                                else
                                {
                                    var xnlp = xmle.SelectNodes("Property[@Name='" + miArray[i].Name + "']");
                                    if (xnlp != null && xnlp.Count > 0)
                                    {
                                        for (int j = 0; j < xnlp.Count; j++)
                                        {
                                            if (j >= value.Length)
                                            {
                                                break;
                                            }

                                            value[j] = Convert.ToDouble(((XmlElement)xnlp[j]).FirstChild.Value);
                                        }
                                    }
                                }
                            }
                        }
                        else if (value_array[i].GetType().GetElementType() == typeof(int))
                        {
                            var value = (int[])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");

                            if (xmle != null)
                            {
                                var xnl = xmle.SelectNodes("Class[@Name='" + miArray[i].Name + "']");

                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }

                                        ReadFromXML(value[j], (XmlElement)xnl[j]);
                                    }
                                }
                                else
                                {
                                    var xnlp = xmle.SelectNodes("Property[@Name='" + miArray[i].Name + "']");

                                    if (xnlp != null && xnlp.Count > 0)
                                    {
                                        for (int j = 0; j < xnlp.Count; j++)
                                        {
                                            if (j >= value.Length)
                                            {
                                                break;
                                            }

                                            value[j] = Convert.ToInt32(((XmlElement)xnlp[j]).FirstChild.Value);
                                        }
                                    }
                                }
                            }
                        }
                        else if (value_array[i].GetType().GetElementType() == typeof(bool))
                        {
                            var value = (bool[])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");

                            if (xmle != null)
                            {
                                var xnl = xmle.SelectNodes("Class[@Name='" + miArray[i].Name + "']");

                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }

                                        ReadFromXML(value[j], (XmlElement)xnl[j]);
                                    }
                                }
                                else
                                {
                                    var xnlp = xmle.SelectNodes("Property[@Name='" + miArray[i].Name + "']");

                                    if (xnlp != null && xnlp.Count > 0)
                                    {
                                        for (int j = 0; j < xnlp.Count; j++)
                                        {
                                            if (j >= value.Length)
                                            {
                                                break;
                                            }

                                            // Convert.ToBoolean accepts True and False in any
                                            // letter case, the form bool.ToString writes.
                                            value[j] = Convert.ToBoolean(((XmlElement)xnlp[j]).FirstChild.Value);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Arrays of reference elements are read through object[] by array
                            // covariance. Only Class children are matched, and each one recurses
                            // into the element already at that index, so those elements must be
                            // non-null objects built beforehand.
                            var value = (object[])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");

                            if (xmle != null)
                            {
                                var xnl = xmle.SelectNodes("Class[@Name='" + miArray[i].Name + "']");

                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }
                                        ReadFromXML(value[j], (XmlElement)xnl[j]);
                                    }
                                }
                            }
                        }
                    }
                    else if (value_array[i].GetType().GetArrayRank() == 2)
                    {
                        // Two-dimensional arrays are stored as one flat run of Property elements
                        // in row-major order, as Append2XML writes them.
                        if (value_array[i].GetType().GetElementType() == typeof(double))
                        {
                            var value = (double[,])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");
                            if (xmle != null)
                            {
                                var xnl = xmle.SelectNodes("Property[@Name='" + miArray[i].Name + "']");
                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }
                                        // Index j maps back to a cell at row j / columns and
                                        // column j % columns. Example: in a 2 by 3 array, j = 4
                                        // gives row 1, column 1; value.Length is 6, so a seventh
                                        // item stops the loop.
                                        int ix = j / value.GetLength(1);
                                        int iy = j % value.GetLength(1);
                                        value[ix, iy] = Convert.ToDouble(((XmlElement)xnl[j]).FirstChild.Value);
                                    }
                                }
                            }
                        }
                        else if (value_array[i].GetType().GetElementType() == typeof(int))
                        {
                            var value = (int[,])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");
                            if (xmle != null)
                            {
                                var xnl = xmle.SelectNodes("Property[@Name='" + miArray[i].Name + "']");
                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }

                                        int ix = j / value.GetLength(1);
                                        int iy = j % value.GetLength(1);
                                        value[ix, iy] = Convert.ToInt32(((XmlElement)xnl[j]).FirstChild.Value);
                                    }
                                }
                            }
                        }
                        else if (value_array[i].GetType().GetElementType() == typeof(bool))
                        {
                            var value = (bool[,])value_array[i];
                            var xmle = (XmlElement)el.SelectSingleNode("Array[@Name='" + miArray[i].Name + "']");
                            if (xmle != null)
                            {
                                var xnl = xmle.SelectNodes("Property[@Name='" + miArray[i].Name + "']");
                                if (xnl != null && xnl.Count > 0)
                                {
                                    for (int j = 0; j < xnl.Count; j++)
                                    {
                                        if (j >= value.Length)
                                        {
                                            break;
                                        }
                                        int ix = j / value.GetLength(1);
                                        int iy = j % value.GetLength(1);
                                        value[ix, iy] = Convert.ToBoolean(((XmlElement)xnl[j]).FirstChild.Value);
                                    }
                                }
                            }
                        }
                    }
                }

                for (var i = 0; i < cntDictionary; i++)
                {
                    // Entries are added to the existing dictionary. Add throws on a key that is
                    // already present, whether it came from the XML or was there before reading,
                    // and the catch at the end wraps that exception.
                    if (value_dict[i].GetType() == typeof(Dictionary<int, string>))
                    {
                        var value = (Dictionary<int, string>)value_dict[i];
                        var xmle = (XmlElement)el.SelectSingleNode("Dictionary[@Name='" + miDict[i].Name + "']");

                        if (xmle != null)
                        {
                            var xnl = xmle.SelectNodes("KeyValuePair[@Name='" + miDict[i].Name + "']");

                            if (xnl != null && xnl.Count > 0)
                            {
                                for (int j = 0; j < xnl.Count; j++)
                                {
                                    // Each KeyValuePair element holds Property children named key
                                    // and value, the names Append2XML gives them. If either child
                                    // is missing, SelectSingleNode returns null and the access
                                    // throws.
                                    int key = Convert.ToInt32(((XmlElement)xnl[j]).SelectSingleNode("Property[@Name='key']").InnerXml);
                                    string val = ((XmlElement)xnl[j]).SelectSingleNode("Property[@Name='value']").InnerXml;

                                    KeyValuePair<int, string> kv = new KeyValuePair<int, string>(key, val);
                                    value.Add(kv.Key, kv.Value);
                                }
                            }
                        }
                    }
                    else if (value_dict[i].GetType() == typeof(Dictionary<int, List<double>>))
                    {
                        var value = (Dictionary<int, List<double>>)value_dict[i];
                        var xmle = (XmlElement)el.SelectSingleNode("Dictionary[@Name='" + miDict[i].Name + "']");

                        if (xmle != null)
                        {
                            var xnl = xmle.SelectNodes("KeyValuePair[@Name='" + miDict[i].Name + "']");

                            if (xnl != null && xnl.Count > 0)
                            {
                                for (int j = 0; j < xnl.Count; j++)
                                {
                                    int key = Convert.ToInt32(((XmlElement)xnl[j]).SelectSingleNode("Property[@Name='key']").InnerXml);

                                    // The list is created empty and passed inside a boxed pair.
                                    // ReadFromXML sees the pair's value field as a List<double>
                                    // and appends the Property items of its List element named
                                    // value into this same list object, so the entry added below
                                    // carries them. The key comes from the XML here, because
                                    // changes to the boxed copy do not reach kv.
                                    KeyValuePair<int, List<double>> kv = new KeyValuePair<int, List<double>>(key, new List<double>());
                                    ReadFromXML(kv, (XmlElement)xnl[j]);
                                    value.Add(kv.Key, kv.Value);
                                }
                            }
                        }
                    }
                }

                for (var i = 0; i < cntKeyValuePair; i++)
                {

                    if (value_keyvalue[i].GetType() == typeof(KeyValuePair<int, string>))
                    {
                        var value = (KeyValuePair<int, string>)value_keyvalue[i];
                        var xmle = (XmlElement)el.SelectSingleNode("KeyValuePair[@Name='" + miKeyValue[i].Name + "']");

                        if (xmle != null)
                        {
                            var xnlkey = xmle.SelectNodes("Property[@Name='key']");
                            var xnlval = xmle.SelectNodes("List[@Name='value']");

                            int key = 0;
                            object val = String.Empty;
                            if (xnlkey != null && xnlkey.Count > 0)
                            {
                                key = Convert.ToInt32(((XmlElement)xnlkey[0]).FirstChild.Value);
                            }
                            if (xnlval != null && xnlval.Count > 0)
                            {
                                for (int j = 0; j < xnlval.Count; j++)
                                {
                                    ReadFromXML(val, (XmlElement)xnlval[j]);
                                }
                            }

                            KeyValuePair<int, string> kv = new KeyValuePair<int, string>(key, val.ToString());
                        }
                    }
                    else if (value_keyvalue[i].GetType() == typeof(KeyValuePair<int, List<double>>))
                    {
                        var value = (KeyValuePair<int, List<double>>)value_keyvalue[i];
                        var xmle = (XmlElement)el.SelectSingleNode("KeyValuePair[@Name='" + miKeyValue[i].Name + "']");
                        if (xmle != null)
                        {
                            var xnlkey = xmle.SelectNodes("Property[@Name='key']");
                            var xnlval = xmle.SelectNodes("List[@Name='value']");

                            int key = 0;
                            List<double> val = new List<double>();
                            if (xnlkey != null && xnlkey.Count > 0)
                            {
                                key = Convert.ToInt32(((XmlElement)xnlkey[0]).FirstChild.Value);
                            }
                            if (xnlval != null && xnlval.Count > 0)
                            {
                                for (int j = 0; j < xnlval.Count; j++)
                                {
                                    ReadFromXML(val, (XmlElement)xnlval[j]);
                                }
                            }

                            KeyValuePair<int, List<double>> kv = new KeyValuePair<int, List<double>>(key, val);
                        }
                    }
                }

                for (var i = 0; i < cntList; i++)
                {
                    if (value_list[i].GetType() == typeof(List<double>))
                    {
                        var value = (List<double>)value_list[i];
                        var xmle = (XmlElement)el.SelectSingleNode("List[@Name='" + miList[i].Name + "']");
                        if (xmle != null)
                        {
                            var xnl = xmle.SelectNodes("Property[@Name='" + miList[i].Name + "']");

                            if (xnl != null && xnl.Count > 0)
                            {
                                for (int j = 0; j < xnl.Count; j++)
                                {
                                    double val = Convert.ToDouble(((XmlElement)xnl[j]).InnerXml);

                                    value.Add(val);
                                }
                            }
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                // Any failure while reading values is rethrown as a SerializationException with
                // the original as its inner exception, so errors in nested Class or pair reads
                // arrive wrapped once per level. The two sorting passes run before the try and are
                // not wrapped.
                throw new SerializationException("Failed to read XML data.", ex);
            }
        }

        // This does the actual serialization
        public void Serialize(Stream serializationStream, object obj)
        {
            // Builds the whole document in memory with no XML declaration and writes it as one
            // string; each top-level field becomes a child of the ModelType root.
            var doc = new XmlDocument();
            var root = doc.CreateElement(ModelType);
            doc.AppendChild(root);

            // Get the names of the fields
            var fields = FormatterServices.GetSerializableMembers(obj.GetType(), Context);

            // Get the values from the object's fields
            var values = FormatterServices.GetObjectData(obj, fields);

            // The writer is flushed but never disposed, so the caller's stream stays open and
            // positioned after the XML.
            var stream = new StreamWriter(serializationStream); ;

            // Iterate thru the values and save them in the file

            for (var i = 0; i < values.Length; i++)
            {
                // fields[i] and values[i] pair by index because GetObjectData returns values in
                // member order. Null and delegate fields produce no element, and on reading they
                // keep whatever value the target already has.
                Append2XML(doc, root, fields[i].Name, values[i]);
            }

            stream.Write(doc.InnerXml);
            stream.Flush();
        }

        /// <summary>
        /// Dispatches on the runtime type in the same order that ReadFromXML sorts fields, so each
        /// value lands under the element kind the reader looks for. The element tag names the kind,
        /// the Name attribute holds the field name, and scalars carry their text.
        /// </summary>
        private void Append2XML(XmlDocument doc, XmlElement parent, string name, object value)
        {
            if (value == null)
            {
                return;
            }

            Type t = value.GetType();

            if (t.BaseType == typeof(MulticastDelegate))
            {
                return;
            }
            if (t.IsArray)
            {
                XmlElement array = doc.CreateElement("Array");
                array.SetAttribute("Name", name);
                parent.AppendChild(array);

                // Each element of a one-dimensional array is written under the Array element with
                // the array's field name. Example: int[] Counts {1, 2} gives Array Name="Counts"
                // containing two Property Name="Counts" elements with the texts 1 and 2.
                if (((Array)value).Rank == 1)
                {
                    if (value.GetType().GetElementType() == typeof(double))
                    {
                        foreach (double v in (double[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(int))
                    {
                        foreach (int v in (int[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(bool))
                    {
                        foreach (bool v in (bool[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(Dictionary<int, string>))
                    {
                        foreach (Dictionary<int, string> v in (Dictionary<int, string>[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(Dictionary<int, List<double>>))
                    {
                        foreach (Dictionary<int, List<double>> v in (Dictionary<int, List<double>>[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(Dictionary<int, List<double>>.KeyCollection))
                    {
                        foreach (Dictionary<int, List<double>>.KeyCollection v in (Dictionary<int, List<double>>.KeyCollection[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                    else
                    {
                        // Other element types are walked through object[]. Class elements become
                        // Class children named after the array field, which is the form
                        // ReadFromXML matches for such arrays.
                        foreach (object v in (object[])value)
                        {
                            Append2XML(doc, array, name, v);
                        }
                    }
                }
                else if (((Array)value).Rank == 2)
                {
                    // Two-dimensional arrays are flattened row by row into Property elements.
                    // Example: {{1, 2}, {3, 4}} writes 1, 2, 3, 4, and the reader rebuilds the
                    // cells from the column count. Other element types and higher ranks leave the
                    // Array element empty.
                    if (value.GetType().GetElementType() == typeof(double))
                    {
                        var array2D = (double[,])value;
                        for (var i = 0; i < array2D.GetLength(0); i++)
                        {
                            // Each row is copied into an object[] so its values reach Append2XML
                            // boxed and take the Property branch.
                            var row = new object[array2D.GetLength(1)];
                            for (var j = 0; j < array2D.GetLength(1); j++)
                            {
                                row[j] = array2D[i, j];
                            }
                            foreach (var v in row)
                            {
                                Append2XML(doc, array, name, v);
                            }
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(int))
                    {
                        var array2D = (int[,])value;
                        for (var i = 0; i < array2D.GetLength(0); i++)
                        {
                            var row = new object[array2D.GetLength(1)];
                            for (var j = 0; j < array2D.GetLength(1); j++)
                            {
                                row[j] = array2D[i, j];
                            }
                            foreach (var v in row)
                            {
                                Append2XML(doc, array, name, v);
                            }
                        }
                    }
                    else if (value.GetType().GetElementType() == typeof(bool))
                    {
                        var array2D = (bool[,])value;
                        for (var i = 0; i < array2D.GetLength(0); i++)
                        {
                            var row = new object[array2D.GetLength(1)];
                            for (var j = 0; j < array2D.GetLength(1); j++)
                            {
                                row[j] = array2D[i, j];
                            }
                            foreach (var v in row)
                            {
                                Append2XML(doc, array, name, v);
                            }
                        }
                    }
                }
            }
            else if (t == typeof(Dictionary<int, string>))
            {
                // Dictionary entries become KeyValuePair children carrying the dictionary's field
                // name, which is what the reader's KeyValuePair lookup under the Dictionary
                // element matches.
                XmlElement dic = doc.CreateElement("Dictionary");
                dic.SetAttribute("Name", name);
                parent.AppendChild(dic);
                foreach (KeyValuePair<int, string> v in (Dictionary<int, string>)value)
                {
                    Append2XML(doc, dic, name, v);
                }
            }
            else if (t == typeof(Dictionary<int, List<double>>))
            {
                XmlElement dic = doc.CreateElement("Dictionary");
                dic.SetAttribute("Name", name);
                parent.AppendChild(dic);
                foreach (KeyValuePair<int, List<double>> v in (Dictionary<int, List<double>>)value)
                {
                    Append2XML(doc, dic, name, v);
                }
            }
            else if (t == typeof(KeyValuePair<int, string>))
            {
                XmlElement kv = doc.CreateElement("KeyValuePair");
                kv.SetAttribute("Name", name);
                parent.AppendChild(kv);

                KeyValuePair<int, string> kvp = (KeyValuePair<int, string>)value;

                // The fixed names key and value let the reader find both parts regardless of the
                // field name. For string values, both parts become Property elements.
                Append2XML(doc, kv, "key", kvp.Key);
                Append2XML(doc, kv, "value", kvp.Value);
            }
            else if (t == typeof(KeyValuePair<int, List<double>>))
            {
                XmlElement kv = doc.CreateElement("KeyValuePair");
                kv.SetAttribute("Name", name);
                parent.AppendChild(kv);

                KeyValuePair<int, List<double>> kvp = (KeyValuePair<int, List<double>>)value;

                Append2XML(doc, kv, "key", kvp.Key);
                // A List<double> value becomes a List element named value, whose items are
                // Property elements also named value.
                Append2XML(doc, kv, "value", kvp.Value);
            }
            else if (t == typeof(List<double>))
            {
                XmlElement list = doc.CreateElement("List");
                list.SetAttribute("Name", name);
                parent.AppendChild(list);

                foreach (double v in (List<double>)value)
                {
                    Append2XML(doc, list, name, v);
                }
            }
            else if (t.IsClass && t != typeof(string))
            {
                XmlElement cl = doc.CreateElement("Class");
                cl.SetAttribute("Name", name);
                parent.AppendChild(cl);
                // Only serializable types have their fields written. Any other class still gets an
                // empty Class element, which the reader finds and recurses into with nothing to
                // set.
                if (t.IsSerializable)
                {
                    var fields = FormatterServices.GetSerializableMembers(t, Context);
                    var values = FormatterServices.GetObjectData(value, fields);

                    for (var i = 0; i < values.Length; i++)
                    {
                        Append2XML(doc, cl, fields[i].Name, values[i]);
                    }
                }
            }
            else
            {
                XmlElement prop = doc.CreateElement("Property");
                prop.SetAttribute("Name", name);
                parent.AppendChild(prop);
                // ToString formats with the current culture, so 1.5 under a culture using ','
                // becomes "1,5", and the reader turns either separator into its own. Enums write
                // their names and bools write True or False. InnerText escapes markup characters
                // in strings.
                prop.InnerText = value.ToString();
            }
        }

        public ISurrogateSelector SurrogateSelector { get; set; }
        public SerializationBinder Binder { get; set; }
        public StreamingContext Context { get; set; }
    }
}
