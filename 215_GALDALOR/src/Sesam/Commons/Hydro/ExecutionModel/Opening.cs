using System.Collections.Generic;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// An opening through which a compartment may flood.
    /// </summary>
    public class Opening
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public Position3D Position { get; set; }

        /// <summary>
        /// A weathertight opening floods only when submerged (an unprotected one already when its compartment is not
        /// intact).
        /// </summary>
        public bool IsWeathertight { get; set; }

        /// <summary>
        /// The numbers (load case numbers) of the compartments the opening leads into.
        /// </summary>
        public List<int> ConnectedCompartments { get; set; } = new List<int>();

        public bool IsConnectedToIntactCompartment { get; set; }

        public override string ToString() => Name ?? string.Empty;
    }

    /// <summary>
    /// The state of an opening in the results of a compartment.
    /// </summary>
    public class OpeningResult
    {
        public string Name { get; set; }

        public override string ToString() => Name ?? string.Empty;
    }
}
