/*
 * Defines a plate group whose plates each point at a face of the panel's plate topology by index,
 * and the matching plate type. UpdateRelations must be called with the owning panel to turn each
 * stored index into actual faces, and the group is deleted once its last plate goes.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class PlateGroupIndexedFace : PlateGroup
    {
        public PlateGroupIndexedFace() { }
        public PlateGroupIndexedFace(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Rebuilds Faces from scratch for every indexed plate, so calling it again after a
        /// topology change replaces stale faces. Example: IndexFace 2 with three topology faces
        /// takes the third face; with only two faces it throws.
        /// </summary>
        public void UpdateRelations(Panel panel)
        {
            foreach (var plate in Plates)
            {
                if (plate is PlateIndexedFace lPlate)
                {
                    lPlate.Faces.Clear();

                    // -1 selects every face that is not a cutout face.
                    if (lPlate.IndexFace == -1)
                    {
                        // Assume -1 is all faces
                        lPlate.Faces.AddRange(panel.PlateTopology.Faces.Where(f => !f.IsCutCutoutFace));
                    }
                    else
                    {
                        if (panel.PlateTopology.Faces == null || lPlate.IndexFace >= panel.PlateTopology.Faces.Count)
                        {
                            throw new Exception("No faces detected on panel plate topology");
                        }
                        lPlate.Faces.Add(panel.PlateTopology.Faces[lPlate.IndexFace]);
                    }
                }
            }
        }

        internal override bool DeleteGroupAfterPlateDeleted()
        {
            return true;
        }
    }
    public class PlateIndexedFace : Plate
    {
        public PlateIndexedFace() : base() { }

        public PlateIndexedFace(CompositeConcept parent, string name) : base(parent, name) { }

        public int IndexFace { get; set; }
        /// <summary>
        /// After registering its own reference, the plate is made a reference of its parent when
        /// that parent is a PlateGroup.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            AddReference(T);
            (this.GetParent() as PlateGroup)?.AddReference(this);
        }

        public override void CopyFrom(Plate plate, TransformationInfo transInfo, ICopyMappings mapping)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service, null))
            {
                // The face index is taken over only when the source is also an indexed plate;
                // other sources leave it unchanged before the base copy runs.
                if (plate is PlateIndexedFace iPlate)
                {
                    IndexFace = iPlate.IndexFace;
                }

                base.CopyFrom(plate, transInfo, mapping);
            }
        }
    }
}
