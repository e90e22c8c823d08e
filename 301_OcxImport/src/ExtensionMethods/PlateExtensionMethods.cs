/*
 * Wraps one plate in a new panel. The panel takes the plate's unbounded geometry, limits and outer
 * contour, holds that plate as its only child, and gets a new random guid. A plate named "P1"
 * gives a panel named "Panel_P1".
 */
using OcxReader.OcxConceptModel;
using System;
using System.Collections.Generic;

namespace OcxImport.ExtensionMethods
{
    public static class PlateExtensionMethods
    {
        public static Panel CreateParentPanel(this Plate conceptPlate)
        {
            var panel = new Panel()
            {
                GuidRef = Guid.NewGuid().ToString(),
                Name = $"Panel_{conceptPlate.Name}",
                UnboundedGeometry = conceptPlate.UnboundedGeometry,
                LimitedBy = conceptPlate.LimitedBy,
                OuterContour = conceptPlate.OuterContour,
                Plates = new List<Plate>() { conceptPlate }
            };
            return panel;
        }
    }
}
