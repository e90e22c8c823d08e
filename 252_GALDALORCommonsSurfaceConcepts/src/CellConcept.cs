/*
 * Models one cell as a concept that holds a list of surface limits, a Room and a RefCell3D that is
 * set from outside. The limits list and the Room are each created on first read. Building geometry
 * only passes the work to the Room. Data-flow updates and actions do nothing, and the deletion
 * callback reports both flags false, so the cell never asks to be removed or to update targets.
 * GetBrowserNode shows it in a browser tree under its nearest GeometryPartConcept ancestor.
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

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CellConcept : Concept, IBrowserNodeProvider, IGeometryConcept
    {
        private RelationalList<SurfaceLimitConcept> _roomLimits;

        /// <summary>
        /// The list is created on first read, so a freshly built or deserialized cell never returns
        /// null here.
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
        /// The Room is not serialized and is rebuilt on first access. It copies Name as it is at
        /// that moment, so renaming the cell later does not rename a Room that already exists.
        /// </summary>
        [XmlIgnore]
        public Room Room => _room ?? (_room = new Room
        {
            Name = Name
        });

        private RefCell3D _cell3D;

        [XmlIgnore]
        public RefCell3D Cell3D
        {
            get
            {
                return _cell3D;
            }
            set
            {
                _cell3D = value;
            }
        }

        public string Name { get; set; }

        private string _description;

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public CellConcept()
        {

        }

        public CellConcept(CompositeConcept parent, string name) : base(parent, name)
        {

        }

        public override void UpdateDataFlowRelations()
        {
            
        }

        /// <summary>
        /// Reading Room here also creates it if nothing has accessed it yet.
        /// </summary>
        public void BuildGeometry()
        {
            Room.GenerateElementaryGeometry();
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

        public IEnumerable<ISortableObject> GetSources()
        {
            return new List<ISortableObject>();
        }

    }
}
