/*
 * Creates a listing writer for a concept and writes its header first, so callers get a writer
 * ready for body output.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.HydroD.Core
{
  public static class ConceptExtensions
  {
    public static LisWriter CreateOutputWriter(this Concept concept, string headerDescription, string lisFilePath = null)
    {
      // A null path falls back to GetFilePath of the concept name plus ".lis"; for example,
      // "Model" gives "Model.lis".
      var writer = new LisWriter(lisFilePath ?? concept.GetFilePath(concept.Name + ".lis"));
      writer.WriteSesamHeader(concept.GetType().Assembly, headerDescription);
      return writer;
    }
  }
}
