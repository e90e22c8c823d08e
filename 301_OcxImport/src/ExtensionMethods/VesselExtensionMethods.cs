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
    }
}
