/*
 * Stores rows of any object type in one list and treats the public properties of the first written
 * row's type, ordered by metadata token, as numbered columns. Write fixes the columns on first
 * use. It then either clears the list or drops the rows whose key column matches, and appends the
 * new rows. Read selects rows by one column, allowing a 0.1 tolerance for doubles, and both it and
 * Write run under one lock. GetDataSetForXPosition and GetColumnNumberForXPosFromMetaData look up
 * rows by column position, and Clone copies every row property by property into a new set.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class DataSet : IDataSet, IDataSetFilter
    {
        /// <summary>
        /// Taken by Write, Read and Clone around their work on the row list and the column array.
        /// </summary>
        private readonly object _lockInstances = new object();
        /// <summary>
        /// Rows are kept in write order. A keyed Write replaces this list with a filtered copy
        /// rather than editing it in place, so a list handed out earlier keeps its old rows.
        /// </summary>
        private List<object> _instances = new List<object>();
        /// <summary>
        /// Null until the first non-empty Write, and only assigned while null after that. A column
        /// index is a position in this array, not a property name.
        /// </summary>
        private PropertyInfo[] columns;

        #region IDataSet Members

        public string Name { get; private set; }
        public string DisplayName { get; set; }

        public DataSet(string dataSetName)
        {
            Name = dataSetName;
            DisplayName = dataSetName;
        }

        public DataSet(string dataSetName, string dataSetDisplayName)
        {
            Name = dataSetName;
            DisplayName = dataSetDisplayName;
        }

        /// <summary>
        /// Returns a new set named after the position, e.g. "Frames_1500" for 1500.0. It holds the
        /// rows whose value in the given column equals the position exactly, without Read's
        /// tolerance. If the index is outside the known columns, the new set is empty and has no
        /// columns.
        /// </summary>
        public IDataSet GetDataSetForXPosition(double xPosInmm, int xPosColumnIndex)
        {
            var res = new DataSet(Name + "_" + xPosInmm.ToString());
            if (columns == null || columns.Count() < xPosColumnIndex + 1)
            {
                return res;
            }

            var column = columns[xPosColumnIndex];
            List<object> resInstances = _instances.Where(p => column.GetValue(p).Equals(xPosInmm)).ToList();

            // The new set shares this column array, so later reads and writes on it map indices
            // the same way.
            res.columns = columns;
            res._instances = resInstances;
            return res;
        }

        /// <summary>
        /// Looks in column 2 for the first row whose value reads "xpos" in any letter case, and
        /// returns that row's position in the row list. Returns null when there are fewer than
        /// three columns or no row matches.
        /// </summary>
        public int? GetColumnNumberForXPosFromMetaData()
        {
            const int metaDataTypeColumnIndex = 2;
            if (columns == null || columns.Count() < metaDataTypeColumnIndex + 1)
            {
                return null;
            }

            var column = columns[metaDataTypeColumnIndex];
            var xPosElements = _instances.Where(p => column.GetValue(p).ToString().ToLower().Equals("xpos"));
            if (xPosElements == null || xPosElements.Count() == 0)
            {
                return null;
            }

            var xPosElem = xPosElements.FirstOrDefault();
            if (xPosElem == null)
            {
                return null;
            }

            return _instances.IndexOf(xPosElem);
        }


        public void Write(IEnumerable<object> instances, int replaceKeyColumnIndex, object keyValue)
        {
            lock (_lockInstances)
            {
                var addinstances = instances.ToArray();
                if (!addinstances.Any())
                    return;

                if (columns == null)
                {
                    // Sorting by MetadataToken gives a fixed order for the type, which
                    // GetProperties alone does not promise. Column indices everywhere else depend
                    // on this order.
                    columns = addinstances.First().GetType().GetProperties().OrderBy(p => p.MetadataToken).ToArray();
                }
                // A negative index means replace everything, e.g. -1 empties the list before the
                // new rows are added.
                if (replaceKeyColumnIndex < 0)
                {
                    _instances.Clear();
                }
                else if (replaceKeyColumnIndex < columns.Length && keyValue != null)
                {
                    // Rows whose key column equals the key are dropped before the new rows go in,
                    // e.g. key 3 in column 0 replaces all rows for key 3. An index past the
                    // columns or a null key removes nothing, and the rows are simply appended.
                    PropertyInfo column = columns[replaceKeyColumnIndex];
                    _instances = _instances.Where(p => !column.GetValue(p).Equals(keyValue)).ToList();
                }

                _instances.AddRange(addinstances);
            }
        }

        /// <summary>
        /// Returns the live row list itself when there is no usable key (no columns yet, a null key
        /// or an index out of range). Otherwise it returns a filtered copy.
        /// </summary>
        public IEnumerable<object> Read(int keyColumnIndex, object keyValue)
        {
            IEnumerable<object> res = null;

            lock (_lockInstances)
            {
                if (columns == null || keyValue == null || keyColumnIndex < 0 || keyColumnIndex >= columns.Length)
                {
                    return _instances;
                }
                var column = columns[keyColumnIndex];
                const double epsilon = 0.1;
                // Only a double key against a double-typed column matches within 0.1, e.g. key
                // 1200.0 finds 1199.95 and 1200.05. Every other case compares the stored value
                // with Equals, so the key must be of the same boxed type.
                if ((keyValue is double) && (column.PropertyType == typeof(double)))
                {
                    double keyValueAsDouble = (double)(keyValue);
                    res = _instances.Where(p => Math.Abs((double)(column.GetValue(p)) - keyValueAsDouble) <= epsilon).ToList();

                }
                else
                {
                    res = _instances.Where(p => column.GetValue(p).Equals(keyValue)).ToList();
                }
            }
            return res;
        }

        #endregion

        #region IEnumerable<object> Members

        public IEnumerator<object> GetEnumerator()
        {
            return _instances.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _instances.GetEnumerator();
        }

        #endregion

        #region IDataSetFilter Members

        /// <summary>
        /// Builds each copy through the row type's parameterless constructor and copies its public
        /// properties. Null, value-type and string values are copied as they are. Any other
        /// reference value throws NotImplementedException, so a row holding such a property cannot
        /// be cloned.
        /// </summary>
        public object Clone()
        {
            var clone = new DataSet(Name, DisplayName);
            lock (_lockInstances)
            {
                var cloneInstances = new List<object>();
                foreach (object instance in _instances)
                {
                    var type = instance.GetType();
                    var propertyInfos = type.GetProperties();

                    object cloneInstance = Activator.CreateInstance(type);
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        var value = propertyInfo.GetValue(instance);
                        if (value == null || value.GetType().IsValueType)
                        {
                            propertyInfo.SetValue(cloneInstance, value);
                        }
                        else
                        {
                            string svalue = value as string;
                            if (svalue != null)
                            {
                                propertyInfo.SetValue(cloneInstance, svalue);
                            }
                            else
                            {
                                throw new NotImplementedException("Can't Clone dataSet.");
                            }
                        }
                    }
                    cloneInstances.Add(cloneInstance);
                }
                // Writing with index -1 gives the clone its own row list and derives its columns
                // from the copied rows.
                clone.Write(cloneInstances, -1, null);
            }
            return clone;
        }

        #endregion
    }
}
