/*
 * Creates, updates and deletes data items; each is tied to a data domain through rDomain and
 * identified by a concept id. Create takes a row from New with a fresh C_OID and the user id, then
 * sets the concept fields and the domain. The private Create then validates the row and adds it to
 * CDataItemTable. Delete asks CanDelete first and throws InvalidOperationException with its
 * message when it refuses.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class DataItemDSF
    {
        /// <summary>
        /// Only the id and the concept id are required; rDomain and the concept name are not
        /// checked.
        /// </summary>
        internal static void Validate(Data.CDataItem dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mConceptId != null && dr.mConceptId.Length > 0,
                            "Concept Id must be set");
        }

        internal static Data.CDataItem Create(
            Data ds,
            string userId,
            Guid domainId,
            string conceptId,
            string conceptName
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.CDataItem cDataItem = New(ds, userId);
            cDataItem.BeginEdit();
            cDataItem.mConceptId = conceptId;
            cDataItem.mConceptName = conceptName;
            cDataItem.rDomain = domainId;
            cDataItem.EndEdit();
            Create(ds, cDataItem);
            return cDataItem;
        }

        /// <summary>
        /// Copies only mConceptId; the concept name and the domain link on the target stay
        /// unchanged.
        /// </summary>
        internal static void UpdateAttributes(Data.CDataItem toItem, Data.CDataItem fromItem)
        {

            toItem.BeginEdit();
            toItem.mConceptId = fromItem.mConceptId;
            toItem.EndEdit();
            Validate(toItem);
        }

        internal static void Delete(Data ds, Guid itemId)
        {
            string message;
            if (!CanDelete(ds, itemId, out message))
                throw new InvalidOperationException(message);

            Data.CDataItem cDataItem
                = ds.CDataItemTable.FindByC_OID(itemId);
            cDataItem.Delete();
        }

        internal static bool CanDelete(Data ds, Guid itemId,
                                       out string message)
        {
            message = "";
            Data.CDataItem cDataItem = ds.CDataItemTable.FindByC_OID(itemId);
            return true;
        }

        private static Data.CDataItem Create(Data ds, Data.CDataItem dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            // Keeps an id already set by New and creates one only for a row whose C_OID is still
            // empty.
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            Validate(dr);
            ds.CDataItemTable.AddCDataItem(dr);
            return dr;
        }

        private static Data.CDataItem New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.CDataItem dr = ds.CDataItemTable.NewCDataItem();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }
    }
}
