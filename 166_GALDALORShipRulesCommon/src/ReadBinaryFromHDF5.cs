namespace GALDALOR.ShipRules.Common
{
    using GALDALOR.Nauticus.Hull.Basis.ResultDB;
    using System.Xml.XPath;
    using Weldetec.TaskExecution;

    /// <summary>
    /// The task to read from hdf5
    /// </summary>
    public class ReadBinaryFromHDF5 : Task
    {
        /// <summary>
        /// Gets or sets the name of the hdf5 blob
        /// </summary>
        public string BinaryName
        {
            get { return _binaryName; }
            set { _binaryName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the hdf5 group
        /// </summary>
        public string HDF5Group
        {
            get { return _HDF5Group; }
            set { _HDF5Group = value; }
        }

        /// <summary>
        /// Gets or sets the name of the hdf5 table
        /// </summary>
        public string HDF5Table
        {
            get { return _HDF5Table; }
            set { _HDF5Table = value; }
        }
        
        /// <summary>
        /// Gets or sets the index of the first hdf5 table row to be read
        /// </summary>
        public int RowIndexFirst
        {
            get { return _rowIndexFirst; }
            set { _rowIndexFirst = value; }
        }

        /// <summary>
        /// Gets or sets the number of hdf5 table rows to be read
        /// </summary>
        public int RowCount
        {
            get { return _rowCount; }
            set { _rowCount = value; }
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            // The file path is always taken from the fixed context key "HDF5Path", not from a task
            // property.
            string filepath = context["HDF5Path"] as string;

            BinaryBlob blob = new BinaryBlob();
            // RowIndexFirst and RowCount are passed through as they are; both default to -1 unless
            // they are set, and how ReadRows treats negative values is decided there.
            blob.ByteArray = H5Blob.ReadRows(filepath, HDF5Group, HDF5Table, RowIndexFirst, RowCount);
            // The blob is put in the root context so that tasks run later can find it under
            // BinaryName.
            context.RootContext[BinaryName] = blob;

        }
   
        private string _binaryName;
        private string _HDF5Group;
        private string _HDF5Table;
        private int _rowIndexFirst = -1;
        private int _rowCount = -1;
    }
}
