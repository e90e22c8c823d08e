using GALDALOR.Commons.Plugin.Service.Model;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;

namespace OcxImport.ExtensionMethods
{
    public static class EntityBaseExtensionMethods
    {
        /// <summary>
        /// Matches on id, or on GuidRef compared case-insensitively against the guid's string form;
        /// a null argument gives false.
        /// </summary>
        public static bool IsReferencedBy(this EntityBase entity, ExternalReference externalReference)
        {
            if (entity == null || externalReference == null)
            {
                return false;
            }

            return entity.Id.AreValidAndEqual(externalReference.ID) || entity.GuidRef.AreValidAndEqualCaseInsensitive(externalReference.GuidID.ToString());
        }

        /// <summary>
        /// The same match for a reference held as the plugin interface (as the vessel's failing panels are).
        /// </summary>
        public static bool IsReferencedBy(this EntityBase entity, GALDALOR.Commons.Plugin.Interfaces.IExternalReference externalReference)
        {
            return entity.IsReferencedBy(externalReference as ExternalReference);
        }
    }
}
