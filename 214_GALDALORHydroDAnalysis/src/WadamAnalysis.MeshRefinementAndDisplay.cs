/*
 * Holds the mesh-refinement and display settings of a Wadam analysis as serialized, scriptable
 * auto-properties, along with a handler that re-resolves the loading condition reference when
 * model concepts change. The refinement settings are tied to UseMeshRefinementNearFreeSurface
 * through EnableBy, and two of them name validation methods. The display flags are tied to
 * ShowStructureModel, ShowPanelModel or IsRenderOptionsEnabled. A helper turns the analysis Guid
 * into an id string.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;

// ReSharper disable CheckNamespace
namespace GALDALOR.HydroD.Analysis
// ReSharper restore CheckNamespace
{
    public partial class WadamAnalysis : ExecutableConcept, IInputOutputFileProvider
    {
        /// <summary>
        /// Runs on each change to a model concept collection and resolves the LoadingCondition
        /// reference against this analysis, so the reference is looked up again after concepts are
        /// added, removed or replaced.
        /// </summary>
        void ModelConcepts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var lcReference = LoadingCondition;

			ValidationResult localizedValidationResult = null;
            lcReference.Resolve(this);
        }

		/// <summary>
		/// Smoothing count for refinement near the free surface, checked by ValidateMeshSmoothing
		/// and enabled by the same flag as the other refinement settings.
		/// </summary>
		[DataMember]
        [Scriptable(true)]
		[EnableBy("UseMeshRefinementNearFreeSurface")]
		[ValidationMethod("ValidateMeshSmoothing")]
        public int MeshRefinementSmoothing
        {
            get;
            set;
        }

        [DataMember]
		[EnableBy("UseMeshRefinementNearFreeSurface")]
		[Scriptable(true)]
		public bool KeepSharpCornerInMeshRefinement
        {
            get;
            set;
        }

        /// <summary>
        /// Split count is held as a double rather than an int and is checked by
        /// ValidateMeshSplitNumber.
        /// </summary>
        [DataMember]
		[EnableBy("UseMeshRefinementNearFreeSurface")]
		[Scriptable(true)]
		[ValidationMethod("ValidateMeshSplitNumber")]
        public double NumberOfElementsSplitInMeshRefinement
        {
            get;
            set;
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowStructureModel
        {
            get;
            set;
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowPanelModel
        {
            get;
            set;
        }

        [DataMember]
        [Scriptable(true)]
        public bool ShowControlSurface
        {
            get;
            set;
        }

        [DataMember]
        [EnableBy("IsRenderOptionsEnabled")]
        [Scriptable(true)]
        public bool ShowPlates
        {
            get;
            set;
        }

        [DataMember]
        [EnableBy("IsRenderOptionsEnabled")]
        [Scriptable(true)]
        public bool ShrinkPlates
        {
            get;
            set;
        }

        [DataMember]
        [EnableBy("IsRenderOptionsEnabled")]
        [Scriptable(true)]
        public bool ShowPlateEdges
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the plate and node flags, beam display depends on ShowStructureModel instead of
        /// IsRenderOptionsEnabled.
        /// </summary>
        [DataMember]
        [EnableBy("ShowStructureModel")]
        [Scriptable(true)]
        public bool ShowBeams
        {
            get;
            set;
        }

        [DataMember]
        [EnableBy("IsRenderOptionsEnabled")]
        [Scriptable(true)]
        public bool ShowNodes
        {
            get;
            set;
        }

        [DataMember]
        [EnableBy("IsRenderOptionsEnabled")]
        [Scriptable(true)]
        public bool ShowHydroPressureArrows
        {
            get;
            set;
        }

        /// <summary>
        /// Symmetric parts belong to the panel model view, so this flag is enabled by
        /// ShowPanelModel.
        /// </summary>
        [DataMember]
        [EnableBy("ShowPanelModel")]
        [Scriptable(true)]
        public bool ShowSymmetricParts
        {
            get;
            set;
        }

        /// <summary>
        /// An empty Guid gives null; any other Id is formatted with "N", giving 32 hex digits with
        /// no hyphens or braces.
        /// </summary>
        private string GetAnalysisId() { return Id == Guid.Empty ? null : Id.ToString("N"); }

        /// <summary>
        /// Returns true for every argument, null included.
        /// </summary>
        internal static bool IsNotNullFrequency(Nullable<Direction3D> translation)
        {
            return true;
        }
    }
}
