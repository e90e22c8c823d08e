/*
 * Stores and reads rows of objects in the file at Path. Objects are turned into MTable form
 * through MTableBuilder, and the file work is handed to WriteHDF5 and ReadHDF5. WriteRows and
 * OverwriteRows first read at most one stored row to learn the existing column layout, then refill
 * that layout from the new objects, or build a layout from the objects' properties when none is
 * found. Typed reads turn rows back into objects of a given class, while the untyped read yields
 * ExpandoObject rows keyed by column name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
namespace GALDALOR.Nauticus.Hull.Basis
{
    public class ResultDBStorage : IResultsStorage
    {
        public string Path { get; private set; }

        public ResultDBStorage(string path)
        {
            if (path == null)
            {
                throw new System.ArgumentNullException("path");
            }
            this.Path = path;
        }

        public void AppendRows(string groupPath, string dataSetName, IEnumerable<object> rows)
        {
            // Columns here come only from the objects' properties and not from the stored
            // dataset's layout.
            var mTable = MTableBuilder.Build(rows);

            WriteHDF5.AppendRows(Path, groupPath, dataSetName, 20, mTable);
        }

        public void DeleteRows(string groupPath, string dataSetName, ulong fromRowIndex, ulong numberOfRows)
        {
            WriteHDF5.DeleteRows(Path, groupPath, dataSetName, fromRowIndex, numberOfRows);
        }

        public void WriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int replaceKeyColumnIndex, object keyValue)
        {
            var mTable = new MTable();

            if (File.Exists(Path))
            {
                // Reading a single row is enough to obtain the stored column layout in TableInfo.
                ReadHDF5.ReadRows(Path, groupPath, dataSetName, 0, 1, ref mTable);
            }

            if (TableExists(mTable))
            {
                // Clearing drops the row read only for its layout, so only the new objects are
                // written, in the stored column order.
                mTable.Rows.Clear();
                MTableBuilder.Update(rows, ref mTable);
            }
            else
            {
                mTable = MTableBuilder.Build(rows);
            }

            // This happens when there is no stored layout and rows is empty, because Build then
            // returns no columns.
            if (mTable.TableInfo.Columns.Count == 0)
            {
                return;
            }

            // A key column index of zero or more replaces the rows that match keyValue in that
            // column. A negative index writes the whole table instead.
            if (replaceKeyColumnIndex >= 0)
            {
                WriteHDF5.ReplaceRows(Path, groupPath, dataSetName, mTable, replaceKeyColumnIndex, keyValue);
            }
            else
            {
                WriteHDF5.WriteTable(Path, groupPath, dataSetName, 20, mTable);
            }
        }

        /// <summary>
        /// When no stored layout is found, a new dataset is written from the objects and
        /// rowIndexFirst is not used.
        /// </summary>
        public void OverwriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int rowIndexFirst)
        {
            var mTable = new MTable();
            if (File.Exists(Path))
            {
                ReadHDF5.ReadRows(Path, groupPath, dataSetName, 0, 1, ref mTable);
            }

            if (TableExists(mTable))
            {
                // Assign
                mTable.Rows.Clear();
                MTableBuilder.Update(rows, ref mTable);

                //write replaced rows
                WriteHDF5.OverwriteRows(Path, groupPath, dataSetName, mTable, rowIndexFirst);
            }
            else
            {
                mTable = MTableBuilder.Build(rows);
                // create group and dataset and add rows
                WriteHDF5.WriteTable(Path, groupPath, dataSetName, 20, mTable);

            }
        }

        /// <summary>
        /// The file check and the read both happen at call time through GetInstances. Only the
        /// conversion into objects is deferred until enumeration.
        /// </summary>
        public IEnumerable<object> ReadRows(string groupPath, string dataSetName, int keyColumnIndex, object keyValue, Type classType)
        {
            return GetInstances(Path, classType, () =>
            {
                var mTable = new MTable();
                ReadHDF5.Read(Path, groupPath, dataSetName, ref mTable, keyColumnIndex, keyValue);
                return mTable;
            });
        }
        public IEnumerable<object> ReadBlockOfRows(string groupPath, string dataSetName, int rowIndexFirst, int rowCount, Type classType)
        {
            return GetInstances(Path, classType, () =>
            {
                var mTable = new MTable();
                ReadHDF5.ReadRows(Path, groupPath, dataSetName, rowIndexFirst, rowCount, ref mTable);
                return mTable;
            });
        }

        /// <summary>
        /// Unlike the typed reads, this is an iterator with no file check, so the read only happens
        /// on first enumeration. Zip pairs columns and cells by position and stops at the shorter
        /// of the two.
        /// </summary>
        public IEnumerable<object> ReadRows(string groupPath, string dataSetName)
        {
            var mTable = new MTable();
            ReadHDF5.Read(this.Path, groupPath, dataSetName, ref mTable, -1, null);
            foreach (var row in mTable.Rows)
            {
                var row1 = new ExpandoObject();
                foreach (var item in row.Columns.Zip(row.Cells, (column, value) => new { column, value }))
                    ((IDictionary<String, Object>)row1)[item.column.Name] = item.value;
                yield return row1;
            }
        }


        /// <summary>
        /// This method is not an iterator, so a missing file throws at once and the table is read
        /// immediately. MTableBuilder.GetInstances then converts the rows lazily.
        /// </summary>
        private static IEnumerable<object> GetInstances(string path, Type classType, Func<MTable> getMTableFunction)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Read Rule Object: File is not found: " + path + "\n Current directory is: " + Directory.GetCurrentDirectory());
            }

            var mTable = getMTableFunction();

            return MTableBuilder.GetInstances(classType, mTable);
        }

        private static bool TableExists(MTable table)
        {
            return table.TableInfo != null;
        }

        public IGroup this[string groupPath]
        {
            // A new Group is created on every access, and a null path throws from the Group
            // constructor.
            get { return new Group(this, groupPath); }
        }

        

        public IEnumerator<IGroup> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Clear()
        {
        }
    }
}
