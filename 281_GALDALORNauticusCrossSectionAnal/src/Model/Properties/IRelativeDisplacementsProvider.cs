/*
 * Supplies the relative displacement entries that are available, as a sequence that callers
 * enumerate.
 */
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties
{
    public interface IRelativeDisplacementsProvider
    {
        IEnumerable<IRelativeDisplacementEntry> GetAvailableRelativeDisplacements();
    }
}
