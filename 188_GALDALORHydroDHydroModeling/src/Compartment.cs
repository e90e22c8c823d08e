using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Concept describing a single tank, and some properties to affect the quability of the 
    /// model. 
    /// </summary>
    [RequiredParent(typeof(CompartmentModel))]
    public class Compartment : WorkspaceObject, IUpdatable
    {
        private Fraction? actualPermeability;
        private Fraction? actualStructureReduction;
        private string compartmentName;
        private string group;
        private bool isSelected;
        private int loadCaseNumber;
        private Reference<Permeability> permeability;
        private Reference<StructureReduction> structureReduction;
        private bool plateThicknessCorrection;
        private bool isDeckTank;
        private bool isVisible;

        /// <summary> Gets or sets the name of the compartment.</summary>
        /// <value>String containing the name.</value>
        [Scriptable]
        [NotEmpty]
        [NotMultiEditable]
        [DataMember]
        public string CompartmentName
        {
            get { return compartmentName; }
            set { SetValue(ref compartmentName, value, nameof(CompartmentName), PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults); }
        }

        /// <summary> Gets or sets the name of the compartment group to which the compartment belongs.</summary>
        /// <value>String containing the group.</value>
        [Scriptable]
        [DataMember]
        public string Group
        {
            get { return group; }
            set { SetValue(ref group, value, nameof(Group), PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults); }
        }

        /// <summary> Gets or sets the permeability of the compartment.</summary>
        /// <value>Permeability is a value between 0 and 1, and is a measure to indicate the degree of 
        /// the compartment which is watertight.</value>
        /// <remarks>When the permeability is a value of 1, the hull weight will be added to
        /// the compartment weight in the GMS input file, while when the permeability
        /// is below 1, the hull weight will similarly be reduced, without affecting the cg.</remarks>
        /// <seealso cref="Reference&lt;T&gt; Permeability"/>
        [Scriptable, DataMember]
        [QuantityRange(typeof(Fraction), "0%", "100%")]
        public Fraction ActualPermeability
        {
            get
            {
                if (Permeability.HasValue)
                    return Permeability.Value.Value;
                else
                {
                    // The 100% default is written back into the field on first read, so it is kept
                    // from then on even if never set explicitly.
                    actualPermeability = actualPermeability ?? (100 * Fraction.Percent);
                    return actualPermeability.Value;
                }
            }
            set
            {
                // Setting an explicit value detaches the shared Permeability reference, so the
                // local value wins until a reference is assigned again.
                SetValueWithDependencies(ref actualPermeability, value, nameof(ActualPermeability),
                    PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults,
                    (oldValue, newValue) => Permeability = null);
            }
        }

        /// <summary> Gets or sets the structure reduction of the compartment.</summary>
        /// <value>Structure reduction is a value between 0 and 1, and is a measure to indicate the 
        /// degree of the compartment in which the structure is reduced. </value>
        /// <remarks>When the structure reduction is above 0, the hull weight will be reduced
        /// similarly without affecting the cg.</remarks>
        /// <seealso cref="Reference&lt;T&gt; StructureReduction"/>
        [Scriptable]
        [DataMember]
        [QuantityRange(typeof(Fraction), "0%", "100%")]
        public Fraction ActualStructureReduction
        {
            get 
            {
                // A resolved StructureReduction reference always takes precedence over the locally
                // stored fraction.
                if (StructureReduction.HasValue)
                    return StructureReduction.Value.Value;
                else
                {
                    // Unlike permeability, the 0% default is returned without being stored in the
                    // field.
                    return actualStructureReduction ?? (0 * Fraction.Percent);
                }
            }
            set
            {
                // Setting an explicit value clears the StructureReduction reference, otherwise the
                // getter would keep returning the referenced value.
                SetValueWithDependencies(ref actualStructureReduction, value, nameof(ActualStructureReduction),
                    PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults,
                    (oldValue, newValue) => StructureReduction = null);
            }
        }

        /// <summary> Gets or sets whether the compartment will be utilised in adjustment checks or not.</summary>
        /// <remarks>Checking against this property is relevant for internal use, like load condition adjustment setting compartment levels via 
        /// other ways than the Compartment properties.</remarks>
        [XmlIgnore]
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Guards against redundant 3D selection refreshes when the value does not change.
                if (isSelected == value)
                    return;

                isSelected = value;
                RaisePropertyChanged("IsSelected");
                OnIsSelectedChanged();
            }
        }

        /// <summary> Gets all permeabilities found among the workspace.</summary>
        [Browsable(false)]
        public IEnumerable<Reference<Permeability>> Permeabilities
        {
            get
            {
                // Without a workspace the lists are empty rather than null, so item pickers can
                // bind safely.
                if (GetWorkspace() == null)
                {
                    return Enumerable.Empty<Reference<Permeability>>();
                }

                return GetWorkspace().CreateReferenceList<Permeability>(true);
            }
        }

        /// <summary> Gets all structure reductions found among the workspace.</summary>
        [Browsable(false)]
        public IEnumerable<Reference<StructureReduction>> StructureReductions
        {
            get
            {
                if (GetWorkspace() == null)
                {
                    return Enumerable.Empty<Reference<StructureReduction>>();
                }

                return GetWorkspace().CreateReferenceList<StructureReduction>(true);
            }
        }

        /// <summary> Gets the workspace object that contains the compartment.</summary>
        /// <returns>The <see cref="CompartmentModel"/> object found among the ancestors of this instance.</returns>
        public CompartmentModel GetCompartmentModel()
        {
            return this.GetParent() as CompartmentModel;
        }

        /// <summary> Returns the triangular mesh representation of the interior faces of the compartment based 
        /// on current results of the compartment generation.</summary>
        /// <remarks> Returns the triangular mesh based on adding the compartment interior/structure mesh of all submerged compartments.
        /// The direction of the normals will point towards the exterior.
        /// </remarks>
        /// <returns>Returns <c>null</c> if generation has not been already successfully performed.</returns>
        public TriangularMesh3D GetGeometry()
        {
            CompartmentModel compartmentModel = GetCompartmentModel();
            if (compartmentModel == null)
                return null;

            // An unset ElementModel means generation has not run, so there is no geometry to
            // return.
            if (!compartmentModel.ElementModel.HasValue)
                return null;

            // Element numbers from every dipole element in the model are gathered, not just those
            // of this compartment; the mesh for this compartment is then picked by LoadCaseNumber.
            List<int> elementNumberList = new List<int>();
            foreach (DipoleElement dipoleElement in compartmentModel.DipoleElements)
                elementNumberList.AddRange(dipoleElement.ElementNumbers);

            TriangularMesh3D compartmentTriangularMesh;
            // A missing LoadCaseNumber key yields null, the same as when no generation result
            // exists.
            if (compartmentModel.ElementModel.Value.GetCompartmentGeometries(elementNumberList).TryGetValue(LoadCaseNumber, out compartmentTriangularMesh))
                return compartmentTriangularMesh;
            else
                return null;
        }

        /// <summary> Gets the name as string. </summary>
        /// <returns>The string representation of the compartment</returns>
        public override string ToString()
        {
            return CompartmentName;
        }

        /// <summary>
        /// Intentionally empty: this object keeps no cached state that needs invalidating.
        /// </summary>
        void IUpdatable.Invalidate()
        { }

        void IUpdatable.Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken) => Update(cancellationToken);

        /// <inheritdoc />
        protected override void Update(CancellationToken cancellationToken)
        {
            // Both actual values may come from referenced settings that changed, so their
            // notifications are raised again on update.
            RaisePropertyChanged(nameof(ActualPermeability));
            RaisePropertyChanged(nameof(ActualStructureReduction));
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "Two 'if' statements for two options is fine.")]
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            // A change in a referenced setting is re-parsed from its id so the reference points at
            // the current object.
            if (source is Permeability)
                this.Permeability = Reference<Permeability>.Parse(source.Id);

            if (source is StructureReduction)
                this.StructureReduction = Reference<StructureReduction>.Parse(source.Id);
        }

        private void OnIsSelectedChanged()
        {
            CompartmentModel compartmentModel = GetCompartmentModel();
            if (compartmentModel == null)
                return;
            compartmentModel.TrySelectCompartmentsIn3DView();
        }

        /// <summary> Returns the topmost point in the compartment transformed to global.</summary>
        /// <param name="lc"> The loading condition.</param>
        /// <returns>The top point position.</returns> 
        public Position3D GetGlobalTopPoint(LoadingCondition lc) {

            CompartmentModel compartmentModel = GetCompartmentModel();

            Matrix3D modelToGlobalTransform;
            // Without a translation the model coordinates are used unchanged.
            if (!compartmentModel.Translation.HasValue)
                modelToGlobalTransform = Matrix3D.Identity;
            else
            {
                // Translation components are read as metres. For example a translation of (10, 0,
                // -5) moves a top point at (2, 3, 8) to (12, 3, 3) before the input-to-global
                // transform is applied.
                modelToGlobalTransform = ((Direction3D?)new Direction3D(
                    compartmentModel.Translation.Value.X,
                    compartmentModel.Translation.Value.Y,
                    compartmentModel.Translation.Value.Z)).ToTranslationMatrix3D(Length.Metre);
            }

            // This matrix comes from the loading condition and is applied both when ranking points
            // and to the final result.
            Matrix3D modelToInputTransform = lc.GetInputToGlobalTransform();
        
            // GetGeometry can return null, and compartmentModel is used above without a null
            // check, so this method expects a generated compartment under a CompartmentModel.
            TriangularMesh3D compartmentGeometry = GetGeometry();

            // find the topmost point in local coordinates
            Position3D topMostPointInLocalCoordinates = new Position3D();
            // Starting from double.MinValue ensures the first vertex is always accepted; for an
            // empty mesh the default position is transformed and returned.
            double cMaxZ = double.MinValue;
            // Distinct visits each shared vertex once instead of once per triangle.
            foreach (int triangleIndex in compartmentGeometry.TriangleIndices.Distinct().ToList())
            {
                Position3D positionInLocalCoordinates = compartmentGeometry.Positions[triangleIndex].ToPosition3D(Length.Metre);
                Position3D positionInGlobalCoordinates = modelToInputTransform.Transform(positionInLocalCoordinates);
                // Points are ranked by height after the loading-condition transform but before the
                // model translation. A pure translation shifts all points equally, so it cannot
                // change which point is highest.
                if (positionInGlobalCoordinates.Z.Value > cMaxZ)
                {
                    cMaxZ = positionInGlobalCoordinates.Z.Value;
                    topMostPointInLocalCoordinates = positionInLocalCoordinates;
                }
            }

            // translate point to global coordinates
            Position3D topMostMeshPoint = modelToGlobalTransform.Transform(topMostPointInLocalCoordinates);
            // The translation is applied first and the loading-condition transform last, matching
            // model to global to input order.
            return modelToInputTransform.Transform(topMostMeshPoint);

        }

        /// <summary> Returns true if compartment is submerged in the loading condition.</summary>
        public bool IsSubmerged(LoadingCondition lc)
        {
            // A top point exactly at Z = 0 counts as not submerged; only a strictly negative
            // height counts.
            return GetGlobalTopPoint(lc).Z.Value < 0;
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetDependencies()
        {
            // Reads Value of both references, so both must be set whenever dependencies are
            // enumerated.
            yield return Permeability.Value;
            yield return StructureReduction.Value;
        }

        /// <summary> Gets or sets the loadcase number of the LoadingCondition object (carrying the permeability property) to be utilized.</summary>
        /// <remarks>This property is assigned automatically based on Permeability and StructureReduction, and is saved only for
        /// scripting support purposes.</remarks>
        [Scriptable]
        [DataMember]
        public int LoadCaseNumber
        {
            get { return loadCaseNumber; }
            // Only the Updateable flag is raised; the model is not marked invalid by this change.
            set { SetValue(ref loadCaseNumber, value, PropertyChangedFlags.AffectsResults, nameof(LoadCaseNumber)); }
        }

        /// <summary> Gets or sets the permeability property.</summary>
        [Scriptable]
        [DataMember]
        [ItemsSourceProperty(nameof(Permeabilities))]
        public Reference<Permeability> Permeability
        {
            get
            {
                // The reference is resolved lazily on each read so a reference loaded only by id
                // is bound to its workspace object.
                ResolveReference(ref permeability);
                return permeability;
            }
            set
            {
                // ActualPermeability is re-notified only when the reference actually changed,
                // since its getter reads from it.
                if (SetReference(ref permeability, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(Permeability)))
                    RaisePropertyChanged(nameof(ActualPermeability));
            }
        }

        /// <summary> Gets or sets the structure reduction property.</summary>
        [Scriptable]
        [DataMember]
        [ItemsSourceProperty(nameof(StructureReductions))]
        public Reference<StructureReduction> StructureReduction
        {
            get
            {
                ResolveReference(ref structureReduction);
                return structureReduction;
            }
            set
            {
                // ActualStructureReduction is re-notified because its getter prefers this
                // reference.
                if (SetReference(ref structureReduction, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(StructureReduction)))
                    RaisePropertyChanged(nameof(ActualStructureReduction));
            }
        }

        /// <summary> Gets or sets whether the compartment skin model should be corrected for the plate thickness/structure
        /// reduction.
        /// </summary>
        /// <remarks> The compartment skin mesh might be too coarse or represent only the outer part of the plate surface, large
        /// plates could create large pressure etc errors when using this mesh compared to real model.
        /// </remarks>
        [Scriptable]
        [DataMember]
        public bool PlateThicknessCorrection
        {
            get { return plateThicknessCorrection; }
            set { SetValue(ref plateThicknessCorrection, value, PropertyChangedFlags.AffectsResults, nameof(PlateThicknessCorrection)); }
        }

        /// <summary> Gets or sets whether the compartment is a deck tank or not.</summary>
        [Scriptable]
        [DataMember]
        public bool IsDeckTank
        {
            get { return isDeckTank; }
            set { SetValue(ref isDeckTank, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(IsDeckTank)); }
        }

        /// <summary> Gets or sets whether the compartment is visible.</summary>
        [Scriptable]
        [DataMember]
        public bool IsVisible
        {
            get { return isVisible; }
            // Visibility is only persisted and neither invalidates the model nor triggers an
            // update.
            set { SetValue(ref isVisible, value, PropertyChangedFlags.Serializable, nameof(IsVisible)); }
        }

    }
}
