namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// The data group tables is the access return path to data from the SIF files:
    /// The data type is the address to the data group tables. Each data group table has two addresses used as dimensions or the
    /// data is accessed directly, meaning we get the address of the data group. The data group has a length in bytes and if 
    /// we then read that many bytes from the address, we get all the data belonging to that datatype.
    /// The data group may also have one or more pointer fields. The pointer fields can be used to point to other cards in 
    /// the sin file. There may also be a variety of other cards that are linked to this table (have not found out how to read this yet).
    /// </summary>
    public interface IDataGroupTable
    {
        /// <summary>
        /// The allocated dimension may differ from the assigned dimension, which
        /// UpdateAssignedDimension sets.
        /// </summary>
        IDataGroupTableDimension AllocatedDimension { get; }
        IDataGroupTableDimension AssignedDimension { get; }
        string DataGroupName { get; }
        long DataGroupTableAddress { get; set; }
        long DataGroupTableTypeDefinitionCode { get; }
        long DataGroupTypeCode { get; }
        int NumberOfBytesDecoded { get; }
        long NumberOfFields { get; }
        long RawDataGroupTableAddress { get; }
        long NumberOfDataGroups { get; }
        /// <summary>
        /// Changes the assigned dimension from the given index data.
        /// </summary>
        void UpdateAssignedDimension(int[] indexInfo);
    }

}
