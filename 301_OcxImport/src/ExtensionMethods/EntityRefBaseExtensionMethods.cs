/*
 * Decides whether a reference points at an entity, a surface collection, an external reference or
 * another reference. A match on the local ref against the target's Id, or a match on the guid ref,
 * is enough. A null on either side gives false. GetName gives a readable label.
 */
using System;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;

namespace OcxImport.ExtensionMethods
{
    public static class EntityRefBaseExtensionMethods
    {
        public static bool IsPointerTo(this EntityRefBase pointer, EntityBase item)
        {
            if (pointer == null || item == null)
            {
                return false;
            }

            return pointer.LocalRef.AreValidAndEqual(item.Id) || pointer.GuidRef.AreValidAndEqual(item.GuidRef);
        }

        public static bool IsPointerTo(this EntityRefBase pointer, SurfaceCollection item)
        {
            if (pointer == null || item == null)
            {
                return false;
            }

            return pointer.LocalRef.AreValidAndEqual(item.Id) || pointer.GuidRef.AreValidAndEqual(item.GuidRef);
        }

        public static bool IsPointerTo(this EntityRefBase pointer, ExternalReference extReference)
        {
            if (pointer == null || extReference == null)
            {
                return false;
            }

            // The id is compared as a string, but the guid is parsed before it is compared.
            return pointer.LocalRef.AreValidAndEqual(extReference.ID) || AreGuidsEqual(pointer, extReference);
        }

        /// <summary>
        /// The guid string is parsed, so differences in how the text is written do not stop a
        /// match. A guid that cannot be parsed, or a null GuidID, gives false.
        /// </summary>
        private static bool AreGuidsEqual(EntityRefBase pointer, IExternalReference extReference)
        {
            return Guid.TryParse(pointer.GuidRef, out var guid1) && guid1 == extReference.GuidID;
        }

        /// <summary>
        /// Compares local ref with local ref. IsPointerTo below instead compares the first
        /// reference's local ref with the second one's Id.
        /// </summary>
        public static bool IsEqual(this EntityRefBase pointer1, EntityRefBase pointer2)
        {
            if (pointer1 == null || pointer2 == null)
            {
                return false;
            }

            return pointer1.LocalRef.AreValidAndEqual(pointer2.LocalRef) || pointer1.GuidRef.AreValidAndEqual(pointer2.GuidRef);
        }

        public static bool IsPointerTo(this EntityRefBase pointer1, EntityRefBase pointer2)
        {
            if (pointer1 == null || pointer2 == null)
            {
                return false;
            }

            return pointer1.LocalRef.AreValidAndEqual(pointer2.Id) || pointer1.GuidRef.AreValidAndEqual(pointer2.GuidRef);
        }

        /// <summary>
        /// Prefers LocalRef, then GuidRef, then an empty string. Unlike the other methods, it has
        /// no null check.
        /// </summary>
        public static string GetName(this EntityRefBase entity)
        {
            if (entity.LocalRef.IsValid())
            {
                return entity.LocalRef;
            }

            return entity.GuidRef.IsValid() ? entity.GuidRef : string.Empty;
        }
    }

}
