/*
 * Declares an empty property-list class with only a parameterless constructor and no state.
 */
namespace GALDALOR.Nauticus.Hull.Basis.HDF5v16
{
    public class HDF5PList
    {
        public HDF5PList()
        {
        }
    }
}
