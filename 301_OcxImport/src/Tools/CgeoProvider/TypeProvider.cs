using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxImport.Tools.CgeoProvider
{
    /// <summary>
    /// The element type of each item of the vessel (plates, stiffeners, brackets and pillars, also those of its panels),
    /// found by id or guid.
    /// </summary>
    public class TypeProvider
    {
        private readonly List<Tuple<EntityBase, OcxElementTypeEnum>> _items = new List<Tuple<EntityBase, OcxElementTypeEnum>>();

        public TypeProvider(Vessel vessel)
        {
            var panels = (vessel?.Panels ?? new List<Panel>()).Concat(vessel?.LugPlates ?? new List<Panel>()).ToList();
            Add(panels.SelectMany(x => x.Plates ?? new List<Plate>()).Concat(vessel?.Plates ?? new List<Plate>()), OcxElementTypeEnum.Plate);
            Add(panels.SelectMany(x => x.StiffenedBy?.Stiffeners ?? new List<Stiffener>()).Concat(vessel?.Stiffeners ?? new List<Stiffener>()), OcxElementTypeEnum.Stiffener);
            Add(panels.SelectMany(x => x.Brackets ?? new List<Bracket>()).Concat(vessel?.Brackets ?? new List<Bracket>()), OcxElementTypeEnum.Bracket);
            Add(panels.SelectMany(x => x.Pillars ?? new List<Pillar>()).Concat(vessel?.Pillars ?? new List<Pillar>()), OcxElementTypeEnum.Pillar);
        }

        private void Add(IEnumerable<EntityBase> items, OcxElementTypeEnum type)
        {
            _items.AddRange(items.Select(x => Tuple.Create(x, type)));
        }

        /// <summary>Undefined for an item the vessel does not hold (a compartment, for one).</summary>
        public OcxElementTypeEnum GetElementType(ExternalReference reference)
        {
            return _items.FirstOrDefault(x => VesselDataHelper.Refers(reference, x.Item1))?.Item2 ?? OcxElementTypeEnum.Undefined;
        }
    }
}
