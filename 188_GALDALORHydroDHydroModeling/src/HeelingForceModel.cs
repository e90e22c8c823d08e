using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Represents a model for calculating heeling forces, optionally associated with an element model.
    /// </summary>
    /// <remarks>
    /// This class holds heeling moment concepts such as <see cref="ShapeCoefficientWindHeelingMoments"/> and a
    /// <see cref="ThrusterForce"/>, which compute forces due to wind or other loads acting on a structure.
    /// </remarks>
    [RequiredParent(typeof(HydroModel))]
    public class HeelingForceModel : CompositeConcept, ICombinableElementModelBasedConcept
    {
        /// <summary>
        /// Enumeration for localization keys of validation methods used in the context of heeling force calculation.
        /// </summary>
        public enum LocalizationKeys
        {
            InvalidElementModel,
            MissingElementModel
        }

        Reference<IElementModelConcept> elementModel;

        Direction3D? translation;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeelingForceModel"/> class.
        /// </summary>
        public HeelingForceModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeelingForceModel"/> class with a specified parent and name.
        /// </summary>
        public HeelingForceModel(CompositeConcept parent, string name) : base(parent, name) { }

        /// <summary>
        /// Gets the candidate element models that can be referenced.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<IElementModelConcept> ElementModelList
        {
            get
            {
                // The filter always returns false, so no candidate is excluded beyond what the
                // helper itself applies.
                return ElementModelHelper.GetCandidateComposableElementModels(this, _ => false);
            }
        }

        /// <summary>
        /// Represents an association to an element model.
        /// </summary>
        [ValidationMethod("ValidateElementModel")]
        [Scriptable(true), DataMember]
        public Reference<IElementModelConcept> ElementModel
        {
            get
            {
                ResolveReference(ref elementModel);
                return elementModel;
            }
            set
            {
                SetElementModel(value);
            }
        }

        /// <summary>
        /// Represents a wrapper of the <see cref="ElementModel"/> property which also updates any shape coefficients.
        /// </summary>
        [ValidationMethod("ValidateElementModel")]
        [XmlIgnore, Scriptable(false)]
        public Reference<IElementModelConcept> ElementModelWithShapeCoefficients
        {
            get => this.ElementModel;
            set
            {
                // Setting the reference and refreshing the shape coefficients share one
                // transaction, so both are committed together.
                using (var t = BeginTransaction())
                {
                    ElementModel = value;
                    UpdateShapeCoefficients();
                    t.Complete();
                }

                // Raised after the transaction so listeners read the committed reference.
                RaisePropertyChanged(nameof(ElementModelWithShapeCoefficients));
            }
        }

        /// <summary>
        /// Updates the shape coefficients of the first shape coefficient wind heeling moments, if any.
        /// </summary>
        private void UpdateShapeCoefficients()
        {
            // Only the first shape coefficient moment set is refreshed; any further ones keep
            // their current coefficients.
            var shapeCoefficientMoments = GetWindHeelingMoments()?.OfType<ShapeCoefficientWindHeelingMoments>().FirstOrDefault();
            shapeCoefficientMoments?.UpdateShapeCoefficients();
        }

        /// <summary>
        /// Sets the element model reference and requests an update when it changed.
        /// </summary>
        private void SetElementModel(Reference<IElementModelConcept> value)
        {
            // Before services exist, for example while loading, the reference is stored with no
            // transaction and no update request.
            if (!this.AreServicesInitialized())
            {
                SetReference(ref elementModel, value, nameof(ElementModel), PropertyChangedFlags.Serializable | PropertyChangedFlags.AffectsRender);
                this.RaiseRenderRequest(false);
                return;
            }

            using (var t = BeginTransaction())
            {
                // Nothing is committed when the reference did not change, so setting the same
                // model again leaves no transaction and no update.
                if (SetReference(ref elementModel, value, nameof(ElementModel), PropertyChangedFlags.Serializable | PropertyChangedFlags.AffectsRender)
                    && this.AreServicesInitialized())
                {
                    RequestUpdate();
                    t.Complete();
                    // Bindings on the async wrapper read ElementModel, so they are told about the
                    // change here.
                    RaisePropertyChanged(nameof(ElementModelAsync));
                }
            }
        }

        /// <summary>
        /// Represents a wrapper of the <see cref="ElementModel"/> property which sets the value in background.
        /// </summary>
        [XmlIgnore]
        [ValidationMethod("ValidateElementModel")]
        [ItemsSourceProperty(nameof(ElementModelList))]
        public Reference<IElementModelConcept> ElementModelAsync
        {
            get => this.ElementModel;
            set
            {
                if (!this.AreServicesInitialized())
                {
                    ElementModel = value;
                    return;
                }

                // With services running, the set happens on a background task and returns at once;
                // the value shows up on ElementModel later.
                Task.Factory.StartNew(() =>
                {
                    ElementModel = value;
                });
            }
        }

        /// <summary>
        /// Gets a value indicating whether a child concept requires an element model.
        /// </summary>
        private bool IsElementModelRequired
        {
            get
            {
                // An element model is mandatory as soon as any of these child kinds is present,
                // for validation and for CreateContext.
                return GetChildren().Any(c => c is ShapeCoefficientWindHeelingMoments
                                              || c is ProjectedAreaWindHeelingMoments
                                              || c is ThrusterForce
                                              || c is UserDefinedWindHeelingForces);
            }
        }

        /// <summary>
        /// Gets the element model concept.
        /// </summary>
        public IElementModelConcept GetElementModel()
        {
            return ElementModel.Value;
        }


        public IEnumerable<IWindHeelingMoments> GetWindHeelingMoments()
        {
            return this.GetDescendants<IWindHeelingMoments>();
        }

        /// <summary>
        /// Gets the structure model of the referenced element model.
        /// </summary>
        public SuperElementModel GetModel()
        {
            // An unset reference gives null rather than an exception, so callers can test for a
            // missing model.
            if (!ElementModel.HasValue)
            {
                return null;
            }

            // The reference value is assumed to also implement IElementModel; any other type makes
            // the cast throw.
            var linear = ElementModel.Value.GetModel();
            if (linear == null)
            {
                return null;
            }

            return linear;
        }

        public Direction3D? GetTranslation()
        {
            return Translation;
        }

        public string GetStructureModelInfo()
        {
            if (!ElementModel.HasValue)
            {
                return string.Empty;
            }

            return ElementModel.Value.GetModelInfo();
        }

        /// <summary>
        /// Gets the heeling force model context.
        /// </summary>
        public List<HeelingForceContext> CreateContext(Density airDensity, bool throwExceptions = true)
        {
            // When a child needs a model and none is usable, this either throws or returns null,
            // not an empty list.
            if (IsElementModelRequired && GetModel() == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.MissingElementModel);
                }

                return null;
            }

            // At most one thruster is allowed, and it is shared by every context built below.
            var thruster = FindFirst<ThrusterForce>();

            var moments = GetWindHeelingMoments();
            var heelingForceContexts = new List<HeelingForceContext>();
            if (moments != null)
            {
                foreach (var windHeelingMoments in moments)
                {
                    // One context is built for each wind heeling moment, so with no moments the
                    // result is an empty list even when a thruster exists.
                    heelingForceContexts.Add(new HeelingForceContext()
                    {
                        ThrusterForceContext = thruster?.CreateContext(false),
                        StructureModel = GetModel() != null
                            ? new StructureModel(GetModel())
                            {
                                StructureModelInfo = GetStructureModelInfo(),
                                Translation = GetTranslation()
                            }
                            : null,
                        WindHeelingMomentsContext = windHeelingMoments?.CreateContext(airDensity, false)
                    });
                }
            }
            return heelingForceContexts;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is IElementModel)
            {
                // When a referenced element model changes state, the reference is set again from
                // its id, which goes through SetElementModel and may request an update.
                ElementModel = Reference<IElementModelConcept>.Parse(source.Id);
            }
        }

        #region Update

        /// <summary>
        /// Updates the model with a suspended journal service.
        /// </summary>
        protected override void Update(CancellationToken cancellationToken)
        {
            // Journaling is suspended so changes made during the update are not recorded as user
            // edits.
            using (GetJournalService().Suspend())
            {
                base.Update(cancellationToken);
                RaisePropertyChanged(nameof(ElementModelList));
            }
        }

        /// <summary>
        /// Gets the collection of dependencies for this instance.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            // This dereferences the value even when the reference is empty.
            yield return ElementModel.Value;
        }

        #endregion

        private ValidationResult ValidateElementModel(string propertyName, object value)
        {
            // An empty reference is only allowed when no child concept needs a model.
            if (!IsElementModelRequired && value is Reference<IElementModelConcept> r && !r.HasValue)
            {
                return ValidationResult.Success;
            }

            // mandatory when moment attached
            if (value is Reference<IElementModelConcept> r1)
            {
                if (!r1.HasValue)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.MissingElementModel);
                }

                // A model that is set but gives no structure model is reported as invalid rather
                // than missing.
                if (r1.Value.GetModel() == null)
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidElementModel);
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Gets or sets translation of the coordinates of the structure.
        /// </summary>
        [DataMember]
        [Optional]
        [Scriptable(true)]
        public Direction3D? Translation
        {
            get => translation;
            set
            {
                SetValue(ref translation, value, PropertyChangedFlags.Serializable | PropertyChangedFlags.AffectsRender, nameof(Translation));
            }
        }
    }
}
