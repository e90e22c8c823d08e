/*
 * Builds, mirrors, copies, checks and cleans up the geometry of a geometry part model. Mirroring
 * either copies a surface with a centre-line reflection or creates a surface whose reflect
 * definition stays linked to the original, and the Can…Reflected checks refuse items that already
 * are, or already have, a reflection. BuildAllGeometry collects points, curves and surfaces,
 * orders them into dependency levels and builds each level in parallel. While a level builds, a
 * shared static flag on SurfaceObject defers intersection-reference updates, which then run one by
 * one before the next level starts. After deserialization, surfaces with no faces or with a
 * collapsed bounding box are removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        #region Mirror

        /// <summary>
        /// Records the mirror as a single composite undo step whose script text is "newName =
        /// thisName.Mirror(oldName);". The position passed to the collection action comes from
        /// IndexOf, so call this after the new item has been added. If no undo service is
        /// available, nothing is recorded.
        /// </summary>
        protected void AddMirrorUndoRedoAction(SurfaceConceptBase oldPanel, SurfaceConceptBase newPanel, MultiGeneralPanel3D newMultiPanel)
        {
            var compositeUndoRedoAction = new CompositeUndoRedoAction(
                $"{newPanel.ScriptableName} = {ScriptableName}.Mirror({oldPanel.ScriptableName});", "Mirror");
            // A combined panel result is recorded as an Add to CombinedPanels. Otherwise the
            // single new panel is recorded as an Add to Surfaces.
            if (newMultiPanel != null)
            {
                var undoRedoAction = new CollectionChangeUndoRedoActionNoCommand(
                    CombinedPanels,
                    NotifyCollectionChangedAction.Add,
                    new List<MultiGeneralPanel3D> { newMultiPanel },
                    null,
                    CombinedPanels.IndexOf(newMultiPanel));
                compositeUndoRedoAction.AddAction(undoRedoAction);
            }
            else
            {
                var undoRedoAction = new CollectionChangeUndoRedoActionNoCommand(
                    Surfaces,
                    NotifyCollectionChangedAction.Add,
                    new List<SurfaceConceptBase> { newPanel },
                    null,
                    Surfaces.IndexOf(newPanel));
                compositeUndoRedoAction.AddAction(undoRedoAction);
            }

            GetUndoRedoService()?.AddUndoRedoAction(compositeUndoRedoAction);
        }

        /// <summary>
        /// With createIndependentMirroredSurface true, a standalone copy is made by a centre-line
        /// mirror transform. Otherwise a new surface is returned whose ReflectSurfaceDefinition
        /// points at the original and reflects it in the Z plane at 0. Either way the new name is
        /// the old name plus "S".
        /// </summary>
        protected SurfaceConceptBase MirrorSurface(SurfaceConceptBase surfaceToMirror, ICopyMappings copyMap = null, bool createIndependentMirroredSurface = true)
        {
            if (createIndependentMirroredSurface)
            {
                TransformationInfo transInfo = TransformationInfo.CreateMirrorAboutCentreLineInfo();

                var newSurface = surfaceToMirror.CreateCopy(this, surfaceToMirror.Name + "S", copyMap, transInfo);
                // Wizard properties are shared through the copy map. If another copy made in the
                // same operation already copied them, that copy is reused. Otherwise a mirrored
                // copy is made and registered, so later surfaces in the same operation get the
                // same object.
                if (surfaceToMirror.WizardProperties.HasValue)
                {
                    if (copyMap?.TryGetCopy(surfaceToMirror.WizardProperties.Value, out var copyObj) == true)
                    {
                        newSurface.WizardProperties = copyObj;
                    }
                    else
                    {
                        newSurface.WizardProperties = surfaceToMirror.WizardProperties.Value.CreateCopy(copyMap, transInfo);
                        copyMap?.AddNewMapping(surfaceToMirror.WizardProperties.Value, newSurface.WizardProperties.Value);
                    }
                }
                return newSurface;

            }

            // This surface is not transformed at copy time. Its geometry comes from the referenced
            // original through the reflect definition, so it follows later changes to that
            // original.
            var reflectSurface = CreateSurfaceConcept(surfaceToMirror, "S");
            var definition = new ReflectSurfaceDefinition();
            reflectSurface.Definition = definition;
            reflectSurface.Name = surfaceToMirror.Name + "S";
            definition.Surface = surfaceToMirror;
            definition.Axis = EnumIntersectPlane.Z;
            definition.AxisValue = new LengthParameter(0);
            return reflectSurface;
        }

        /// <summary>
        /// Returns null for any panel that is neither a GeneralPanel3DTransformed nor a
        /// GeneralPanel3D.
        /// </summary>
        protected GeneralPanel3DBase CopyPanel(GeneralPanel3DBase panel, string newScriptableName, string newName, ICopyMappings mapping = null)
        {
            // The transformed type is tested first, so a transformed panel is copied through the
            // transformed path. A null transInfo means no new transform is added to the copy.
            if (panel is GeneralPanel3DTransformed)
            {
                return CreateGeneralPanelTransformed<GeneralPanel3DTransformed>(panel,
                                                                                                                newScriptableName,
                                                                                                                newName,
                                                                                                                transInfo: null,
                                                                                                                mapping: mapping);
            }

            if (panel is GeneralPanel3D)
            {
                // A plain panel is created empty under the new names and then filled by CopyFrom,
                // which uses the mapping to resolve shared references.
                var resultPanel = CreateGeneralPanel(newScriptableName, newName);
                resultPanel.CopyFrom(panel, mapping);
                return resultPanel;
            }

            return null;
        }

        protected SurfaceConceptBase CopySurface(SurfaceConceptBase surface, string newScriptableName, string newName, ICopyMappings mapping = null, TransformationInfo transInfo = null)
        {
            // The scriptable name is fixed by CreateCopy. The display name is set afterwards, and
            // only when a copy was produced; a null copy is returned as is.
            var surfaceCopy = surface.CreateCopy(this, newScriptableName, mapping, transInfo);
            if (surfaceCopy != null)
            {
                surfaceCopy.Name = newName;
            }

            return surfaceCopy;
        }

        #endregion Mirror

        #region Build facesets


        /// <summary>
        /// Turns each face into a plane surface and calls Prepare on it. Output order matches input
        /// order, and an empty list gives an empty result.
        /// </summary>
        public List<Surface> BuildSurfacesFromPlaneFaces(List<Face> faces)
        {
            var newSurfaces = new List<Surface>();
            foreach (var face in faces)
            {
                var surface = face.CreatePlane(true);
                newSurfaces.Add(surface);
                surface.Prepare();
            }

            return newSurfaces;
        }

        #endregion Build facesets

        #region Copy and Translate

        /// <summary>
        /// Does nothing in this class and only has an effect when overridden. BuildAllGeometry
        /// reaches girder rebuilding through RecreateGirder, which is an empty hook here as well.
        /// </summary>
        public virtual void CreateGirderCopy(ISingleSkinGirderWizardProperties girderProperties,
                                             List<SurfaceConceptBase> girderSurfaces,
                                             CopyTranslateGeometryInput input,
                                             ICopyMappings copyMap,
                                             bool copyScantlings)
        {
            
        }
        
        protected virtual void RecreateGirder(WebAndFlangeToCopy webAndFlangePair, IPanel oldOuterShell)
        {
        }

        #endregion Copy and Translate

        #region Reflect

        /// <summary>
        /// Both supported panel kinds are wrapped in a transformed panel that reflects about Z at
        /// value 0, named with the suffixes "S" and " Starboard". Any other panel kind gives null.
        /// </summary>
        private GeneralPanel3DBase MirrorPanel(GeneralPanel3DBase panel, ICopyMappings nodeMap = null)
        {
            if (panel is GeneralPanel3D)
            {
                return CreateGeneralPanelTransformed<GeneralPanel3DTransformed>(panel,
                                                                                                                panel.ScriptableName + "S",
                                                                                                                panel.Name + " Starboard",
                                                                                                                new TransformationInfo()
                                                                                                                {
                                                                                                                    Modification = EnumTransformationType.Reflection,
                                                                                                                    Axis = EnumIntersectPlane.Z,
                                                                                                                    TransformationValue = 0
                                                                                                                },
                                                                                                                nodeMap);
            }

            if (panel is GeneralLimitPanel3D)
            {
                return CreateGeneralPanelTransformed<GeneralLimitPanel3DTransformed>(panel,
                                                                                                                panel.ScriptableName + "S",
                                                                                                                panel.Name + " Starboard",
                                                                                                                new TransformationInfo()
                                                                                                                {
                                                                                                                    Modification = EnumTransformationType.Reflection,
                                                                                                                    Axis = EnumIntersectPlane.Z,
                                                                                                                    TransformationValue = 0
                                                                                                                },
                                                                                                                nodeMap);
            }

            return null;
        }

        /// <summary>
        /// A surface that is itself a reflection (a reflect definition or a transformed panel) is
        /// never reflected again. A surface that already has a transformed counterpart is refused
        /// in every branch.
        /// </summary>
        private bool CanSurfaceBeReflected(SurfaceConceptBase surface, double? tolerance = null)
        {
            if ((surface as SurfaceConcept)?.Definition is ReflectSurfaceDefinition ||
                (surface as SurfaceObjectConcept)?.Definition is ReflectSurfaceObjectDefinition ||
                surface is IGeneralPanel3DTransformed)
            {
                return false;
            }

            // Even when the surface reports it cannot be reflected, owners and reference surfaces
            // are still allowed. The exception is planes that map onto themselves: X or Y planes,
            // or a Z plane within 1e-5 m of zero. For example, a Z plane at 0.000003 m gives Abs <
            // 1e-5, so the method returns false.
            if (!surface.CanBeReflected(tolerance))
            {
                if (!IsPanelAlreadyReflected(surface) && (surface.IsOwner || surface.IsReferenceSurface))
                {
                    if (surface is SurfaceGeometryConcepts.PlaneObjectConcept planeSurface && (planeSurface.Axis == EnumIntersectPlane.X || planeSurface.Axis == EnumIntersectPlane.Y || (planeSurface.Axis == EnumIntersectPlane.Z && System.Math.Abs(planeSurface.PlaneValue.ValueInMeter) < 1e-5)))
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }

            return !IsPanelAlreadyReflected(surface);
        }

        public bool CanCombinedPanelBeReflected(MultiGeneralPanel3D multiPanel, double? tolerance = null)
        {
            // Without a tolerance, Snap1D is used. Combined panels that are already transformed,
            // lie on the centre line, or lie partly or fully on starboard are refused.
            tolerance ??= Tolerance.Snap1D;

            if (multiPanel is IMultiGeneralPanel3DTransformed)
            {
                return false;
            }

            if (multiPanel.IsInCentreLineOrPartlyOrCompletelyOnStarboardSide(tolerance))
            {
                return false;
            }

            return !IsPanelAlreadyReflected(multiPanel);
        }

        /// <summary>
        /// Needs Y to be strictly greater than Snap1D. A point whose Y equals the tolerance, is
        /// zero, or is negative cannot be mirrored.
        /// </summary>
        private bool CanMirrorPoint(IPointConcept point)
        {
            // Validate if we should mirr, can't mirror against starboard
            return point.Point.Y > Tolerance.Snap1D;
        }

        private bool CanMirrorCurve(ICurveConcept curve)
        {
            // Validate if we should mirr, can't mirror against starboard
            return !curve.Curve.IsAtCentreLine() && !curve.Curve.IsOnStarBoardSide();
        }

        /// <summary>
        /// A surface counts as reflected when FindTransformedSurface returns a counterpart for it.
        /// </summary>
        private bool IsPanelAlreadyReflected(SurfaceConceptBase surface)
        {
            return FindTransformedSurface(surface) != null;
        }

        private bool IsPanelAlreadyReflected(MultiGeneralPanel3D panel)
        {
            return FindTransformedMultiPanel(panel) != null;
        }

        #endregion Reflect

        #region Build geometry

        /// <summary>
        /// Do the same as BuildAllGeometry from GeometryPartConceptModel abstract base class,
        /// Delete invalid surfaces
        /// and Update BoundingBox.
        /// </summary>
        protected void BuildGeometryOnDeserialized(BuildGeometryOptions options = null)
        {
            // Any exception is logged to the open-workspace category and is not rethrown. If the
            // build throws, deleting invalid surfaces and updating the bounding box are both
            // skipped.
            try
            {
                BuildAllGeometry(GeometryAsyncService.Service, options);

                DeleteInvalidSurfaces();

                UpdateBoundingBox();
            }
            catch (Exception e)
            {
                LogService.Error(Constants.LogServiceOpenWorkspaceCategory, $"Failed to open geometry model {Name} - and unknown error occured. See log file.", e);
            }
        }

        /// <summary>
        /// With no argument, every surface in Surfaces is checked. Combined panels are always
        /// searched in all CombinedPanels, whatever set is passed.
        /// </summary>
        public void DeleteInvalidSurfaces(IEnumerable< SurfaceConceptBase> surfacesToCheck = null)
        {
            surfacesToCheck ??= Surfaces;

            // Both lists are built into new lists before anything is deleted, so deleting does not
            // change the sequences being looped over. Every warning is logged before the first
            // deletion.
            var invalidSurfaces = surfacesToCheck.Where(IsInvalid).ToList();
            var multiPanelsWithInvalidSurfaces = CombinedPanels.Where(combSurf => combSurf.Panels.Any(IsInvalid)).ToList();
            foreach (var surf in invalidSurfaces)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, $"Failed to create geometry on {surf.Name}. {InvalidSurfaceObject(surf)} will be removed from the model.");
            }

            foreach (var combSurf in multiPanelsWithInvalidSurfaces)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, $"Failed to create geometry on {combSurf.Name}. Panel will be removed from the model.");
            }

            // Will only delete surface which has no references
            foreach (var surf in invalidSurfaces)
            {
                DeleteGeometryConcept(surf, true, false, false);
            }

            foreach (var combSurf in multiPanelsWithInvalidSurfaces)
            {
                DeleteMultiGeneralPanel(combSurf);
            }
        }

        private string InvalidSurfaceObject(SurfaceConceptBase surf)
        {
            // Reports the item as "Panel" when it has a scantlings panel, and as "Surface"
            // otherwise.
            return surf.ScantlingsPanel != null ? "Panel" : "Surface";
        }
        /// <summary>
        /// A surface is invalid when it has no faces, or when its bounding box is collapsed.
        /// Collapsed means the squared distance between the box's min and max points is below
        /// SnapSquared.
        /// </summary>
        private static bool IsInvalid(SurfaceConceptBase surf)
        {
            if (surf.Surface.Faces.Count <= 0)
            {
                // It is expected that invalid inner surfaces does not have faces
                return true;
            }

            var box = surf.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
            return box.MaxPoint.DistanceToSquared(box.MinPoint) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// Build geometry in parallel.
        /// facets, LCSs, combined panels
        /// </summary>
        public virtual void BuildAllGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
        {
            // Builds every point and curve of this model and every descendant surface, using the
            // static overload.
            BuildAllGeometry(Points, Curves, GetDescendantsOfTypeSurface(), meshGenerator, options);
        }

        /// <summary>
        /// Build geometry in parallel.
        /// facets, LCSs, combined panels
        /// </summary>
        public static void BuildAllGeometry(IEnumerable<PointConcept> pointsToBuild, IEnumerable<CurveConcept> curvesToBuild, IEnumerable<SurfaceConceptBase> surfacesToBuild, IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
        {
            // Null inputs are skipped. If nothing is left to build, the method returns before any
            // girder helper or shared flag is touched.
            List<ISortableObject> objectsToBuild = new List<ISortableObject>();
            var surfaces = surfacesToBuild?.ToArray();

            if (pointsToBuild != null)
            {
                objectsToBuild.AddRange(pointsToBuild);
            }
            if (curvesToBuild != null)
            {
                objectsToBuild.AddRange(curvesToBuild);
            }
            if (surfaces != null)
            {
                objectsToBuild.AddRange(surfaces);
            }

            if (objectsToBuild.Count <= 0)
            {
                return;
            }

            // A girder helper is created only when the options ask for girders to be built from
            // wizard properties. Surfaces found on a girder are then skipped during the build and
            // rebuilt together at the end.
            var girderHelper = (options?.BuildGirdersFromWizardProperties ?? false) ? new RecreateGirdersWhenOuterShellChangedHelper(surfaces) : null;
            
            // Objects are grouped into levels by dependency. Levels are processed one after
            // another, so sources are built before their dependents, while the objects within one
            // level are built in parallel.
            var objectsToBuildSortedBySource = objectsToBuild.ToLeveledListSortedByDependency();
            // Can be different parents, since we are building from all surfaces in model, f.i. Import export
            var parentModel = (surfaces != null) ? surfaces.FirstOrDefault()?.ParentPart : null;
            
            foreach (var listAtDepth in objectsToBuildSortedBySource)
            {
                // The static flag is cleared during the parallel build, so surfaces do not update
                // intersection references on other surfaces while other threads are still
                // building. The finally block turns it back on even if the parallel loop throws.
                SurfaceObject.UpdateIntersectionReferencesOnOtherSurfacesImmediately = false;
                try
                {
                    Parallel.ForEach(listAtDepth, new SurfaceGeometryParallelOptions(Environment.ProcessorCount), obj =>
                    {
                        // A failure on one object is logged as a warning and does not stop the
                        // rest of the level or the later levels.
                        try
                        {
                            if (obj is SurfaceConceptBase surface)
                            {
                                if (girderHelper == null || !girderHelper.IsOnGirder(surface, out var _, out var _))
                                {
                                    surface.BuildGeometry(meshGenerator, options);
                                }
                                
                            }
                            else if (obj is IGeometryConcept geometryConcept)
                            {
                                geometryConcept.BuildGeometry();
                            }
                        }
                        catch (Exception e)
                        {
                            LogService.Warning(Constants.LogServiceModellingCategory, $"Failed to build geometry on {obj.Name}", e);
                        }
                    });

                }
                finally
                {
                    SurfaceObject.UpdateIntersectionReferencesOnOtherSurfacesImmediately = true;
                }
                // Once the level is fully built and the flag is back on, each surface object
                // updates its intersection references on curves of other surfaces one at a time.
                // Outer contour concepts are then created.
                foreach (SurfaceObjectConcept surfaceObjectConcept in listAtDepth.OfType<SurfaceObjectConcept>())
                {
                    surfaceObjectConcept.SurfaceObject.HandleIntersectionReferencesOnCurvesOnOtherSurfaces();
                }

                foreach (var obj in listAtDepth)
                {
                    if (obj is SurfaceObjectConcept surfaceObjectConcept)
                    {
                        surfaceObjectConcept.CreateOuterContourConcepts();
                    }
                }
            }

            if (girderHelper != null)
            {
                // Each girder collected by the helper is rebuilt through the parent model's
                // RecreateGirder, passing the old outer shell panel from the options.
                foreach (var webAndFlangePair in girderHelper.GetGirdersToUpdate())
                {
                    parentModel?.RecreateGirder(webAndFlangePair, options.OldOuterShellPanel);
                }
            }
        }

        /// <summary>
        /// Build geometry in parallel.
        /// facets, LCSs, combined panels
        /// </summary>
        public void BuildAllGeometry(List<SurfaceConceptBase> surfacesToBuild, IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
        {
            // Points and curves are taken from the sources of the given surfaces. The surface list
            // itself is passed unchanged, so surfaces that appear only among the sources are not
            // built here.
            var objectsToBuild = surfacesToBuild.GetAllSources().ToList();
            BuildAllGeometry(objectsToBuild.OfType<PointConcept>(), objectsToBuild.OfType<CurveConcept>(), surfacesToBuild, meshGenerator, options);
        }

        #endregion Build geometry

        #region Remove Duplicates

        /// <summary>
        /// Finds all duplicated surfaces in this model and deletes all but one of them (any).
        /// </summary>
        public void FindAndDeleteDuplicatedSurfaces()
        {
            // Works on a snapshot, so deletions do not change the list being walked. For each
            // surface, every later surface with equal geometry is deleted, which keeps the
            // earliest one of each group. Properties are set on all surfaces first so that the
            // comparisons use current values.
            var surfaces = Surfaces.ToList();
            foreach (var surface in surfaces)
            {
                surface.SetProperties();
            }

            for (int i = 0; i < surfaces.Count; i++)
            {
                var first = surfaces[i];
                var duplicates = new List<SurfaceConceptBase>();
                for (int j = i + 1; j < surfaces.Count; j++)
                {
                    var second = surfaces[j];
                    if (first.Surface.IsGeometryEqual(second.Surface))
                    {
                        duplicates.Add(surfaces[j]);
                    }
                }

                foreach (var surfaceConceptBase in duplicates)
                {
                    DeleteGeometryConcept(surfaceConceptBase, false, false, false);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any surface in Surfaces has geometry equal to newSurface, and
        /// false otherwise. This overload does not remove anything.
        /// </summary>
        public bool FindAndDeleteDuplicatedSurfaces(SurfaceConceptBase newSurface)
        {
            newSurface.SetProperties();
            foreach (var surface in Surfaces)
            {
                if (surface.Surface.IsGeometryEqual(newSurface.Surface))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion Remove Duplicates
    }
}
