using System.Collections.Generic;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface ICompartmentLoadCase : ILoadCase
    {
        /// <summary>
        /// When set, deck tanks that end up submerged are treated as flooded.
        /// </summary>
        bool FloodSubmergedDeckTanks { get; set; }

        IList<ICompartment> Compartments { get; }

        // the grouped load case forwards these from the load case it wraps
        OBBEBEX.One.Geometry.Vector3D RightingMoment { get; }

        OBBEBEX.One.Geometry.Vector3D ExternalTorque { get; }
    }
}
