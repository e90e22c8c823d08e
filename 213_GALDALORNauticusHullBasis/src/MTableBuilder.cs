/*
 * Converts between plain objects and MTable rows by reflection over public properties. Build
 * derives columns from the first object's type and adds one row per object. Update refills a table
 * whose columns may already exist, matching properties to columns by name. GetInstances does the
 * reverse, creating one object per row. Enums and bools are stored as int cells, with bools
 * written as 1 or 0, and all objects in one call must have exactly the first object's runtime type
 * or GetValue throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
namespace GALDALOR.Nauticus.Hull.Basis
{
    public class MTableBuilder
    {
        /// <summary>
        /// With no instances this returns a table whose TableInfo has no columns, which
        /// ResultDBStorage.WriteRows treats as nothing to write.
        /// </summary>
        public static MTable Build(IEnumerable<object> instances)
        {
            var table = new MTable { TableInfo = new MTableInfo() };

            // Materializing once lets the input be tested, typed and walked again without
            // re-enumerating a lazy source.
            var instancesArray = instances.ToArray();

            if (!instancesArray.Any()) return table;
            
            var classType = instancesArray.First().GetType();

            var properties = new List<PropertyInfo>(classType.GetProperties());

            // GetProperties returns properties in no guaranteed order, so sorting by metadata
            // token gives a stable column order. Cells are later added in this same list order,
            // which keeps each cell under its column.
            properties.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));

            foreach (var property in properties)
            {
                if (property.PropertyType.IsEnum)
                {
                    // Enum and bool columns are declared as int because GetValue writes them as
                    // int.
                    table.TableInfo.AddColumn(property.Name, typeof(int));
                }
                else if (property.PropertyType == typeof(bool))
                {
                    table.TableInfo.AddColumn(property.Name, typeof(int));
                }
                else
                {
                    var column = table.TableInfo.AddColumn(property.Name, property.PropertyType);

                    if (property.PropertyType == typeof(string))
                    {
                        // A string column only gets a fixed HDF5 character count when the property
                        // carries this attribute; otherwise it keeps whatever AddColumn set.
                        var numberCharactersInHDF5Attribute = Attribute.GetCustomAttribute(property, typeof(NumberCharactersInHDF5Attribute)) as NumberCharactersInHDF5Attribute;

                        if (numberCharactersInHDF5Attribute != null)
                        {
                            column.NumberCharactersInHDF5 = numberCharactersInHDF5Attribute.Value;
                        }

                        var useUtf8EncodingAttribute = Attribute.GetCustomAttribute(property, typeof(UTF8EncodingAttribute)) as UTF8EncodingAttribute;
                        if (useUtf8EncodingAttribute != null)
                        {
                            column.UseUtf8Encoding = useUtf8EncodingAttribute.Value;
                        }
                    }
                }
            }

            foreach (var instance in instancesArray)
            {
                // Cells are appended in property order, one per column, for every instance.
                MRow rowNew = table.AddNewRow();

                foreach (var property in properties)
                {
                    rowNew.AddCell(GetValue(instance, property, classType));
                }
            }

            return table;
        }

        /// <summary>
        /// Existing rows are overwritten in place and missing ones are appended. For example, with
        /// 2 rows in the table and 3 instances, indexes 0 and 1 reuse rows and index 2 adds a new
        /// row. Only columns whose names match a property are written.
        /// </summary>
        public static void Update(IEnumerable<object> instances, ref MTable table)
        {
            var instancesArray = instances.ToArray();

            if (!instancesArray.Any()) return;

            if (table.TableInfo == null)
            {
                table.TableInfo = new MTableInfo();
            }

            var classType = instancesArray.First().GetType();

            var properties = new List<PropertyInfo>(classType.GetProperties());

            properties.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));

            // Matching by name lets a stored column order that differs from property order still
            // line up.
            var columnToPropertyEntries = ColumnToPropertyEntries(classType, table).ToList();

            for (var i = 0; i < instancesArray.Length; i++)
            {
                var instance = instancesArray[i];
                MRow row;

                if (i >= table.Rows.Count)
                {
                    row = table.NewRow();
                    // The new row gets one default cell per column before it is used, because the
                    // index assignment below needs a cell in each position already. Columns with
                    // no matching property keep these defaults.
                    NewRowFromTableInfo(table.TableInfo, row);
                    table.Rows.Add(row);
                }
                else
                {
                    row = table.Rows[i];
                }

                foreach (var columnToPropertyEntry in columnToPropertyEntries)
                {
                    PropertyInfo columnPropertyInfo = columnToPropertyEntry.PropertyInfo;
                    row.Cells[columnToPropertyEntry.Index] = GetValue(instance, columnPropertyInfo, classType);
                }
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration. That means the column check and
        /// its exception only fire on the first MoveNext. A null table or a missing TableInfo
        /// yields no objects.
        /// </summary>
        public static IEnumerable<object> GetInstances(Type classType, MTable table)
        {
            if (table == null) yield break;
            if (table.TableInfo == null) yield break;

            if (table.TableInfo.Columns.Count <= 0)
            {
                throw new ResultsStorageException("Read Rule Object: MTable.TableInfo.Column.Count <= 0");
            }

            var columnToPropertyEntries = ColumnToPropertyEntries(classType, table).ToList();

            foreach (var row in table.Rows)
            {
                // The target type needs a public parameterless constructor.
                var instance = Activator.CreateInstance(classType);

                foreach (var columnToPropertyEntry in columnToPropertyEntries)
                {
                    var value = row.Cells[columnToPropertyEntry.Index];

                    if (columnToPropertyEntry.PropertyInfo.PropertyType == typeof(double))
                    {
                        // A double property takes a direct unbox, so the cell must already hold a
                        // boxed double. The int and long branches go through Convert and accept
                        // other numeric cell types.
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, (double)value, null);
                    }
                    else if (columnToPropertyEntry.PropertyInfo.PropertyType == typeof(int))
                    {
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, Convert.ToInt32(value), null);
                    }
                    else if (columnToPropertyEntry.PropertyInfo.PropertyType == typeof(long))
                    {
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, Convert.ToInt64(value), null);
                    }
                    else if (columnToPropertyEntry.PropertyInfo.PropertyType == typeof(string))
                    {
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, value.ToString(), null);
                    }
                    else if (columnToPropertyEntry.PropertyInfo.PropertyType == typeof(bool))
                    {
                        // A bool is read back from its int cell as nonzero, so 1 gives true and 0
                        // gives false.
                        var sbyteValue = Convert.ToSByte(value);
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, sbyteValue != 0, null);
                    }

                    else if (columnToPropertyEntry.PropertyInfo.PropertyType.IsEnum)
                    {
                        // Enum properties receive the raw cell value as it is, with no conversion.
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, value, null);
                    }
                    else
                    {
                        columnToPropertyEntry.PropertyInfo.SetValue(instance, value, null);
                    }
                }

                yield return instance;
            }
        }

        private static IEnumerable<ColumnToPropertyEntry> ColumnToPropertyEntries(Type classType, MTable table)
        {
            // Pairs each public property with the column of the same name. Properties for which
            // GetColumnNumber returns a negative index are dropped.
            return classType.GetProperties()
                                    .Select(property => new
                                    {
                                        property,
                                        index = table.TableInfo.GetColumnNumber(property.Name)
                                    })
                                    .Where(a => a.index >= 0)
                                    .Select(a => new ColumnToPropertyEntry
                                    {
                                        PropertyInfo = a.property,
                                        Index = a.index
                                    });
        }

        private sealed class ColumnToPropertyEntry
        {
            public PropertyInfo PropertyInfo;
            /// <summary>
            /// Only entries whose index was found to be zero or more are ever created, so the -1
            /// start value is always replaced.
            /// </summary>
            public int Index = -1;
        }

        private static object GetValue(object instance, PropertyInfo property, Type classType)
        {
            // The check is for the exact type, so an instance of a subclass is rejected too.
            if (instance.GetType() != classType)
            {
                throw new ResultsStorageException("Object type is " + instance.GetType().FullName + " but " + 
                                                   classType.FullName + " is expected.");
            }

            if (property.PropertyType.IsEnum)
            {
                // Unboxing to int requires the enum's underlying type to be int.
                return (int)property.GetValue(instance, null);
            }

            if (property.PropertyType == typeof(bool))
            {
                return (bool)property.GetValue(instance, null) ? 1 : 0;
            }

            // A null property value falls back to the per-type default, so a null string is
            // written as a single space.
            return property.GetValue(instance, null) ?? GetDefaultValue(property.PropertyType);
        }

        /// <summary>
        /// Gives 0 for int, 0.0 for double and a single space for string. Every other type gets
        /// null, including long and enum-typed columns.
        /// </summary>
        private static object GetDefaultValue(Type type)
        {
            if (type == typeof(Int32))
            {
                return 0;
            }

            if (type == typeof(double))
            {
                return 0.0;
            }

            if (type == typeof(string))
            {
                return " ";
            }

            return null;
        }

        /// <summary>
        /// The default for each cell comes from its column's ParameterType, in column order.
        /// </summary>
        private static void NewRowFromTableInfo(MTableInfo tableInfo, MRow rowNew)
        {
            foreach (var column in tableInfo.Columns)
            {
                rowNew.AddCell(GetDefaultValue(column.ParameterType));
            }
        }
    }
}
