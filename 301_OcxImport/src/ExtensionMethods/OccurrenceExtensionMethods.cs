/*
 * Returns a new list of the occurrence's child pointers whose reference type equals the one given.
 * The list is empty when none match.
 */
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.DesignView;
using RefType = OCX_Schema.ocx.refTypeType.EnumValues;
using System.Collections.Generic;
using System.Linq;

namespace OcxImport.ExtensionMethods
{
    public static class OccurrenceExtensionMethods
    {
        public static List<OcxItemPtr> ChildrenOfType(this Occurrence occurrence, RefType type)
        {
            return occurrence.ChildRef.Where(x => x.RefType == type).ToList();
        }
    }
}
