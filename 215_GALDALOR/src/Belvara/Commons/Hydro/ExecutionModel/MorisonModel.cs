using System.Collections.Generic;
using GALDALOR.Belvara.Commons.ElementModel;
using GALDALOR.Belvara.Commons.Geometry.Evaluation;
using GALDALOR.Belvara.Commons.Hydro.Analysis.ElementModel;
using GALDALOR.Belvara.Commons.Hydro.ExecutionModel.Contexts;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A (very basic) hydrodynamic structure model built from a SuperElementModel.
    /// </summary>
    public class MorisonModel : FemModel
    {
        #region Constructors
        /// <summary>
        /// Creates new Morison model
        /// </summary>
        public MorisonModel()
        {
        }

        /// <summary>
        /// Creates a new Morison model for dublicate.
        /// </summary>
        public MorisonModel(SuperElementModel model):base(model)
        {

        }
        #endregion

        /// <summary>
        /// Sections listed here are left out of the triangular mesh so that they can be handled as
        /// slender members.
        /// </summary>
        private List<GALDALOR.Belvara.Commons.Hydro.Analysis.ElementModel.MorionsSectionData> _nonBuoyancySectionList;

        /// <summary>
        /// Non-buoyant tube/cylinders for Morison extensions
        /// </summary>
        public List<MorionsSectionData> NonBuoyancySectionList
        {
            get { return _nonBuoyancySectionList; }
            set { _nonBuoyancySectionList = value; }
        }

        private List<SphereData> _buoyancySphereList;
        /// <summary>
        /// Buoyant spheres for Morison extensions
        /// </summary>
        public List<SphereData> BuoyancySphereList
        {
            get { return _buoyancySphereList; }
            set { _buoyancySphereList = value; }
        }

        #region Public Methods ======================================================
        /// <summary>
        /// Creates a triangular mesh for this model
        /// </summary>
        public TriangularMesh3D GetMesh()
        {
            // Without an underlying model there is nothing to mesh, so the caller receives null.
            if (this.HasModel)
            {
                // create a wire frame model from the models (i.e., discard line elements)
                var excludeSectionsDict = new Dictionary<int, List<string>>();
                // One list is shared by every super element, so adding a section id here excludes
                // it from all of them.
                var allBeamSections = new List<string>();

                // Exclude all beam sections from morison section data.
                if (NonBuoyancySectionList != null)
                {
                    // Duplicate section ids are added as they come; this does not matter because
                    // the list is only used for membership tests.
                    foreach (var morionsSectionData in NonBuoyancySectionList)
                    {
                        allBeamSections.Add(morionsSectionData.SectionId);
                    }
                }
                // Only the first entry per super element id is kept, which avoids the exception
                // Dictionary.Add throws on a duplicate key.
                foreach (var se in Model.GetSuperElements())
                {
                    if (!excludeSectionsDict.ContainsKey(se.Id))
                    {
                        excludeSectionsDict.Add(se.Id, allBeamSections);
                    }
                }

                // Default beam mesh options are used; the builder collects the triangles from
                // every super element in the hierarchy walk.
                var meshOptions = new BeamMeshOptions();
                var builder = new TriangularMesh3DBuilder();
                // the dictionary excludeSectionsDict is tested for typeElement=BEAM and excluded if the sectionId is in the list
                Model.WalkHiearchy((shn, se, t) =>
                {
                    // The null last argument and the shared builder mean each element appends its
                    // triangles to one common mesh.
                    se.CreateTriangularMesh(t, builder, meshOptions, excludeSectionsDict, null);
                });
                // *2 since model is primarily currently just half the structure (due to FemModel class inheritance)
                return builder.GetMesh().MirrorXZ(true).Scale(2, 2, 2);
            }
            return null;
        }
        #endregion
    }
}
