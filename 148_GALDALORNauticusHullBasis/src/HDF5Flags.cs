namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// File access flags passed to H5Fopen/H5Fcreate (the H5F_ACC_* values of HDF5). Declared in the
    /// namespace that both wrapper versions (HDF5v16, HDF5v18) and ResultDB sit in.
    /// </summary>
    public enum HDF5OpenFileFlags : uint
    {
        ReadWrite = 0x0001
    }

    /// <summary>
    /// Type classes passed to H5Tcreate (the H5T_class_t values of HDF5).
    /// </summary>
    public enum HDF5TypeFlags
    {
        H5T_COMPOUND = 6
    }
}
