using System;

namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16;

using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System;

// Summary:
//     Proxy class to expose HDF5 data types.
public class HDF5DataType
{
    // variable:
    //     The ID of this datatype in the HDF5 runtime.
    private int _datatypeid;
    //
    // Summary:
    //     Proxy class to expose HDF5 data types.
    //
    // Parameters:
    //   datatypeid:
    //     Sets the ID property.
    public HDF5DataType(int datatypeid)
    {
        _datatypeid = datatypeid;
    }

    //
    // Summary:
    //     The ID of this datatype in the HDF5 runtime.
    public int ID => _datatypeid;

    // Summary:
    //     Closes this data type.
    public void Close()
    {
        // Zero marks a closed or never-assigned type, so Close can be called more than once
        // without releasing the same id twice.
        if (_datatypeid != 0)
        {
            HDF5.H5Tclose(_datatypeid);
        }

        _datatypeid = 0;
    }

    //
    // Summary:
    //     Adds a HDF5 Data Type.
    //
    // Parameters:
    //   typename:
    //     Name of the column.
    //
    //   offset:
    //     Offset into the buffer.
    //
    //   type:
    //     The data type. The following are supported:
    //     HDF5.H5T_C_S1 = 201326621;The data type is a variable length string of characters.
    //     HDF5.H5T_NATIVE_DOUBLE = 201326619;The data type is a native double.
    //     HDF5.H5T_NATIVE_INT = 201326604;The data type is a native integer.
    public void Insert(string typename, int offset, int type)
    {
        // The buffer is one byte longer than the name and that last byte is never written, so it
        // stays zero and ends the name as a C string for the native call.
        byte[] array = new byte[typename.Length + 1];
        for (int i = 0; i < typename.Length; i++)
        {
            // Each UTF-16 char is cast straight to a byte, so only characters below 256 keep their
            // value; anything higher is cut to its low byte.
            array[i] = (byte)typename[i];
        }

        HDF5.H5Tinsert(_datatypeid, array, offset, type);
    }

    //
    // Summary:
    //     Creates a HDF5 Data Type.
    //
    // Parameters:
    //   type:
    //     If H5T_NATIVE_INT then a simple data type is created, if H5T_COMPOUND a
    //     compound data type is created.
    //
    //   size:
    //     Should be the size of a struct (use Marshal.SizeOf) for compound types.
    public static HDF5DataType Create(HDF5TypeFlags type, int size)
    {
        // The flag is narrowed to short to match the native signature; a failed create is reported
        // here only by the -1 check below, not by an exception.
        int num = HDF5.H5Tcreate((short)type, size);
        if (num == -1)
        {
            return null;
        }

        return new HDF5DataType(num);
    }

    public int get_nmembers()
    {
        return HDF5.H5Tget_nmembers(_datatypeid);
    }

    public string get_member_name(int i)
    {
        // The native library allocates the returned name, so it is copied into a managed string
        // before the pointer is freed on the next lines.
        IntPtr ptr = HDF5.H5Tget_member_name(_datatypeid, i);
        string result = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptr);
        // Freed only after PtrToStringAnsi has made its copy; swapping these two lines would read
        // freed memory.
        HDF5.H5MM_xfree(ptr);
        return result;
    }

    public int get_member_type(int i)
    {
        return HDF5.H5Tget_member_type(_datatypeid, i);
    }

    public int get_member_class(int i)
    {
        return HDF5.H5Tget_member_class(_datatypeid, i);
    }

    public int get_member_offset(int i)
    {
        return HDF5.H5Tget_member_offset(_datatypeid, i);
    }
}
