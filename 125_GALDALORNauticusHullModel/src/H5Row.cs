/*
 * Collects named values for one result row in insertion order, added either one at a time or taken
 * from an object's public fields and properties. Write appends them as a single row to an HDF5
 * table, using Calculations.GetTypeOf for column types. The list is kept after Write, so Clear is
 * needed before the next row is built.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Add all data to this row object. Then write it to HDF5-file with 'Write'
    /// </summary>
    public class H5Row
    {
        internal List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();

        public void Clear()
        {
            list.Clear();
        }

        public void Add(object value, string colName)
        {
            if (String.IsNullOrWhiteSpace(colName))
            {
                // A blank name gets a one-based default from the list length; for example, the
                // third entry becomes "Col3".
                list.Add(new KeyValuePair<String, object>("Col" + (list.Count + 1), value));
            }
            else
            {
                list.Add(new KeyValuePair<String, object>(colName, value));
            }
        }

        public void Add(object interfaceClass)
        {
            // Any exception, including one from a null argument, silently ends the walk, and
            // entries already added stay in the list.
            try
            {
                Type t = interfaceClass.GetType();
                if (t.IsClass)
                {
                    // Fields come first, then readable properties, each sorted by metadata token
                    // so that column order does not depend on the order reflection returns them.
                    List<FieldInfo> lf = new List<FieldInfo>(t.GetFields());
                    lf.Sort(delegate(FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
                    foreach (FieldInfo f in lf)
                    {
                        Add(f.GetValue(interfaceClass), f.Name);
                    }

                    List<PropertyInfo> lp = new List<PropertyInfo>(t.GetProperties());
                    lp.Sort(delegate(PropertyInfo a, PropertyInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
                    foreach (PropertyInfo p in lp)
                    {
                        if (p.CanRead)
                        {
                            Add(p.GetValue(interfaceClass, null), p.Name);
                        }
                    }
                }
            }
            catch { }
        }

        public void Write(string hdf5Path, string path, string tableName)
        {
            MTable mtable = new MTable();
            MRow mrow = mtable.AddNewRow();
            mtable.TableInfo = new MTableInfo();

            // An empty list writes nothing.
            if (list.Count > 0)
            {
                foreach (KeyValuePair<String, object> kv in list)
                {
                    // Booleans become text columns five characters wide, enough for "False" and
                    // "True".
                    if (kv.Value is bool)
                    {
                        MColumn c = mtable.TableInfo.AddColumn(kv.Key, System.Type.GetType("System.String"));
                        c.NumberCharactersInHDF5 = 5;// "False".Length;
                        mrow.AddCell(kv.Value.ToString());
                    }
                    else
                    {
                        // A null or unsupported value makes GetTypeOf throw, and Write does not
                        // catch it.
                        mtable.TableInfo.AddColumn(kv.Key, Calculations.GetTypeOf(kv.Value));
                        mrow.AddCell(kv.Value);
                    }
                }

                WriteHDF5.AppendRows(hdf5Path, path, tableName, 30, mtable);
            }
        }
    }
}
