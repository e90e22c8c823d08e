using System.Linq;
using OcxReader.Interfaces;
using OCX_Schema.unitsml;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads unit information from the DEX.
    /// </summary>
    public class UnitReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Reads the unit name of a unit based on its ID.
        /// </summary>
        /// <param name="unitId">Unit ID.</param>
        /// <returns>Unit name.</returns>
        public string ReadUnitName(string unitId)
        {
            // Only the unit's first name is used. Lowercasing is culture-invariant, so "Metre"
            // gives "metre" under any current culture.
            return ReadUnit(unitId).UnitName.First.Value.ToLowerInvariant();
        }

        /// <summary>
        /// Reads a unit from the DEX by ID.
        /// </summary>
        /// <param name="unitId">Unit ID.</param>
        /// <returns>Unit from the DEX.</returns>
        public UnitType ReadUnit(string unitId)
        {
            // First throws InvalidOperationException when no unit has this id. If ids repeat, the
            // earliest match in Units is returned.
            return DexDocumentContainer.Units.First(x => x.id.Value == unitId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitReader"/> class.
        /// </summary>
        /// <param name="dexDocumentContainer">The DEX document container.</param>
        /// <param name="factory">The DEX reader factory.</param>
        public UnitReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
