using System;

namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16
{
    /// <summary>
    /// Holds a file id from the HDF5 runtime; -1 after a failed Open or Create.
    /// </summary>
    public class HDF5File
    {
        private int _fileid;

        // Summary:
        //     The ID of this file within the HDF5 runtime.
        public int Fileid
        {
            get
            {
                return _fileid;
            }
            set
            {
                _fileid = value;
            }
        }

        private string _filename = "";

        // Number of files opened or created through this class and not yet closed.
        private static int _openFiles;

        // Summary:
        //     Proxy class to expose HDF5 files.
        public HDF5File()
        {
        }


        // Summary:
        //     Opens an existing file with read/write access.
        //
        // Parameters:
        //   filename:
        //     Name of the file to open.
        //
        //
        //   flags: HDF5OpenFileFlags.H5F_ACC_RDONLY:         Open for read-only access. Executes in the default driver (see H5Fset_driver)
        //   with the default file access property list (see H5Pset_fapl_stdio).
        //   H5F_ACC_RDWR:           Open for read-write access. Executes in the default driver (see H5Fset_driver)
        //   with the default file access property list (H5Pset_fapl_stdio).
        //   fapl_id:           File access property list identifier. If parallel file access is desired, this
        //   is a collective call according to the communicator stored in the fapl_id
        //   (see H5Pset_fapl_mpio, H5Pset_fapl_mpiposix, and H5Pset_fapl_mpiposix).
        //   See H5_HAVE_PARALLEL in the file H5pubconf.h.
        //
        //
        // Returns:
        //     True if OK, False if an error occurred.
        public bool Open(string filename, HDF5OpenFileFlags flags)
        {
            //
            // Convert string to ASCII:
            //
            byte[] asciiBytes = new byte[filename.Length + 1];
            // Same conversion as the other name arguments: one byte per char plus a zero
            // terminator left by the array's default value.
            for (int i = 0; i < filename.Length; i++)
            {
                asciiBytes[i] = (byte)filename[i];
            }

            //
            // Save the filename:
            //
            _filename = filename;

            //
            // Open the file:
            //
            _fileid = HDF5.H5Fopen(asciiBytes, (short)flags, 0);

            // The name is saved before this check, so it is kept even when the open fails.
            if (_fileid == -1)
            {
                return false;
            }

            _openFiles++;
            return true;
        }

        // Summary:
        //     Creates an HDF5 file.
        //
        // Parameters:
        //   filename:
        //     Name of the file.
        //
        //   flags:
        //     Can be H5F_ACC_TRUNC value = 2.If this value is specified an existing
        //     file with the same name will be overwritten.
        //
        //     If H5F_ACC_EXCL is used the create will fail if the file already exists.
        //
        // Returns:
        //     True if OK, False if an error occurred.
        public bool Create(string filename, HDF5OpenFileFlags flags)
        {
            //
            // Convert string to ASCII:
            //
            byte[] asciiBytes = new byte[filename.Length + 1];
            for (int i = 0; i < filename.Length; i++)
            {
                asciiBytes[i] = (byte)filename[i];
            }

            //
            // Save the filename:
            //
            _filename = filename;

            //
            // Open the file:
            //
            _fileid = HDF5.H5Fcreate(asciiBytes, (short)flags, 0, 0);

            if (_fileid == -1)
            {
                return false;
            }

            _openFiles++;
            return true;
        }

        // Summary:
        //     Closes this HDF5 file.
        //
        // Returns:
        //     True if OK, False if an error occured.
        public bool Close()
        {
            int closed;
            // A failed H5Fclose and an id of -1 both make the result false.
            if (_fileid == -1 || HDF5.H5Fclose(_fileid) != 0)
            {
                closed = 0;
            }
            else
            {
                closed = 1;
            }

            if (closed == 1 && _openFiles > 0)
            {
                _openFiles--;
            }

            // H5close runs only once no file opened through this class remains open.
            if (_openFiles == 0)
            {
                HDF5.H5close();
            }
            // The byte cast has no effect; this just returns closed != 0.
            return (byte)closed != 0;
        }

        //
        // Summary:
        //     Creates a HDF5 dataset
        //
        // Parameters:
        //   datasetname:
        //     Name of the dataset.
        //
        //   type:
        //     Type id.
        //
        //   space:
        //     Space id.
        //
        //   plist:
        //     Property list id (use H5P_DEFAULT unless no special settings are desired).
        //
        //
        // Returns:
        //     The created dataset or null if an error occurred.
        public HDF5DataSet CreateDataSet(string datasetname, int type, int space, int plist)
        {
            byte[] nameBytes = new byte[datasetname.Length + 1];
            for (int i = 0; i < datasetname.Length; i++)
            {
                nameBytes[i] = (byte)datasetname[i];
            }

            // The name is resolved relative to the file, so a path with '/' separators reaches
            // into groups.
            int datasetId = HDF5.H5Dcreate(_fileid, nameBytes, type, space, plist);
            if (datasetId == -1)
            {
                return null;
            }

            return new HDF5DataSet(datasetname, datasetId);
        }

        //
        //
        // Returns:
        //     An opened data set or null if an error occurr.
        public HDF5DataSet OpenDataSet(string datasetname)
        {
            byte[] nameBytes = new byte[datasetname.Length + 1];
            for (int i = 0; i < datasetname.Length; i++)
            {
                nameBytes[i] = (byte)datasetname[i];
            }

            // A return of -1 becomes null; other negative values are treated as success by this
            // check.
            int datasetId = HDF5.H5Dopen(_fileid, nameBytes);
            if (datasetId == -1)
            {
                return null;
            }

            return new HDF5DataSet(datasetname, datasetId);
        }

        //
        // Summary:
        //     Create a new data type.
        //
        // Parameters:
        //   datatypename:
        //
        //   dtsize:
        //     Size of this data type. Should be non-zero for compound types.
        //
        // Returns:
        //     A new data type or null if something went wrong.
        public HDF5DataType CreateDataType(int datatypename, int dtsize)
        {
            // The int class is narrowed to short for the native call; for a compound type dtsize
            // must be non-zero.
            int datatypeId = HDF5.H5Tcreate((short)datatypename, dtsize);
            if (datatypeId == -1)
            {
                return null;
            }

            return new HDF5DataType(datatypeId);
        }

        //
        // Summary:
        //     Creates a new group.
        //
        // Parameters:
        //   groupname:
        //     Name of the group and its full path.
        //
        // Returns:
        //     A group object or null if something went wrong.
        public HDF5Group CreateGroup(string groupname)
        {
            byte[] nameBytes = new byte[groupname.Length + 1];
            for (int i = 0; i < groupname.Length; i++)
            {
                nameBytes[i] = (byte)groupname[i];
            }

            // The size hint of 0 lets the library pick its own default.
            int groupId = HDF5.H5Gcreate(_fileid, nameBytes, 0);

            if (groupId == -1)
            {
                return null;
            }

            return new HDF5Group(groupname, groupId);
        }

        //
        //
        // Returns:
        //     The group that was opened or null if an error occurred.
        public HDF5Group OpenGroup(string groupname)
        {
            // The path is opened one segment at a time, so each segment must already exist.
            return HDF5.OpenGroup(_fileid, groupname);
        }

        // Summary:
        //     Removes (deletes) a named link (object in the group).
        //
        // Parameters:
        //   groupname:
        //     Name of the object to unlink.
        //
        // Returns:
        //     True if OK, False if something went wrong.
        public bool UnlinkGroup(string groupname)
        {
            byte[] nameBytes = new byte[groupname.Length + 1];
            for (int i = 0; i < groupname.Length; i++)
            {
                nameBytes[i] = (byte)groupname[i];
            }

            // Succeeds on any non-negative result, while HDF5Group.Unlink needs exactly zero.
            return HDF5.H5Gunlink(_fileid, nameBytes) >= 0;
        }
    }
}
