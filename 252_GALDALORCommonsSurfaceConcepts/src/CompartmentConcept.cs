/*
 * Models a compartment as a composite concept that creates CellConcept children and holds a list
 * of surface limits and a Room, each created on first read, plus a Compartment set from outside.
 * Unlike the cell, its Room is named after ScriptableName. BuildGeometry, data-flow updates and
 * actions are empty, and the deletion callback reports both flags false. Cells made through
 * CreateCellConcept get a scriptable name prefixed with this compartment's ScriptableName, while
 * their display Name stays the bare name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CompartmentConcept : CompositeConcept, ICompartmentConcept, IBrowserNodeProvider, IGeometryConcept
    {
        private RelationalList<SurfaceLimitConcept> _roomLimits;

        /// <summary>
        /// The list is built on first read, so callers can add limits without checking for null.
        /// </summary>
        public RelationalList<SurfaceLimitConcept> RoomLimits
        {
            get
            {
                if (_roomLimits == null)
                {
                    _roomLimits = new RelationalList<SurfaceLimitConcept>(this, "RoomLimits", true);
                }

                return _roomLimits;
            }
        }

        private Room _room;

        /// <summary>
        /// The Room is not serialized and is created on first access. It keeps the ScriptableName
        /// of that moment, even if ScriptableName changes later.
        /// </summary>
        [XmlIgnore]
        public Room Room => _room ?? (_room = new Room
        {
            Name = ScriptableName
        });

        [XmlIgnore]
        public Compartment Compartment { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Holds -1 until something assigns a mapping.
        /// </summary>
        public int CsisMapping { get; set; } = -1;

        public CompartmentConcept()
        {

        }

        public CompartmentConcept(CompositeConcept parent, string name) : base(parent, name)
        {

        }

        public override void UpdateDataFlowRelations()
        {

        }

        public void BuildGeometry()
        {
        }

        public void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets)
        {
            updateTargets = false;
            deleteThis = false;
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }

        public IBrowserNode GetBrowserNode()
        {
            var geoPart = this.GetAncestor<GeometryPartConcept>(false);
            return new BrowserNode
            {
                Name = Name,
                Object = this,
                WorkspaceItem = geoPart,
                ImageUri = "pack://application:,,,/GALDALOR.Commons.SurfaceConcepts;component/ResourceFolder/Images/blank.png"
            };
        }

        /// <summary>
        /// Creates a new instance of <see cref="CellConcept"/> that is appended to the end of this compartment's collection.
        /// In case of namecollision the concept is appended with a number to make it unique.
        /// </summary>
        /// <param name="name">Name of concept</param>
        /// <param name="forceSuggestedName">Default behavior is to add suffix if name is already in use</param>
        /// <returns></returns>
        public CellConcept CreateCellConcept(string name, bool forceSuggestedName = false)
        {
            // With ScriptableName "Deck" and name "A", the requested scriptable name is "Deck_A".
            // The forcing flag is passed to CreateChild unchanged.
            var result = CreateChild<CellConcept>(GetScriptableNamePrefix() + name, "Geometry", forceSuggestedName);

            // This overwrites the display name with the unprefixed input, which is what
            // GetBrowserNode shows for the cell.
            result.Name = name;

            return result;
        }

        private string GetScriptableNamePrefix()
        {
            // An empty or whitespace-only ScriptableName gives no prefix, so the child is
            // requested under the bare name.
            return String.IsNullOrWhiteSpace(ScriptableName) ? "" : $"{ScriptableName}_";
        }

        public IEnumerable<ISortableObject> GetSources()
        {
            return new List<ISortableObject>();
        }
    }
}
