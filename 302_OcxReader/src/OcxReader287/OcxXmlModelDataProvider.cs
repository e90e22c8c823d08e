/*
 * Collects references to the structural items of an OCX file and answers their dry weight.
 * Initialize must run first: it loads the document, flattens all vessels, gathers the panels and
 * builds the plate, bracket, pillar, stiffener and edge reinforcement lists, and until then those
 * getters return null. Every reference is made by Reference, which also stores the item's physical
 * properties in a shared map. GetDryWeight reads that map back, so it finds a weight only for a
 * key that matches a stored reference.
 */
using System.Collections.Generic;
using System.Linq;
using Altova.Xml;
using OCX_Schema.ocx;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader287
{
    /// <summary>
    /// The panels, plates, brackets, pillars, stiffeners and edge reinforcements of an OCX file, each as a reference
    /// to the item (its id as local ref), with the dry weight the file gives it.
    /// </summary>
    public class OcxXmlModelDataProvider
    {
        /// <summary>
        /// Maps each reference handed out to the physical properties list of the item it was made
        /// from; Reference fills it and GetDryWeight reads it.
        /// </summary>
        private readonly Dictionary<EntityRefBase, ElementList<PhysicalProperties_T>> _properties = new Dictionary<EntityRefBase, ElementList<PhysicalProperties_T>>();
        /// <summary>
        /// Starts empty so that GetPanels and GetVirtualPanels return empty results before
        /// Initialize replaces it.
        /// </summary>
        private List<Panel_T> _panels = new List<Panel_T>();
        /// <summary>
        /// These stay null until Initialize runs.
        /// </summary>
        private List<EntityRefBase> _plates, _brackets, _pillars, _stiffeners, _edgeReinforcements;

        public void Initialize(string fileNamePath)
        {
            // Vessels under every ocxXML root element are gathered into one list.
            var vessels = new OcxReader.OcxDocumentContainer(fileNamePath).DexXmlDocument.ocxXML.SelectMany(x => x.Vessel).ToList();
            _panels = vessels.SelectMany(x => x.Panel).ToList();
            // ComposedOf and StiffenedBy are taken only from panels; vessel-level items are
            // concatenated in on the lines below.
            var composedOf = _panels.SelectMany(x => x.ComposedOf).ToList();
            var stiffenedBy = _panels.SelectMany(x => x.StiffenedBy).ToList();
            // Plates come from every panel's ComposedOf and then from the vessels directly. Making
            // each reference also records its physical properties.
            _plates = composedOf.SelectMany(x => x.Plate).Concat(vessels.SelectMany(x => x.Plate)).Select(x => Reference(x, x.PhysicalProperties)).ToList();
            _brackets = composedOf.SelectMany(x => x.Bracket).Concat(vessels.SelectMany(x => x.Bracket)).Select(x => Reference(x, x.PhysicalProperties)).ToList();
            _pillars = composedOf.SelectMany(x => x.Pillar).Concat(vessels.SelectMany(x => x.Pillar)).Select(x => Reference(x, x.PhysicalProperties)).ToList();
            _stiffeners = stiffenedBy.SelectMany(x => x.Stiffener).Concat(vessels.SelectMany(x => x.Stiffener)).Select(x => Reference(x, x.PhysicalProperties)).ToList();
            // Edge reinforcements come only from panels' StiffenedBy, not from the vessels.
            _edgeReinforcements = stiffenedBy.SelectMany(x => x.EdgeReinforcement).Select(x => Reference(x, x.PhysicalProperties)).ToList();
        }

        /// <summary>
        /// Builds a reference from the item's id, GUID ref and name, and stores the item's physical
        /// properties under it.
        /// </summary>
        private EntityRefBase Reference(EntityBase_T item, ElementList<PhysicalProperties_T> physicalProperties)
        {
            // Id and LocalRef both take the item's id.
            var reference = new EntityRefBase { Id = item.id.Value, LocalRef = item.id.Value, GuidRef = item.GUIDRef.Value, Name = item.name.Value };
            // Indexer assignment overwrites an equal key instead of throwing. GetPanels and
            // GetVirtualPanels add entries again on every call.
            _properties[reference] = physicalProperties;
            return reference;
        }

        /// <summary>Panels composed of plates.</summary>
        public IEnumerable<EntityRefBase> GetVirtualPanels() => _panels.Where(HasPlates).Select(x => Reference(x, x.PhysicalProperties)).ToList();

        /// <summary>Panels of no plates.</summary>
        public IEnumerable<EntityRefBase> GetPanels() => _panels.Where(x => !HasPlates(x)).Select(x => Reference(x, x.PhysicalProperties)).ToList();

        /// <summary>
        /// Only the first ComposedOf is checked, so a panel whose first ComposedOf has no Plate
        /// counts as having no plates.
        /// </summary>
        private static bool HasPlates(Panel_T panel) => panel.ComposedOf.Exists && panel.ComposedOf.First.Plate.Exists;

        public IEnumerable<EntityRefBase> GetPlates() => _plates;

        public IEnumerable<EntityRefBase> GetBrackets() => _brackets;

        public IEnumerable<EntityRefBase> GetPillars() => _pillars;

        public IEnumerable<EntityRefBase> GetStiffeners() => _stiffeners;

        public IEnumerable<EntityRefBase> GetEdgeReinforcements() => _edgeReinforcements;

        /// <summary>The first dry weight of the item's first physical properties; null when it has none.</summary>
        public Quantity_T GetDryWeight(EntityRefBase item)
        {
            // Returns null when the item is not in the map, when its properties list is empty, or
            // when the first properties carry no DryWeight. Only the first of each list is used.
            return _properties.TryGetValue(item, out var properties) && properties.Exists && properties.First.DryWeight.Exists
                ? properties.First.DryWeight.First
                : null;
        }
    }
}
