using System;


namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16
{
    // class HDF5Group is a wrapper around the HDF "Group" structures and functions
    public class HDF5Group
    {
        /// <summary>
        /// Holds a group id from the HDF5 runtime; the default constructor leaves it 0, not -1.
        /// </summary>
        private int _groupid;
        private string _groupname = "";

        // ID property used to check whether H5Open successfully opened a file or not.
        public int ID => this._groupid;

        // name:
        //   HDF5 Group class to simulate a MS style folder.
        public HDF5Group()
        {
        }

        // Summary:
        //     Creates a HDF5 Group with a name and group id.
        //
        // Parameters:
        //   groupname:
        //     Name of the group.
        //
        //   groupid:
        //     ID of the group within the HDF5 runtime.
        public HDF5Group(string groupname, int groupid)
        {
            this._groupname = groupname;
            this._groupid = groupid;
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
        // Returns:
        //     A new dataset or null if an error occured.
        public HDF5DataSet CreateDataSet(string datasetname, int type, int space, int plist)
        {
            byte[] nameBytes = new byte[datasetname.Length + 1];
            for (int i = 0; i < datasetname.Length; i++)
            {
                nameBytes[i] = (byte)datasetname[i];
            }

            // The dataset is created relative to this group, so its name is a path inside the
            // group.
            int datasetId = HDF5.H5Dcreate(this._groupid, nameBytes, type, space, plist);
            if (datasetId == -1)
            {
                return null;
            }

            return new HDF5DataSet(datasetname, datasetId);
        }

        //
        // Summary:
        //     Creates a sub-group.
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

            // The new group is placed under this group; a size hint of 0 uses the library default.
            int groupId = HDF5.H5Gcreate(this._groupid, nameBytes, 0);
            if (groupId == -1)
            {
                return null;
            }

            return new HDF5Group(groupname, groupId);
        }

        //
        // Summary:
        //     Removes (deletes) a named link (object in the group).
        //
        // Parameters:
        //   objectname:
        //     Name of the object to unlink.
        //
        // Returns:
        //     True if OK, False if something went wrong.
        public bool Unlink(string objectname)
        {
            byte[] nameBytes = new byte[objectname.Length + 1];
            for (int i = 0; i < objectname.Length; i++)
            {
                nameBytes[i] = (byte)objectname[i];
            }

            // Only an exact zero counts as success here, a stricter rule than
            // HDF5File.UnlinkGroup.
            return HDF5.H5Gunlink(this._groupid, nameBytes) == 0;
        }

        //
        // Summary:
        //     Close the current group.
        //
        // Returns:
        //     True if OK false otherwise.
        public bool Close()
        {
            // Like the other Close methods, this does not reset the id, so calling it twice passes
            // a released id to the library again.
            if (this._groupid == -1 || HDF5.H5Gclose(this._groupid) != 0)
            {
                return false;
            }

            return true;
        }

        //
        // Summary:
        //     Opens a dataset for reading or writing.
        //
        // Parameters:
        //   datasetname:
        //     Name of the dataset to open.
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

            // Opened relative to this group; the returned wrapper owns the dataset id and must be
            // closed.
            int datasetId = HDF5.H5Dopen(this._groupid, nameBytes);
            if (datasetId == -1)
            {
                return null;
            }

            return new HDF5DataSet(datasetname, datasetId);
        }
    }
}
