/*
 * Describes a body placed in a multi-body model: it links a hydro model and one of that model's
 * loading conditions, and positions the body in the horizontal plane by an X/Y translation and a
 * rotation about Z. The chosen hydro model supplies the list of selectable loading conditions, and
 * changing it clears the loading condition. Translation and rotation are combined into
 * transformation matrices, and the same values decide whether the panel model's symmetry planes
 * survive the placement.
 */
namespace GALDALOR.HydroD.HydroModeling;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using OBBEBEX.One.Geometry;

[RequiredParent(typeof(MultiBodyModel))]
[InvisibleChild]
public class Body : Concept {
    private Reference<HydroModel> hydroModel;
    private Reference<LoadingCondition> loadingCondition;
    private Length translationX;
    private Length translationY;
    private Angle rotationZ;
    private HydroModelType type;

    public Body() {}

    public Body(CompositeConcept parent, string name) : base(parent, name) {}

    [Browsable(false)]
    public IEnumerable<Reference<HydroModel>> HydroModels => GetWorkspace()?.CreateReferenceList<HydroModel>() ?? Array.Empty<Reference<HydroModel>>();

    [Browsable(false)]
    public IEnumerable<Reference<LoadingCondition>> LoadingConditions {
        get {
            var loadingConditions = new List<Reference<LoadingCondition>>();
            // The property getter resolves the reference before HasValue is checked; with no hydro
            // model set the list stays empty.
            var hydroModelReference = HydroModel;
            if(hydroModelReference.HasValue) {
                loadingConditions.AddRange(hydroModelReference.Value.CreateReferenceList<LoadingCondition>());
            }

            return loadingConditions;
        }
    }

    [DataMember]
    [ItemsSourceProperty(nameof(HydroModels))]
    [Scriptable(true)]
    public Reference<HydroModel> HydroModel {
        get {
            ResolveReference(ref hydroModel);
            return hydroModel;
        }
        set {
            var oldValue = hydroModel;

            // Only a real change notifies LoadingCondition and clears it, because the old loading
            // condition came from the previous hydro model's list.
            if(SetReference(ref hydroModel, value)) {
                RaisePropertyChanged(nameof(LoadingCondition));
                OnHydroModelChanged(oldValue, value);
            }
        }
    }

    [DataMember]
    [ItemsSourceProperty(nameof(LoadingConditions))]
    [Scriptable(true)]
    public Reference<LoadingCondition> LoadingCondition {
        get {
            ResolveReference(ref loadingCondition);
            return loadingCondition;
        }
        set => SetReference(ref loadingCondition, value);
    }

    [DataMember]
    [Scriptable(true)]
    public Length TranslationX {
        get => translationX;
        set => SetValue(ref translationX, value);
    }

    [DataMember]
    [Scriptable(true)]
    public Length TranslationY {
        get => translationY;
        set => SetValue(ref translationY, value);
    }

    [DataMember]
    [Scriptable(true)]
    public Angle RotationZ {
        get => rotationZ;
        set => SetValue(ref rotationZ, value);
    }

    [DataMember]
    [Scriptable(true)]
    public HydroModelType Type {
        get => type;
        // Among these setters, only Type is flagged as affecting results.
        set => SetValue(ref type, value, PropertyChangedFlags.AffectsResults);
    }

    public override void OnReferenceStateChanged(WorkspaceObject source) {
        base.OnReferenceStateChanged(source);
        // When a referenced object reports a state change, its reference is rebuilt from the
        // object's id through the normal setters, so a new HydroModel reference can also clear
        // LoadingCondition.
        if(source is HydroModel hydroModel) {
            HydroModel = Reference<HydroModel>.Parse(hydroModel.Id);
        }

        if(source is LoadingCondition loadingCondition) {
            LoadingCondition = Reference<LoadingCondition>.Parse(loadingCondition.Id);
        }
    }

    private void OnHydroModelChanged(Reference<HydroModel> oldValue, Reference<HydroModel> newValue) => LoadingCondition = null;

    protected override IEnumerable<object> GetDependencies() {
        yield return HydroModel.Value;
        yield return LoadingCondition.Value;
    }

    /// <summary>
    /// The Z component is always zero, so a body is only moved within the horizontal plane.
    /// </summary>
    public Vector3D BodyTranslationVector => new(TranslationX.Value, TranslationY.Value, 0);

    /// <summary>
    /// Only the Z component of the rotation vector is set, so the body turns about the vertical
    /// axis.
    /// </summary>
    public Matrix3D BodyRotationMatrix => TransformationHelper.CreateRotationMatrix(new Vector3D(0, 0, RotationZ.Value));

    public Matrix3D BodyTransformationMatrix {
        get {
            var translationMatrix = Matrix3D.Translation(BodyTranslationVector);
            // The operand order sets whether rotation or translation is applied first; swapping
            // them changes where a rotated body ends up.
            return BodyRotationMatrix * translationMatrix;
        }
    }

    /// Returns the body number.
    public int GetBodyNumber() {
        // IndexOf is zero-based, so the first body is number 1; a body missing from the parent's
        // list gets 0.
        return FindParent<MultiBodyModel>().Bodies.IndexOf(this) + 1;
    }

    /// Returns wether or not the Hydro-d model associated with this body has compartments.
    public bool HasCompartments {
        get {
            var compartmentModel = HydroModel.Value?.FindFirst<CompartmentModel>();
            // A missing hydro model or compartment model gives a null count, and the lifted
            // comparison then yields false.
            return compartmentModel?.Compartments.Count > 0;
        }
    }

    /// Returns wether or not the loading condition associated with this body has compartment content.
    public bool HasCompartmentLoads {
        get {
            // HasValue is checked first so Value is only read when a loading condition is set.
            return LoadingCondition.HasValue && !LoadingCondition.Value.GetCompartmentContents().IsNullOrEmpty();
        }
    }

    /// Tests if symmetry can be retained due to the transformation of body symmetry.
    internal bool CanSymmetryBeRetained {
        get {
            // If no transformation is performed on body, symmetry is retained
            if(TranslationX == 0.0 * Length.Metre
            && TranslationY == 0.0 * Length.Metre
            && RotationZ == 0.0 * Angle.Degree) {
                return true;
            }

            var panelModel = HydroModel.Value?.GetPanelModel();

            // Without a panel model there are no symmetry planes to lose, so any transformation
            // reports true.
            if(panelModel != null) {
                // Check for symmetry retention
                if(panelModel.SymmetryXZ) {
                    // XZ symmetry survives only a move along X with no rotation, e.g. TranslationX
                    // 5 m, TranslationY 0 m and RotationZ 0° keeps it.
                    if(TranslationY != 0.0 * Length.Metre
                    || RotationZ != 0.0 * Angle.Degree) {
                        return false;
                    }
                }

                // YZ symmetry survives only a move along Y with no rotation; with both planes set,
                // any translation or rotation returns false.
                if(panelModel.SymmetryYZ) {
                    if(TranslationX != 0.0 * Length.Metre
                    || RotationZ != 0.0 * Angle.Degree) {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
