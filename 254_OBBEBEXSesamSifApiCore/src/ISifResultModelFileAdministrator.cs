/*
 * Extends ISifModelFileAdministrator with adding result data by data type name, hierarchy
 * reference and index. Adding comes in three forms, matching the ordinary, single-bucket and
 * repeated-index adds on ISifBucketFileAdministrator. The interface also gives access to each data
 * type's bucket administrator and a Complete step.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifResultModelFileAdministrator : ISifModelFileAdministrator {
        ISifBucketFileAdministrator GetBucketFileAdministrator(string dataTypeName);
        void AddDataType(string dataTypeName, int hierarchyRef, ISifIndex id, double[] data);
        void AddDataTypeForOneBucketOnly(string dataTypeName, int hierarchyRef, ISifIndex id, double[] data);
        void AddDataTypeForLinkedDataWithRepeatedIndex(string dataTypeName, int hierarchyRef, ISifIndex id, double[] data);
        void Complete();
    }
}
