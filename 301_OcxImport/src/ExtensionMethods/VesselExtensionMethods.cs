namespace OcxImport.ExtensionMethods
{
    using System.Linq;

    using OcxReader.OcxConceptModel;
    using OcxReader.OcxConceptModel.Attributes;

    public static class VesselExtensionMethods
    {
        public static int GetMaterialNhId(this Vessel vessel, EntityRefBase materialRef)
        {
            // Throws when no mapping entry matches the reference, so every referenced material
            // must be mapped beforehand.
            return vessel.MaterialToNhTypeMapping.First(
                x => materialRef.IsPointerTo(x.Key)).Value;
        }

        /// <summary>
        /// The stiffeners of the vessel wherever they stand: at vessel level, in panels and in brackets.
        /// </summary>
        public static System.Collections.Generic.List<Stiffener> GetStiffeners(this Vessel vessel)
        {
            return OcxImport.General.OcxVesselDataProvider.GetStiffeners(vessel);
        }
    }
}
