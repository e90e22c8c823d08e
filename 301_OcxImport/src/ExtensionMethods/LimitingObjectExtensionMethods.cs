/*
 * Classifies a limiting object by its item type. For item pointers it also uses the pointer's
 * reference type. The reference type is read only after the item type has been checked as
 * OcxItemPtr, and the && short-circuits before OcxItemPtr is touched. GetBoundingBox uses the same
 * checks to choose where the box comes from.
 */
using OcxReader.OcxConceptModel;
using OcxReader;
using RefType = OCX_Schema.ocx.refTypeType.EnumValues;

namespace OcxImport.ExtensionMethods
{
    public static class LimitingObjectExtensionMethods
    {
        public static bool IsPanelRef(this LimitingObject limitingObject)
        {
            return IsOcxItemPtr(limitingObject) && limitingObject.OcxItemPtr.RefType == RefType.eocx_Panel;
        }

        public static bool IsPlateRef(this LimitingObject limitingObject)
        {
            return IsOcxItemPtr(limitingObject) && limitingObject.OcxItemPtr.RefType == RefType.eocx_Plate;
        }
        
        public static bool IsSeamRef(this LimitingObject limitingObject)
        {
            return IsOcxItemPtr(limitingObject) && limitingObject.OcxItemPtr.RefType == RefType.eocx_Seam;
        }

        public static bool IsStiffenerRef(this LimitingObject limitingObject)
        {
            return IsOcxItemPtr(limitingObject) && limitingObject.OcxItemPtr.RefType == RefType.eocx_Stiffener;
        }

        public static bool IsGridRef(this LimitingObject limitingObject)
        {
            return limitingObject.ItemType == EnumLimitingObjectType.GridRef;
        }

        public static bool IsEdgeReinforcementRef(this LimitingObject limitingObject)
        {
            return IsOcxItemPtr(limitingObject) && limitingObject.OcxItemPtr.RefType == RefType.eocx_EdgeReinforcement;
        }

        public static bool IsFreeEdgeCurve3DRef(this LimitingObject limitingObject)
        {
            return limitingObject.ItemType == EnumLimitingObjectType.FreeEdgeCurve3D;
        }

        private static bool IsOcxItemPtr(LimitingObject limitingObject)
        {
            return limitingObject.ItemType == EnumLimitingObjectType.OcxItemPtr;
        }

        public static bool IsSurfaceRef(this LimitingObject limitingObject)
        {
            // This does the same check as IsOcxItemPtr, written inline.
            return limitingObject.ItemType == EnumLimitingObjectType.OcxItemPtr && limitingObject.OcxItemPtr.RefType == RefType.eocx_Surface;
        }

        public static bool IsHole2DRef(this LimitingObject limitingObject)
        {
            return limitingObject.ItemType == EnumLimitingObjectType.OcxItemPtr && limitingObject.OcxItemPtr.RefType == RefType.eocx_Hole2D;
        }

        /// <summary>
        /// A grid reference takes its box from the reference plane, and an item pointer takes its
        /// box from the pointed-to item. Any other kind, such as a free edge curve, returns null.
        /// ItemType has only one value, so at most one branch runs.
        /// </summary>
        public static BoundingBox GetBoundingBox(this LimitingObject limitingObject)
        {
            BoundingBox res = null;
            if (limitingObject.IsGridRef())
            {
                res = limitingObject.RefPlane.BoundingBox;
            }

            if (IsOcxItemPtr(limitingObject))
            {
                res = limitingObject.OcxItemPtr.BoundingBox;
            }

            return res;
        }
    }
}
