using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxImport.Tools.CgeoProvider
{
    /// <summary>
    /// Questions on the items of a vessel, asked by the external reference of an imported item.
    /// </summary>
    public class VesselDataHelper
    {
        private readonly List<Panel> _panels;

        public VesselDataHelper(Vessel vessel)
        {
            _panels = vessel?.Panels ?? new List<Panel>();
        }

        /// <summary>
        /// True when a panel that is or holds the item shares its id or guid with another panel of the vessel.
        /// </summary>
        public bool HasDuplicatedParentPanel(ExternalReference reference)
        {
            return _panels.Where(x => Refers(reference, x) || Children(x).Any(c => Refers(reference, c)))
                .Any(parent => _panels.Count(x => x.Id == parent.Id || (parent.GuidRef != null && x.GuidRef == parent.GuidRef)) > 1);
        }

        private static IEnumerable<EntityBase> Children(Panel panel)
        {
            return (panel.Plates ?? new List<Plate>()).Cast<EntityBase>()
                .Concat(panel.StiffenedBy?.Stiffeners ?? new List<Stiffener>())
                .Concat(panel.Brackets ?? new List<Bracket>())
                .Concat(panel.Pillars ?? new List<Pillar>());
        }

        /// <summary>True when the reference names the item by its id or its guid.</summary>
        public static bool Refers(ExternalReference reference, EntityBase item)
        {
            return reference != null && ((reference.ID != null && reference.ID == item.Id) ||
                   (reference.GuidID.HasValue && Guid.TryParse(item.GuidRef, out var guid) && guid == reference.GuidID.Value));
        }
    }
}
