using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.Design.Serialization;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ConceptCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Debouncing;

using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry;
using GALDALOR.Sesam.Commons.Quantities;

using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary> 
    /// This class represents a collection of patches. It is assumed that each item is at least represented by an
    /// underlying PLN file on the file system. When this model object is first loaded, the model is loaded into Sesam
    /// and the data is stored in the class representation for future queries. 
    /// </summary>
    public partial class SectionModel : CompositeFileModel<GALDALOR.Sesam.Commons.ElementModel.SectionModel>, IRenderable, IDropFileHandler
    {
        #region Generic Private/Protected methods

        /// <summary>
        /// Validate patch meshes
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public ValidationResult ValidatePatchMeshes(string propertyName, object value)
        {
            ValidationResult validationResult = null;

            var patchMeshesOnSectionModel = PatchMeshes.ToList();
            IList<SectionModelPatch> patchConcepts = Patches;

            // Re-checking only runs when the counts differ or a mesh still has Index 0, so a
            // one-to-one, already indexed set of meshes skips straight to the element-count check.
            if (patchConcepts.Count != patchMeshesOnSectionModel.Count || patchMeshesOnSectionModel.Any(pm => pm.Index == 0))
            {
                // Patches that have no mesh entry are collected and named together in a single
                // warning, for example "P1, P3", rather than one warning per patch.
                var firstPatchNotFound = patchConcepts.Where(pc => !patchMeshesOnSectionModel.Select(pt => pt.PatchReference).Contains(pc)).ToList();
                if (firstPatchNotFound.Any())
                {
                    var patchNames = string.Join(", ", firstPatchNotFound.Select(p => p.Name));
                    // This is the first result in the chain, so it starts from null; any later
                    // result is appended to it.
                    validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.MissingPatches, null, OBBEBEX.Sigma.ModelCore.Severity.Warning, patchNames);
                }

                // Mesh entries whose patch reference is not among the current patches are reported
                // as one warning without names.
                var unknownPatches = patchMeshesOnSectionModel.Where(pm => !patchConcepts.Contains(pm.PatchReference)).ToList();
                if (unknownPatches.Count != 0)
                {
                    validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.UnknownPatches, validationResult, OBBEBEX.Sigma.ModelCore.Severity.Warning);
                }
            }

            // Mesh
            if (PatchMeshes.Select(pm => pm.ElementsAcross).Any(pm => pm < 1) ||
                PatchMeshes.Select(pm => pm.ElementsAlong).Any(pm => pm < 1))
            {
                // A mesh needs at least one element in each direction, so zero or a negative count
                // along or across is reported here. This check runs even when the patch set
                // matched.
                validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.NumberOfElementsCanNotBeZero, validationResult);
            }

            // A null result means no rule was broken, so a null is turned into Success.
            return validationResult ?? ValidationResult.Success;
        }

        /// <summary>
        /// Validate patch types
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public ValidationResult ValidatePatchTypes(string propertyName, object value)
        {
            ValidationResult validationResult = null;

            var patchTypesOnSectionModel = PatchTypes.ToList();
            IList<SectionModelPatch> patchConcepts = Patches;

            // This follows the same rule as the mesh check: patch types are re-checked only on a
            // count mismatch or when an entry has Index 0.
            if (patchConcepts.Count != patchTypesOnSectionModel.Count || patchTypesOnSectionModel.Any(pt => pt.Index == 0))
            {
                var firstPatchNotFound = patchConcepts.Where(pc => !patchTypesOnSectionModel.Select(pt => pt.PatchReference).Contains(pc)).ToList();
                if (firstPatchNotFound.Any())
                {
	                var patchNames = string.Join(", ", firstPatchNotFound.Select(p => p.Name));
                    validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.MissingPatches, null, OBBEBEX.Sigma.ModelCore.Severity.Warning, patchNames);
                }

                var unknownPatches = patchTypesOnSectionModel.Where(pt => !patchConcepts.Contains(pt.PatchReference)).ToList();
                if (unknownPatches.Count != 0)
                {
                    // Unknown patch types are appended to any missing-patch warning instead of
                    // replacing it.
                    validationResult = this.AppendLocalizedValidationResult(LocalizationKeys.UnknownPatches, validationResult, OBBEBEX.Sigma.ModelCore.Severity.Warning);
                }
            }

            // Patch types have no element-count rule, so only the two patch-set warnings can come
            // out of this method.
            return validationResult ?? ValidationResult.Success;
        }

        /// <summary>
        /// Gets the reference of the patch with the given name, or null if no such patch is found.
        /// </summary>
        /// <param name="name">Name of patch.</param>
        /// <returns>Patch reference.</returns>
        public Reference<SectionModelPatch> GetPatchReference(string name)
        {
            // The name is looked up among the mesh entries, not the patches, so a patch that has
            // no mesh entry yields null. When names repeat, the first match wins.
            var patch = PatchMeshes.FirstOrDefault(x => x.PatchName == name);
            return patch == null ? null : patch.PatchReference;
        }

        /// <summary>
        /// Gets all dependencies for this concept.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            // Dependencies are yielded in a fixed order: folders, then patches, then patch types,
            // then meshes.
            foreach (var desc in this.GetDescendants<PatchesFolder>(false))
            {
                yield return desc;
            }

            foreach (var desc in this.GetDescendants<SectionModelPatch>(false))
            {
                yield return desc;
            }

            foreach (var desc in this.GetDescendants<PatchTypeInfo>(false))
            {
                yield return desc;
            }

            foreach (var desc in this.GetDescendants<PatchMeshInfo>(false))
            {
                yield return desc;
            }
        }

        /// <summary>
        /// Handles the SectionModel name change operation and attempts to rename the physical folder.
        /// </summary>
        /// <param name="oldName">Old name of this concept.</param>
        /// <param name="newName">New name of this concept.</param>
        protected override void OnNameChanged(string oldName, string newName)
        {
            // Renaming the concept also renames its folder on disk.
            RenamePhysicalFolder(oldName, newName, false);
        }

        /// <summary>
        /// Creates the SectionModel specific functionality. This includes
        /// 1. Setup default patch grouping if not created already.
        /// 2. Augment the default mesh data.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();

            // The debouncer and the message subscriptions are set up before OnAttachedCore, so
            // deletion messages raised during attach can already trigger a patch update.
            InitializeUpdatePatchesDebouncer();
            EnsureWorkspaceMessageSubscriptions();

            OnAttachedCore();

            // The patch collections are rebuilt only when patches exist and their patch types are
            // missing or still carry Index 0. An empty model is left as it is.
            if (Patches.Count > 0)
            {
                if (PatchTypes.Count == 0 || PatchTypes.Any(pt => pt.Index == 0))
                {
                    // The rebuild runs with undo/redo suspended, so attaching does not leave an
                    // undoable step behind.
                    this.ExecuteWithUndoRedoSuspend(this.RebuildPatchCollections);
                }
            }
        } 

        /// <summary>
        /// Update visual feedback and dispose of computationals objects used in visualization.
        /// </summary>
        public override void OnClosing()
        {
            OnClosingCore();
            base.OnClosing();
        }

        /// <summary>
        /// OnDetaching
        /// </summary>
        protected override void OnDetaching()
        {
            // Core teardown runs first. The cached patch types and meshes are then cleared with
            // undo/redo suspended, so detaching records no undo entries.
            OnDetachingCore();

            this.ExecuteWithUndoRedoSuspend(() =>
            {
                // The fields may still be null if the collections were never created, so they are
                // checked before clearing.
                if (patchTypes != null && patchTypes.Count > 0)
                {
                    patchTypes.Clear();
                }

                if (patchMeshes != null && patchMeshes.Count > 0)
                {
                    patchMeshes.Clear();
                }
            });

            base.OnDetaching();
        }

        /// <summary>
        /// Called when the model is deserialized.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            OnDeserializedCore();
        }

        private void EnsureWorkspaceMessageSubscriptions()
        {
            this.Subscribe<ConceptDeletedMessage>(OnConceptDeleted);
            this.Subscribe<WorkspaceObjectAttachedMessage>(OnWorkspaceObjectAttached);
        }

        private void OnWorkspaceObjectAttached(WorkspaceObjectAttachedMessage message)
        {
            OnWorkspaceObjectAttachedCore(message);
        }

        private void OnConceptDeleted(ConceptDeletedMessage message)
        {
            // Only deleting a patch directly under one of this model's patch folders, or deleting
            // a patch folder directly under this model, counts here. Deletions anywhere else are
            // ignored.
            var isPatchDeletion = message.Concept is SectionModelPatch && PatchesFolders.FirstOrDefault(p => p == message.Parent) != null;
            var isPatchesFolderDeletion = message.Concept is PatchesFolder && message.Parent == this;

            // The update is skipped while auto-sync is suppressed or a sync is already running, so
            // the changes made by a sync do not trigger another sync.
            if ((isPatchDeletion || isPatchesFolderDeletion) && !isSuppressingAutoSync && !isSyncingPatches)
            {
                // The debouncer may be null if attach has not run yet, in which case the deletion
                // is ignored.
                updatePatchesDebouncer?.Trigger();
            }
        }

        private void ExecuteWithAutoSyncSuppressed(Action action)
        {
            // The previous flag is restored instead of being set to false, so nested calls keep
            // the outer suppression until the outermost call finishes.
            var previous = isSuppressingAutoSync;
            isSuppressingAutoSync = true;

            try
            {
                action();
            }
            finally
            {
                isSuppressingAutoSync = previous;
            }
        }
        
        #endregion

        #region IDropFileHandler Implementation

        void IDropFileHandler.HandleFileDrop(string droppedFilePath, string upperInvariantFileExtension)
        {
            // Any dropped file of a registered extension simply becomes the new file name; the
            // extension argument is not used.
            FileName = droppedFilePath;
        }
 
        #endregion

        #region State

        /// <summary>
        /// Clear SectionModel object.
        /// </summary>
        private void ResetModelState()
        {
            // The model is dropped first, so the out-of-sync check below runs against the cleared
            // model.
            model = null;
            UpdateSectionModelOutOfSyncWithFile();
        }

        /// <summary>
        /// Updates a property that indicates if the hydro modeling
        /// section model has changed without saving it
        /// </summary>
        private void UpdateSectionModelOutOfSyncWithFile()
        {
            // With no file name or nothing loaded there is nothing to compare against, so the
            // model is reported as in sync.
            if (string.IsNullOrEmpty(FileName) || !IsLoaded())
            {
                IsSectionModelOutOfSyncWithFilename = false;
                return;
            }

            bool equal = sectionModelComparer.AreModelsEquivalent(model, this);
            IsSectionModelOutOfSyncWithFilename = !equal;
        }

        #endregion

        #region Hp

        private GALDALOR.Sesam.Commons.ElementModel.SectionModel GenerateSectionModel(List<string> patchesToExclude = null, bool symmetryXz = false)
        {
            // A null exclusion list means nothing is excluded. The names are put into a set so
            // each patch lookup is constant time.
            patchesToExclude ??= new List<string>();
            var patchesToExcludeSet = new HashSet<string>(patchesToExclude);

            var internalSectionModel = GetModel();
            // Name, ApX and FpX come from the loaded model when there is one; otherwise the
            // concept's name and the HydroModel defaults are used.
            var sectionModel = new GALDALOR.Sesam.Commons.ElementModel.SectionModel(internalSectionModel?.Name ?? Name, internalSectionModel?.ApX ?? HydroModel.DefaultApX.Value, internalSectionModel?.FpX ?? HydroModel.DefaultFpX.Value, symmetryXz);

            // Patches are added in ascending Index order, whatever order the collection holds them
            // in.
            var patches = Patches.OrderBy(p => p.Index);
            foreach (var patch in patches)
            {
                // Exclusion is by exact, case-sensitive patch name.
                if (patchesToExcludeSet.Contains(patch.Name))
                {
                    continue;
                }

                var spatch = new GALDALOR.Sesam.Commons.ElementModel.SectionPatch(patch.Name, (SectionOrientation)patch.PatchType);

                foreach (var patchSection in patch.PatchSections)
                {
                    // Inactive sections are skipped. A patch whose sections are all inactive is
                    // still added, with no sections.
                    if (!patchSection.Active)
                    {
                        continue;
                    }

                    var section = new GALDALOR.Sesam.Commons.ElementModel.Section(patchSection.Name);

                    foreach (var point in patchSection.SectionPoints)
                    {
                        // Point coordinates are taken as raw values from the quantity fields, with
                        // no unit conversion here.
                        section.AddPoint(new OBBEBEX.One.Geometry.Point3D(point.X.Value, point.Y.Value, point.Z.Value));
                    }

                    spatch.AddSection(section);
                }

                sectionModel.AddSectionPatch(spatch);
            }

            return sectionModel;
        }

        #endregion

        #region Extent


        /// <summary>
        /// Gets the bounds of this concept.
        /// </summary>
        /// <param name="regenerateModel">Recreates the section model, otherwise it returns the cached model.</param>
        /// <returns></returns>
        [Browsable(false)]
        public Rect3D GetBounds(bool regenerateModel = false)
        {
            // Without regeneration the previously generated model is reused, and it may be null.
            var sectionModel = regenerateModel ? GenerateSectionModel() : generatedSectionModel;

            // The cache is used only while the same model instance is in play, so a newly
            // generated model always recomputes the bounds.
            if (bounds != null && sectionModel == lastBoundsModel)
            {
                return bounds ?? Rect3D.Empty;
            }

            lastBoundsModel = sectionModel;
            // A missing model gives an empty box, which the coordinate properties then report as
            // zero.
            bounds = sectionModel?.GetBoundingBox() ?? Rect3D.Empty;

            // The per-axis caches are cleared whenever the box changes, so they are recomputed
            // from the new box on the next read.
            minimumX = null;
            minimumY = null;
            minimumZ = null;
            maximumX = null;
            maximumY = null;
            maximumZ = null;

            return bounds ?? Rect3D.Empty;
        }

        /// <summary>
        /// Gets the maximum x coordinate for any control points in the section model.
        /// </summary>
        [XmlIgnore()]
        public Length MaximumX
        {
            get
            {
                if (this.maximumX.HasValue)
                {
                    return this.maximumX.Value;
                }

                // This reads the cached model and does not regenerate it.
                var bbox = GetBounds();
                if (bbox.IsEmpty)
                {
                    // An empty box is reported as 0 m and not as an error, so a model with no
                    // points shows every extent as zero.
                    this.maximumX = 0 * Length.Metre;
                }
                else
                {
                    // The maximum is the box origin plus its size; for example, X = -5 and SizeX =
                    // 120 give 115 m.
                    this.maximumX = (bbox.X + bbox.SizeX)*Length.Metre;
                }

                return this.maximumX.Value;
            }
        }

        /// <summary>
        /// Gets the maximum y coordinate for any control points in the section model.
        /// </summary>
        [XmlIgnore()]
        public Length MaximumY
        {
            get
            {
                if (this.maximumY.HasValue)
                {
                    return this.maximumY.Value;
                }

                var bbox = GetBounds();
                if (bbox.IsEmpty)
                {
                    this.maximumY = 0 * Length.Metre;
                }
                else
                {
                    // The maximum is the box origin plus its size; for example, Y = -10 and SizeY
                    // = 20 give 10 m.
                    this.maximumY = (bbox.Y + bbox.SizeY)*Length.Metre;
                }

                return this.maximumY.Value;
            }
        }

        /// <summary>
        /// Gets the maximum z coordinate for any control points in the section model.
        /// </summary>
        [XmlIgnore()]
        public Length MaximumZ
        {
            get
            {
                if (this.maximumZ.HasValue)
                {
                    return this.maximumZ.Value;
                }

                var bbox = GetBounds();
                if (bbox.IsEmpty)
                {
                    this.maximumZ = 0 * Length.Metre;
                }
                else
                {
                    // The maximum is the box origin plus its size; for example, Z = 0 and SizeZ =
                    // 25 give 25 m.
                    this.maximumZ = (bbox.Z + bbox.SizeZ)*Length.Metre;
                }

                return this.maximumZ.Value;
            }
        }

        /// <summary>
        /// Gets the minimum x coordinate for any control points in the section model.
        /// </summary>
        [XmlIgnore()]
        public Length MinimumX
        {
            get
            {
                if (this.minimumX.HasValue)
                {
                    return this.minimumX.Value;
                }

                var bbox = GetBounds();
                if (bbox.IsEmpty)
                {
                    this.minimumX = 0 * Length.Metre;
                }
                else
                {
                    // The minimum is the box origin itself.
                    this.minimumX = bbox.X * Length.Metre;
                }

                return this.minimumX.Value;
            }
        }

        /// <summary>
        /// Gets the minimum y coordinate for any control points in the section model.
        /// </summary>
        [XmlIgnore()]
        public Length MinimumY
        {
            get
            {
                if (this.minimumY.HasValue)
                {
                    return this.minimumY.Value;
                }

                var bbox = GetBounds();
                if (bbox.IsEmpty)
                {
                    this.minimumY = 0 * Length.Metre;
                }
                else
                {
                    this.minimumY = bbox.Y * Length.Metre;
                }

                return this.minimumY.Value;
            }
        }

        /// <summary>
        /// Gets the minimum z coordinate for any control points in the section model.
        /// </summary>
        [XmlIgnore()]
        public Length MinimumZ
        {
            get
            {
                if (this.minimumZ.HasValue)
                {
                    return this.minimumZ.Value;
                }

                var bbox = GetBounds();
                if (bbox.IsEmpty)
                {
                    this.minimumZ = 0 * Length.Metre;
                }
                else
                {
                    this.minimumZ = bbox.Z * Length.Metre;
                }

                return this.minimumZ.Value;
            }
        }

        /// <summary>
        /// Clears cached bounds and notifies subscribers that bounds-dependent values have changed.
        /// </summary>
        private void InvalidateCoordinateProperties()
        {
            // The box cache and its model are reset together; resetting only the box would leave
            // the check in GetBounds pointing at a stale model.
            bounds = null;
            lastBoundsModel = null;
            minimumX = null;
            minimumY = null;
            minimumZ = null;
            maximumX = null;
            maximumY = null;
            maximumZ = null;
            // Change notifications are raised for all six properties so bound views re-read them;
            // the getters then recompute lazily.
            RaisePropertyChanged(nameof(MinimumX));
            RaisePropertyChanged(nameof(MinimumY));
            RaisePropertyChanged(nameof(MinimumZ));
            RaisePropertyChanged(nameof(MaximumX));
            RaisePropertyChanged(nameof(MaximumY));
            RaisePropertyChanged(nameof(MaximumZ));
        }
        #endregion

        #region Transformation

        /// <summary>
        /// Gets or sets the mirror plane.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public MirrorPlane MirrorPlane
        {
            get
            {
                return this.mirrorPlane;
            }
            set
            {
                // The transformation and design settings below are stored through SetValue with no
                // extra change flags. Each carries [DataMember] but [XmlIgnore], so it is
                // serialized as a data contract but not as XML.
                SetValue(ref this.mirrorPlane, value, PropertyChangedFlags.None, nameof(MirrorPlane));
            }
        }

        /// <summary>
        /// Gets or sets the mirror point.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Position3D MirrorPoint
        {
            get
            {
                return this.mirrorPoint;
            }
            set
            {
                SetValue(ref this.mirrorPoint, value, PropertyChangedFlags.None, nameof(MirrorPoint));
            }
        }

        /// <summary>
        /// Gets or sets the scale factor x.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public double ScaleFactorX
        {
            get
            {
                return this.scaleFactorX;
            }
            set
            {
                SetValue(ref this.scaleFactorX, value, PropertyChangedFlags.None, nameof(ScaleFactorX));
            }
        }

        /// <summary>
        /// Gets or sets the scale factor y.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public double ScaleFactorY
        {
            get
            {
                return this.scaleFactorY;
            }
            set
            {
                SetValue(ref this.scaleFactorY, value, PropertyChangedFlags.None, nameof(ScaleFactorY));
            }
        }

        /// <summary>
        /// Gets or sets the scale factor z.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public double ScaleFactorZ
        {
            get
            {
                return this.scaleFactorZ;
            }
            set
            {
                SetValue(ref this.scaleFactorZ, value, PropertyChangedFlags.None, nameof(ScaleFactorZ));
            }
        }
        /// <summary>
        /// Gets or sets the scale origin.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Position3D ScaleOrigin
        {
            get
            {
                return this.scaleOrigin;
            }
            set
            {
                SetValue(ref this.scaleOrigin, value, PropertyChangedFlags.None, nameof(ScaleOrigin));
            }
        }

        /// <summary>
        /// Gets or sets the translation.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Direction3D TransformTranslation
        {
            get
            {
                return this.transformTranslation;
            }
            set
            {
                SetValue(ref this.transformTranslation, value, PropertyChangedFlags.None, nameof(TransformTranslation));
            }
        }

        /// <summary>
        /// Gets or sets the rotation origin.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Position3D TransformRotationOrigin
        {
            get
            {
                return this.transformRotationOrigin;
            }
            set
            {
                SetValue(ref this.transformRotationOrigin, value, PropertyChangedFlags.None, nameof(TransformRotationOrigin));
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of X-axis.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Angle TransformRotationX
        {
            get
            {
                return this.transformRotationX;
            }
            set
            {
                SetValue(ref this.transformRotationX, value, PropertyChangedFlags.None, nameof(TransformRotationX));
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of Y-axis.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Angle TransformRotationY
        {
            get
            {
                return this.transformRotationY;
            }
            set
            {
                SetValue(ref this.transformRotationY, value, PropertyChangedFlags.None, nameof(TransformRotationY));
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of Z-axis.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public Angle TransformRotationZ
        {
            get
            {
                return this.transformRotationZ;
            }
            set
            {
                SetValue(ref this.transformRotationZ, value, PropertyChangedFlags.None, nameof(TransformRotationZ));
            }
        }

        #endregion

        #region Design

        /// <summary>
        /// Gets or sets the auto generate name prefix.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public string AutoGenerateNamePrefix
        {
            get
            {
                return this.autoGenerateNamePrefix;
            }
            set
            {
                SetValue(ref this.autoGenerateNamePrefix, value, PropertyChangedFlags.None, nameof(AutoGenerateNamePrefix));
            }
        }

        /// <summary>
        /// Gets or sets the default patch type when section slicing.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public PatchType AutoGeneratePatchType
        {
            get
            {
                return this.autoGeneratePatchType;
            }
            set
            {
                SetValue(ref this.autoGeneratePatchType, value, PropertyChangedFlags.None, nameof(AutoGeneratePatchType));
            }
        }

        /// <summary>
        /// Gets or sets the method used when updating the hull geometry.
        /// </summary>
        /// <value>
        /// The generation method type.
        /// </value>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        public GenerationMethodType GenerationMethodType
        {
            get
            {
                return this.generationMethodType;
            }
            set
            {
                SetValue(ref this.generationMethodType, value, PropertyChangedFlags.None, nameof(GenerationMethodType));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a bow-stern curve is added to super sample the hull geometry.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
        public bool AddBowSternCurve
        {
            get
            {
                return this.addBowSternCurve;
            }
            set
            {
                SetValue(ref this.addBowSternCurve, value, PropertyChangedFlags.None, nameof(AddBowSternCurve));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether symmetry about the X-Z plane is enforced when slicing hull bodies.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        [Scriptable(false)]
        [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
        public bool EnforceSymmetryAboutXZ
        {
            get
            {
                return this.enforceSymmetryAboutXZ;
            }
            set
            {
                SetValue(ref this.enforceSymmetryAboutXZ, value, PropertyChangedFlags.None, nameof(EnforceSymmetryAboutXZ));
            }
        }
        #endregion
    }
}
