/*
 * Records the indices of one data type and reports the minimum and maximum of each of the three
 * index components, the count of indices, the index type and the repeat code. AddIndex can take no
 * index, an index, an index with an out long array, or a name, an index and a file position.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifDataTypeDimension {
        void AddIndex();
        void AddIndex(ISifIndex sifIndex);
        void AddIndex(ISifIndex sifIndex, out long[] arr);
        void AddIndex(string name, ISifIndex sifIndex, long position);
        long Position { get; set; }
        void UpdateArr(long[] arr);
        SifIndexType IndexType { get; }
        /// <summary>
        /// This maps each index to a long array, which is the same shape that
        /// ISifBucketFileAdministrator.CreateBuckets accepts.
        /// </summary>
        Dictionary<ISifIndex, long[]> GetListOnIndex { get; }
        void ClearLists();
        void Close();
        int NumberOfIndices { get; }
        int MaxFirstIndex { get; }
        int MinFirstIndex { get; }
        int MaxSecndIndex { get; }
        int MinSecndIndex { get; }
        int MaxThirdIndex { get; }
        int MinThirdIndex { get; }
        SifIndexRepeatCode IndexRepeatCode { get; }
    }
}
