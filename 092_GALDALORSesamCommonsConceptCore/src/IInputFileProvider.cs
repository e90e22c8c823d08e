using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A concept that names the input files its execution reads, with the concept each file comes from.
    /// </summary>
    public interface IInputFileProvider
    {
        IEnumerable<FileConceptInfo> GetInputFiles();
    }
}
