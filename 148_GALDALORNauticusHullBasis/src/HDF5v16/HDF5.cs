using System;
using System.Runtime.InteropServices;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16
{
    /// <summary>
    /// Describes one table row as a packed compound type: columns are laid out back to back in
    /// column order with no padding.
    /// </summary>
    public class H5Compound
    {
        public int Id = -1;
        public string[] ColNames;
        public int[] ColSizes;
        public int[] ColOffsets;
        public Type[] ColType;
        public int[] ColTypeH5;
        public int NumCol;
        public int Size; // Size in bytes.

        public H5Compound(MTableInfo tableInfo)
        {
            // Each column's offset is the sum of the sizes before it. For columns int, double,
            // string the offsets are 0, 4, 12 and Size is 112.
            NumCol = tableInfo.Columns.Count;
            ColNames = new string[NumCol];
            ColType = new Type[NumCol];
            ColTypeH5 = new int[NumCol];
            ColSizes = new int[NumCol];
            ColOffsets = new int[NumCol];
            int offset = 0;
            for (int i = 0; i < NumCol; i++)
            {
                ColNames[i] = tableInfo.Columns[i].Name;
                ColType[i] = tableInfo.Columns[i].ParameterType;
                // The offset is stored before this column's size is added, so it marks where the
                // column starts.
                ColOffsets[i] = offset;

                if (ColType[i] == typeof(int))
                {
                    ColSizes[i] = 4;
                    ColTypeH5[i] = HDF5.H5T_NATIVE_INT;
                }
                else if (ColType[i] == typeof(double))
                {
                    ColSizes[i] = 8;
                    ColTypeH5[i] = HDF5.H5T_NATIVE_DOUBLE;
                }
                else if (ColType[i] == typeof(string))
                {
                    // Every string column is a fixed 100 bytes, so longer values are cut off on
                    // write.
                    ColSizes[i] = 100;
                    // This copied string type is held open in ColTypeH5 until Close releases it;
                    // the int and double entries are shared library types and are not closed.
                    ColTypeH5[i] = HDF5.H5Tcopy(HDF5.H5T_C_S1);
                    if (HDF5.H5Tset_size(ColTypeH5[i], ColSizes[i]) < 0 || ColTypeH5[i] < 0)
                    {
                        // The error is checked only after H5Tset_size has already run with the
                        // copied id, and nothing made by earlier columns is released when it
                        // throws.
                        throw new ApplicationException("Error making string type.");
                    }
                }
                else
                {
                    // Only int, double and string columns are supported; any other column type
                    // stops construction.
                    throw new ApplicationException("Type '" + ColType[i].ToString() + "' not implemented.");
                }

                offset += ColSizes[i];  // Get next offset.
            }
            // Size is the sum of all column sizes, which matches ConvertRowToMem since it writes
            // at the same offsets.
            Size = offset;   // Set the total size.
        }

        public void Close()
        {
            for (int i = 0; i < NumCol; i++)
            {
                // Only string columns own a copied type here; closing the shared int or double ids
                // would release library types.
                if (ColType[i] == typeof(string))
                {
                    HDF5.H5Tclose(ColTypeH5[i]);
                }
            }
            // Id is -1 until Create succeeds, so Close before Create leaves the compound type
            // alone.
            if (Id >= 0)
            {
                HDF5.H5Tclose(Id);
            }
            Id = -1;
        }

        public int Create()
        {
            // The compound is made at the full packed Size, so each member fits at its precomputed
            // offset.
            int typeid = HDF5.H5Tcreate((short)HDF5TypeFlags.H5T_COMPOUND, Size);
            if (typeid >= 0)
            {
                // If the create fails, the loop is skipped and the negative id is stored and
                // returned as it is.
                for (int i = 0; i < NumCol; i++)
                {
                    byte[] tNameBytes = HDF5.ConvertStringToByte(ColNames[i]);
                    int tid;
                    if (ColType[i] == typeof(int))
                    {
                        // A fresh copy is made per member so the closing H5Tclose below never
                        // releases a shared library type.
                        tid = HDF5.H5Tcopy(HDF5.H5T_NATIVE_INT);
                    }
                    else if (ColType[i] == typeof(double))
                    {
                        tid = HDF5.H5Tcopy(HDF5.H5T_NATIVE_DOUBLE);
                    }
                    else if (ColType[i] == typeof(string))
                    {
                        tid = HDF5.H5Tcopy(HDF5.H5T_C_S1);
                        // The string member gets the same fixed width as in the constructor, so
                        // the file layout matches ConvertRowToMem.
                        if (HDF5.H5Tset_size(tid, ColSizes[i]) < 0 || tid < 0)
                        {
                            throw new ApplicationException("Error making string type.");
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Type '" + ColType[i].ToString() + "' not implemented.");
                    }
                    // Members go in at the offsets from the constructor, not at offsets the
                    // library picks.
                    HDF5.H5Tinsert(typeid, tNameBytes, ColOffsets[i], tid);

                    // These two values are read but never used.
                    int size = HDF5.H5Tget_size(tid);
                    int offset = HDF5.H5Tget_member_offset(typeid, i);
                    // The member's layout has been recorded in the compound type by now, so the
                    // copy can be released.
                    HDF5.H5Tclose(tid);
                }
            }

            // Stored so that Close can release the compound type later.
            Id = typeid;
            return typeid;
        }

        public IntPtr[] ColNamesAsIntPtrArray()
        {
            IntPtr[] res = new IntPtr[ColNames.Length];
            for (int i = 0; i < ColNames.Length; i++)
            {
                // Each pointer is allocated with StringToCoTaskMemAnsi and is owned by the caller,
                // who must free it with Marshal.FreeCoTaskMem.
                res[i] = Marshal.StringToCoTaskMemAnsi(ColNames[i]);
            }
            return res;
        }

        /// <summary>
        /// ptr must point to at least Size bytes for one row; each column is written at its offset.
        /// </summary>
        public void ConvertRowToMem(IntPtr ptr, object[] row)
        {
            for (int col = 0; col < NumCol; col++)
            {
                object val = null;
                // A null row or a row with fewer values than columns fills the missing columns
                // with 0, 0.0 or an empty string.
                if (row != null && col < row.Length)
                {
                    val = row[col];
                }

                if (ColType[col] == typeof(int))
                {
                    int valtyped;
                    if (val == null)
                    {
                        valtyped = 0;
                    }
                    else if (val is int)
                    {
                        valtyped = (int)val;
                    }
                    else if (val is string)
                    {
                        // Parse uses the current culture and throws on text that is not a number.
                        valtyped = Int32.Parse((string)val);
                    }
                    else
                    {
                        // Other numeric types such as long or float are refused and not converted.
                        throw new Exception("New value is not of type Int32.");
                    }
                    Marshal.WriteInt32(ptr + ColOffsets[col], valtyped);
                }
                else if (ColType[col] == typeof(double))
                {
                    double valtyped;
                    if (val == null)
                    {
                        valtyped = 0.0;
                    }
                    else if (val is double)
                    {
                        valtyped = (double)val;
                    }
                    else if (val is string)
                    {
                        // Double.Parse uses the current culture, so the accepted decimal separator
                        // depends on the machine's settings.
                        valtyped = Double.Parse((string)val);
                    }
                    else
                    {
                        throw new Exception("New value is not of type double.");
                    }
                    // Writes the 8 bytes of the double at the column offset; the false means
                    // nothing already in the buffer is freed first.
                    Marshal.StructureToPtr((double)valtyped, ptr + ColOffsets[col], false);
                }
                else if (ColType[col] == typeof(string))
                {
                    // Non-null values of any type are stored as their ToString text.
                    string valtyped = val == null ? "" : val.ToString();
                    // The array is zero-filled, so shorter strings are padded with zero bytes to
                    // the full column width.
                    byte[] chars = new byte[ColSizes[col]];
                    // Text longer than the column width is cut to the column width.
                    // Characters outside ASCII are written as '?'.
                    System.Text.Encoding.ASCII.GetBytes(valtyped, 0, Math.Min(valtyped.Length, chars.Length), chars, 0);
                    for (int c = 0; c < chars.Length; c++)
                    {
                        // Every byte of the column is written, so any old contents in the buffer
                        // are overwritten by the padding.
                        Marshal.WriteByte(ptr, ColOffsets[col] + c, chars[c]);
                    }
                }
                else
                {
                    throw new Exception("Type not supported.");
                }
            }
        }
    }

    public static class HDF5
    {
        /// <summary>
        /// These are runtime type ids matching the library build in use; they are public static
        /// fields and not const, so code can reassign them.
        /// </summary>
        public static int H5T_NATIVE_INT = 201326604;
        public static int H5T_NATIVE_FLOAT = 201326618;
        public static int H5T_NATIVE_DOUBLE = 201326619;
        public static int H5T_C_S1 = 201326621;
        /// <summary>
        /// Matches the value given for H5F_ACC_TRUNC in HDF5File.Create; an existing file of that
        /// name is overwritten.
        /// </summary>
        public static int H5F_ACC_TRUNC = 2;

        /* These belong to HDF5 high-level lib. */
        [DllImport("hdf5_hldll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5TBmake_table(byte[] table_title, int fileId, byte[] table_name, ulong nfields,
          ulong nrecords, int type_size, IntPtr[] field_names, int[] field_offsets, int[] field_types,
          ulong chunk_size, IntPtr fill_data, int compress, IntPtr data);

        /// <summary>
        /// start and nrecords are passed as ulong, as in the other table calls; the record layout
        /// must match field_offset, field_sizes and type_size.
        /// </summary>
        [DllImport("hdf5_hldll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5TBwrite_records(int loc_id, byte[] table_name, ulong start, ulong nrecords, int type_size,
          int[] field_offset, int[] field_sizes, IntPtr data);

        /// <summary>
        /// nrecords is passed as ulong; the record layout must match field_offset and type_size.
        /// </summary>
        [DllImport("hdf5_hldll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5TBappend_records(int loc_id, byte[] table_name, ulong nrecords, int type_size,
          int[] field_offset, int[] field_sizes, IntPtr data);

        [DllImport("hdf5_hldll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5TBdelete_record(int loc_id, byte[] table_name, ulong start, ulong nrecords);

        /// <summary>
        /// The Obsolete note warns that this call reports too many bytes for the first column's
        /// offset and for type_size.
        /// </summary>
        [DllImport("hdf5_hldll.dll", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("Mulig en bug i denne metoden. Rapporterer for mange bytes i første col i offset tabellen samt type_size.")]
        public static extern int H5TBget_field_info(int loc_id, byte[] table_name, ref IntPtr[] field_names,
          ref int[] field_sizes, ref int[] field_offsets, ref int type_size);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5close();

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Eset_auto2(int estack_id, byte[] func, byte[] client_data);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Fopen(byte[] filename, short flags, int access_plist);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Fclose(int file_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Fcreate(byte[] filename, short flags, int create_plist, int access_plist);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Gcreate(int loc_id, byte[] name, int size_hint);

        // Summary:
        //     API: H5G.open
        // 
        // Purpose:
        //     Opens an existing HDF5 group for access.
        // 
        // Description:
        //     H5Gopen opens a path within the HDF5 file thus enabling access to a group
        //     and its members. It returns an object identifier that may be used to further
        //     access the group and its members. H5Gclose should be used to close the group
        //     identifier after it has been used as desired. If name is a relative path, it refers
        //     to an object in the current working group, which is typically the file's root
        //     group (see H5Gset).
        //
        // Parameters:
        //   loc_id:
        //     IN: File or group identifier specifying location at which name is specified.
        //
        //   name:
        //     IN: Group path to open. May be specified via a full, absolute path, and
        //     relative to the group specified by loc_id. This path must lead to an HDF5
        //     group.
        //
        // Returns:
        //     If successful, a group identifier is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Gopen(int loc_id, byte[] name);

        // Summary:
        //     API: H5G.close
        // 
        // Purpose:
        //     Closes an HDF5 group.
        // 
        // Description:
        //     H5Gclose releases resources used by a group which was opened by a call to H5Gcreate
        //     or H5Gopen. After closing a group, the group identifier, group_id, cannot be
        //     used again and group_id should not be used as an argument to H5Gget_objname_by_idx
        //     or H5Gget_num_objs.
        //
        // Parameters:
        //   group_id:
        //     IN: Group identifier (handle) to be released.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Gclose(int group_id);

        // Summary:
        //     API: H5G.unlink
        // 
        // Purpose:
        //     Removes a link (name) from an HDF5 group.
        // 
        // Description:
        //     H5Gunlink (soon to be deprecated and replaced by existing H5Ldelete) removes a
        //     link LOC/name. If name is currently a hard link to the object, the count in
        //     the link cell of the object will be decremented. If name is a link to a group,
        //     the count of the soft link counter, maintained in the link field of the group’s
        //     info is decremented. The count of the specified object/group will become 0 when
        //     the link count and the file opened count are both 0.
        //
        // Parameters:
        //   loc_id:
        //     IN: File or group identifier specifying location at which name is written.
        //
        //   name:
        //     IN: Group path to link from, which may be specified as an absolute path
        //     or an alias such as “.” for loc_id.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Gunlink(int loc_id, byte[] name);

        // Summary:
        //     API: H5G.get_num_objs
        // 
        // Purpose:
        //     Returns the number of objects in the group.
        // 
        // Description:
        //     H5Gget_num_objs retrieves the number of objects in a group.
        //
        // Parameters:
        //   groupOrFileId:
        //     IN: Location identifier of the group to be opened.
        //
        //   size:
        //     OUT: Number of objects in the group.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        public static int H5Gget_num_objs(int groupOrFileId, ref int size)
        {
            ulong objectCount = 0;
            int res = H5Gget_num_objs_native(groupOrFileId, ref objectCount);
            if (res >= 0)
            {
                size = (int)objectCount;
            }
            return res;
        }

        [DllImport("hdf5dll.dll", EntryPoint = "H5Gget_num_objs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int H5Gget_num_objs_native(int groupOrFileId, ref ulong size);

        // Summary:
        //     API: H5G.get_objname_by_idx
        // 
        // Purpose:
        //     Returns the name of the n-th linked object in the specified group.
        // 
        // Description:
        //     H5Gget_objname_by_idx(loc_id, idx, name, size) retrieves the name of the nth
        //     link in the group since the index performed the last time the group was opened.
        //     The link is specified by its position within the index for the group. The name
        //     of the link returned is the name of the object as listed in the index.
        //     
        //     The order of links in the index is determined by the setting on the group object
        //     creation property list.
        //
        // Parameters:
        //   loc_id:
        //     IN: Location identifier.May specify any type or object in the group that
        //     has an index: a file, group, dataset, named datatype.This location identifier
        //     should be the same as the one used to get the group identifier that was passed
        //     to H5Gget_num_objs.
        //
        //   idx:
        //     IN: Transient index identifying object.
        //
        //   name:
        //     OUT: Buffer for retrieving link name.
        //
        //   nameLength:
        //     IN: Name character buffer length, counting the null terminator.Nameis the
        //     character array in which the name itself will be returned.size is the maximum
        //     size of this array in characters.
        //
        // Returns:
        //     If successful, the length of the object name is returned. Objects with names
        //     longer than size-1 will result in name strings that are not null-terminated.
        //     
        //     If the name parameter is set to NULL, the return value is the length of the
        //     group name.
        //     
        //     Otherwise, a negative value is returned.
        public static int H5Gget_objname_by_idx(int loc_id, int idx, byte[] name, int nameLength)
        {
            return H5Gget_objname_by_idx_native(loc_id, (ulong)(long)idx, name, nameLength);
        }

        [DllImport("hdf5dll.dll", EntryPoint = "H5Gget_objname_by_idx", CallingConvention = CallingConvention.Cdecl)]
        private static extern int H5Gget_objname_by_idx_native(int loc_id, ulong idx, byte[] name, int nameLength);

        // Summary:
        //     API: H5S.create
        // 
        // Purpose:
        //     Creates a new dataspace of a particular type.
        // 
        // Description:
        //     H5Screate creates a new dataspace of a particular type. Currently supported
        //     types are scalar, simple, and null dataspaces.
        //
        // Parameters:
        //   class_type:
        //     IN: Type of dataspace to be created.
        //
        // Returns:
        //     If successful, a dataspace identifier, a non-negative value, is returned.
        //     Otherwise, a negative value is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Screate(int class_type);

        // Summary:
        //     API: H5S.create_simple
        // 
        // Purpose:
        //     Creates a new simple dataspace and opens it for access.
        // 
        // Description:
        //     H5Screate_simple creates a new simple data space in memory and returns a dataspace
        //     identifier for it. The dataspace can be used to access and write raw data.
        //     H5Screate_simple is used for the dataspace of both datasets and attributes.
        //
        // Parameters:
        //   rank:
        //     IN: Number of dimensions of dataspace.
        //
        //   dims:
        //     IN: Dimension size of dataspace (dimensions are 0-based).
        //
        //   maxdims:
        //     IN: Maximum dimension size of dataspace (dimensions are 0-based); can be
        //     the null pointer, in which case the maximum dimension sizes are the current
        //     dimension sizes specified in dims.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        public static int H5Screate_simple(int rank, int[] dims, int[] maxdims)
        {
            return H5Screate_simple_native(rank, ToUlongArray(dims), ToUlongArray(maxdims));
        }

        private static ulong[] ToUlongArray(int[] values)
        {
            if (values == null)
            {
                return null;
            }
            ulong[] res = new ulong[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                res[i] = (ulong)(long)values[i];
            }
            return res;
        }

        [DllImport("hdf5dll.dll", EntryPoint = "H5Screate_simple", CallingConvention = CallingConvention.Cdecl)]
        private static extern int H5Screate_simple_native(int rank, ulong[] dims, ulong[] maxdims);

        // Summary:
        //     API: H5S.close
        // 
        // Purpose:
        //     Releases and terminates access to a dataspace.
        // 
        // Description:
        //     H5Sclose releases a dataspace. All IDs open for the dataspace are released.
        //     H5Sclose should not be called when unable to terminate access to the dataspace.
        //     A number of H5Dclose calls equal to the sum of calls to H5Dopen, H5Dcreate,
        //     and H5Dget_space since the last call to H5Sclose is required to release the
        //     dataspace.
        //
        // Parameters:
        //   space_id:
        //     IN: Dataspace identifier to release.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Sclose(int space_id);

        // Summary:
        //     API: H5S.select_elements
        // 
        // Purpose:
        //     Selects array elements to be included in the selection for a dataspace.
        // 
        // Description:
        //     H5Sselect_elements selects array elements to be included in the selection for
        //     the space_id dataspace.
        //     
        //     num_elements (a value of type size_t) specifies the number of points to select.
        //     The coord array is a 2-dimensional array of size hssize_t [num_elements][dataspace
        //     rank] containing the coordinates of the elements to include in the selection.
        //     coord[i][j] is the coordinate in the j-th dimension of the i-th point to be
        //     selected.
        //     
        //     The selection is reset to include the points identified. This call removes
        //     any current selection.
        //     
        //     The order of the element coordinates determines the order in which the elements
        //     are iterated through and thus may have implications on the performance of certain
        //     operations.
        //
        // Parameters:
        //   space_id:
        //     IN: Dataspace identifier.
        //
        //   select_operator:
        //     IN: Flag, valid values are H5S_SELECT_SET (0) (currently ignored).
        //
        //   num_elements:
        //     IN: Number of element points to add to the current selection.
        //
        //   coord:
        //     IN: A 2-dimensional array of size hssize_t [num_elements][dataspace rank]
        //     containing the coordinates of the elements to include in the selection.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        public static int H5Sselect_elements(int space_id, int select_operator, int num_elements, int[,] coord)
        {
            ulong[,] coord64 = null;
            if (coord != null)
            {
                coord64 = new ulong[coord.GetLength(0), coord.GetLength(1)];
                for (int i = 0; i < coord.GetLength(0); i++)
                {
                    for (int j = 0; j < coord.GetLength(1); j++)
                    {
                        coord64[i, j] = (ulong)(long)coord[i, j];
                    }
                }
            }
            return H5Sselect_elements_native(space_id, select_operator, num_elements, coord64);
        }

        [DllImport("hdf5dll.dll", EntryPoint = "H5Sselect_elements", CallingConvention = CallingConvention.Cdecl)]
        private static extern int H5Sselect_elements_native(int space_id, int select_operator, int num_elements, ulong[,] coord);

        // Summary:
        //     API: H5S.get_simple_extent_dims
        // 
        // Purpose:
        //     Returns the size and maximum sizes of each dimension of a dataspace.
        // 
        // Description:
        //     H5Sget_simple_extent_dims takes the data space identifier, space_id, and places
        //     the size of each dimension into the array pointed to by dims and the maximum
        //     size of each dimension into the array pointed to by maxdims.
        //     
        //     If any dimension is unlimited, the maximum size of that dimension is set to
        //     the constant H5S_UNLIMITED (which is defined in H5Spublic.h). The dims and
        //     maxdims arrays must be large enough to hold the diminsionality of the dataspace.
        //     That is, ndims, which H5Sget_simple_extent_dims returns, should be passed to
        //     H5Sget_simple_extent_dims as the size of the dims and maxdims arrays.
        //
        // Parameters:
        //   space_id:
        //     IN: Identifier of the data space object to query.
        //
        //   dims:
        //     OUT: Array to store the dimension sizes of a data space object.
        //
        //   maxdims:
        //     OUT: Array to store the maximum dimension sizes of a data space object.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Sget_simple_extent_dims(int space_id, ulong[] dims, ulong[] maxdims);

        //
        // Summary:
        //     API: H5D.create
        // 
        // Purpose:
        //     Creates a dataset at the specified location.
        // 
        // Description:
        //     H5Dcreate creates a data set with a name, name, in the location specified with
        //     loc_id.
        //     The dataset's datatype and dataspace are set to type_id and space_id, respectively.
        //     The link creation, dataset creation, and dataset access property lists are set
        //     to lcpl_id, dcpl_id, and dapl_id, respectively. The only dataset access property
        //     currently available is the meta data cache properties list. H5P_DEFAULT indicates
        //     that the library should use default values for the appropriate property list.
        //     
        //     An existing H5T_C_S1 can be converted to a variable length string by calling
        //     H5Tset_size with the parameter H5T_VARIABLE.
        //     
        //     When an H5T_STRING of size H5T_VARIABLE is used to create a dataset, the underlying
        //     datatype is actually a VL sequence of single character H5T_C_S1 strings.
        //
        // Parameters:
        //   loc_id:
        //     IN: File or group identifier determining a location at which the object
        //     is to be created or accessed.
        //
        //   name:
        //     IN: Absolute or relative name of the attribute.
        //
        //   type_id:
        //     IN: Datatype for the dataset's storage format.
        //
        //   space_id:
        //     IN: Dataspace identifier.
        //
        //   plist_id:
        //     IN: Property list indentifier. The meta data cache or raw data chunk cache
        //     parameters of the dataset can be adjusted via the dapl_id property list. For
        //     each property setting, we can pass H5P_DEFAULT if we want default values according
        //     to the system's implementation.
        //
        // Returns:
        //     If successful, a dataset identifier is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dcreate(int file_id, byte[] name, int type_id, int space_id, int plist_id);

        // Summary:
        //     API: H5D.open
        // 
        // Purpose:
        //     Opens an existing dataset at a specified location.
        // 
        // Description:
        //     H5Dopen opens a dataset with the name, name, in the location specified with
        //     loc_id.
        //     
        //     H5Dclose needs to be called once access to the dataset is no longer needed.
        //
        // Parameters:
        //   loc_id:
        //     IN: File or group identifier within which the dataset is to be found.
        //
        //   name:
        //     IN: Name of dataset to open.
        //
        // Returns:
        //     A dataset identifier is returned, if successful; otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dopen(int file_id, byte[] name);

        // Summary:
        //     API: H5D.close
        // 
        // Purpose:
        //     Releases the resources used by a dataset.
        // 
        // Description:
        //     H5Dclose releases access to a dataset specified by the dataset id, dset_id,
        //     and releases the resources used by it.
        //     
        //     Further use of the dataset identifier is illegal in calls to dataset access
        //     routines.
        //     
        //     H5Dclose only releases objects started by a call to either H5Dcreate or H5Dopen.
        //     dset_id should not been obtained by calling H5Dget_space.
        //
        // Parameters:
        //   dset_id:
        //     IN: Identifier of the dataset to release.
        //
        // Returns:
        //     If successful, a non-negative value is returned; otherwise a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dclose(int dset_id);

        // Summary:
        //     API: H5D.read
        // 
        // Purpose:
        //     Reads raw data from a dataset into a buffer.
        // 
        // Description:
        //     H5Dread reads a (partial) dataset, specified by its identifier dset_id, from
        //     the file into an application memory buffer buf. Data transfer properties are
        //     set via the dxpl_id parameter which is the dataset transfer property list identifier.
        //     The properties in this list govern aspects of the transfer such as data type
        //     conversion and the application of certain filters on the data. The figure below
        //     illustrates two possible selections. The memory type, mem_type_id, identifies
        //     the data type in buf. Convenient values for the data transfer property list,
        //     dxpl_id, include the following:
        //     
        //     Dataspace concepts in HDF5: A dataspace consists of two components, the dataset’s
        //     size and shape and a description of the location of the dataset’s data elements
        //     within the data stream. The former is known as the dataset extent and is maintained
        //     either as a small array or as a dataspace object and may be queried through
        //     the H5S interface. The extent (or dataspace object) is itself stored separately
        //     in the file as a feature of the dataset. The description of the location of
        //     the dataset’s data elements has two parts, the dataspace selection within the
        //     extent and the mapping of that selection to the array-of-bytes data stream.
        //     H5D provides the H5Dread and H5Dwrite functions for transferring data between
        //     memory and the byte-stream representation in the file according to a prescription
        //     defined through H5S interface functions.
        //     
        //     Datatype conversion concepts in HDF5: H5D provides a mechanism by which the
        //     integers (or floating point numbers) can be converted to or from the byte-streams
        //     (a description of how a chunk of bytes may be interpreted by the CPU as an integer,
        //     a floating point number, a string, etc.) stored in HDF5 files.
        //     
        //     Selection Concepts in HDF5: H5Dread and H5Dwrite move data between memory data
        //     buffers and file elements - such as datasets - that comprise a selection. In
        //     the simplest case the elements are rectangles, but might also be points or irregular
        //     hyperslabs all having the same rank. A data space within a file is a component
        //     of a dataset that defines such a selection; it represents the source or destination
        //     file selection. To support efficient I/O the source and destination selection
        //     should be the in the same order.
        //
        // Parameters:
        //   dset_id:
        //     IN: Identifier of the dataset to read from.
        //
        //   mem_type_id:
        //     IN: Identifier of the memory datatype.
        //
        //   mem_space_id:
        //     IN: Identifier of the memory dataspace.
        //     
        //     if specifed as H5S_ALL, filespace_id is used instead
        //
        //   file_space_id:
        //     IN: Identifier of the dataset’s dataspace in the file.
        //     
        //     if specified as HS5_ALL, the entire dataspace will be read by directly including
        //     a rectangle (hyperslab) at (0,0,0,...) with size (d0,d1,...dn)
        //     
        //     where (m0,m1,...mn) is the maximum size of the dataspace and is the current
        //     size. Please restrict the current size by using H5Sselect_hyperslab
        //
        //   plist_id:
        //     IN: Identifier of a transfer property list to pass to H5Dread.
        //
        //   buf:
        //     OUT: Buffer to store read data in.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dread(int dset_id, int mem_type_id, int mem_space_id, int file_space_id,
            int plist_id, IntPtr buf);

        // Summary:
        //     API: H5D.write
        // 
        // Purpose:
        //     Writes raw data from a buffer to a dataset.
        // 
        // Description:
        //     H5Dwrite writes a (partial) dataset specified by its identifier dset_id from
        //     the application memory buffer buf into the file. Data transfer properties are
        //     set via the dxpl_id parameter which is the dataset transfer property list identifier.
        //     The properties in this list govern aspects of the transfer such as data type
        //     conversion and the application of certain filters on the data. The selection
        //     in the file is described by file_space_id and mem_space_id and the type of
        //     the data in memory is mem_type_id.
        //     
        //     Dataspace concepts in HDF5: A dataspace consists of two components, the dataset’s
        //     size and shape and a description of the location of the dataset’s data elements
        //     within the data stream. The former is known as the dataset extent and is maintained
        //     either as a small array or as a dataspace object and may be queried through
        //     the H5S interface. The extent (or dataspace object) is itself stored separately
        //     in the file as a feature of the dataset. The description of the location of
        //     the dataset’s data elements has two parts, the dataspace selection within the
        //     extent and the mapping of that selection to the array-of-bytes data stream.
        //     H5D provides the H5Dread and H5Dwrite functions for transferring data between
        //     memory and the byte-stream representation in the file according to a prescription
        //     defined through H5S interface functions.
        //     
        //     Datatype conversion concepts in HDF5: H5D provides a mechanism by which the
        //     integers (or floating point numbers) can be converted to or from the byte-streams
        //     (a description of how a chunk of bytes may be interpreted by the CPU as an integer,
        //     a floating point number, a string, etc.) stored in HDF5 files.
        //     
        //     Selection Concepts in HDF5: H5Dread and H5Dwrite move data between memory data
        //     buffers and file elements - such as datasets - that comprise a selection. In
        //     the simplest case the elements are rectangles, but might also be points or irregular
        //     hyperslabs all having the same rank. A data space within a file is a component
        //     of a dataset that defines such a selection; it represents the source or destination
        //     file selection. To support efficient I/O the source and destination selection
        //     should be the in the same order.
        //
        // Parameters:
        //   dset_id:
        //     IN: Identifier of the dataset to write to.
        //
        //   mem_type_id:
        //     IN: Identifier of the memory datatype.
        //
        //   mem_space_id:
        //     IN: Identifier of the memory dataspace.  If specified as H5S_ALL, the filespace
        //     will be used.
        //
        //   file_space_id:
        //     IN: Identifier of the dataset’s dataspace in the file.
        //     
        //     If specified as HS5_ALL, the entire dataspace will be read by directly including
        //     a rectangle (hyperslab) at (0,0,0,...) with size (d0,d1,...dn)
        //     
        //     Where (m0,m1,...mn) is the maximum size of the dataspace and is the current
        //     size. Please restrict the current size by using H5Sselect_hyperslab
        //
        //   plist_id:
        //     IN: Identifier of a transfer property list to pass to H5Dread.
        //
        //   buf:
        //     OUT: Buffer with data to be written to the file. (IN)
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dwrite(int dset_id, int mem_type_id, int mem_space_id, int file_space_id,
            int plist_id, IntPtr buf);

        /// <summary>
        /// This overload passes a managed byte array, which the marshaller pins for the length of
        /// the call.
        /// </summary>
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dwrite(int dset_id, int mem_type_id, int mem_space_id, int file_space_id,
            int plist_id, byte[] buf);

        /// <summary>
        /// A char array is marshalled with the default charset settings, so its per-element width
        /// on the native side must match mem_type_id.
        /// </summary>
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dwrite(int dset_id, int mem_type_id, int mem_space_id, int file_space_id,
            int plist_id, char[] buf);

        /// <summary>
        /// The storage size is returned as int, so a dataset larger than int.MaxValue bytes cannot
        /// be reported.
        /// </summary>
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dget_storage_size(int dset_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dget_type(int dset_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dget_offset(int dset_id);

        // Summary:
        //     API: H5D.get_space
        // 
        // Purpose:
        //     Gets a copy of the dataset’s dataspace.
        // 
        // Description:
        //     H5Dget_space returns an identifier for a copy of the dataspace for a dataset.
        //     This dataspace should be released with H5Sclose when the caller is done with
        //     it.
        //     
        //     Each call to H5Dget_space causes the library to allocate additional resources
        //     to service the call. For best performance results, H5Dget_space should be called
        //     as infrequently as possible and then only when necessary. In general, after
        //     a successful first call to H5Dget_space, calling it again should be self-defeating,
        //     except in certain rare instances where the library is unable to determine if
        //     the dataspace has changed, since the last call. For example, if a dataset is
        //     extended in one thread while the H5Dget_space is called by another thread, the
        //     H5Dget_space may need re-call to open to get the correct extent for the dataspace.
        //
        // Parameters:
        //   dset_id:
        //     IN: Identifier of the dataset to query.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Dget_space(int dset_id);

        //
        // Summary:
        //     API: H5A.create2()
        // 
        // Purpose:
        //     Creates a new attribute and its properties.
        // 
        // Description:
        //     H5Acreate2 creates an attribute, attr_name, which is attached to the object
        //     specified by the identifier loc_id. The attribute name must be unique for the
        //     object.
        //     
        //     Note that if you want to modify an attribute's object on every update call, then
        //     call H5Tlock with the datatype before creating the attribute. If you don't do
        //     this, then HDF5 will close the attribute's datatype object when H5Aclose is
        //     called. Then, the next time attribute is updated it will have to modify the
        //     file heap. Closing a datatype results in two file heap I/O operations.
        //
        // Parameters:
        //   loc_id:
        //     IN:Object (dataset, group, or named datatype) to be attached to.
        //
        //   name:
        //     IN:Attribute name.
        //
        //   type_id:
        //     IN:Attribute datatype identifier.  Calling H5Tlock function with this datatype
        //     before creating the attribute could eliminate extra file open/close operations on
        //     the datatype shared by attributes, resulting better performance in some cases.
        //
        //   space_id:
        //     IN: Attribute dataspace identifier.
        //
        //   plist_id:
        //     IN:Identifier of creation property list. Currently there are no defined creation property
        //     lists for attributes and this parameter should use H5P_DEFAULT.
        //
        // Returns:
        //     Returns the attribute identifier if successful; otherwise a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Acreate(int loc_id, byte[] name, int type_id, int space_id, int plist_id);

        // Summary:
        //     API: H5T.open
        // 
        // Purpose:
        //     Opens a named datatype at a location.
        // 
        // Description:
        //     H5Topen opens a named datatype at the location specified by loc_id and return
        //     an identifier for the datatype. loc_id is either a file or location identifier.
        //     name is either an absolute name of the datatype or a relative name (relative
        //     to loc_id). The datatype identifier should be closed by a call to H5Tclose.
        //
        // Parameters:
        //   loc_id:
        //     IN: File or group identifier specifying the location of the datatype.
        //
        //   name:
        //     IN: A named datatype, may be an absolute name or a name relative to loc_id.
        //
        // Returns:
        //     Returns a named datatype identifier; otherwise returns a negative value.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Topen(int loc_id, byte[] name);

        // Summary:
        //     API: H5T.create
        // 
        // Purpose:
        //     Creates a new datatype.
        // 
        // Description:
        //     H5Tcreate creates a new datatype of the specified class with the specified number
        //     of bytes.
        //     H5T.create creates a new datatype of the specified class with the specified
        //     number of bytes.  The following datatype classes have fixed sizes and may be
        //     used with any valid size argument. Note that these values may not necessarily
        //     be used as arguments themselves, as they have arbitrarily large sizes to prevent
        //     changes as they are really classes of datatypes and therefore do not have meaningful
        //     sizes themselves.
        //     
        //     H5T_ARRAY: specifies that the new datatype is an array. The parent datatype
        //     from which this array is created is passed into the H5Tarray_create. The array
        //     generated from this call has a maximum size of 2^64-1.
        //     H5T_BITFIELD: specifies that the new datatype is a bit field.
        //     H5T_COMPOUND: specifies that the new datatype is a compound datatype. The total
        //     size of the compound datatype is the size argument passed to the function. Field
        //     datatypes are inserted with H5Tinsert(), which automatically increments the
        //     total compound size as each field is inserted. Theoretically there is very little
        //     performance hit for each field inserted.
        //     H5T_ENUM: specifies that the new datatype is an enumeration datatype.
        //     
        //     The following datatype classes must be created to a specific size with H5T.create.
        //     
        //     H5T_FLOAT: specifies that the new datatype is a floating-point datatype and
        //     must be more than 0 bytes in size.
        //     H5T_INTEGER: specifies that the new datatype is an integer datatype and must
        //     be more than 0 bytes in size.
        //     H5T_STRING: specifies that the new datatype is a string datatype and must be
        //     more than 0 bytes in size.
        //     H5T_OPAQUE: specifies that the new datatype is an opaque datatype and must be
        //     more than 0 bytes in size.
        //     H5T_VLEN: specifies that the new datatype is a variable-length datatype and
        //     must be of size H5T_VARIABLE - a value of type size_t which is a constant used
        //     to signify that the size of an element is variable and equal to one of: a vlen.
        //     string or a vlen.sequence.
        //     H5T_REFERENCE: specifies that the new datatype is reference type and the number
        //     of bytes must be the size to allocate for object references.
        //
        // Parameters:
        //   type:
        //     IN: The class of the datatype to be created.
        //
        //   size:
        //     IN: The number of bytes in the datatype to be created.
        //
        // Returns:
        //     If successful, a datatype identifier is returned. Otherwise, a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tcreate(short type, int size);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tcopy(int type_id);

        // Summary:
        //     API: H5T.close
        // 
        // Purpose:
        //     Releases a datatype.
        // 
        // Description:
        //     H5Tclose releases a datatype. Further access through the datatype identifier
        //     is illegal. Failure to release a datatype with this call will result in resource
        //     leaks.
        //
        // Parameters:
        //   type_id:
        //     IN: Identifier of datatype to release.
        //
        // Returns:
        //     If successful, a non-negative value is returned. Otherwise a negative value
        //     is returned.
        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tclose(int type_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tequal(int type1_id, int type2_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tlock(int type_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tcommit(int loc_id, byte[] name, int type_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tcommitted(int type_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tinsert(int parent_id, byte[] name, int offset, int member_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tget_size(int type_id);

        [DllImport("hdf5dll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tset_size(int type_id, int size);

        /// <summary>
        /// The EntryPoint values repeat the method names.
        /// </summary>
        [DllImport("hdf5dll.dll", EntryPoint = "H5Tget_nmembers", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tget_nmembers(int type_id);

        [DllImport("hdf5dll.dll", EntryPoint = "H5Tget_member_name", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr H5Tget_member_name(int type_id, int field_idx);

        /// <summary>
        /// Frees memory the library allocated, such as the name from H5Tget_member_name; it must
        /// not be given managed or CoTaskMem memory.
        /// </summary>
        [DllImport("hdf5dll.dll", EntryPoint = "H5MM_xfree", CallingConvention = CallingConvention.Cdecl)]
        public static extern void H5MM_xfree(IntPtr mem);

        [DllImport("hdf5dll.dll", EntryPoint = "H5Tget_member_class", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tget_member_class(int type_id, int field_idx);

        [DllImport("hdf5dll.dll", EntryPoint = "H5Tget_member_type", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tget_member_type(int type_id, int field_idx);

        [DllImport("hdf5dll.dll", EntryPoint = "H5Tget_member_offset", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tget_member_offset(int type_id, int field_idx);

        [DllImport("hdf5dll.dll", EntryPoint = "H5Tget_native_type", CallingConvention = CallingConvention.Cdecl)]
        public static extern int H5Tget_native_type(int type_id, int direction);

        public static byte[] ConvertStringToByte(string text)
        {
            // The extra trailing byte stays zero and ends the string for native code; characters
            // above 255 are cut to their low byte.
            byte[] bytes = new byte[text.Length + 1];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte)text[i];
            }

            return bytes;
        }

        // Summary:
        //     Opens a group, following each part of a '/' separated path.
        // 
        // Parameters:
        //   loc_id:
        //     The group id.
        //
        //   groupname:
        //     The group name.
        public static HDF5Group OpenGroup(int loc_id, string groupname)
        {
            // A leading '/' gives an empty first segment and a trailing '/' an empty last one;
            // both are skipped below.
            string[] segments = groupname.Split('/');
            // A name without '/' skips the loop and is opened directly with a single H5Gopen.
            if (segments.Length > 1)
            {
                HDF5Group hDF5Group = null;
                string[] segmentsToOpen = segments;
                foreach (string segment in segmentsToOpen)
                {
                    if (segment != "")
                    {
                        // Each segment has no '/', so this recursion always takes the single-name
                        // branch.
                        HDF5Group parent = hDF5Group;
                        hDF5Group = OpenGroup(loc_id, segment);
                        if (parent != null)
                        {
                            H5Gclose(parent.ID);
                        }

                        if (hDF5Group == null)
                        {
                            return null;
                        }

                        // Each segment is opened inside the previous one. Each intermediate group
                        // is closed once its child is open; only the last one is returned.
                        loc_id = hDF5Group.ID;
                    }
                }

                // For a path of only separators such as "/", no segment is opened and null is
                // returned.
                return hDF5Group;
            }

            byte[] nameBytes = new byte[groupname.Length + 1];
            for (int j = 0; j < groupname.Length; j++)
            {
                nameBytes[j] = (byte)groupname[j];
            }

            int groupId = H5Gopen(loc_id, nameBytes);
            // Only -1 is treated as failure; other negative results are wrapped as a group.
            if (groupId == -1)
            {
                return null;
            }

            return new HDF5Group(groupname, groupId);
        }
    }
}
