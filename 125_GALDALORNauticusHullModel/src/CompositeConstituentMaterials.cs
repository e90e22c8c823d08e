/*
 * Wraps a list of composite constituent materials for rule code as one object; the constructor
 * starts it empty, so Materials begins non-null.
 */
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("CompositeMaterials", "object", false, "List of composite materials")]
    public class CompositeConstituentMaterials
    {
        public List<CompositeConstituentMaterial> Materials;

        public CompositeConstituentMaterials()
        {
            Materials = new List<CompositeConstituentMaterial>();
        }
    }
}
