using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Analyses;

namespace GALDALOR.Commons.StructuralModel.Analyses.Interfaces
{
    /// <summary>
    /// Interface for analysis properties
    /// </summary>
    public interface IAnalysisProperties
    {
        /// <summary>
        /// Property type
        /// </summary>
        CrossSectionAnalysisType AnalysisType { get; set; }
        /// <summary>
        /// If property for given key exists
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool ContainsKey(string key);

        /// <summary>
        /// Get or sets property for given key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        object this[string key] { get; set; }

        /// <summary>
        /// Gets analysis properties collection as enumerable
        /// </summary>
        IEnumerable<KeyValuePair<string, object>> AsEnumerable();
    }
}
