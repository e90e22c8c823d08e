/*
 * Builds section patches from three generators (slicing a file model's panel mesh with planes,
 * revolving a curve about an axis, and a half circle), applies scale and transform operations to
 * selected patches, and keeps a patch selection list in step with the patches collection. Each
 * generator's Execute returns an error string, where null or empty means success, and leaves point
 * lists of sections that CreatePatchFromSections writes into one new patch. Model edits run inside
 * ExecuteWithChangeNotificationSuspended and a transaction that is completed only after every
 * edit. The validators check generation inputs only when GenerationMethodType selects the matching
 * generator, so switching method does not leave stale errors on fields the active method ignores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using PropertyTools.DataAnnotations;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public partial class SectionModel : CompositeFileModel<GALDALOR.Sesam.Commons.ElementModel.SectionModel>, IRenderable
    {
        /// <summary>
        /// Scales every selected patch about one shared origin, with separate factors per axis,
        /// inside a single transaction.
        /// </summary>
        private void ApplyScaleOperation(List<SectionModelPatch> selectedPatches)
        {
            // The origin is converted to plain metre coordinates once, before the loop, and the
            // same point is used for every patch.
            var scaleOriginPoint3 = ScaleOrigin.ToPoint3D(Length.Metre);

            ExecuteWithChangeNotificationSuspended(() =>
            {
                using (var modelTransaction = this.BeginTransaction(null))
                {
                    foreach (var selectedPatch in selectedPatches)
                    {
                        ScalePatch(selectedPatch, ScaleFactorX, ScaleFactorY, ScaleFactorZ, scaleOriginPoint3);
                    }

                    // Complete is reached only after every patch has been scaled; an exception
                    // thrown inside the loop skips it and leaves the transaction to its using
                    // block.
                    modelTransaction.Complete();
                }
            });
        }

        /// <summary>
        /// Builds one transformation matrix from the rotation, rotation origin and translation
        /// settings and applies it to every selected patch within one transaction.
        /// </summary>
        private void ApplyTransformOperation(List<SectionModelPatch> selectedPatches)
        {
            var rotationOriginPoint3 = TransformRotationOrigin.ToPoint3D(Length.Metre);
            // The three rotation quantities are taken by raw Value and packed into a vector that
            // CreateMatrix receives as its rotation argument.
            var rotationAxis = new Vector3D(
                TransformRotationX.Value,
                TransformRotationY.Value,
                TransformRotationZ.Value);
            // Each translation component is converted to metres so the matrix is expressed in the
            // same unit as the metre points built from the origins.
            var translationVector = new Vector3D(
                TransformTranslation.X.ConvertTo(Length.Metre),
                TransformTranslation.Y.ConvertTo(Length.Metre),
                TransformTranslation.Z.ConvertTo(Length.Metre));
            // The matrix is built once outside the transaction, so all patches receive an
            // identical transform.
            var transformationMatrix = GALDALOR.Sesam.Commons.TransformationHelper.CreateMatrix(rotationAxis, rotationOriginPoint3, translationVector);

            ExecuteWithChangeNotificationSuspended(() =>
            {
                using (var modelTransaction = this.BeginTransaction(null))
                {
                    foreach (var selectedPatch in selectedPatches)
                    {
                        TransformPatch(selectedPatch, transformationMatrix);
                    }

                    modelTransaction.Complete();
                }
            });
        }

        /// <summary>
        /// Slices the referenced file model's panel mesh with the configured cut planes and turns
        /// the resulting sections into a new patch; nothing happens when no file model is
        /// referenced.
        /// </summary>
        private void ExecuteFileModelSlicerGeneration()
        {
            var fileModel = this.FileModelReference.Value;
            if (fileModel == null) return;

            AddPlanesToGrid();

            // Each cut plane becomes a geometric plane from its position in metres and its normal.
            // The null-forgiving operator assumes CutPlanes is set at this point.
            var cutPlanesList = CutPlanes!.Select(cp => new Plane(cp.PositionOfPlane.ToPoint3D(Length.Metre), cp.NormalOfPlane)).ToList();

            // The option flags are copied into locals and handed unchanged to the slicer.
            bool addBowSternCurve = AddBowSternCurve;
            bool enforceSymmetryAboutXZ = EnforceSymmetryAboutXZ;
            bool enforceSymmetryAboutYZ = EnforceSymmetryAboutYZ;

            var panelMesh = GALDALOR.Sesam.Commons.ElementModel.SuperElementModelUtilities.GetPanelMesh(fileModel.GetModel(), null);
            var slicer = new GALDALOR.Sesam.Commons.ElementModel.PlaneMeshSlicer();
            // An empty or null return string means the slice succeeded; any other text is the
            // error reported below.
            string error = slicer.Execute(panelMesh, cutPlanesList, addBowSternCurve, enforceSymmetryAboutXZ, enforceSymmetryAboutYZ);

            if (string.IsNullOrEmpty(error))
            {
                // A successful run can still yield no sections, for example when no plane crosses
                // the mesh, so that case is reported separately and no patch is created.
                if (slicer.Sections == null || slicer.Sections.Count == 0)
                {
                    Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.NoSectionsGenerated)}");
                }
                else
                {
                    // The patch name joins the prefix with the source file name without its
                    // extension, so prefix "Hull" and file "vessel.fem" give "Hull_vessel".
                    CreatePatchFromSections(slicer.Sections, $"{this.AutoGenerateNamePrefix}_{System.IO.Path.GetFileNameWithoutExtension(fileModel.FileName)}", this.AutoGeneratePatchType, "Section");
                }
            }
            else
            {
                Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.GenerationFailed)}: {error}");
            }
        }

        /// <summary>
        /// Revolves the polyline in CurvePoints about the axis from StartPointRotationAxis to
        /// EndPointRotationAxis through RotationAngle, producing NumberOfCurves sections for a new
        /// patch.
        /// </summary>
        private void ExecuteRevolveCurveGeneration()
        {
            // Fewer than two points cannot form a curve; this silent return matches the rule that
            // ValidateRevolveCurveCurvePoints enforces.
            if (CurvePoints == null || CurvePoints.Count < 2)
            {
                return;
            }

            var points = CurvePoints.Select(cp => cp.ToPoint3D()).ToList();
            var startAxis = this.StartPointRotationAxis.ToPoint3D(Length.Metre);
            var endAxis = this.EndPointRotationAxis.ToPoint3D(Length.Metre);
            // The angle is passed as the raw Value of the quantity, without an explicit unit
            // conversion.
            double angle = this.RotationAngle.Value;

            var generator = new GALDALOR.Sesam.Commons.ElementModel.RevolveCurveGenerator();
            // The rotation axis endpoints are not rechecked here; the axis validators reject
            // coincident endpoints before this point is reached through the UI.
            string error = generator.Execute(points, startAxis, endAxis, angle, NumberOfCurves);

            if (string.IsNullOrEmpty(error))
            {
                if (generator.Sections == null || generator.Sections.Count == 0)
                {
                    Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.NoSectionsGenerated)}");
                }
                else
                {
                    // The patch name is fixed to the prefix plus "_RevolveCurve", so repeated runs
                    // with the same prefix request the same name.
                    CreatePatchFromSections(generator.Sections, $"{this.AutoGenerateNamePrefix}_RevolveCurve", this.AutoGeneratePatchType, "Section");
                }
            }
            else
            {
                Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.GenerationFailed)}: {error}");
            }
        }

        /// <summary>
        /// Requires at least two revolved curves in revolve mode, so 1 or 0 fails and 2 passes. A
        /// non-integer value passes unchecked.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateRevolveCurveNumberOfCurves(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.RevolveCurve)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is int count && count < 2)
            {
                return new System.ComponentModel.DataAnnotations.ValidationResult(
                    this.FormatLocalizedString(PlnToolsLocalizationKeys.RevolveCurveNumberOfCurvesMustBeAtLeast2));
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Rejects a rotation angle whose magnitude is below 1e-10, since revolving through zero
        /// would place every curve on the original one. A negative angle is allowed.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateRevolveCurveRotationAngle(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.RevolveCurve)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is Angle angle)
            {
                double angleValue = angle.Value;

                if (Math.Abs(angleValue) < 1e-10)
                {
                    return new System.ComponentModel.DataAnnotations.ValidationResult(
                        this.FormatLocalizedString(PlnToolsLocalizationKeys.RevolveCurveRotationAngleMustBeNonZero));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Checks the proposed start point against the stored end point, because the new value is
        /// not yet in the property. Endpoints less than 1e-10 metres apart define no axis
        /// direction.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateRevolveCurveRotationAxisStart(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.RevolveCurve)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is Position3D startPos)
            {
                var endPos = EndPointRotationAxis;
                var start = startPos.ToPoint3D(Length.Metre);
                var end = endPos.ToPoint3D(Length.Metre);
                var distance = start.DistanceTo(end);

                if (distance < 1e-10)
                {
                    return new System.ComponentModel.DataAnnotations.ValidationResult(
                        this.FormatLocalizedString(PlnToolsLocalizationKeys.RevolveCurveRotationAxisMustBeValid));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Mirror of the start point check. It tests the proposed end point against the stored
        /// start point and uses the same message, so either field can report the coincident axis.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateRevolveCurveRotationAxisEnd(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.RevolveCurve)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is Position3D endPos)
            {
                var startPos = StartPointRotationAxis;
                var start = startPos.ToPoint3D(Length.Metre);
                var end = endPos.ToPoint3D(Length.Metre);
                var distance = start.DistanceTo(end);

                if (distance < 1e-10)
                {
                    return new System.ComponentModel.DataAnnotations.ValidationResult(
                        this.FormatLocalizedString(PlnToolsLocalizationKeys.RevolveCurveRotationAxisMustBeValid));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Applies the same two-point minimum that ExecuteRevolveCurveGeneration enforces with its
        /// silent return. OnCurvePointsCollectionChanged reruns this check whenever points are
        /// added or removed.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateRevolveCurveCurvePoints(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.RevolveCurve)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is ObservableCollection<CurvePoint> curvePoints)
            {
                if (curvePoints.Count < 2)
                {
                    return new System.ComponentModel.DataAnnotations.ValidationResult(
                        this.FormatLocalizedString(PlnToolsLocalizationKeys.RevolveCurveCurvePointsMustHaveAtLeast2Points));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// In slicer mode it needs at least one cut plane or one radial plane, and a null list
        /// counts as empty. It reads both slicer lists directly instead of the passed value, so it
        /// gives the same result whichever property triggered it.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateSlicers(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.FileModelSlicer)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            var cutPlaneSlicers = CutPlanesSlicer;
            var radialPlaneSlicers = RadialPlanesSlicer;

            bool hasCutPlanes = cutPlaneSlicers != null && cutPlaneSlicers.Count > 0;
            bool hasRadialPlanes = radialPlaneSlicers != null && radialPlaneSlicers.Count > 0;

            if (!hasCutPlanes && !hasRadialPlanes)
            {
                return new System.ComponentModel.DataAnnotations.ValidationResult(
                    this.FormatLocalizedString(PlnToolsLocalizationKeys.AtLeastOneSlicerMustBeSpecified));
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// The radius is compared in metres, so zero or any negative length fails and any positive
        /// length passes.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateHalfCircleRadius(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.HalfCircle)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is Length runtimeRadius)
            {
                double radius = runtimeRadius.ConvertTo(Length.Metre);
                if (radius <= 0)
                {
                    return new System.ComponentModel.DataAnnotations.ValidationResult(
                        this.FormatLocalizedString(PlnToolsLocalizationKeys.HalfCircleRadiusMustBePositive));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// The outer edge curve count must be at least 8 and a multiple of 4. For example, 6 fails
        /// the first check, 10 fails the second because 10 % 4 is 2, and 8, 12 and 16 pass.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateNumberOfCurvesOuterEdge(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.HalfCircle)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            int curves;
            if (value is int castedCurves)
            {
                curves = castedCurves;
            }
            else
            {
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            // The minimum is tested first, so a value such as 4, which is divisible by 4, still
            // reports the at-least-8 message.
            if (curves < 8)
            {
                return new System.ComponentModel.DataAnnotations.ValidationResult(
                    this.FormatLocalizedString(PlnToolsLocalizationKeys.HalfCircleNumberOfCurvesMustBeAtLeast8));
            }

            if (curves % 4 != 0)
            {
                return new System.ComponentModel.DataAnnotations.ValidationResult(
                    this.FormatLocalizedString(PlnToolsLocalizationKeys.HalfCircleNumberOfCurvesMustBeDivisibleBy4));
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Only a near-zero local X vector is rejected here. The perpendicularity test lives in the
        /// Y validator so that it runs against the proposed Y value.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateHalfCircleLocalXDirection(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.HalfCircle)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            if (value is Vector3D xDirection)
            {
                if (xDirection.Length < 1e-10)
                {
                    return new System.ComponentModel.DataAnnotations.ValidationResult(
                        this.FormatLocalizedString(PlnToolsLocalizationKeys.HalfCircleLocalDirectionsMustNotBeZero));
                }
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Rejects a zero Y direction, then requires Y to be nearly perpendicular to the stored X
        /// direction, using the same 2% test that ExecuteHalfCircleGeneration applies.
        /// </summary>
        private System.ComponentModel.DataAnnotations.ValidationResult? ValidateHalfCircleLocalYDirection(string propertyName, object? value)
        {
            if (GenerationMethodType != GenerationMethodType.HalfCircle)
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;

            Vector3D yDirection;
            if (value is Vector3D castedYDirection)
            {
                yDirection = castedYDirection;
            }
            else
            {
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            if (yDirection.Length < 1e-10)
            {
                return new System.ComponentModel.DataAnnotations.ValidationResult(
                    this.FormatLocalizedString(PlnToolsLocalizationKeys.HalfCircleLocalDirectionsMustNotBeZero));
            }

            var xDirection = HalfCircleLocalXDirection;
            // A zero X direction is already reported by the X validator, so the parallel check is
            // skipped here and not reported twice.
            if (xDirection.Length < 1e-10)
            {
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            // |x·y| ≤ 0.02·|x|·|y| means the cosine of the angle between them is at most 0.02,
            // about 88.85° to 91.15°. With x=(1,0,0), y=(0.01,1,0) gives 0.01 ≤ ~0.02 and passes;
            // y=(0.05,1,0) gives 0.05 and fails.
            var dotProduct = Math.Abs(Vector3D.DotProduct(xDirection, yDirection));
            var tolerance = xDirection.Length * yDirection.Length * 0.02;

            if (dotProduct > tolerance)
            {
                return new System.ComponentModel.DataAnnotations.ValidationResult(
                    this.FormatLocalizedString(PlnToolsLocalizationKeys.HalfCircleLocalDirectionsMustNotBeParallel));
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }

        /// <summary>
        /// Validates the local axes again, then generates outer and inner section sets for a half
        /// circle and creates one patch from each set.
        /// </summary>
        private void ExecuteHalfCircleGeneration()
        {
            var center = HalfCircleCenter.ToPoint3D(Length.Metre);

            // These checks repeat the validators because this method can run regardless of
            // validation state. On failure it writes a fixed English message and returns before
            // any generator call.
            if (HalfCircleLocalXDirection.Length < 1e-10 ||
                HalfCircleLocalYDirection.Length < 1e-10)
            {
                Console.WriteLine("Error: Local X and Y direction vectors must be non-zero");
                return;
            }

            var dotProduct = Math.Abs(Vector3D.DotProduct(HalfCircleLocalXDirection, HalfCircleLocalYDirection));
            const double tolerance = 0.02;
            var toleranceValue = HalfCircleLocalXDirection.Length * HalfCircleLocalYDirection.Length * tolerance;

            if (dotProduct > toleranceValue)
            {
                Console.WriteLine("Error: Local X and Y direction vectors must be approximately perpendicular");
                return;
            }

            // The radius is handed to the generator in metres, matching the metre center point.
            var radius = HalfCircleRadius.ConvertTo(Length.Metre);

            var generator = new GALDALOR.Sesam.Commons.ElementModel.HalfCircleGenerator();
            // The 0.75 argument is passed as a fixed value and is not exposed as a setting.
            string error = generator.Execute(
                center,
                HalfCircleLocalXDirection,
                HalfCircleLocalYDirection,
                radius,
                NumberOfCurvesOuterEdge,
                0.75,
                MakeNormalPointUpwards);

            if (string.IsNullOrEmpty(error))
            {
                // Both section sets must be non-empty before either patch is created, so a result
                // with outer sections but no inner ones creates neither patch.
                if (generator.OuterSections == null || generator.OuterSections.Count == 0)
                {
                    Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.NoSectionsGenerated)}: No outer sections generated");
                    return;
                }

                if (generator.InnerSections == null || generator.InnerSections.Count == 0)
                {
                    Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.NoSectionsGenerated)}: No inner sections generated");
                    return;
                }

                // The outer patch is created first, then the inner one. Each call opens its own
                // transaction, so they are committed separately.
                CreatePatchFromSections(generator.OuterSections, $"{this.AutoGenerateNamePrefix}_CircleOuterPatch", this.AutoGeneratePatchType, "OuterSection");
                CreatePatchFromSections(generator.InnerSections, $"{this.AutoGenerateNamePrefix}_CircleInnerPatch", this.AutoGeneratePatchType, "InnerSection");
            }
            else
            {
                Console.WriteLine($"{this.FormatLocalizedString(PlnToolsLocalizationKeys.GenerationFailed)}: {error}");
            }
        }

        /// <summary>
        /// Writes a list of point lists into a new patch under the model's patches folder. Each
        /// inner list becomes one active PatchSection, whose coordinates are interpreted as metres.
        /// </summary>
        private void CreatePatchFromSections(List<List<Point3D>> sections, string patchName, PatchType patchType, string sectionNamePrefix = "Section")
        {
            var workspaceService = this.GetWorkspaceService();
            // Without a workspace service no concept can be created, so it returns before
            // suspending notifications or opening a transaction.
            if (workspaceService == null)
            {
                return;
            }

            // An empty section list returns before any patch is created, so no empty patch ever
            // appears.
            if (sections == null || sections.Count == 0)
            {
                return;
            }

            ExecuteWithChangeNotificationSuspended(() =>
            {
                using (var modelTransaction = this.BeginTransaction(null))
                {
                    // Only the first child is checked for being the patches folder. If it is
                    // absent, a new folder is created through CreatePatchesFolder, and a failed
                    // creation ends the method without completing the transaction.
                    var patchesFolder = this.Children.FirstOrDefault() as PatchesFolder;
                    if (patchesFolder == null)
                    {
                        patchesFolder = CreatePatchesFolder(workspaceService, this) as PatchesFolder;
                        if (patchesFolder == null)
                            return;
                    }

                    // The patch is created as a child of the folder under the requested name; a
                    // null result stops the method.
                    var patch = workspaceService.CreateConcept(typeof(SectionModelPatch), patchesFolder, patchName, true) as SectionModelPatch;
                    if (patch == null)
                        return;

                    // Names are 1-based and zero-padded to three digits, so the default prefix
                    // gives "Section_001" and the twelfth gives "Section_012". From 1000 up the
                    // name simply has four digits.
                    int sectionIndex = 1;
                    foreach (var section in sections)
                    {
                        // Name derived from index
                        string sectionName = $"{sectionNamePrefix}_{sectionIndex:D3}";

                        // The index grows only when a section concept is actually created, so the
                        // names stay consecutive.
                        var patchSection = workspaceService.CreateConcept(typeof(PatchSection), patch, sectionName, true) as PatchSection;
                        if (patchSection != null)
                        {
                            // Set required parameters
                            patchSection.Active = true;

                            // Create all points without firing notifications on each Add/assignment
                            patchSection.SectionPoints.SuppressNotifications();
                            // Points keep the order of the source list, which fixes the section's
                            // point order and direction.
                            foreach (var point in section)
                            {
                                // A blank point is appended first and then given its coordinates
                                // through its last index. Each double is multiplied by
                                // Length.Metre to turn it into a length quantity.
                                patchSection.SectionPoints.Add(new SectionPoint());

                                // Assign coordinates to the newly added point
                                var newPoint = new SectionPoint
                                {
                                    X = point.X * Length.Metre,
                                    Y = point.Y * Length.Metre,
                                    Z = point.Z * Length.Metre
                                };
                                patchSection.SectionPoints[patchSection.SectionPoints.Count - 1].X = newPoint.X;
                                patchSection.SectionPoints[patchSection.SectionPoints.Count - 1].Y = newPoint.Y;
                                patchSection.SectionPoints[patchSection.SectionPoints.Count - 1].Z = newPoint.Z;
                            }
                            // One collection change notice is raised after all points are in
                            // place, in place of one notice per Add.
                            patchSection.SectionPoints.NotifyCollectionChanged();

                            // The grid parameters are computed only after all sections and points
                            // exist, since the calculation receives the filled patch and this
                            // model.
                            sectionIndex++;
                        }
                    }

                    // Set patch type
                    patch.PatchType = patchType;

                    // Auto-calculate elementsAcross/elementsAlong
                    var (elementsAcross, elementsAlong) = SectionModelExtensions.CalculateElementGridParameters(patch, this);
                    // The computed element counts across and along the patch are stored on it.
                    patch.ElementsAcross = elementsAcross;
                    patch.ElementsAlong = elementsAlong;

                    // Set other generator parameters
                    patch.GrowthAcross = 1.0;
                    // A growth of 1.0 in both directions, together with CurveIntersection off, is
                    // set for every generated patch.
                    patch.GrowthAlong = 1.0;
                    patch.CurveIntersection = false;

                    // Set visibility to EditModeVisible
                    this.GetWorkspaceService().SetConceptVisibility(patch, OBBEBEX.Sigma.ConceptCore.ViewSettings.Visibility.EditModeVisible);

                    // Complete comes after the patch type, grid counts and visibility are all set,
                    // so they are committed together with the sections.
                    modelTransaction.Complete();
                }
            });
        }

        /// <summary>
        /// Attaches the CurvePoints change handler at most once; the flag prevents a second
        /// subscription from doubling validation calls.
        /// </summary>
        private void EnsureCurvePointsSubscription()
        {
            if (curvePointsCollectionHandlerAttached)
            {
                return;
            }

            // When CurvePoints is still null the flag stays false, so a later call can attach the
            // handler once the collection exists.
            if (CurvePoints != null)
            {
                CurvePoints.CollectionChanged += OnCurvePointsCollectionChanged;
                curvePointsCollectionHandlerAttached = true;
            }
        }

        /// <summary>
        /// Any add, remove or reset of curve points re-runs validation of CurvePoints, so the
        /// two-point rule updates while points are edited rather than only on assignment.
        /// </summary>
        private void OnCurvePointsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            ValidateProperty(nameof(CurvePoints));
        }

        /// <summary>
        /// Keeps patchSelections matched to the patches collection by patch name and manages each
        /// patch's name change subscription, then requests a debounced patch update.
        /// </summary>
        private void OnPatchesCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (patchSelections != null)
            {
                switch (e.Action)
                {
                    // Each new patch gets an unselected entry and a name change subscription, so
                    // later renames can be tracked.
                    case NotifyCollectionChangedAction.Add:
                        if (e.NewItems != null)
                        {
                            foreach (SectionModelPatch newPatch in e.NewItems)
                            {
                                patchSelections.Add(new PatchSelection
                                {
                                    PatchName = newPatch.Name,
                                    Selected = false
                                });
                                SubscribeToPatchNameChanged(newPatch);
                            }
                        }
                        break;

                    // A removed patch loses its subscription, and the first selection entry with
                    // its name is removed. When two patches share a name, only one entry goes.
                    case NotifyCollectionChangedAction.Remove:
                        if (e.OldItems != null)
                        {
                            foreach (SectionModelPatch? removedPatch in e.OldItems)
                            {
                                var patch = removedPatch;
                                UnsubscribeFromPatchNameChanged(patch);
                                var selectionToRemove = patchSelections.FirstOrDefault(ps => ps.PatchName == patch.Name);
                                if (selectionToRemove != null)
                                {
                                    patchSelections.Remove(selectionToRemove);
                                }
                            }
                        }
                        break;

                    // A reset carries no item lists, so selections are rebuilt from scratch and
                    // every name subscription is renewed.
                    case NotifyCollectionChangedAction.Reset:
                        SynchronizePatchSelections();
                        ResubscribeAllPatchNameChanges();
                        break;

                    // A replace is handled as a removal of the old items followed by an addition
                    // of the new ones, so a replacement patch starts unselected.
                    case NotifyCollectionChangedAction.Replace:
                        if (e.OldItems != null)
                        {
                            foreach (SectionModelPatch oldPatch in e.OldItems)
                            {
                                var patch = oldPatch;
                                UnsubscribeFromPatchNameChanged(patch);
                                var selectionToRemove = patchSelections.FirstOrDefault(ps => ps.PatchName == patch.Name);
                                if (selectionToRemove != null)
                                {
                                    patchSelections.Remove(selectionToRemove);
                                }
                            }
                        }
                        if (e.NewItems != null)
                        {
                            foreach (SectionModelPatch newPatch in e.NewItems)
                            {
                                patchSelections.Add(new PatchSelection
                                {
                                    PatchName = newPatch.Name,
                                    Selected = false
                                });
                                SubscribeToPatchNameChanged(newPatch);
                            }
                        }
                        break;
                }
            }

            // Trigger debounced update of the patches
            if (!isSuppressingAutoSync && !isSyncingPatches)
            {
                updatePatchesDebouncer?.Trigger();
            }
        }
    }
}
