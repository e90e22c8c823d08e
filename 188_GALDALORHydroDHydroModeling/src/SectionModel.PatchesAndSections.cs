/*
 * Turns the element-model section patches into workspace concepts and keeps them in step with the
 * rest of the model. ProcessSectionModels hands each section model to ProcessSingleSectionModel.
 * That method opens an undo scope and a transaction, removes the old patches folders, and builds a
 * new folder of patches, sections and points. It then colours the patches and copies their type
 * and mesh data into the PatchTypes and PatchMeshes lists. Other members migrate those lists into
 * patch properties, colour patches that lack a colour, serialize the settings into a hashable
 * context, reverse section point order, delete FEM files and write a .pln file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.Wpf;
using Color = GALDALOR.Commons.Graphics.Color;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public partial class SectionModel : CompositeFileModel<GALDALOR.Sesam.Commons.ElementModel.SectionModel>,
        IRenderable, IDropFileHandler
    {
        [ValidationMethod ("ValidatePatchTypes")]
        public RelationalList<PatchTypeInfo> PatchTypes
        {
            get
            {
                // The list is created on first access and cached in patchTypes, so every caller
                // and the validator named in the attribute see the same instance.
                return patchTypes ?? (patchTypes = new RelationalList<PatchTypeInfo> (this, "PatchTypes", true));
            }
        }

        [ValidationMethod ("ValidatePatchMeshes")]
        public RelationalList<PatchMeshInfo> PatchMeshes
        {
            get
            {
                // Created once and cached in patchMeshes, like PatchTypes; each entry refers to a
                // patch through its PatchReference.
                return patchMeshes ?? (patchMeshes = new RelationalList<PatchMeshInfo> (this, "PatchMeshes", true));
            }
        }

        /// <summary>
        /// Populates the legacy PatchTypes/PatchMeshes collections into directly-stored SectionModelPatch properties.
        /// No-ops when patches already carry their data (already migrated).
        /// </summary>
        private void MigrateLegacyCollectionsToPatchProperties()
        {
            var legacyTypes = PatchTypes;
            var legacyMeshes = PatchMeshes;
            // Nothing to migrate when both legacy lists are empty.
            if (legacyTypes.Count == 0 && legacyMeshes.Count == 0)
            {
                return;
            }

            var patches = Patches;
            // Without patches there is no target for the legacy data.
            if (patches.Count == 0)
            {
                return;
            }

            // Check whether patches have already been migrated (non-default values present)
            bool patchesAlreadyHaveData = patches.Any(p =>
                p.PatchType != default(PatchType) || p.ElementsAcross != 0 || p.ElementsAlong != 0);
            // One patch with a non-default type or a non-zero element count marks the whole set as
            // migrated, so the pass is skipped even if other patches still hold defaults.
            if (patchesAlreadyHaveData)
            {
                return;
            }

            foreach (PatchTypeInfo typeInfo in legacyTypes)
            {
                // Entries are matched to patches by object identity, not by name; an entry whose
                // reference points to no current patch is skipped through the null-conditional
                // call.
                SectionModelPatch patch = patches.FirstOrDefault(p => ReferenceEquals(typeInfo.PatchReference.Value, p));
                patch?.SetPatchTypeDirect(typeInfo.PatchType);
            }

            foreach (PatchMeshInfo meshInfo in legacyMeshes)
            {
                // Mesh data is applied after all types, each entry going to the patch its
                // reference points at.
                SectionModelPatch patch = patches.FirstOrDefault(p => ReferenceEquals(meshInfo.PatchReference.Value, p));
                patch?.SetMeshInfoDirect(meshInfo);
            }
        }

        /// <summary>
        /// Ensures every patch has a color. Existing colors are preserved; missing ones get a derived or golden-ratio color.
        /// </summary>
        private void EnsurePatchColorsAssigned()
        {
            var patches = Patches;
            // Returns when there are no patches or every patch already has a colour, so existing
            // colours are never replaced here.
            if (patches.Count == 0 || patches.All(p => p.HasPatchColor))
            {
                return;
            }

            // When no patch has a colour, the Rainbow scheme is spread over the patch count; five
            // patches get five interpolated colours in folder order.
            if (!patches.Any(p => p.HasPatchColor))
            {
                var colors = ColorScheme.Rainbow.ToColors().Interpolate(patches.Count).ToList();
                for (int i = 0; i < patches.Count; i++)
                {
                    patches[i].SetPatchColorDirect(colors[i]);
                }
                return;
            }

            // In the mixed case only uncoloured patches are filled, each from its list index, so
            // colours already set are kept.
            for (int i = 0; i < patches.Count; i++)
            {
                if (!patches[i].HasPatchColor)
                {
                    patches[i].SetPatchColorDirect(GetGoldenRatioColor(i));
                }
            }
        }

        /// <summary>
        /// Returns an evenly-spread color for a given index using the golden ratio,
        /// interpolated between Rainbow base colors.
        /// </summary>
        private static Color GetGoldenRatioColor(int index)
        {
            const double goldenRatio = 0.618033988749895;
            // Multiples of the golden ratio modulo one spread successive indices apart. Index 0
            // gives 0, index 1 gives 0.618 and index 2 gives 0.236.
            double normalizedHue = (index * goldenRatio) % 1.0;

            IReadOnlyList<Color> baseColors = RainbowBaseColors;
            // Maps the hue onto the gaps between base colours. If the list held five colours, hue
            // 0.236 becomes 0.944, giving lower index 0 and fraction 0.944.
            double scaledValue = normalizedHue * (baseColors.Count - 1);
            int lowerIndex = (int)scaledValue;
            double fraction = scaledValue - lowerIndex;

            // Because the hue is below one, lowerIndex is at most Count - 2 for two or more
            // colours; only a one-colour list falls through to the plain colour.
            if (lowerIndex + 1 < baseColors.Count)
            {
                Color colA = baseColors[lowerIndex];
                Color colB = baseColors[lowerIndex + 1];
                // Each channel is blended linearly between the two neighbours and truncated by the
                // byte cast. With fraction 0.944 the result lies almost at the second colour.
                return Color.FromArgb(
                    (byte)(colA.A + (colB.A - colA.A) * fraction),
                    (byte)(colA.R + (colB.R - colA.R) * fraction),
                    (byte)(colA.G + (colB.G - colA.G) * fraction),
                    (byte)(colA.B + (colB.B - colA.B) * fraction));
            }
            return baseColors[lowerIndex];
        }

        private static bool IsFileExtensionSupported(string fileExtension)
        {
            // Null or empty extensions are rejected; otherwise the string must equal one of the
            // two constants exactly, using ordinal case-sensitive comparison.
            return !string.IsNullOrEmpty(fileExtension) && (fileExtension == PlnExtension || fileExtension == DxfExtension);
        }

        [XmlIgnore]
        public bool IsSymmetric
        {
            get
            {
                var sectionModel = GetModel ();
                // Reports false when no underlying model is loaded.
                return sectionModel != null && sectionModel.IsSymmetric;
            }
        }

        [XmlIgnore]
        public IList<SectionModelPatch> Patches
        {
            get
            {
                // A new list is built on every access from the patches held directly in each
                // patches folder. Changing the returned list does not change the model, and
                // callers that loop should read it once.
                var patches = new List<SectionModelPatch>();
                patches.AddRange(PatchesFolders.SelectMany(f => f.Children.OfType<SectionModelPatch>()));
                return patches;
            }
        }

        [XmlIgnore]
        public IList<PatchesFolder> PatchesFolders
        {
            get
            {
                // Only direct children are included; folders nested deeper are not returned.
                var patches = new List<PatchesFolder>();
                patches.AddRange(Children.OfType<PatchesFolder>());
                return patches;
            }
        }

        /// <summary>
        /// Caches one serializer per runtime type, because XmlSerializer instances built with
        /// attribute overrides generate a new assembly each time they are constructed. Access is
        /// guarded by locking the dictionary.
        /// </summary>
        private static readonly Dictionary<Type, XmlSerializer> SectionModelSerializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Returns the current settings of the model for the mesher as a serializable class, indicating which
        /// concepts should define the content of the resulting file archive.
        /// </summary>
        /// <returns></returns>
        public SectionModelContext GetSectionModelContext()
        {
            var sb = new StringBuilder();

            var xOverrides = new XmlAttributeOverrides();
            var ignore = new XmlAttributes {XmlIgnore = true};

            // The overrides leave out the legacy lists, the expansion state, the file name and
            // every per-patch mesh parameter. The XML then carries structure and geometry but not
            // mesh settings or UI state.
            xOverrides.Add(typeof(SectionModel), nameof(PatchMeshes), ignore);
            xOverrides.Add(typeof(SectionModel), nameof(PatchTypes), ignore);
            xOverrides.Add(typeof(CompositeConcept), nameof(IsExpanded), ignore);
            xOverrides.Add(typeof(CompositeConcept), nameof(FileName), ignore);
            xOverrides.Add(typeof(SectionModelPatch), nameof(SectionModelPatch.ElementsAcross), ignore);
            xOverrides.Add(typeof(SectionModelPatch), nameof(SectionModelPatch.ElementsAlong), ignore);
            xOverrides.Add(typeof(SectionModelPatch), nameof(SectionModelPatch.GrowthAcross), ignore);
            xOverrides.Add(typeof(SectionModelPatch), nameof(SectionModelPatch.GrowthAlong), ignore);
            xOverrides.Add(typeof(SectionModelPatch), nameof(SectionModelPatch.CurveIntersection), ignore);

            var extraTypes = new[] {typeof(PatchesFolder), typeof(SectionModelPatch), typeof(PatchSection), typeof(SectionPoint)};

            var serializerType = this.GetType();
            XmlSerializer xmlSerializer;
            lock (SectionModelSerializers)
            {
                // The overrides and extra types are built on every call but only used when the
                // cache has no serializer for this type yet.
                if (!SectionModelSerializers.TryGetValue(serializerType, out xmlSerializer))
                {
                    // The root element is named SectionModel and no default namespace is used,
                    // whatever the runtime type.
                    xmlSerializer = new XmlSerializer(serializerType, xOverrides, extraTypes, new XmlRootAttribute("SectionModel"), string.Empty);
                    SectionModelSerializers[serializerType] = xmlSerializer;
                }
            }

            var sw = new StringWriter();
            xmlSerializer.Serialize(sw, this);
            var xml = sw.ToString();

            sb.AppendLine(xml);

            // FemFiles lists the archive files and FullContent holds the serialized XML followed
            // by a line break.
            return new SectionModelContext
            {
                FemFiles = GetArchiveFiles().ToList(),
                FullContent = sb.ToString()
            };
        }

        /// <summary>
        /// Computes a hash representing the current state of the section model context.
        /// </summary>
        /// <returns>A hash value representing the current state of the section model context, including serialized content and FEM files.</returns>
        public long ComputeSectionModelContextHash()
        {
            var context = GetSectionModelContext();

            // The whole context is serialized, so the hash changes when either the model XML or
            // the list of archive files changes.
            var xmlSerializer = new XmlSerializer(typeof(SectionModelContext));
            var sw = new StringWriter();
            xmlSerializer.Serialize(sw, context);
            var content = sw.ToString();

            var fileContentHash = content.GetHashCode(true);

            // The Long value of the string hash is returned.
            return fileContentHash.Long;
        }

        /// <summary>
        /// Refresh the generated section model after any changes made to patches, sections or section points.
        /// </summary>
        private void RefreshGeneratedSectionModel()
        {
            // Regenerated with no excluded meshes and no XZ symmetry. The coordinate properties
            // are then invalidated so they are recomputed from the new model.
            generatedSectionModel = GenerateSectionModel(null, false);
            InvalidateCoordinateProperties();
        }

        private static bool CanReverseSectionPoints(IEnumerable<Concept> concepts)
        {
            // Null or empty selections cannot be reversed.
            if (concepts == null)
            {
                return false;
            }

            var collectedConcepts = concepts.ToList();
            if (collectedConcepts.Count == 0)
            {
                return false;
            }

            // True when at least one selected section model has a patch with a section that can
            // reverse its points; other concept types are ignored.
            return collectedConcepts.OfType<SectionModel>()
                .Any(sectionModel => CanReverseSectionModelPatches(sectionModel.Patches));
        }

        private void ReverseSectionPoints(IEnumerable<Concept> concepts)
        {
            // Change notifications are suspended for the whole batch. Each section model gets its
            // own undo scope named after this method, so undo restores models one by one.
            ExecuteWithChangeNotificationSuspended(() =>
            {
                foreach (Concept concept in concepts)
                {
                    if (concept is not SectionModel sectionModel)
                    {
                        continue;
                    }

                    sectionModel.ExecuteWithUndoScope(() =>
                    {
                        // Every section of every patch is inverted, not only the sections that
                        // reported they could be reversed.
                        InvertSectionPointsOrder(sectionModel);
                    }, nameof(ReverseSectionPoints));
                }
            });
        }

        private static bool CanReverseSectionModelPatches(IEnumerable<SectionModelPatch> patches)
        {
            var collected = patches?.ToList();
            if (collected is null || collected.Count == 0)
            {
                return false;
            }

            // True if any section in any patch can reverse its points.
            return collected.Any(patch => patch.PatchSections.Any(section => section.CanReverseSectionPoints()));
        }

        private static void InvertSectionPointsOrder(SectionModel sectionModel)
        {
            foreach (SectionModelPatch patch in sectionModel.Patches)
            {
                foreach (PatchSection patchSection in patch.PatchSections)
                {
                    patchSection.InvertSectionPointsOrder();
                }
            }
        }

        internal static bool CanCreatePatchesAndSections(IEnumerable<Concept> concepts)
        {
            // All on a sequence with no section models returns true, so a selection without any
            // section model passes this check.
            return concepts.OfType<SectionModel>()
                .All(concept => concept.CanCreatePatchesAndSections());
        }

        internal bool CanCreatePatchesAndSections()
        {
            bool modelHasNoPatchesFolder = !this.GetDescendants<PatchesFolder>(false).Any();
            bool sectionModelExists = model != null;
            // The lifted comparison yields false when model is null. Every patch must have at
            // least one section, so a single empty patch blocks creation.
            bool patchesAndSectionsExist = model?.SectionPatches.Count > 0 && (model?.SectionPatches.All(p => p.Sections.Count > 0) ?? false);

            // Creation needs a loaded model with patches and sections, plus either no patches
            // folder yet or the out-of-sync flag set, which allows a rebuild.
            return sectionModelExists && patchesAndSectionsExist && (modelHasNoPatchesFolder || isSectionModelOutOfSyncWithFilename);
        }

        private ViewSetting GetActiveViewSetting()
        {
            var workspace = this.GetWorkspaceService()?.GetCurrentWorkspace();
            var serviceAccessor = workspace?.GetContainerFacade();
            // Prefers the view setting shown in the active document; otherwise takes the first
            // view setting of the first view settings folder, or null when there is no workspace.
            return serviceAccessor?.TryResolve<IViewManager>()?.ActiveDocument?.Concept is ViewSetting viewSetting
                ? viewSetting
                : workspace?.GetDescendants<ViewSettingsFolder>(false).FirstOrDefault()?.Children.OfType<ViewSetting>().FirstOrDefault();
        }

        /// <summary>
        /// Removes old concept instances from the model.
        /// The patch collections are cleared with undo/redo suspended, then the patches folders are deleted.
        /// </summary>
        private void RemoveOldConcepts()
        {
            // The legacy lists are cleared with undo and redo suspended, so this clearing adds no
            // undo steps of its own.
            ExecuteWithUndoRedoSuspend(() =>
            {
                PatchTypes.Clear();
                PatchMeshes.Clear();
            });
            // Delete the concepts, not just the children
            foreach (PatchesFolder patchFolder in this.GetDescendants<PatchesFolder>(false))
            {
                // Each folder is deleted as a concept through the workspace service, so the folder
                // goes along with its patches.
                this.GetWorkspaceService().DeleteConcept(patchFolder);
            }
        }

        /// <summary>
        /// Attempts to delete all FEM files in the model's physical directory.
        /// </summary>
        private void ClearFemFiles()
        {
            var directory = this.GetPhysicalPath();
            if (directory == null)
            {
                // No physical path means there is nothing to delete.
                return;
            }

            
            if (!Directory.Exists(directory))
            {
                return;
            }

            var femFiles = Directory.GetFiles(directory, "*.FEM");
            
            foreach (var file in femFiles)
            {
                try
                {
                    // A failed delete is traced and the loop continues, so one locked file does
                    // not stop the others from being removed.
                    System.IO.File.Delete(file);
                }
                catch (Exception e)
                {
                    this.TraceException(e);
                }
            }
        }

        private static void ProcessSectionModels(List<Concept> conceptCollections)
        {
            foreach (Concept conceptCollection in conceptCollections)
            {
                SectionModel sectionModel = conceptCollection as SectionModel;
                // Concepts that are not section models are skipped.
                if (sectionModel == null) continue;
                ProcessSingleSectionModel(sectionModel);
            }
        }

        /// <summary>
        /// Processes a single SectionModel to create patches and sections from the model data.
        /// Performs cleanup of old patches and creation of new patches and sections.
        /// </summary>
        /// <param name="concept">The SectionModel to process.</param>
        private static void ProcessSingleSectionModel(SectionModel concept)
        {
            var result = concept.Model;

            // When Model is null or has no patches, nothing is processed.
            if (result == null || result.SectionPatches.Count <= 0) return;

            var workspaceService = concept.GetWorkspaceService();

            if (workspaceService is null)
            {
                return;
            }

            // Open "CreatePatchesAndSections" transaction
            using var unitUndoScope = concept.BeginInvokeMethodUndoScope(null, concept, "CreatePatchesAndSections");
            // Open model transaction
            using var modelTransaction = concept.BeginTransaction();
            
            // Visibility refresh is switched off while concepts are created and switched back on
            // once the model has been hidden.
            concept.RefreshConceptVisibility = false;
            concept.ExecuteWithAutoSyncSuppressed(() =>
            {
                // Auto-sync is suppressed while patches are rebuilt from the model.
                BuildPatchesAndSectionsFromModel(concept, workspaceService, result);
            });
            // UpdatePatches runs with undo and redo suspended, after every patch exists.
            concept.ExecuteWithUndoRedoSuspend(() => concept.UpdatePatches());
            concept.GetWorkspaceService().SetConceptVisibility(concept, OBBEBEX.Sigma.ConceptCore.ViewSettings.Visibility.Hidden);
            concept.RefreshConceptVisibility = true;

            // Close transaction
            modelTransaction.Complete();
            unitUndoScope.Complete();
        }

        /// <summary>
        /// Builds patches and sections from the section model and adds them to the concept.
        /// Sanitizes names and uses batch operations for collections.
        /// </summary>
        private static void BuildPatchesAndSectionsFromModel(SectionModel concept, IWorkspaceService workspaceService, GALDALOR.Sesam.Commons.ElementModel.SectionModel result)
        {
            // Old folders and legacy list entries are removed first, so the model ends up with
            // only the new folder and the new entries.
            concept.RemoveOldConcepts();

            var patchCollections = CreatePatchCollections(result.SectionPatches.Count);

            var patchesFolder = CreatePatchesFolder(workspaceService, concept);

            // Mark the patches as being synchronised while they are created
            try
            {
                // The flag is raised while patches are created, and the finally block clears it
                // even if creation throws.
                concept.isSyncingPatches = true;
                ProcessPatches(result, workspaceService, patchesFolder, patchCollections);
            }
            finally
            {
                concept.isSyncingPatches = false;
            }

            // Assign colors after all patches have been processed
            AssignPatchColors(patchCollections.SectionModelPatches);

            UpdateConceptCollections(concept, patchCollections);

            // Points were created in metres; the model is then scaled with the value of its length
            // unit.
            concept.ScaleModel(concept.GetLengthUnit().Value);
        }
        
        private static void AssignPatchColors(List<SectionModelPatch> patches)
        {
            if (patches.Count == 0)
            {
                return;
            }

            // Every patch is given a new colour, replacing any it had. Three patches get three
            // evenly interpolated Rainbow colours in creation order.
            var colors = ColorScheme.Rainbow.ToColors().Interpolate(patches.Count).ToList();

            for (int i = 0; i < patches.Count; i++)
            {
                patches[i].SetPatchColorDirect(colors[i]);
            }
        }

        /// <summary>
        /// Helper class to hold the patch data collected while building patches.
        /// </summary>
        private class PatchCollections
        {
            /// <summary>
            /// The three lists are filled in step, one entry per created patch and in the same
            /// order.
            /// </summary>
            public List<PatchTypeInfo> PatchTypeInfos { get; }
            public List<PatchMeshInfo> PatchMeshInfos { get; }
            public List<SectionModelPatch> SectionModelPatches { get; }

            public PatchCollections(List<PatchTypeInfo> patchTypeInfos, List<PatchMeshInfo> patchMeshInfos, List<SectionModelPatch> sectionModelPatches)
            {
                PatchTypeInfos = patchTypeInfos;
                PatchMeshInfos = patchMeshInfos;
                SectionModelPatches = sectionModelPatches;
            }
        }

        /// <summary>
        /// Creates a PatchCollections instance with lists initialized to the specified capacity.
        /// </summary>
        /// <param name="capacity">The initial capacity for each list.</param>
        /// <returns>A new PatchCollections instance.</returns>
        private static PatchCollections CreatePatchCollections(int capacity)
        {
            // Each list is sized to the number of section patches in the source model.
            return new PatchCollections(new List<PatchTypeInfo>(capacity), new List<PatchMeshInfo>(capacity), new List<SectionModelPatch>(capacity));
        }

        /// <summary>
        /// Creates a "Patches" folder concept in the workspace.
        /// </summary>
        private static IConcept CreatePatchesFolder(IWorkspaceService workspaceService, SectionModel concept)
        {
            // The folder is created directly under the section model with no name given.
            var patchesFolder = workspaceService.CreateConcept(typeof(PatchesFolder), concept, null, true);
            return patchesFolder;
        }

        /// <summary>
        /// Processes all section patches and their sections.
        /// </summary>
        private static void ProcessPatches(GALDALOR.Sesam.Commons.ElementModel.SectionModel result, IWorkspaceService workspaceService, IConcept patchesFolder, PatchCollections collections)
        {
            foreach (var patch in result.SectionPatches)
            {
                // For each patch, the order is: create it, build its sections, set its type and
                // default mesh parameters, then cache its data. Caching must come last so the
                // cached entries hold the values just set.
                SectionModelPatch sectionModelPatch = CreateSectionModelPatch(workspaceService, patchesFolder, patch);
                collections.SectionModelPatches.Add(sectionModelPatch);

                ProcessPatchSections(workspaceService, sectionModelPatch, patch);
                SetPatchProperties(sectionModelPatch, patch);
                CachePatchInfoForCollections(collections, sectionModelPatch);
            }
        }

        /// <summary>
        /// Creates a SectionModelPatch concept with sanitized name.
        /// </summary>
        private static SectionModelPatch CreateSectionModelPatch(IWorkspaceService workspaceService, IConcept patchesFolder, GALDALOR.Sesam.Commons.ElementModel.SectionPatch patch)
        {
            string sanitizedPatchName = SanitizeName(patch.Name);
            // The as-cast yields null if the created concept is not a SectionModelPatch.
            return workspaceService.CreateConcept(typeof(SectionModelPatch), patchesFolder, sanitizedPatchName, true) as SectionModelPatch;
        }

        /// <summary>
        /// Sets patch properties like orientation type and mesh parameters.
        /// </summary>
        private static void SetPatchProperties(SectionModelPatch sectionModelPatch, GALDALOR.Sesam.Commons.ElementModel.SectionPatch patch)
        {
            // The orientation is cast to PatchType by its numeric value, so the two enumerations
            // must line up value for value.
            sectionModelPatch.PatchType = (PatchType)patch.Orientation;
            // Default mesh parameters are set here, before CachePatchInfoForCollections copies
            // them.
            sectionModelPatch.InitializeDefaultMeshParameters();
        }

        /// <summary>
        /// Caches patch information for later collection updates.
        /// </summary>
        private static void CachePatchInfoForCollections(PatchCollections collections, SectionModelPatch sectionModelPatch)
        {
            // Cache orientation type for later collection update
            var patchRef = new Reference<SectionModelPatch>(sectionModelPatch);
            // The type entry and the mesh entry share one reference to the same patch.
            collections.PatchTypeInfos.Add(new PatchTypeInfo(sectionModelPatch.PatchType) { PatchReference = patchRef });

            // Cache mesh parameters for later collection update
            collections.PatchMeshInfos.Add(new PatchMeshInfo
            {
                PatchReference = patchRef,
                ElementsAcross = sectionModelPatch.ElementsAcross,
                ElementsAlong = sectionModelPatch.ElementsAlong,
                GrowthAcross = sectionModelPatch.GrowthAcross,
                GrowthAlong = sectionModelPatch.GrowthAlong,
                CurveIntersection = sectionModelPatch.CurveIntersection
            });
        }

        /// <summary>
        /// Processes all sections within a patch.
        /// </summary>
        private static void ProcessPatchSections(IWorkspaceService workspaceService, SectionModelPatch sectionModelPatch, GALDALOR.Sesam.Commons.ElementModel.SectionPatch patch)
        {
            foreach (var section in patch.Sections)
            {
                // Sections are created under the patch in source order.
                CreatePatchSection(workspaceService, sectionModelPatch, section);
            }
        }

        /// <summary>
        /// Creates a PatchSection concept with sanitized name and adds section points.
        /// </summary>
        private static void CreatePatchSection(IWorkspaceService workspaceService, SectionModelPatch sectionModelPatch, GALDALOR.Sesam.Commons.ElementModel.Section section)
        {
            // The section name is sanitized the same way as the patch name.
            string sanitizedSectionName = SanitizeName(section.Name);
            var patchSection = workspaceService.CreateConcept(typeof(PatchSection), sectionModelPatch, sanitizedSectionName, true) as PatchSection;

            if (patchSection is not null)
            {
                // Points are added only when the section concept was created with the expected
                // type.
                AddSectionPoints(patchSection, section);
            }
        }

        /// <summary>
        /// Adds section points to a patch section using batch operation for performance.
        /// </summary>
        private static void AddSectionPoints(PatchSection patchSection, GALDALOR.Sesam.Commons.ElementModel.Section section)
        {
            // Raw coordinates are read as metres; an X of 2.5 becomes 2.5 m.
            var sectionPoints = section.Points
                .Select(s => new SectionPoint
                {
                    X = s.X * QuantityTypes.Length.Metre,
                    Y = s.Y * QuantityTypes.Length.Metre,
                    Z = s.Z * QuantityTypes.Length.Metre
                })
                .ToList();

            // Use batch operation to avoid one notification cycle per point
            patchSection.SectionPoints.SuppressNotifications();
            patchSection.SectionPoints.AddRange(sectionPoints);
            patchSection.SectionPoints.NotifyCollectionChanged();
        }

        /// <summary>
        /// Transfers collected data to the main concept collections.
        /// </summary>
        private static void UpdateConceptCollections(SectionModel concept, PatchCollections collections)
        {
            // Add all items at once to avoid multiple PropertyChanged notifications
            concept.ExecuteWithUndoRedoSuspend(() =>
            {
                // Items are appended rather than replacing existing ones; the lists were emptied
                // earlier by RemoveOldConcepts.
                UpdateCollection(concept.PatchTypes, collections.PatchTypeInfos);
                UpdateCollection(concept.PatchMeshes, collections.PatchMeshInfos);
            });
        }

        /// <summary>
        /// Updates a collection with new items using batch operations.
        /// </summary>
        private static void UpdateCollection<T>(RelationalList<T> collection, IEnumerable<T> items) 
            where T : IRelationalObject
        {
            // All items are appended under suppressed notifications and followed by one
            // collection-changed notification.
            collection.SuppressNotifications();
            collection.AddRange(items);
            collection.NotifyCollectionChanged();
        }

        /// <summary>
        /// Sanitizes names by replacing hyphens and spaces with underscores to ensure compatibility.
        /// </summary>
        private static string SanitizeName(string name)
            => name?.Replace('-', '_').Replace(' ', '_');

        public void CreatePlnFile(string path, List<string> meshToExclude, bool symmetryXz = false, string name = null)
        {
            // The file is named after the optional name or, when it is null, the concept name,
            // with ".pln" added and placed in the given directory. An existing file is
            // overwritten.
            var fileName = name ?? this.Name;
            
            using var writer = new StreamWriter(Path.Combine(path, fileName + ".pln"));
            
            // The PLN writer writes to the stream under the StreamWriter, so its own Flush pushes
            // the data out. Disposing the StreamWriter at the end of the method then closes the
            // file.
            var plnWriter = new GALDALOR.Sesam.Commons.ElementModel.PlnFileWriter(writer.BaseStream);

            // The excluded meshes and the XZ symmetry flag go to GenerateSectionModel, and the
            // model it builds is what gets written.
            plnWriter.WritePln(GenerateSectionModel(meshToExclude, symmetryXz));
            plnWriter.Flush();
        }
    }
}
