/*
 * Finds the display unit for a field type: quantity types get it from the workspace's unit
 * provider, and a null or non-quantity type yields null.
 */
using System;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class WorkspaceExtensions
    {
        public static string GetDisplayUnit(this WorkspaceBase workspace, Type fieldType)
        {
            if (fieldType == null)
                return null;

            if (typeof(IQuantity).IsAssignableFrom(fieldType))
                return workspace.GetUnitProvider().GetDisplayUnit(fieldType);

            return null;
        }
    }
}
