using System;

namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16
{
    // Summary:
    //     Proxy class to expose HDF5 datasets.
    public class HDF5DataSet
    {
        // Summary:
        //     Gets the ID of this dataset within the HDF5 runtime.
        public int ID => this._datasetid;

        private int _datasetid;
        private string _datasetname = "";

        //
        // Summary:
        //     Proxy class to expose HDF5 datasets.
        public HDF5DataSet()
        {
        }

        //
        // Summary:
        //     Sets the name of the dataset and the ID within the HDF5 runtime.
        //
        // Parameters:
        //   datasetname:
        //     Name of this HDF5 dataset.
        //
        //   datasetid:
        //     ID of this dataset within the HDF5 runtime.
        public HDF5DataSet(string datasetname, int datasetid)
        {
            this._datasetname = datasetname;
            this._datasetid = datasetid;
        }

        //
        // Summary:
        //     Reads the dataset into the supplied buffer.
        //
        // Parameters:
        //   typeid:
        //     The ID of the type of the memory.
        //
        //   spaceid:
        //     The space ID or null to read everything.
        //
        //   filespaceid:
        //     The file space ID.
        //
        //   plistid:
        //     The property list ID.
        //
        //   buffer:
        //     The buffer to read into.
        public void Read(int typeid, int spaceid, int filespaceid, int plistid, IntPtr buffer)
        {
            // An id of -1 marks a dataset that never opened, so the call is skipped silently and
            // the buffer is left as it was.
            if (this._datasetid != -1)
            {
                HDF5.H5Dread(this._datasetid, typeid, spaceid, filespaceid, plistid, buffer);
            }
        }

        //
        // Summary:
        //     Writes the dataset from the supplied buffer.
        //
        // Parameters:
        //   typeid:
        //     The ID of the type of the memory.
        //
        //   spaceid:
        //     The space ID or null to write everything.
        //
        //   filespaceid:
        //     The file space ID.
        //
        //   plistid:
        //     The property list ID.
        //
        //   buffer:
        //     The buffer to write from.
        public void Write(int typeid, int spaceid, int filespaceid, int plistid, IntPtr buffer)
        {
            if (this._datasetid != -1)
            {
                HDF5.H5Dwrite(this._datasetid, typeid, spaceid, filespaceid, plistid, buffer);
            }
        }

        //
        // Summary:
        //     Gets the number of data elements in this HDF5 data set.
        public int GetDataCount()
        {
            if (this._datasetid != -1)
            {
                //
                // Calculate data size:
                //
                int datatypeid = HDF5.H5Dget_type(this._datasetid);
                // The type id from H5Dget_type is a new handle, so it is closed right after its
                // size is read.
                int typesize = HDF5.H5Tget_size(datatypeid);
                HDF5.H5Tclose(datatypeid);

                // The element count is the stored byte size divided by the size of one element,
                // for example 4000 bytes of 8-byte doubles gives 500. Space that is not yet
                // allocated reports fewer bytes and so fewer elements.
                int storage_size = HDF5.H5Dget_storage_size(this._datasetid);
                // A type size of zero would make this division throw.
                return (storage_size / typesize);
            }

            return 0;
        }

        // Summary:
        //     Closes this dataset.
        //
        // Returns:
        //     True if OK, False if an error occured.
        public bool Close()
        {
            // The || short-circuits, so H5Dclose is never called with -1, and any nonzero result
            // from the library counts as failure.
            if (this._datasetid == -1 || HDF5.H5Dclose(this._datasetid) != 0)
            {
                return false;
            }

            return true;
        }

        //
        // Summary:
        //     Gets the data type of this dataset.
        public HDF5DataType get_type()
        {
            // The wrapper holds a new type handle that the caller owns and must release with
            // Close.
            return new HDF5DataType(HDF5.H5Dget_type(this._datasetid));
        }

        //
        // Summary:
        //     Returns the size in bytes of a dataset.
        public int get_size()
        {
            // This is the allocated storage in bytes, not the number of elements.
            return HDF5.H5Dget_storage_size(this._datasetid);
        }

    }
}
