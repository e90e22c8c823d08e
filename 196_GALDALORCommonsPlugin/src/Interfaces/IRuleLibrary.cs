/*
 * Declares rule calculations that work on caller-built entry lists: bow impact pressures,
 * accelerations, effective-breadth yielding and actual stiffener properties. Each entry kind has a
 * New factory here, so a caller creates entries, fills them and passes the list in. The bow impact
 * call also hands back an error message through an out string.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IRuleLibrary
    {
        void CalculateBowImpactPressures(List<IBowImpactEntry> points, out string errorMessage);

        IBowImpactEntry NewBowImpactEntry();

        void CalculateAccelerations(List<IAccelerationEntry> points);

        IAccelerationEntry NewAccelerationEntry();

        void CalculateBEffectiveYielding(List<IStiffenerActualPropertiesEntry> stiffenerProps);

        void CalculateStiffenerActualProperties(List<IStiffenerActualPropertiesEntry> stiffenerProps);

        IStiffenerActualPropertiesEntry NewStiffenerActualPropertiesEntry();
    }
}
