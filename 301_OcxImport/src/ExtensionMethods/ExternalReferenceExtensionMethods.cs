/*
 * Two external references are treated as equal when their IDs match, their names match, or both
 * carry guids with the same value. A null on either side gives false.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;

namespace OcxImport.ExtensionMethods
{
    public static class ExternalReferenceExtensionMethods
    {
        public static bool IsEqualTo(this ExternalReference pointer1, IExternalReference pointer2)
        {
            if (pointer1 == null || pointer2 == null)
            {
                return false;
            }

            // A guid that is missing on either side never matches, even when both are missing.
            return pointer1.ID.AreValidAndEqual(pointer2.ID) || pointer1.Name.AreValidAndEqual(pointer2.Name) || (pointer1.GuidID.HasValue && pointer2.GuidID.HasValue && pointer1.GuidID.Value == pointer2.GuidID.Value);
        }
    }

}
