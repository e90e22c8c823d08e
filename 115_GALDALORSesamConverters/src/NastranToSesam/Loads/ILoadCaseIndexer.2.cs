/*
 * Looks up, from a load case id, the ScaleOnLoadCase entries that reference it.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Loads;

public interface ILoadCaseIndexer
{
    IEnumerable<ScaleOnLoadCase> GetReferencingLoadcases(int loadCaseId);
}
