/*
 * Holds the plates of one panel's plate group and manages creating, copying, renaming and undo
 * logging for them. The three Create methods build plates through CreateChild, using a scriptable
 * name suggested from the parent panel. AddChild collects any Plate child into the lazily created
 * Plates list, which the other members read. CopyFrom copies validity and then rebuilds general
 * and indexed-face plates one by one, recording old-to-new pairs in the mapping. Undo helpers
 * bundle added or removed plates into one composite action, and detaching clears each plate's
 * graphics tag.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Helpers;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using System.Xml.Serialization;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Class for plate geometry within panels
    /// </summary>
    [XmlInclude(typeof(PlateStrake))]
    [XmlInclude(typeof(GeneralPlateGroup))]
    [XmlInclude(typeof(PlateGroupIndexedFace))]
    public abstract class PlateGroup : ScantlingsObjectBase
    {
        /// <summary>
        /// Backing field for Plates; it stays null until Plates is first read.
        /// </summary>
        private RelationalList<Plate> _plates;

        /// <summary>
        /// Return true if plates group should be deleted after it does not contain any plates.
        /// It is valid for General plate group (default) and for Plate group with topology faces (BTA objects).
        /// It is invalid for Strake and its plates.
        /// </summary>
        internal abstract bool DeleteGroupAfterPlateDeleted();

        /// <summary>
        /// Created on first access, with this group as owner and "Plates" as relation name, so
        /// every member reading Plates gets a list even on a freshly deserialized group.
        /// </summary>
        public RelationalList<Plate> Plates => _plates ?? (_plates = new RelationalList<Plate>(this, "Plates", true));

        /// <summary>
        /// Create a new plate within plategroup
        /// </summary>
        /// <param name="name">Name of plate</param>
        public GeneralPlate CreateGeneralPlate(string name)
        {
            // The scriptable name joins the plate name and the group's ScriptableName and passes
            // it to the panel-level suggestion helper; for example, name "P1" in group "G" is
            // suggested from "P1_G".
            GeneralPlate plate = CreateChild<GeneralPlate>(
                Utilities.GetSuggestedPlateScriptableName(ParentPanel, name + "_" + ScriptableName),
                "Geometry", false);

            // Logged only when an undo/redo service exists; the action records the plate at index
            // Plates.Count - 1, the last slot of the list.
            GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Plates, plate, Plates.Count - 1, name));

            // The display name is the plain name, without the group suffix used in the scriptable
            // name.
            plate.Name = name;
            return plate;
        }

        /// <summary>
        /// The face index is stored as given, -1 included, and is only resolved against the panel's
        /// topology faces in PlateGroupIndexedFace.UpdateRelations.
        /// </summary>
        public PlateIndexedFace CreateIndexedPlate(string name, int indexFace)
        {
            PlateIndexedFace plate = CreateChild<PlateIndexedFace>(
                Utilities.GetSuggestedPlateScriptableName(ParentPanel, name + "_" + ScriptableName),
                "Geometry", false);

            plate.Name = name;
            plate.IndexFace = indexFace;
            return plate;
        }

        /// <summary>
        /// Create a new plate within plategroup
        /// </summary>
        /// <param name="name">Name of plate</param>
        /// <param name="seamName">Name of plate seam positioned at the end of the plate</param>
        public PlateStrakePlate CreatePlateStrakePlate(string name, string seamName)
        {
            PlateStrakePlate plate = CreateChild<PlateStrakePlate>(
                Utilities.GetSuggestedPlateScriptableName(ParentPanel, name + "_" + ScriptableName),
                "Geometry", false);

            plate.Name = name;

            // A seam is attached only when the name has non-whitespace content; null, empty or
            // blank names leave SeamEnd unset.
            if (!string.IsNullOrEmpty(seamName) && !string.IsNullOrWhiteSpace(seamName))
            {
                // Without a workspace service the raw seam name doubles as the scriptable name;
                // otherwise the workspace suggests a concept name from it.
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                PathPositions seam = new PathPositions { Name = seamName, ScriptableName = workspaceService != null ? workspaceService.CurrentWorkspace.SuggestConceptName(seamName) : seamName };
                plate.SeamEnd = seam;
            }
            
            return plate;
        }
        /// <summary>
        /// Children that are not plates are ignored, so only plates enter the Plates list.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            if (concept is Plate plate)
            {
                Plates.Add(plate);
            }
        }
        public PlateGroup() { }
        public PlateGroup(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Excluded from XML, so it is null after deserialization until assigned; the Create
        /// methods pass it to the name suggestion helper.
        /// </summary>
        [XmlIgnore]
        public Panel ParentPanel { get; set; }

        public virtual void CopyFrom(PlateGroup group, TransformationInfo transInfo, ICopyMappings mapping)
        {
            // The scope wraps the whole copy with this group's undo, data-flow, journal and
            // geometry services, so every plate created below is made inside it.
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service, null))
            {
                Validity = group.Validity;
                CopyPlates(group, transInfo, mapping);
            }
        }

        /// <summary>
        /// Only GeneralPlate and PlateIndexedFace sources are copied; other plate types, such as
        /// PlateStrakePlate, produce nothing. Each new plate is created, filled from its source,
        /// and then paired with it in the mapping when a mapping is given.
        /// </summary>
        private void CopyPlates(PlateGroup group, TransformationInfo transInfo, ICopyMappings mapping)
        {
            // Iterate based on plate type...
            foreach (Plate copyPlate in group.Plates)
            {
                if (copyPlate is GeneralPlate copyGeneralPlate)
                {
                    var generalPlate = CreateGeneralPlate(copyGeneralPlate.Name);

                    generalPlate.CopyFrom(copyGeneralPlate, transInfo, mapping);

                    mapping?.AddNewMapping(copyPlate, generalPlate);
                }

                if (copyPlate is PlateIndexedFace copyIndexedPlate)
                {
                    var indexedPlate = CreateIndexedPlate(copyIndexedPlate.Name, copyIndexedPlate.IndexFace);

                    indexedPlate.CopyFrom(copyIndexedPlate, transInfo, mapping);

                    mapping?.AddNewMapping(copyPlate, indexedPlate);
                }
            }
        }
        /// <summary>
        /// True when a strake-plate end seam has a panel-referenced position whose reference panel
        /// is one of the given panels.
        /// </summary>
        public bool HasReferencesToAnyOfPanels(List<Panel> panels)
        {
            // Only strake plates carry end seams here, so other plate types are skipped.
            foreach (PlateStrakePlate plate in Plates.OfType<PlateStrakePlate>())
            {
                if (plate.SeamEnd is PathPositions seamEnd)
                {
                    foreach (var pos in seamEnd.Positions)
                    {
                        // A position counts only when it is referenced to a panel and that panel's
                        // name matches a name in the list; the first match returns true.
                        if (pos.ReferenceObject.Value == DistanceReferenceObject.Panel && panels.Any(p => p.Name == pos.StructureReference.PanelName))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Wraps the added and removed plates in one composite action and hands it to the undo
        /// service.
        /// </summary>
        internal void CreateCompositePlatesCollectionChangedUndoRedoAction(string command, List<Plate> addedPlates, Dictionary<int, Plate> removedPlates)
        {
            var undoRedoAction = new CompositePlatesCollectionChangedUndoRedoAction(this, command);

            undoRedoAction.AddActions(addedPlates, removedPlates);

            undoRedoAction.AddToService();
        }


        /// <summary>
        /// Creates composite UndoRedoAction that groups Plates creation log into one undo/redo operation
        /// </summary>
        internal void CreateAddPlatesUndoRedoAction(List<ResultItem> results)
        {
            List<Plate> createdPlates = new List<Plate>();
            // Results that did not complete, or that produced something other than a Plate, are
            // left out.
            foreach (ResultItem item in results)
            {
                if (item.Status == ResultStatus.Completed)
                {
                    if (item.ObjectCreated is Plate createdPlate)
                    {
                        createdPlates.Add(createdPlate);
                    }
                }
            }

            // No action is logged when nothing was created; otherwise the command text reads, for
            // example, "G1.CreatePlates();" for a ScriptableName of G1.
            if (createdPlates.Count > 0)
            {
                CreateCompositePlatesCollectionChangedUndoRedoAction(ScriptableName + ".CreatePlates();", createdPlates, null);
            }
        }


        /// <summary>
        /// Renumbers strake plates by their list position and names each end seam after its plate.
        /// </summary>
        internal void UpdatePlateSeamNames()
        {
            for (int i = 0; i < Plates.Count; i++)
            {
                PlateStrakePlate plate = Plates[i] as PlateStrakePlate;
                if (plate != null)
                {
                    //rename plate
                    plate.Name = Name + "_" + (i + 1);
                    // Example: in group "S", a strake plate at index 1 becomes "S_2" and its seam
                    // "SeamS_2", because the seam name reads the plate name after renaming.
                    // Non-strake plates keep their names but still use up an index.
                    if (plate.SeamEnd != null)
                    {
                        //rename seam
                        plate.SeamEnd.Name = "Seam" + Plates[i].Name;
                    }
                }
            }
        }

        /// <summary>
        /// Base detaching runs first, then every plate drops its graphics tag.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            foreach (Plate plate in this.Plates)
            {
                plate.TagForGraphicModel = null;
            }
        }

        /// <summary>
        /// A plate counts as valid here when it has at least one face and its validity is anything
        /// but Error, so warnings still pass.
        /// </summary>
        public IEnumerable<Plate> GetValidPlates()
        {
            return Plates.Where(p => p.Faces.Count > 0 && p.Validity != EnumValidation.Error);
        }
    }
}
