using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Reads the data group tables as defined by the data types, and verify they are binary equal in size.
    /// </summary>
    public interface IDataGroupReader : IDataGroupAdmin
    {
        /// <summary>
        /// The stream is passed by ref, so an implementation may replace it. nspi is the setting
        /// that Constants.NSPI defaults.
        /// </summary>
        void Create(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi);
        void CreateOneSorted(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi);
        void CreateSetOfOneSorted(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, int nspi);
        /// <summary>
        /// The result is keyed and sorted by data group name.
        /// </summary>
        SortedDictionary<string, IDataGroupTable> GetListOfUserSpecifiedDataOrAllData(ref Stream sinFileStream, List<IPointerTableArray> pointerTableArrays, IUserDataTypes userDataTypes, int nspi);
        /// <summary>
        /// The outer key is the super element reference id. Each inner dictionary is keyed by data
        /// group name.
        /// </summary>
        SortedDictionary<int, SortedDictionary<string, IDataGroupTable>> GetListOfUserSpecifiedDataOrAllDataForAllSuperElements(ref Stream sinFileStream, List<int> superElementReferenceId, List<IPointerTableArray> pointerTableArrays, IUserDataTypes userDataTypes, int nspi);
    }
}
