/*
 * Plate group that also owns PlateSeam children, each given one path of type PathPositions,
 * CurvePath, PathClickData or GeneralUVPath. Seams reach the Seams list through AddChild, then get
 * their display name and path. Copying first creates an empty seam for each source seam in
 * dependency order and records the old-to-new mapping. It then fills each seam and refreshes every
 * seam wire against the parent panel's plate topology. After loading, seams are deserialized
 * before plates, and GeneralUVPath seams whose concept model is invalid are dropped.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// A logical group of plates. Contains relations to inner and outer contours,
    /// a relation to panel and to some laminates.
    /// </summary>
    public class GeneralPlateGroup : PlateGroup
    {

        #region Properties

        /// <summary>
        /// Gets the child seams which are used by one or more of the facePlates.
        /// </summary>
        public RelationalList<PlateSeam> Seams => _seams ?? (_seams = new RelationalList<PlateSeam>(this, "Seams", true));
        private RelationalList<PlateSeam> _seams;

        #endregion

        #region Methods

        /// <summary>
        /// Goes through CreatePath, so no undo action is registered, unlike the two "suggested
        /// name" style creators.
        /// </summary>
        public PlateSeam CreatePathPositions(string name, string seamName)
        {
            return CreatePath<PathPositions>(name, seamName);
        }

        /// <summary>
        /// Takes the scriptable name from the parent panel and seam name, and records the new seam
        /// for undo.
        /// </summary>
        public PlateSeam CreatePathPositionsWithSuggestedName(string seamName)
        {
            var namewithStructure = Utilities.GetSuggestedPlateSeamScriptName(ParentPanel,seamName);

            PlateSeam plateSeam = CreateChild<PlateSeam>(namewithStructure, "Geometry");

            // The index Seams.Count - 1 refers to the last seam in Seams once CreateChild has
            // returned; nothing is recorded when no undo-redo service exists.
            this.GetUndoRedoService()?.AddUndoRedoAction(
                new NewInstanceUndoRedoAction(this, Seams, plateSeam, Seams.Count - 1,
                    seamName));

            plateSeam.Name = seamName;
            plateSeam.CreatePath<PathPositions>();
            return plateSeam;
        }

        public PlateSeam CreateCurvePath(string name, string seamName)
        {
            return CreatePath<CurvePath>(name, seamName);
        }

        public PlateSeam CreatePathClickData(string name, string seamName)
        {
            return CreatePath<PathClickData>(name, seamName);
        }

        /// <summary>
        /// Follows the same steps as CreatePathPositionsWithSuggestedName, but gives the seam a
        /// GeneralUVPath.
        /// </summary>
        public PlateSeam CreateGeneralUVPath(string seamName)
        {
            var namewithStructure = Utilities.GetSuggestedPlateSeamScriptName(ParentPanel, seamName);


            PlateSeam plateSeam = CreateChild<PlateSeam>(namewithStructure, "Geometry");

            this.GetUndoRedoService()?.AddUndoRedoAction(new NewInstanceUndoRedoAction(this, Seams, plateSeam, Seams.Count - 1,
                    seamName));

            plateSeam.Name = seamName;
            plateSeam.CreatePath<GeneralUVPath>();
            return plateSeam;
        }

        /// <summary>
        /// The child's scriptable name joins name with this group's ScriptableName, while its
        /// display Name joins name with seamName; for example "S1", group "G", seam "A" gives
        /// "S1_G" and "S1_A".
        /// </summary>
        PlateSeam CreatePath<T>(string name, string seamName) where T: PathDefinition
        {
            PlateSeam plateSeam = CreateChild<PlateSeam>(GetCombinedName(name,ScriptableName), "Geometry");

            plateSeam.Name = GetCombinedName(name,seamName);
            plateSeam.CreatePath<T>();
            return plateSeam;
        }

        /// <summary>
        /// Joins with an underscore only when both parts have text: ("A","B") gives "A_B", ("","B")
        /// gives "B", and two blank parts return name2 as it is.
        /// </summary>
        private static string GetCombinedName(string name1, string name2)
        {
            if (string.IsNullOrWhiteSpace(name1))
                return name2;
            if (string.IsNullOrWhiteSpace(name2))
                return name1;

            return name1 + "_" + name2;
        }

        /// <summary>
        /// Add a child node
        /// </summary>
        /// <param name="concept">Concept to add</param>
        protected override void AddChild(Concept concept)
        {
            // Every concept, seam or not, is still passed on to the base implementation.
            PlateSeam seam = concept as PlateSeam;
            if (seam != null)
            {
                Seams.Add(seam);
            }

            base.AddChild(concept);
        }

        /// <summary>
        /// Every seam must have a Path here; with no parent panel a null topology is passed.
        /// </summary>
        internal void UpdateSeamWires()
        {
            foreach (PlateSeam seam in Seams)
            {
                seam.Path.UpdateWire(ParentPanel?.PlateTopology);
            }
        }

        #endregion

        #region Constructors

        public GeneralPlateGroup()
        {
        }

        public GeneralPlateGroup(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion

        /// <summary>
        /// Seams are copied before the base copy, so any seam pairs recorded in mapping already
        /// exist when the base copy runs.
        /// </summary>
        public override void CopyFrom(PlateGroup group, TransformationInfo transInfo, ICopyMappings mapping)
        {
            CopySeams(group, transInfo, mapping);
            base.CopyFrom(group, transInfo, mapping);
        }

        private void CopySeams(PlateGroup group, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (!(group is GeneralPlateGroup plGroup))
                return;

            // New seams are created in dependency order and keyed by their original; a path type
            // InitializeSeamCopy does not handle maps to null, and a repeated seam would make
            // ToDictionary throw.
            var initializedSeams = plGroup.Seams
                .ToListSortedByDependency()
                .ToDictionary(s => s, s => InitializeSeamCopy(s, mapping));

            // Filling starts only after every new seam exists, and the null entries are skipped.
            foreach (PlateSeam seam in plGroup.Seams)
            {
                initializedSeams[seam]?.CopyFrom(seam, transInfo, mapping);
            }

            UpdateSeamWires();

        }

        /// <summary>
        /// CurvePath and PathPositions copies keep the original Name because the second name part
        /// is empty; GeneralUVPath copies get a panel-based scriptable name; any other path type
        /// yields null and nothing is mapped.
        /// </summary>
        private PlateSeam InitializeSeamCopy(PlateSeam originalSeam, ICopyMappings mapping)
        {
            PlateSeam newSeam = null;

            if (originalSeam.Path is CurvePath)
            {
                newSeam = CreateCurvePath(originalSeam.Name, "");
            }
            else if (originalSeam.Path is GeneralUVPath)
            {
                newSeam = CreateGeneralUVPath(originalSeam.Name);
            }
            else if (originalSeam.Path is PathPositions)
            {
                newSeam = CreatePathPositions(originalSeam.Name, "");
            }

            if (newSeam != null && mapping != null)
            {
                mapping.AddNewMapping<PlateSeam>(originalSeam, newSeam);
            }

            return newSeam;
        }

        /// <summary>
        /// Seams are restored first because deserializing a plate adds its referenced seam names to
        /// them, and invalid UV seams are removed only after both steps.
        /// </summary>
        protected override void OnDeserialized()
        {
            foreach (var plateSeam in Seams)
            {
                ((IRelationalObject)plateSeam).OnDeserialized();
            }

            //Deserializing plate will add referenced seamNames to seams
            foreach (var plate in Plates)
            {
                ((IRelationalObject)plate).OnDeserialized();
            }

            DeleteInvalidSeams();

        }

        private void DeleteInvalidSeams()
        {
            // Iterates over a snapshot because Seams is modified inside the loop.
            foreach (PlateSeam seam in Seams.ToArray())
            {
                if (seam.Path is GeneralUVPath generalUVPath && !generalUVPath.IsConceptModelValid())
                {
                    Seams.Remove(seam);
                }
            }
        }

        /// <summary>
        /// Always answers false, so removing plates never asks for this group to be deleted.
        /// </summary>
        internal override bool DeleteGroupAfterPlateDeleted()
        {
            return false;
        }
    }
}
