/*
 * Declares four reference types with no members, each derived from ReferentialObject: one each for
 * DamageCases, DampingSheets, Directions and FixedLids.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class DamageCasesReference : Sesam.Commons.ConceptCore.ReferentialObject<DamageCases>
    { }

	public class DampingSheetsReference : Sesam.Commons.ConceptCore.ReferentialObject<DampingSheets>
	{ }

	public class DirectionsReference : Sesam.Commons.ConceptCore.ReferentialObject<Directions>
	{ }

    public class FixedLidsReference : Sesam.Commons.ConceptCore.ReferentialObject<FixedLids>
    { }
}
