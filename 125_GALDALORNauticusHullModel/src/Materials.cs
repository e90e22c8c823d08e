/*
 * Builds one Material for each row of the ship's CMaterials table and answers lookups against that
 * list. A lookup by id can fall back to the material with id 1. A yield lookup picks the material
 * whose Yield is closest to the requested value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("Materials", "object", false, "List of materials from V20 library")]
    public class Materials
    {
        private readonly List<Material> _materials;

        public Materials(Ship ship)
        {
            _materials = new List<Material>();
            // With no DataSet the list stays empty. GetMaterialById then returns null and
            // GetMaterialIdByReH returns 0.
            if (ship.CsisShip.ShipData.DataSet == null)
                return;
            foreach (CMaterialsRow m in ship.CsisShip.ShipData.DataSet.CMaterials.Select())
            {
                _materials.Add(new Material(ship, m));
            }          
        }

        public Material GetMaterialById(int id, bool defaultToNV_NS = true)
        {
            var material = _materials.Find(m => m.Id == id);
            // The non-short-circuit & evaluates both sides. The fallback to id 1 can still leave
            // null if no such row exists.
            if ( material == null & defaultToNV_NS )
			{
                material = _materials.Find(m => m.Id == 1); // The default Nv-NS material id is 1                    
            }
            return material;
        }

        public int GetMaterialIdByReH(double reH, out double reHOut)
        {
            reHOut = 0;
            if (_materials.Count == 0)
                return 0;
            //Find nearest match in ordered list
            var orderedList = _materials.OrderBy(n => Math.Abs(n.Yield - reH)).ToList();

            int retid = orderedList.First().Id;
            // The id came from the list, so this lookup finds that same material and reHOut is its
            // Yield.
            reHOut = GetMaterialById(retid).Yield;
            return retid;
        }
    }
}
