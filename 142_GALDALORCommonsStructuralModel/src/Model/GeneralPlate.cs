/*
 * Plate that also carries two plain lists, seam limits tied to the enclosing Panel and limit
 * names, plus an expected bounding box taken from the outer contour. Both lists are created in
 * each constructor. CopyFrom rebuilds them from a source GeneralPlate and then runs the base copy,
 * all inside one initialization scope. Since seam limits are not relational, OnDeserialized has to
 * rebind each of them to the ancestor Panel after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Represents the outer contour, also defines the Panel
    /// </summary>
    public class GeneralPlate : Plate
    {
        #region Properties

        /// <summary>
        /// Entries are plain objects, not relations, so their link to a seam only exists after
        /// AddSeamReference, CopyFrom or OnDeserialized sets it.
        /// </summary>
        public List<PlateSeamLimit> SeamNames { get; private set; }

        public List<string> LimitNames { get; private set; }

        public BoundingBox ExpectedBoundingBox { get; set; }

        #endregion Properties

        /// <summary>
        /// Leaves ExpectedBoundingBox unchanged when there is no outer contour or it is not valid;
        /// the explicit cast throws if GetBoundingBox returns something other than a BoundingBox.
        /// </summary>
        public void SetExpectedBoudingBoxFromOuterContour()
        {
            if (OuterContour != null && OuterContour.IsValid)
            {
                ExpectedBoundingBox = (BoundingBox)OuterContour.GetBoundingBox();
            }
        }

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public GeneralPlate()
        {
            SeamNames = new List<PlateSeamLimit>();
            LimitNames = new List<string>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent node</param>
        /// <param name="name">Concept name</param>
        public GeneralPlate(CompositeConcept parent, string name)
            : base(parent, name)
        {
            SeamNames = new List<PlateSeamLimit>();
            LimitNames = new List<string>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Adds a reference to a replated seam.
        /// </summary>
        /// <param name="name">Name of the seam</param>
        public void AddSeamReference(string name)
        {
            // The Panel is looked up among this plate's ancestors at the moment of the call.
            SeamNames?.Add(new PlateSeamLimit(name, this.GetAncestor<Panel>()));
        }

        /// <summary>
        /// For a source that is not a GeneralPlate only the base copy runs, and both lists keep
        /// their current contents.
        /// </summary>
        public override void CopyFrom(Plate plate, TransformationInfo transInfo, ICopyMappings mapping)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service))
            {
                GeneralPlate plateG = plate as GeneralPlate;
                // The list is replaced, not appended to, so seam limits already on this plate are
                // discarded.
                if (plateG?.SeamNames != null)
                {
                    //Copy seamnames if loaded with internal/basic model
                    SeamNames = new List<PlateSeamLimit>(plateG.SeamNames.Count);
                    foreach (PlateSeamLimit seam in plateG.SeamNames)
                    {
                        SeamNames.Add(seam.CreateCopy(transInfo,mapping));
                    }
                }

                if (plateG?.LimitNames != null)
                {
                    // Limit names go through LimitNameMapper with the source plate's faces and the
                    // copy mapping instead of being copied verbatim.
                    var mappedLimitNames = LimitNameMapper.MapLimitNames(plateG.Faces, mapping, plateG.LimitNames);
                    LimitNames = mappedLimitNames.ToList();
                }

                // The base copy runs last, after both lists have been rebuilt, and still inside
                // the same scope.
                base.CopyFrom(plate, transInfo, mapping);
            }
        }

        protected override void OnDeserialized()
        {
            //Since these are nonrelational properties, relations must be manually built after deserialize
            foreach (var seamname in SeamNames)
            {
                seamname.SetSeamRelation(this.GetAncestor<Panel>());
            }
        }

        #endregion Methods
    }
}
