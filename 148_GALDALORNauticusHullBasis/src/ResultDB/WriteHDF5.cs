using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using GALDALOR.Nauticus.Hull.Basis.HDF5v18;

namespace GALDALOR.Nauticus.Hull.Basis.ResultDB
{
    /// <summary>
    /// Functions for writing data to H5 format.
    /// </summary>
    public static class WriteHDF5
    {
        /// <summary>
        /// Writing a HDF5 table which is byte-aligned is faster than when it is not,
        /// so to avoid the large temporary memory buffer, we read a fixed number of rows at a time.
        /// <para>
        /// Presumably there are other forms of buffering, and dividing the operation like this
        /// may be a less important optimization if the dataset is big. For the 130 000 x 299 element
        /// MTable variations in the EXD model, it saved about 5 seconds total with 1000 as chunk size
        /// compared to 130 000 as chunk size. (And that test included the time for creating the datas
        /// from the original section databases.)
        /// </para>
        /// </summary>
        public const int MAXROWSINONEWRITE = 5000;

        /// <summary>
        /// Create a new H5 table.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="path"></param>
        /// <param name="dataSetName"></param>
        /// <param name="chunkSize"></param>
        /// <param name="table"></param>
        /// <param name="initiallyOwnedMutex"></param>
        internal static void CreateTable(string filename, string path, string dataSetName, int chunkSize, MTable table, bool initiallyOwnedMutex)
        {
            if (table == null || table.Rows.Count <= 0)
                return; //Nothing to create

            if (chunkSize <= 0)
                chunkSize = 20; //Just some default

            bool mCreatedNew;
            // "Global\\" makes the mutex visible across sessions, so every process using this
            // class serializes its file access on the same lock.
            Mutex mx = new Mutex(initiallyOwnedMutex, "Global\\H5_mutex", out mCreatedNew);
            int fileId = -1;
            int[] groupIds = null;
            H5Compound h5comp = null;
            IntPtr fillDataPtr = IntPtr.Zero;
            IntPtr dataPtr = IntPtr.Zero;
            List<IntPtr> varLenStrings = new List<IntPtr>();
            try
            {
                // The named mutex is recursive for the thread that owns it. If it was requested as
                // initially owned and was newly created, this thread already holds it. In every
                // other case, including a nested call from a method that already owns it, WaitOne
                // is needed so that the single ReleaseMutex in finally balances the acquisition.
                if (!initiallyOwnedMutex || !mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                //Open or create file.
                byte[] filenameByte = HDF5.ConvertStringToByte(filename);
                // Truncation is only used when opening an existing file failed, so existing files
                // are never truncated here.
                const uint DEFAULT_FILE_FLAGS = HDF5.H5F_ACC_TRUNC;
                fileId = HDF5.H5Fopen(filenameByte, HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0)
                    fileId = HDF5.H5Fcreate(filenameByte, DEFAULT_FILE_FLAGS, HDF5.H5P_DEFAULT, HDF5.H5P_DEFAULT);
                if (fileId < 0)
                    throw new ApplicationException("Could not open or create file '" + filename + "'.");

                //Open or create groups.
                string[] pathNames = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                groupIds = new int[pathNames.Length];
                int n = 0;
                int prefix = fileId;
                foreach (string name in pathNames)
                {
                    byte[] nameByte = HDF5.ConvertStringToByte(name);
                    groupIds[n] = HDF5.H5Gopen1(prefix, nameByte);
                    if (groupIds[n] < 0)
                        groupIds[n] = HDF5.H5Gcreate1(prefix, nameByte, new IntPtr(0));
                    if (groupIds[n] < 0)
                        throw new ApplicationException("Could not open or create group '" + name + "'.");

                    prefix = groupIds[n];
                    ++n;
                }
                // An empty or all-slash path yields no groups, and the table is then created at
                // the file root.
                int groupId = groupIds.Length > 0 ? groupIds[groupIds.Length - 1] : fileId;

                //Define a compound.
                if (table.TableInfo == null)
                    throw new ApplicationException("Table does not contain TableInfo.");
                h5comp = new H5Compound(table.TableInfo);

                //Define fill data for new records.
                int numFillRecords = 0;
                // Fill values must match the boxed type of each column for ConvertRowToMem. Only
                // int, float, double and string are supported, and any other column type throws
                // before the file is written.
                object[] fillData = new object[h5comp.NumCol];
                for (int c = 0; c < h5comp.NumCol; c++)
                {
                    if (h5comp.ColType[c] == typeof(int))
                        fillData[c] = 0;
                    else if (h5comp.ColType[c] == typeof(float))
                        fillData[c] = (float)0;
                    else if (h5comp.ColType[c] == typeof(double))
                        fillData[c] = (double)0;
                    else if (h5comp.ColType[c] == typeof(string))
                        fillData[c] = "";
                    else
                        throw new ApplicationException("Type not implemented.");
                }

                //Define data types for the columns in the dataset.
                int[] dataType = new int[h5comp.NumCol];
                for (int c = 0; c < h5comp.NumCol; c++)
                {
                    if (h5comp.ColType[c] == typeof(int))
                        dataType[c] = HDF5.H5T_NATIVE_INT;
                    else if (h5comp.ColType[c] == typeof(double))
                        dataType[c] = HDF5.H5T_NATIVE_DOUBLE;
                    else if (h5comp.ColType[c] == typeof(float))
                        dataType[c] = HDF5.H5T_NATIVE_FLOAT;
                    else if (h5comp.ColType[c] == typeof(string))
                    {
                        dataType[c] = HDF5.H5Tcopy(HDF5.H5T_C_S1);
                        if (dataType[c] < 0)
                            throw new H5Exception("Error making string type.");
                        if (h5comp.ColIsVariableLength[c])
                        {
                            // Variable-length columns store a pointer per cell, so ColSizes is not
                            // used for them.
                            if (HDF5.H5Tset_size(dataType[c], new IntPtr(HDF5.H5T_VARIABLE)) < 0)
                                throw new H5Exception("Error making variable string type.");
                        }
                        else if (HDF5.H5Tset_size(dataType[c], new IntPtr(h5comp.ColSizes[c])) < 0)
                            throw new H5Exception("Error making string type.");
                        if (HDF5.H5Tset_strpad(dataType[c], HDF5.H5T_STR_NULLTERM) < 0)
                            throw new H5Exception("Error setting string padding to null-terminated.");
                        // The character set follows the per-column TableInfo flag. This is the
                        // same flag the reader in ReplaceRowsHL uses, via ColCharSet, to choose
                        // the decoding.
                        if (table.TableInfo.Columns[c].UseUtf8Encoding)
                        {
                            if (HDF5.H5Tset_cset(dataType[c], HDF5.H5T_CharSet.H5T_CSET_UTF8) < 0)
                                throw new H5Exception("Error setting string character set to UTF-8.");
                        }
                        else if (HDF5.H5Tset_cset(dataType[c], HDF5.H5T_CharSet.H5T_CSET_ASCII) < 0)
                            throw new H5Exception("Error setting string character set to ASCII.");
                    }
                    else
                        throw new ApplicationException("Type '" + h5comp.ColType[c].ToString() + "' not implemented.");
                }

                //Allocate memory for fill records.
                fillDataPtr = Marshal.AllocHGlobal(h5comp.Size);
                List<IntPtr> fillVarLenStrings = new List<IntPtr>();
                h5comp.ConvertRowToMem(fillDataPtr, fillData, fillVarLenStrings);

                //Allocate memory for initial records.
                int numRecords = Math.Min(table.Rows.Count, MAXROWSINONEWRITE);
                // The buffer holds at most MAXROWSINONEWRITE records and is reused for every later
                // append chunk, which never exceeds that size. For example, 12000 rows gives 5000
                // rows in H5TBmake_table, then appends of 5000 and 2000.
                dataPtr = Marshal.AllocHGlobal(h5comp.Size * numRecords);
                varLenStrings.Clear();
                for (int r = 0; r < numRecords; r++)
                    h5comp.ConvertRowToMem(dataPtr + (r * h5comp.Size), table.Rows[r].Cells.ToArray(), varLenStrings);

                //Setup arguments for H5TBmake_table.
                IntPtr[] colNamePtrs = h5comp.ColNamesAsIntPtrArray();

                //Create table.
                int success = HDF5.H5TBmake_table(
                    HDF5.ConvertStringToByte(dataSetName),
                    groupId,
                    HDF5.ConvertStringToByte(dataSetName),
                    (ulong)h5comp.NumCol,
                    (ulong)numRecords,
                    new IntPtr(h5comp.Size),
                    colNamePtrs,
                    h5comp.ColOffsetPtrs,
                    dataType,
                    (ulong)chunkSize,
                    fillDataPtr,
                    numFillRecords,
                    dataPtr);
                // Variable-length string memory is freed once the call has returned, whether it
                // succeeded or failed. Each later chunk collects a fresh list.
                H5Compound.FreeVariableLengthStringPointers(varLenStrings);
                H5Compound.FreeVariableLengthStringPointers(fillVarLenStrings);

                //Release column names
                foreach (IntPtr ptr in colNamePtrs)
                    Marshal.FreeCoTaskMem(ptr);

                if (success < 0)
                    throw new H5Exception("Fail to create table. " + dataSetName);

                //Append more rows if needed
                if (numRecords < table.Rows.Count)
                {
                    // rowPos advances only in the inner loop, so the outer loop condition is
                    // updated through it.
                    for (int rowPos = numRecords; rowPos < table.Rows.Count;)
                    {
                        numRecords = Math.Min(table.Rows.Count - rowPos, MAXROWSINONEWRITE);
                        varLenStrings.Clear();
                        for (int r = 0; r < numRecords; r++, rowPos++)
                            h5comp.ConvertRowToMem(dataPtr + (r * h5comp.Size), table.Rows[rowPos].Cells.ToArray(), varLenStrings);

                        success = HDF5.H5TBappend_records(groupId, HDF5.ConvertStringToByte(dataSetName), (ulong)numRecords, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, dataPtr);
                        H5Compound.FreeVariableLengthStringPointers(varLenStrings);
                        if (success < 0)
                            throw new H5Exception("Fail to append records to table.");
                    }
                }

                //Close data types
                for (int c = 0; c < h5comp.NumCol; c++)
                {
                    // Only string types were made with H5Tcopy. The native numeric types are
                    // library constants and are not closed.
                    if (h5comp.ColType[c] == typeof(string))
                        HDF5.H5Tclose(dataType[c]);
                }
            }
            finally
            {
                //Release fill record memory buffer
                if (fillDataPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(fillDataPtr);
                //Release record memory buffer
                if (dataPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(dataPtr);

                //Close all groups.
                if (groupIds != null)
                {
                    // Groups are closed innermost first, in reverse order of opening.
                    for (int i = groupIds.Length - 1; i >= 0; --i)
                        if (groupIds[i] >= 0)
                            HDF5.H5Gclose(groupIds[i]);
                }

                //Close file
                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                // Released in finally, so the lock is freed on every exit path, including the
                // early returns and exceptions.
                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Write new rows to an existing table. Row lengths must match.
        /// This is a lot more efficient than reading a table and then writing it back.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="path"></param>
        /// <param name="dataSetName"></param>
        /// <param name="chunkSize"></param>
        /// <param name="table"></param>
        public static void WriteTable(string filename, string path, string dataSetName, int chunkSize, MTable table)
        {
            //Open or create file.
            int fileId = -1;
            int groupId = -1;
            H5Compound h5comp = null;
            IntPtr dataPtr = IntPtr.Zero;
            bool mCreatedNew;
            // Requests ownership at creation. If the mutex already existed, ownership is not
            // granted and WaitOne below takes it.
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            List<IntPtr> varLenStrings = new List<IntPtr>();
            try
            {
                if (!mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                //Check if file, group and a dataset exist.
                //If not we will create it.
                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(filename), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0) //File does not exist.
                {
                    // The nested CreateTable runs on the same thread, so it re-enters the mutex
                    // this method holds.
                    CreateTable(filename, path, dataSetName, chunkSize, table, false);
                    return; //Quit when file was newly created.
                }

                byte[] pathStr = HDF5.ConvertStringToByte(path);
                // The whole path is opened in one call, so nested groups must all exist. Any
                // missing part leads to CreateTable, which builds them one level at a time.
                groupId = HDF5.H5Gopen1(fileId, pathStr);
                if (groupId < 0) //Group doesn't exist.
                {
                    // The file is closed before CreateTable reopens it, so only one handle is open
                    // at a time.
                    HDF5.H5Fclose(fileId);
                    fileId = -1;
                    CreateTable(filename, path, dataSetName, chunkSize, table, false);
                    return; //Quit when group was newly created.
                }

                //Setup compound type for inserted data.
                if (table.TableInfo == null)
                    throw new ApplicationException("Table does not contain TableInfo.");
                byte[] dataSetNameStr = HDF5.ConvertStringToByte(dataSetName);
                ulong fieldCount = 0;
                ulong numRecordsOld = 0;
                // If the dataset cannot be read as a table, it is treated as missing and created
                // from scratch.
                if (HDF5.H5TBget_table_info(groupId, dataSetNameStr, ref fieldCount, ref numRecordsOld) < 0)
                {
                    HDF5.H5Gclose(groupId);
                    groupId = -1;
                    HDF5.H5Fclose(fileId);
                    fileId = -1;
                    CreateTable(filename, path, dataSetName, chunkSize, table, false);
                    return; //Quit when group was newly created.
                }

                //Delete old records.
                if (numRecordsOld > 0) {
                    // All existing rows are removed first, so the dataset keeps its definition but
                    // ends up holding only the new rows. If the append later fails, the old rows
                    // are already gone.
                    if (HDF5.H5TBdelete_record(groupId, dataSetNameStr, 0, numRecordsOld) < 0)
                        throw new H5Exception("Fail to delete old rows from H5 table.");
                }

                //Add new records.
                if (table != null && table.Rows.Count > 0 && table.TableInfo != null)
                {
                    h5comp = new H5Compound(table.TableInfo);

                    //Allocate and fill memory.
                    int numRecords = Math.Min(table.Rows.Count, MAXROWSINONEWRITE);
                    int rowPos = 0;
                    dataPtr = Marshal.AllocHGlobal(h5comp.Size * numRecords);
                    // A do-while is safe here because the enclosing check guarantees at least one
                    // row.
                    do
                    {
                        varLenStrings.Clear();
                        numRecords = Math.Min(table.Rows.Count - rowPos, MAXROWSINONEWRITE);
                        for (int r = 0; r < numRecords; r++, rowPos++)
                            h5comp.ConvertRowToMem(dataPtr + (r * h5comp.Size), table.Rows[rowPos].Cells.ToArray(), varLenStrings);

                        //Write to table
                        int success = HDF5.H5TBappend_records(groupId, dataSetNameStr, (ulong)numRecords, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, dataPtr);
                        H5Compound.FreeVariableLengthStringPointers(varLenStrings);
                        if (success < 0)
                            throw new H5Exception("Fail to write table.");
                    } while (rowPos < table.Rows.Count);
                }
            }
            finally
            {
                //Release memory.
                if (dataPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(dataPtr);

                if (groupId >= 0)
                    HDF5.H5Gclose(groupId);

                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Append rows to an existing table. Row lengths must match.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="path"></param>
        /// <param name="dataSetName"></param>
        /// <param name="chunkSize"></param>
        /// <param name="table"></param>
        public static void AppendRows(string filename, string path, string dataSetName, int chunkSize, MTable table)
        {
            // An empty table is ignored, so this method never creates an empty dataset.
            if (table == null || table.Rows.Count <= 0)
                return; //Nothing to write

            //Open or create file.
            int fileId = -1;
            int[] groupIds = null;
            H5Compound h5comp = null;
            IntPtr dataPtr = IntPtr.Zero;
            bool mCreatedNew;
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            List<IntPtr> varLenStrings = new List<IntPtr>();
            try
            {
                if (!mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                //Check if file, group and a dataset exist.
                //If not we will create it.
                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(filename), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0) //File does not exist.
                {
                    CreateTable(filename, path, dataSetName, chunkSize, table, false);
                    return; //Quit when file was newly created.
                }

                //Open or create groups.
                string[] pathNames = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                groupIds = new int[pathNames.Length];
                int n = 0;
                int prefix = fileId;
                foreach (string name in pathNames)
                {
                    byte[] nameByte = HDF5.ConvertStringToByte(name);
                    // Unlike CreateTable, groups are only opened here. A missing level hands the
                    // whole job to CreateTable.
                    groupIds[n] = HDF5.H5Gopen1(prefix, nameByte);
                    if (groupIds[n] < 0)
                    {
                        HDF5.H5Fclose(fileId);
                        fileId = -1;
                        CreateTable(filename, path, dataSetName, chunkSize, table, false);
                        return; //Quit when group was newly created.
                    }

                    prefix = groupIds[n];
                    ++n;
                }
                int groupId = groupIds.Length > 0 ? groupIds[groupIds.Length - 1] : fileId;

                byte[] dataSetNameStr = HDF5.ConvertStringToByte(dataSetName);
                // Only existence is tested. The handle is closed at once and the table calls work
                // by name.
                int dataSetId = HDF5.H5Dopen1(groupId, dataSetNameStr);
                if (dataSetId < 0)
                {
                    CreateTable(filename, path, dataSetName, chunkSize, table, false);
                    return; //Quit when dataset was newly created.
                }
                else
                    HDF5.H5Dclose(dataSetId);


                //Setup compound type for inserted data.
                if (table.TableInfo == null)
                    throw new ApplicationException("Table does not contain TableInfo.");
                h5comp = new H5Compound(table.TableInfo);

                //Allocate and fill memory.
                int numRecords = Math.Min(table.Rows.Count, MAXROWSINONEWRITE);
                int rowPos = 0;
                dataPtr = Marshal.AllocHGlobal(h5comp.Size * numRecords);
                do
                {
                    varLenStrings.Clear();
                    numRecords = Math.Min(table.Rows.Count - rowPos, MAXROWSINONEWRITE);
                    for (int r = 0; r < numRecords; r++, rowPos++)
                        h5comp.ConvertRowToMem(dataPtr + (r * h5comp.Size), table.Rows[rowPos].Cells.ToArray(), varLenStrings);

                    int success = HDF5.H5TBappend_records(groupId, dataSetNameStr, (ulong)numRecords, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, dataPtr);
                    H5Compound.FreeVariableLengthStringPointers(varLenStrings);
                    if (success < 0)
                        throw new H5Exception("Fail to write table.");
                } while (rowPos < table.Rows.Count);
            }
            finally
            {
                //Release memory.
                if (dataPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(dataPtr);

                if (groupIds != null)
                {
                    for (int i = groupIds.Length - 1; i >= 0; --i)
                        if (groupIds[i] >= 0)
                            HDF5.H5Gclose(groupIds[i]);
                }

                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Writes new rows to an existing table. Row lengths must match.
        /// Locates rows to be replaced by scanning rows from first row til the end of the
        /// table and testing the value at specified column in each row.
        /// The rows with matching keys will be replaced by the new rows. The order of the
        /// new rows does not have to match the order of the existing rows.
        /// The new rows will replace the first matchig rows. If the number of new rows
        /// is larger than the number of matching rows of the original table, the
        /// additional rows will be appended at the end of the table.
        /// If the number of new rows is smaller than the number of maching rows of the
        /// original table, the rest of the original matching rows will be deleted.
        /// </summary>
        /// <param name="filename"> Name of H5 DB file.</param>
        /// <param name="path"> Path of H5 group holding the dataset.</param>
        /// <param name="dataSetName"></param>
        /// <param name="table"></param>
        /// <param name="keyColIndex"> Column index to compare against keyValue to find row to replace.</param>
        /// <param name="keyValue"> Value to search for when deciding which table rows to replace.</param>
        public static void ReplaceRows(string filename, string path, string dataSetName, MTable table, int keyColIndex, object keyValue)
        {
            ReplaceRows(filename, path, dataSetName, table, new int[] { keyColIndex }, new object[] { keyValue });
        }

        /// <summary>
        /// Writes new rows to an existing table. Row lengths must match.
        /// Locates rows to be replaced by scanning rows from first row til the end of the
        /// table and testing the value at specified column in each row continues that the
        /// new table is fully inserted. (Foo if that is unexpectedly done with current
        /// implementation.)
        /// The rows with matching keys will be replaced by the new rows. The order of the
        /// new rows does not have to match the order of the existing rows.
        /// The new rows will replace the first matchig rows. If the number of new rows
        /// is larger than the number of matching rows of the original table, the
        /// additional rows will be appended at the end of the table.
        /// If the number of new rows is smaller than the number of maching rows of the
        /// original table, the rest of the original matching rows will be deleted.
        /// </summary>
        /// <param name="filename"> Name of H5 DB file.</param>
        /// <param name="path"> Path of H5 group holding the dataset.</param>
        /// <param name="dataSetName"></param>
        /// <param name="table"></param>
        /// <param name="keyColIndex"> Column index to compare against keyValue to find row to replace.</param>
        /// <param name="keyValue"> Value to search for when deciding which table rows to replace.</param>
        public static void ReplaceRows(string filename, string path, string dataSetName, MTable table, int[] keyColIndex, object[] keyValue)
        {
            ReplaceRowsHL(filename, path, dataSetName, table, keyColIndex, keyValue);
        }

        /// <summary>
        /// Read database. Searches for keyColIndex and keyValue combination. For matching rows
        /// it replaces those rows in row order with the rows in the in-parameter 'table'.
        /// If 'table' contains more rows than the original data, new rows will be added
        /// in the end of the 'table'. If the the original data contains more matching rows than
        /// 'table' the rest of the matching rows will be deleted.
        /// <para>
        /// Implementation note: This function is implemented using hdf5 high level function in C# mode.
        /// </para>
        /// </summary>
        /// <param name="filename"> H5 DB file name.</param>
        /// <param name="path"> H5 group holding dataset to be manipulated.</param>
        /// <param name="dataSetName"> H5 DB dataset dataSetName.</param>
        /// <param name="table"> The table holding the replacing data.</param>
        /// <param name="keyColIndex"> Index of column in 'table' tested to find matching rows.</param>
        /// <param name="keyValue"> Value matched to decide if rows should be replaced.</param>
        private static void ReplaceRowsHL(string filename, string path, string dataSetName, MTable table, int[] keyColIndex, object[] keyValue)
        {
            // A null table is ignored. An empty table still clears every matching row.
            if (table == null)
                return; //Nothing to replace

            int fileId = -1;
            H5Compound h5comp = null;
            IntPtr pData = IntPtr.Zero;
            bool mCreatedNew;
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            List<IntPtr> pVarLenStringsToFree = new List<IntPtr>();
            try
            {
                if (!mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                //Check if file, group and a dataset exist.
                //If not we will create it.
                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(filename), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0) //File does not exist.
                {
                    CreateTable(filename, path, dataSetName, -1, table, false);
                    return; //Quit when file or reference group was newly created.
                }

                // The high-level table calls address the dataset by its full path from the file
                // root.
                byte[] pathString = HDF5.ConvertStringToByte(path + "/" + dataSetName);
                // Returns null when the group or dataset is missing or is not a compound. In that
                // case nothing is deleted, and a non-empty table becomes a new dataset.
                h5comp = H5Compound.NewH5Compond(fileId, pathString);
                if (h5comp == null)
                {
                    //Group or dataset did't exist or was not a compound.
                    HDF5.H5Fclose(fileId);
                    fileId = -1;
                    if (table.Rows.Count > 0)
                        CreateTable(filename, path, dataSetName, -1, table, false);
                    return; //Quit when group or dataset was newly created.
                }

                int numberOfRows = ReadHDF5.NumberOfRowsHL(fileId, pathString);

                if (table.TableInfo != null)
                {
                    // The layout is taken from the file, and the caller's TableInfo must agree
                    // with it in column count and types.
                    if (h5comp.NumCol != table.TableInfo.Columns.Count)
                        throw new ApplicationException("MTable.TableInfo mismatch.");
                    for (int iCol = 0; iCol < h5comp.NumCol; iCol++)
                    {
                        if (h5comp.ColType[iCol] != table.TableInfo.Columns[iCol].ParameterType)
                            throw new ApplicationException("Mismatch of type in col " + iCol.ToString() + ".");
                        // Column names are overwritten in the caller's TableInfo to match the
                        // file, so the names are changed in place on the passed table.
                        if (h5comp.ColNames[iCol] != table.TableInfo.Columns[iCol].Name)
                            table.TableInfo.Columns[iCol].Name = h5comp.ColNames[iCol];
                    }
                }
                // With no keys, every row matches, so the new rows replace the table from the top.
                if (keyColIndex == null) keyColIndex = new int[0];
                if (keyValue == null) keyValue= new object[0];
                if (keyColIndex.Length != keyValue.Length)
                    throw new ArgumentException("Length of key arrays differ.");
                foreach(var i in keyColIndex)
                    if(i < 0 || i >= h5comp.NumCol)
                        throw new ArgumentException("Column index "+i.ToString()+" does not exist.");
                foreach(var d in keyValue)
                    if(d == null)
                        throw new ArgumentException("Key value cannot be null.");
                for(int i = 0; i < keyColIndex.Length; i++)
                {
                    string s = keyValue[i] as string;
                    // A fixed-length column stores at most ColSizes bytes, so a longer key could
                    // never equal a stored value. It is rejected here instead of silently matching
                    // nothing.
                    if (s != null && s.Length > h5comp.ColSizes[keyColIndex[i]] && !h5comp.ColIsVariableLength[keyColIndex[i]])
                        throw new ArgumentException($"Key string '{s}' exceeds fixed column size {h5comp.ColSizes[keyColIndex[i]]}.");
                }

                int srcRowPos = 0;
                // When there are no source rows, every matching row is queued for deletion.
                bool noMoreSrcRows = table.Rows.Count == 0;
                List<int> deleteRowIndices = new List<int>();

                // numberOfRows of 0 allocates a zero-size buffer and skips the scan. All source
                // rows then go to the append step.
                int numRecords = Math.Min(numberOfRows, MAXROWSINONEWRITE);
                pData = Marshal.AllocHGlobal(h5comp.Size * numRecords);
                for (int dstRowPos = 0; dstRowPos < numberOfRows; )
                {
                    // Only the last chunk is shorter. For example, 12000 rows are read as 5000,
                    // 5000 and 2000.
                    if (dstRowPos + numRecords > numberOfRows)
                        numRecords = numberOfRows - dstRowPos;
                    if (HDF5.H5TBread_records(fileId, pathString, (ulong)dstRowPos, (ulong)numRecords, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, pData) < 0)
                        throw new H5Exception("Fail to read records.");

                    bool modifiedRow = false;
                    pVarLenStringsToFree.Clear();

                    for (int r = 0; r < numRecords; r++)
                    {
                        var rowPtr = pData + (r * h5comp.Size);

                        //Compare row in dataset at 'rowPtr' to the values in 'keyValue'
                        //if they are all equal, write the content in the next unused row in 'table'
                        var compare = new object[keyValue.Length];
                        for(int iKey = 0; iKey < keyColIndex.Length; iKey++)
                        {
                            int iCol2 = keyColIndex[iKey];
                            var cellPtr2 = rowPtr + h5comp.ColOffsets[iCol2];
                            // Only int, double and string key columns can be compared. A float key
                            // column throws here.
                            if (h5comp.ColType[iCol2] == typeof(int))
                                compare[iKey] = Marshal.ReadInt32(cellPtr2);
                            else if (h5comp.ColType[iCol2] == typeof(double))
                                compare[iKey] = (double)Marshal.PtrToStructure(cellPtr2, typeof(double));
                            else if (h5comp.ColType[iCol2] == typeof(string))
                            {
                                if (h5comp.ColIsVariableLength[iCol2])
                                {
                                    // A variable-length cell holds a pointer to a NUL-terminated
                                    // UTF-8 string. A null pointer compares as an empty string.
                                    IntPtr cellStr = Marshal.ReadIntPtr(cellPtr2);
                                    if (cellStr == IntPtr.Zero)
                                        compare[iKey] = "";
                                    else
                                    {
                                        int len = 0;
                                        while (Marshal.ReadByte(cellStr, len) != 0)
                                            len++;
                                        byte[] utf8 = new byte[len];
                                        Marshal.Copy(cellStr, utf8, 0, len);
                                        compare[iKey] = Encoding.UTF8.GetString(utf8);
                                    }
                                }
                                else
                                {
                                    byte[] cellStr2 = new byte[h5comp.ColSizes[iCol2]];
                                    Marshal.Copy(cellPtr2, cellStr2, 0, h5comp.ColSizes[iCol2]);
                                    Encoding dataEncoding;
                                    if (h5comp.ColCharSet != null && h5comp.ColCharSet[iCol2] == HDF5.H5T_CharSet.H5T_CSET_UTF8)
                                        dataEncoding = Encoding.UTF8;
                                    else
                                        dataEncoding = Encoding.ASCII;
                                    string str2 = dataEncoding.GetString(cellStr2);
                                    // Fixed strings are padded with NUL bytes, so the value ends
                                    // at the first NUL. For example, "AB\0\0" compares as "AB".
                                    int iZero2 = str2.IndexOf('\0');
                                    compare[iKey] = iZero2 < 0 ? str2 : str2.Substring(0, iZero2);
                                }
                            }
                            else
                                throw new Exception("Column type not implemented.");
                        }
                        bool replaceThisRow = true;
                        for (int iKey = 0; iKey < keyColIndex.Length; iKey++)
                        {
                            // Doubles are compared with a tolerance through ReadHDF5.AlmostEqual.
                            // All other keys use Object.Equals, so a key's boxed type must match
                            // the column type exactly. An int column never equals a long key.
                            if(keyValue[iKey] is double d1 &&
                                compare[iKey] is double d2)
                            {
                                if (ReadHDF5.AlmostEqual(d2, d1))
                                    continue;
                                replaceThisRow = false;
                                break;
                            }

                            if (!Object.Equals(compare[iKey], keyValue[iKey]))
                            {
                                replaceThisRow = false;
                                break;
                            }
                        }
                        if(replaceThisRow)
                        {
                            // Matches found after the source is used up are recorded in ascending
                            // order, which the delete loop below relies on.
                            if(noMoreSrcRows)
                                deleteRowIndices.Add(dstRowPos + r);
                            else
                            {
                                // The matching record is overwritten in the read buffer, and the
                                // whole chunk is written back below. Non-matching records are
                                // rewritten with their own values.
                                h5comp.ConvertRowToMem(rowPtr, table.Rows[srcRowPos].Cells.ToArray(), pVarLenStringsToFree);
                                modifiedRow = true;
                                if (++srcRowPos >= table.Rows.Count)
                                    noMoreSrcRows = true;
                            }
                        }
                    }

                    //Write changes.
                    if (modifiedRow && HDF5.H5TBwrite_records(fileId, pathString, (ulong)dstRowPos, (ulong)numRecords, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, pData) < 0)
                        throw new H5Exception("Fail to write records.");
                    H5Compound.FreeVariableLengthStringPointers(pVarLenStringsToFree);

                    // Delete indices are absolute dataset positions, because no rows are removed
                    // until the scan has finished.
                    dstRowPos += numRecords;
                }//dstRowPos

                //Delete rows.
                while (deleteRowIndices.Count > 0)
                {
                    int deleteCount = 1;
                    int endDelPos = deleteRowIndices.Count - 1;
                    int endDel = deleteRowIndices[endDelPos];
                    // Walk back while the previous index is exactly one lower. The run ends at
                    // endDel, its lowest index.
                    while (endDelPos > 0 && deleteRowIndices[endDelPos - 1] == endDel - 1)
                    {
                        --endDelPos;
                        endDel = deleteRowIndices[endDelPos];
                        ++deleteCount;
                    }


                    if (HDF5.H5TBdelete_record(fileId, pathString, (ulong)endDel, (ulong)deleteCount) < 0)
                        throw new H5Exception("Fail to delete records.");
                    // The run occupies the last deleteCount entries starting at endDelPos.
                    // Removing them leaves the remaining indices all below endDel.
                    deleteRowIndices.RemoveRange(endDelPos, deleteCount);
                } //while


                //If new table is not fully inserted: append rows at the end of the dataset.
                if (srcRowPos < table.Rows.Count)
                {
                    // Rows left over after every match has been used are appended at the end of
                    // the dataset.
                    int numAppendRows = Math.Min(table.Rows.Count - srcRowPos, MAXROWSINONEWRITE);
                    // The scan buffer holds min(numberOfRows, MAXROWSINONEWRITE) records, so it is
                    // replaced only when the append chunk is larger.
                    if (numAppendRows > Math.Min(numberOfRows, MAXROWSINONEWRITE))
                    {
                        Marshal.FreeHGlobal(pData);
                        pData = Marshal.AllocHGlobal(h5comp.Size * numAppendRows);
                    }
                    while (srcRowPos < table.Rows.Count)
                    {
                        if (srcRowPos + numAppendRows > table.Rows.Count)
                            numAppendRows = table.Rows.Count - srcRowPos;
                        pVarLenStringsToFree.Clear();
                        for (int r = 0; r < numAppendRows; r++, srcRowPos++)
                            h5comp.ConvertRowToMem(pData + (r * h5comp.Size), table.Rows[srcRowPos].Cells.ToArray(), pVarLenStringsToFree);
                        if (HDF5.H5TBappend_records(fileId, pathString, (ulong)numAppendRows, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, pData) < 0)
                            throw new H5Exception("Fail to append records to table.");
                        H5Compound.FreeVariableLengthStringPointers(pVarLenStringsToFree);
                    } //while
                } //if

            }
            finally
            {
                if (pData != IntPtr.Zero)
                    Marshal.FreeHGlobal(pData);

                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Overwrite rows in an existing table. Row lengths must match.
        /// Rows will be overwritten from 'fromRowIndex' in the existing table.
        /// If 'table' has more rows than what is left to overwrite in the existing table,
        /// the rest of the rows in 'table' will be appended to the end.
        /// </summary>
        /// <param name="filename"> Name of H5 DB file.</param>
        /// <param name="path"> Path of H5 group holding the dataset.</param>
        /// <param name="dataSetName"> Name of the dataset.</param>
        /// <param name="table"></param>
        public static void OverwriteRows(string filename, string path, string dataSetName, MTable table, int fromRowIndex)
        {
            OverwriteRowsHL(filename, path, dataSetName, table, fromRowIndex);
        }

        /// <summary>
        /// Overwrite rows in an existing table using HL functions. Row lengths must match.
        /// Rows will be overwritten from 'fromRowIndex' in the existing table.
        /// If 'table' has more rows than what is left to overwrite in the existing table,
        /// the rest of the rows in 'table' will be appended to the end.
        /// </summary>
        /// <param name="filename"> Name of H5 DB file.</param>
        /// <param name="path"> Path of H5 group holding the dataset.</param>
        /// <param name="dataSetName"> Name of the dataset.</param>
        /// <param name="table"></param>
        private static void OverwriteRowsHL(string filename, string path, string dataSetName, MTable table, int fromRowIndex)
        {
            // An empty table leaves the file untouched and creates nothing.
            if (table == null || table.Rows.Count == 0)
                return; //Write nothing??

            if (fromRowIndex < 0)
                throw new ArgumentOutOfRangeException("'fromRowIndex' can't be negative.");

            int fileId = -1;
            H5Compound h5comp = null;
            IntPtr data = IntPtr.Zero;
            bool mCreatedNew;
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            List<IntPtr> pVarLenStringsToFree = new List<IntPtr>();
            try
            {
                if (!mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                //Check if file, group and a dataset exist.
                //If not we will create it.
                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(filename), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0) //File does not exist.
                {
                    CreateTable(filename, path, dataSetName, -1, table, false);
                    return; //Quit when file or reference group was newly created.
                }

                byte[] pathString = HDF5.ConvertStringToByte(path+"/"+dataSetName);
                h5comp = H5Compound.NewH5Compond(fileId, pathString);
                if (h5comp == null)
                {
                    //Group or dataset did't exist or was not a compound.
                    HDF5.H5Fclose(fileId);
                    fileId = -1;
                    if (table.Rows.Count > 0)
                        CreateTable(filename, path, dataSetName, -1, table, false);
                    return; //Quit when group or dataset was newly created.
                }
                int numRows = ReadHDF5.NumberOfRowsHL(fileId, pathString);

                if (table.TableInfo != null)
                {
                    if (h5comp.NumCol != table.TableInfo.Columns.Count)
                        throw new ApplicationException("MTable.TableInfo mismatch. Info does not correspond to HDF5 compound.");
                    for (int iCol = 0; iCol < h5comp.NumCol; iCol++)
                    {
                        if (h5comp.ColType[iCol] != table.TableInfo.Columns[iCol].ParameterType)
                            throw new ApplicationException("Mismatch of type in col " + iCol.ToString() + ".");
                        if (h5comp.ColNames[iCol] != table.TableInfo.Columns[iCol].Name)
                        {
                            table.TableInfo.Columns[iCol].Name = h5comp.ColNames[iCol];
                        }
                    }
                }

                // A start past the end becomes a pure append. For example, with 10 rows and
                // fromRowIndex 15, writing starts at 10.
                if (fromRowIndex > numRows)
                    fromRowIndex = numRows; //insert or append from end

                //How many rows to overwrite
                int numOverwriteRows = Math.Min(table.Rows.Count, numRows - fromRowIndex);
                //How many rows to append
                int numAppendRows = table.Rows.Count - numOverwriteRows;

                int srcRowPos = 0;
                // The buffer is sized for the larger of the two phases, capped at
                // MAXROWSINONEWRITE, and is shared by both.
                int numRecords = Math.Min(Math.Max(numOverwriteRows, numAppendRows), MAXROWSINONEWRITE);
                data = Marshal.AllocHGlobal(h5comp.Size * numRecords);

                //Overwrite existing rows
                numRecords = Math.Min(numOverwriteRows, MAXROWSINONEWRITE);
                for (int r0 = 0; r0 < numOverwriteRows; )
                {
                    if (r0 + numRecords > numOverwriteRows)
                        numRecords = numOverwriteRows - r0;

                    pVarLenStringsToFree.Clear();
                    for (int r = 0; r < numRecords; r++)
                        h5comp.ConvertRowToMem(data + (r * h5comp.Size), table.Rows[srcRowPos++].Cells.ToArray(), pVarLenStringsToFree);
                    IntPtr datasz = new IntPtr(h5comp.Size);
                    // The write position is offset from fromRowIndex, while srcRowPos counts rows
                    // taken from the table.
                    if (HDF5.H5TBwrite_records(fileId, pathString, (ulong)(fromRowIndex + r0), (ulong)numRecords, datasz, h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, data) < 0)
                        throw new H5Exception("Fail to overwrite records.");
                    H5Compound.FreeVariableLengthStringPointers(pVarLenStringsToFree);
                    r0 += numRecords;
                }

                //If new table is not fully inserted: append rows at the end of the dataset.
                if (numAppendRows > 0)
                {
                    // srcRowPos now equals numOverwriteRows, so appending continues with the first
                    // row not yet written.
                    numAppendRows = Math.Min(numAppendRows, MAXROWSINONEWRITE);
                    while (srcRowPos < table.Rows.Count)
                    {
                        if (srcRowPos + numAppendRows > table.Rows.Count)
                            numAppendRows = table.Rows.Count - srcRowPos;
                        pVarLenStringsToFree.Clear();
                        for (int r = 0; r < numAppendRows; r++, srcRowPos++)
                            h5comp.ConvertRowToMem(data + (r * h5comp.Size), table.Rows[srcRowPos].Cells.ToArray(), pVarLenStringsToFree);
                        if (HDF5.H5TBappend_records(fileId, pathString, (ulong)numAppendRows, new IntPtr(h5comp.Size), h5comp.ColOffsetPtrs, h5comp.ColSizePtrs, data) < 0)
                            throw new H5Exception("Fail to append records to table.");
                        H5Compound.FreeVariableLengthStringPointers(pVarLenStringsToFree);
                    } //while
                } //if

            }
            finally
            {
                if (data != IntPtr.Zero)
                    Marshal.FreeHGlobal(data);

                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Delete rows.
        /// </summary>
        /// <param name="filename"> Name of H5 DB file.</param>
        /// <param name="path"> Path of H5 group holding the dataset.</param>
        /// <param name="dataSetName"> Name of the dataset.</param>
        /// <param name="fromRowIndex">Starting row index for deletion. (not validated).</param>
        /// <param name="numberOfRows">Number of rows to be deleted. Must not exceed number of row in dataset (not validated).</param>
        
        public static void DeleteRows(string filename, string path, string dataSetName, ulong fromRowIndex, ulong numberOfRows)
        {
            int fileId = -1;
            int groupId = -1;
            int dataSetId = -1;
            int dataSpaceId = -1;
            bool mCreatedNew;
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            try
            {
                if (!mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(filename), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0) //File does not exist.
                    return; //Quit when file doesn't exists.


                byte[] pathString = HDF5.ConvertStringToByte(path);
                groupId = HDF5.H5Gopen1(fileId, pathString);
                if (groupId < 0) //Group doesn't exist.
                {
                    HDF5.H5Fclose(fileId);
                    fileId = -1;
                    return; //Quit when group doesn't exist.
                }

                dataSetId = HDF5.H5Dopen1(groupId, HDF5.ConvertStringToByte(dataSetName));
                if (dataSetId < 0) return;

                dataSpaceId = HDF5.H5Dget_space(dataSetId);
                if (dataSpaceId < 0) return;

                ulong[] n = new ulong[1];

                // The first dimension of the one-dimensional table dataspace is its record count.
                if (HDF5.H5Sget_simple_extent_dims(dataSpaceId, n, null) < 0)
                    throw new H5Exception("Can't get space dimentions.");

                ulong numberOfRecords = n[0];

                // The dataspace and dataset are closed and their ids reset, so finally does not
                // close them a second time.
                HDF5.H5Sclose(dataSpaceId);
                dataSpaceId = -1;
                HDF5.H5Dclose(dataSetId);
                dataSetId = -1;


                if (fromRowIndex < 0)
                    throw new ArgumentOutOfRangeException("DeleteRows: Argument 'fromRowIndex' can't be negative.");
                if (fromRowIndex > numberOfRecords)
                    throw new ArgumentOutOfRangeException("DeleteRows: Argument 'fromRowIndex' is above number of existing rows.");

                // The count is clamped to the rows that exist. For example, 10 rows with
                // fromRowIndex 8 and 5 requested deletes 2.
                if (fromRowIndex + numberOfRows > numberOfRecords)
                    numberOfRows = numberOfRecords - fromRowIndex;
                if (numberOfRows <= 0) return;

                // The dataset is addressed relative to the open group, so dataSetName is a plain
                // name here.
                if (HDF5.H5TBdelete_record(groupId, HDF5.ConvertStringToByte(dataSetName), fromRowIndex, numberOfRows) < 0)
                    throw new ApplicationException("Fail to delete table rows.");


            }
            finally
            {
                if (dataSpaceId >= 0)
                    HDF5.H5Sclose(dataSpaceId);

                if (dataSetId >= 0)
                    HDF5.H5Dclose(dataSetId);

                if (groupId >= 0)
                    HDF5.H5Gclose(groupId);

                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Delete rows using the high-level hdf5 calls
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="path"></param>
        /// <param name="dataSetName"></param>
        /// <param name="fromRowIndex"></param>
        /// <param name="numberOfRows"></param>
        private static void DeleteRowsHL(string filename, string path, string dataSetName, ulong fromRowIndex, ulong numberOfRows)
        {
            int fileId = -1;
            bool mCreatedNew;
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            try
            {
                if (!mCreatedNew)
                    mx.WaitOne(); //Block thread while other instance is accessing file

                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(filename), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if (fileId < 0) //File does not exist.
                    return; //Quit when file doesn't exists.
                byte[] pathString = HDF5.ConvertStringToByte(path + "/" + dataSetName);
                if (HDF5.H5TBdelete_record(fileId, pathString, fromRowIndex, numberOfRows) < 0)
                    throw new H5Exception("Fail to delete old rows from H5 table.");
            }
            finally
            {
                if (fileId >= 0)
                    HDF5.H5Fclose(fileId);

                mx.ReleaseMutex();
            }
        }

        /// <summary>
        /// Delete rows by deleting the rows to be deleted and overwriting the last rows
        /// of table for possible data left by the delete operation.
        /// (HDF5 hl function TBdelete_record() does not clean up properly when
        /// the file object cache size is too small, and we must use a huge cache size to
        /// avoid this bug. This fix is slooooow (but not as slow as writing over the entire
        /// dataset). The status of the larger hdf5 libraries that may fix this bug is
        /// a bit unclear though, as documentation is hard to find and seems to lack correspondance
        /// to source code if it is actually implemented.
        /// So this is a desaparate measure, to say the least.)
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="path"></param>
        /// <param name="dataSetName"></param>
        /// <param name="fromRowIndex"></param>
        /// <param name="numberOfRows"></param>
        public static void DeleteRowsSafely(string filename, string path, string dataSetName, ulong fromRowIndex, ulong numberOfRows)
        {
            // Rows after the deleted range are moved down in chunks, and the now-duplicated tail
            // is then cut off. For example, with 10 rows, deleting 3 from index 2 copies rows 5..9
            // to 2..6 and then deletes rows 7..9.
            int writeStartRowPos = (int)fromRowIndex;
            int numberOfTableRows = ReadHDF5.NumberOfRows(filename, path, dataSetName);
            // The count is clamped so that fromRowIndex + numberOfRows never exceeds the table
            // length. A start past the end gives 0.
            numberOfRows = Math.Min(numberOfRows, (ulong)numberOfTableRows - Math.Min(fromRowIndex, (ulong)numberOfTableRows));
            int readStartRowPos = (int)(fromRowIndex + numberOfRows);

            // Each ReadRows, OverwriteRows and DeleteRows call takes the mutex separately, so
            // other processes can access the file between steps.
            while (readStartRowPos < numberOfTableRows)
            {
                int n = Math.Min(numberOfTableRows - readStartRowPos, MAXROWSINONEWRITE);
                MTable t = new MTable();
                ReadHDF5.ReadRows(filename, path, dataSetName, readStartRowPos, n, ref t);
                OverwriteRows(filename, path, dataSetName, t, writeStartRowPos);
                // The positions advance by the rows actually read, so both cursors move together.
                writeStartRowPos += t.Rows.Count;
                readStartRowPos += t.Rows.Count;
            }
            // After the move, the rows to drop are always the last numberOfRows rows of the table.
            DeleteRows(filename, path, dataSetName, (ulong)numberOfTableRows-numberOfRows, numberOfRows);
        }

        /// <summary>
        /// Delete link to dataset or data type in purpose of overwriting the data before
        /// compacting the file to actually remove it.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="path"></param>
        public static void DeleteLink(string fileName, string path)
        {
            int fileId = -1;
            bool mCreatedNew;
            Mutex mx = new Mutex(true, "Global\\H5_mutex", out mCreatedNew);
            try
            {
                if(!mCreatedNew)
                    mx.WaitOne();
                // Unlike the write methods, this one never creates the file.
                fileId = HDF5.H5Fopen(HDF5.ConvertStringToByte(fileName), HDF5.H5F_ACC_RDWR, HDF5.H5P_DEFAULT);
                if(fileId < 0)
                    throw new ApplicationException("File do not exists.");
                byte[] path_b = HDF5.ConvertStringToByte(path);
                // A missing link is not an error. Only an existing link that fails to delete
                // throws.
                if (HDF5.H5Lexists(fileId, path_b, HDF5.H5P_DEFAULT) > 0 && HDF5.H5Ldelete(fileId, path_b, HDF5.H5P_DEFAULT) < 0)
                    throw new ApplicationException("Failed to delete link.");
            }
            finally
            {
                if(fileId >= 0)
                    HDF5.H5Fclose(fileId);
                mx.ReleaseMutex();
            }
        }
    }
}
