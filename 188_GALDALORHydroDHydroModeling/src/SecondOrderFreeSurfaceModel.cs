/*
 * Free-surface concept for second-order wave loads that refers to an element model and draws it
 * through the base class. The ElementModel reference is resolved on each read, and GetModel and
 * GetElementModel go through it. Radius helpers derive half-extents from the model's bounds, using
 * the full extent along an axis with symmetry. GetNumberOfOuterRadiusPanels compares those radii
 * and counts plates with a point on a circle of the mean radius about the origin. Dependencies are
 * the element model plus, under a MultiBodyModel, each body.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using QuantityTypes;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Concept that is used (child of loading condition) in combination with an element model when second order wave load is calculated
    /// </summary>
    [RequiredParent(typeof(LoadingCondition), typeof(MultiBodyModel))]
    [ConceptMultiplicity(0, 1)]
    [ConceptIndex(1)]
    public class SecondOrderFreeSurfaceModel : FreeSurfaceModelBase, ICombinableElementModelBasedConcept
    {
        #region Serialized properties

        /// <summary>
        /// Choices come from ElementModelList. The reference is required and the model must have
        /// load case 1.
        /// </summary>
        [DataMember]
        [ItemsSourceProperty(nameof(ElementModelList))]
        [RequiredReference]
        [ValidElementModel(RequireLoadCase1 = true)]
        [Scriptable(true)]
        public Reference<IElementModelConcept> ElementModel
        {
            get
            {
                // The stored reference is resolved before it is returned, so a read may update the
                // field.
                ResolveReference(ref this.elementModel);
                return this.elementModel;
            }
            set
            {
                SetReference(ref this.elementModel, value, visualChange: true);
            }
        }
        #endregion

        private Reference<IElementModelConcept> elementModel;

        public SecondOrderFreeSurfaceModel() : base() { }

        public SecondOrderFreeSurfaceModel(CompositeConcept parent, string name) : 
            base(parent, name)
        {
        }

        /// <summary>
        /// The element model comes first; bodies follow only when the concept sits under a
        /// MultiBodyModel.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return ElementModel.Value;

            if (IsChildToMultiBodyModel == true)
            {
                var multiBodyModel = this.FindParent<MultiBodyModel>();
                foreach (var body in multiBodyModel.Bodies)
                {
                    yield return body;
                }
            }
        }

        /// <summary>
        /// After the base handling, a changed IElementModelConcept source replaces the reference
        /// with one parsed from its Id.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is IElementModelConcept)
            {
                ElementModel = Reference<IElementModelConcept>.Parse(source.Id);
            }
        }

        /// <summary>
        /// Throws ConceptException without an element model. It returns 1 when the X and Y radii
        /// differ by more than 1% of their mean, and 0 when the model is null. Otherwise it counts
        /// plates with a point within 1% of that mean radius from the origin. Example: rX 10 m and
        /// rY 9 m give radius 9.5 m and difference 1 m, which exceeds 0.095 m, so the result is 1.
        /// </summary>
        public int GetNumberOfOuterRadiusPanels()
        {
            int noOuterPanels = 0;
            Reference<IElementModelConcept> elementModel = ElementModel;
            if (!elementModel.HasValue)
            {
                throw new ConceptException(this, LocalizationKeys.CannotFindElementModelFromSecondOrderFreeSurfaceModel);
            }

            Length rX = GetRadiusX();
            Length rY = GetRadiusY();
            // Relative tolerance: both comparisons use 0.01 times the mean radius, not an absolute
            // length.
            double tor = 0.01; // tolerance
            Length radius = (rX + rY) / 2;
            Length diffRadius = rX - rY;

            // Absolute value, so the order of rX and rY does not matter.
            if (diffRadius.Value < 0)
            {
                diffRadius = -diffRadius;
            }

            if (diffRadius > tor * radius)
            {
                return 1;
            }

            SuperElementModel seModel = elementModel.Value.GetModel();
            if (seModel == null)
            {
                return 0;
            }

            Vector3D localTranslation = Vector3D.Zero;
            // Super elements are traversed with a zero local translation; each plate's points come
            // from plate.GetPoints(se).
            seModel.TraverseSuperElements(false, false, localTranslation,
            (shn, se, transform) =>
            {
                foreach (var plate in se.Plates)
                {
                    foreach (Point3D plP in plate.GetPoints(se))
                    {
                        // The plain distance is scaled by Length.Metre to compare with the radius.
                        Length oriDist = plP.DistanceTo(Point3D.Origin) * Length.Metre;
                        Length diff = radius - oriDist;

                        if (diff.Value < 0)
                        {
                            diff = -diff;
                        }

                        if (diff < tor * radius)
                        {
                            noOuterPanels++;
                            // Stops at the first matching point, so each plate adds at most one to
                            // the count.
                            break;
                        }
                    }
                }
            });

            return noOuterPanels;
        }

        /// <summary>
        /// Returns 0 m without an element model. Example: a bounds SizeX of 40 gives 20 m without
        /// YZ symmetry and 40 m with it.
        /// </summary>
        public Length GetRadiusX()
        {
            Reference<IElementModelConcept> elementModel = ElementModel;
            Length retval = Length.Metre;
            if (!elementModel.HasValue)
            {
                return 0 * retval;
            }

            double bodX = elementModel.Value.Bounds.SizeX;

            if (!IsSymmetryYZ)
            {
                // Not symmetry so get half, X middle point in 0
                return bodX * retval / 2;
            }
            else
            {
                return bodX * retval;
            }
        }

        /// <summary>
        /// Same rule along Y, using SizeY and XZ symmetry. Example: SizeY 12 gives 6 m without XZ
        /// symmetry and 12 m with it.
        /// </summary>
        public Length GetRadiusY()
        {
            Reference<IElementModelConcept> elementModel = ElementModel;
            Length retval = Length.Metre;
            if (!elementModel.HasValue)
            {
                return 0 * retval;
            }

            double bodY = elementModel.Value.Bounds.SizeY;

            if (!IsSymmetryXZ)
            {
                // Not symmetry so get half, Y middle point in 0
                return bodY * retval / 2;
            }
            else
            {
                return bodY * retval;
            }
        }

        [Browsable(false)]
        public IEnumerable<IElementModelConcept> ElementModelList
        {
            get
            {
                // The predicate passed to the helper returns false for every element model.
                return ElementModelHelper.GetCandidateComposableElementModels<SecondOrderFreeSurfaceModel>(this, (IElementModel e) => false);
            }
        }

        /// <summary>
        /// Null when the reference has no value, which makes the base RenderModel draw nothing.
        /// </summary>
        protected override SuperElementModel GetModel()
        {
            return ElementModel.Value?.GetModel();
        }

        public IElementModelConcept GetElementModel()
        {
            return ElementModel.Value;
        }

        private enum LocalizationKeys
        {
            CannotFindElementModelFromSecondOrderFreeSurfaceModel
        }
    }
}
