namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16
{
    //
    // Summary:
    //     Proxy class to expose HDF5 data spaces.
    public class HDF5DataSpace
    {
        //
        // Summary:
        //     The ID of this data space within the HDF5 runtime.
        private int _spaceid;
        //
        // Summary:
        //     Proxy class to expose HDF5 data spaces.
        //
        // Parameters:
        //   spaceid:
        //     The ID of the data space within the HDF5 runtime.
        public HDF5DataSpace(int spaceid)
        {
            _spaceid = spaceid;
        }

        //
        // Summary:
        //     Closes this data space.
        public void Close()
        {
            // Zero marks a closed space, so repeated Close calls release the id only once.
            if (_spaceid != 0)
            {
                HDF5.H5Sclose(_spaceid);
            }

            _spaceid = 0;
        }

        public int ID => _spaceid;

        //
        // Summary:
        //     Selects elements in this data space using the H5Sselect_elements().
        //
        // Parameters:
        //   num_elements:
        //     Number of elements.
        //
        //   coord:
        //     A coordinate to select.
        //
        // Returns:
        //     Returns -1 if an error occurred.
        public int H5Sselect_elements(int num_elements, int[,] coord)
        {
            // Operator 0 replaces any current selection with exactly these points; coord must be
            // [num_elements, rank].
            return HDF5.H5Sselect_elements(_spaceid, 0, num_elements, coord);
        }
    }
}
