/*
 * Chooses groups of compartments from a compartment load case and yields them as
 * CompartmentSelection items.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface ICompartmentSelectionRule
    {
        IEnumerable<CompartmentSelection> SelectCompartments(ICompartmentLoadCase loadCase);
    }
}
