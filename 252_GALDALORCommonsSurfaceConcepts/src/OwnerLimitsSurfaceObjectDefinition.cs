/*
 * Builds a surface object from an owner surface cut by a list of limit concepts, each of which
 * refers to a surface, a curve or a plane value. SetProperties passes the owner surface to the
 * parent's SurfaceObject before it builds and adds every limit. Evaluate then prepares the
 * geometry. If that fails while a valid outer contour exists, it retries with the contour curves
 * as limits and stores the result in newContourLimitsFromFallbackMethod, which
 * CreateNewContourLimits later turns into limit concepts. The CreateSurfaceLimit overloads check
 * for duplicates before adding and register references on the parent; deleting a referenced
 * surface either deletes the parent or converts or drops the limits involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Holds the owner reference and the limit concepts, and pushes them into
    /// ParentConcept.SurfaceObject during SetProperties and Evaluate.
    /// </summary>
    public class OwnerLimitsSurfaceObjectDefinition : SurfaceObjectDefinition
    {
        /// <summary>
        /// Backing field for Owner; UpdateReferences resolves it through ResolveReference and
        /// writes it back through the Owner setter.
        /// </summary>
        private ModelCore.Reference<SurfaceConceptBase> _owner;
        /// <summary>
        /// Created lazily by the SurfaceLimits getter, so use the property rather than this field.
        /// </summary>
        private RelationalList<SurfaceLimitConcept> _surfaceLimits;

        /// <summary>
        /// Filled only by Evaluate when the outer-contour fallback succeeds, and read by
        /// CreateNewContourLimits. It is not serialized, and it is cleared in place rather than
        /// replaced because the reference is readonly.
        /// </summary>
        [XmlIgnore] public readonly List<SurfaceLimit> newContourLimitsFromFallbackMethod = new List<SurfaceLimit>();

        public Reference<SurfaceConceptBase> Owner
        {
            get => _owner;
            // OnPropertyChanged reacts to the property name Owner by registering the new owner on
            // the parent surface object concept.
            set => SetReference(ref _owner, value, () => Owner);
        }

        public RelationalList<SurfaceLimitConcept> SurfaceLimits
        {
            get
            {
                // The list and its CollectionChanged subscription are created together exactly
                // once. From then on every add or remove on SurfaceLimits re-runs
                // UpdateDataFlowRelations.
                if (_surfaceLimits == null)
                {
                    _surfaceLimits = new RelationalList<SurfaceLimitConcept>(this, "SurfaceLimits", true);
                    _surfaceLimits.CollectionChanged += UpdateDataFlowRelations;
                }

                return _surfaceLimits;
            }
        }

        /// <summary>
        /// Adapts the CollectionChanged event signature to the parameterless
        /// UpdateDataFlowRelations override.
        /// </summary>
        private void UpdateDataFlowRelations(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateDataFlowRelations();
        }

        /// <summary>
        /// Prepares the geometry from the limits already added by SetProperties. When that fails,
        /// it retries once with the outer contour as the only limits, then copies the intersect
        /// rule and fills in missing limit restrictions.
        /// </summary>
        public override void Evaluate()
        {
            // Without a parent concept or an owner, nothing is evaluated and no restrictions are
            // updated.
            if (ParentConcept == null || !Owner.HasValue) return;
            // The outer contour flag is only set for a valid contour that is not a slot; otherwise
            // the flag keeps whatever value it already had.
            if (ParentConcept.OuterContour != null && ParentConcept.OuterContour.IsValid &&
                !ParentConcept.OuterContour.IsSlot)
            {
                ParentConcept.SurfaceObject.HasOuterContour = true;
            }

            // An undefined owner point leaves the surface object's existing PointOnSurface
            // untouched.
            if (!Point3D.IsUndefined(Owner.Value.PointOnSurface))
            {
                ParentConcept.SurfaceObject.PointOnSurface = Owner.Value.PointOnSurface;
            }

            // First preparation pass, using the limits added in SetProperties.
            ParentConcept.SurfaceObject.Prepare();
            
            // The fallback runs only when the contour flag is set and at least one message begins
            // with one of the two failure prefixes. Other messages alone do not trigger it.
            if (ParentConcept.SurfaceObject.HasOuterContour && ParentConcept.SurfaceObject.Messages.Count > 0 && ParentConcept.SurfaceObject.Messages.Any(m=>m.GetDetailedErrorMessage().StartsWith("Failed to find a closed") || m.GetDetailedErrorMessage().StartsWith("Failed to intersect limit")))
            {
                LogService.WarningMessage("OCX import", $"Creating geometry of {(ParentConcept?.ScantlingsPanel?.GetExternalReference() as ExternalReference).GetInfo()} failed. Outer contour is used as limit to create the geometry (initial fallback method).", true, true);
                
                // The limit concepts are boxed to objects because the warning takes a list of
                // model objects; it records them together with their count.
                var limitConceptsAsModelObject = SurfaceLimits.Select(lim=>(object)lim).ToList();
                
                Owner.Value.ParentPart.AddImportWarning(new LimitFallBackWarning(ParentConcept!, ParentConcept?.ScantlingsPanel, limitConceptsAsModelObject, "Outer contour limit fallback", SurfaceLimits.Count, ParentConcept?.Name));

                // The contour is checked again because the flag at the top may have been true
                // before this evaluation.
                if (ParentConcept?.OuterContour != null && ParentConcept.OuterContour.IsValid && !ParentConcept.OuterContour.IsSlot)
                {
                    // Every original limit is replaced by one "contour_limit" per curve of the
                    // outer contour.
                    ParentConcept.SurfaceObject.LimitSurfaces.Clear();
                    foreach (Curve curve in ParentConcept.OuterContour.CreateCurvesFromContour())
                    {
                        ParentConcept.SurfaceObject.LimitSurfaces.Add(new SurfaceLimit(curve, GeometryRestrictions.Undefined, EnumIntersectPlane.Undefined,  "contour_limit"));
                    }

                    // Old messages are cleared and the contour flag is dropped, so the success
                    // test below judges only the second Prepare.
                    ParentConcept.SurfaceObject.Messages.Clear();
                    ParentConcept.SurfaceObject.HasOuterContour = false;
                    ParentConcept.SurfaceObject.Prepare();

                    // The second pass counts as a success unless some message starts with "Failed
                    // to find a closed". For example, if only "Failed to intersect limit" messages
                    // remain, the success branch still runs.
                    if (ParentConcept.SurfaceObject.Messages.Count == 0 || ParentConcept.SurfaceObject.Messages.All(m=>!m.GetDetailedErrorMessage().StartsWith("Failed to find a closed")))
                    {
                        // The list is rebuilt from scratch: first fresh "contour_limit_to_save"
                        // entries from the contour curves, then every limit now on the surface
                        // object. CreateNewContourLimits relies on those two name markers to split
                        // them.
                        newContourLimitsFromFallbackMethod.Clear();
                        foreach (Curve curve in ParentConcept.OuterContour.CreateCurvesFromContour())
                        {
                            newContourLimitsFromFallbackMethod.Add(new SurfaceLimit(curve, GeometryRestrictions.Undefined, EnumIntersectPlane.Undefined,  "contour_limit_to_save"));
                        }
                        
                        foreach (SurfaceLimit surfaceLimit in ParentConcept.SurfaceObject.LimitSurfaces)
                        {
                            newContourLimitsFromFallbackMethod.Add(surfaceLimit);
                        }
                    }
                    else
                    {
                        // If the fallback also fails, the surface object is left with no limits at
                        // all.
                        ParentConcept.SurfaceObject.LimitSurfaces.Clear();
                    }
                }
            }

            // Runs on every path past the early return, whether or not the fallback ran.
            ParentConcept!.IntersectLimitOwnerRule = ParentConcept.SurfaceObject.IntersectLimitOwnerRule;
            // Restrictions are taken from the prepared geometry, so this must follow Prepare.
            UpdateLimitConceptsWithRestrictions();
        }

        /// <summary>
        /// Replaces the limit concepts' inputs with the fallback result. Every existing concept is
        /// emptied and its old geometry is kept as a backup. Each saved contour curve becomes a new
        /// curve limit concept, and name tags tying old and new limits together are written onto
        /// the intersection curves.
        /// </summary>
        public void CreateNewContourLimits()
        {
            using (new SuspendDataFlowServiceScope(true))
            {
                using (new InitializationScope(false))
                {
                    // Collects unique tags of the form "old_contour_limit" plus a name. Every
                    // limit's SurfaceLimit must be non-null here because it is dereferenced.
                    var listOldLimitNames = new List<string>();
                    foreach (SurfaceLimitConcept limit in SurfaceLimits)
                    {
                        // Curve, surface, value and plane are cleared, but Restriction is kept.
                        limit.Curve = null;
                        limit.Surface = null;
                        limit.Value = null;
                        limit.RestrictionPlane = EnumIntersectPlane.Undefined;

                        // A limit without intersection curves contributes its own name; otherwise
                        // every name carried by its curves is used. For example, limit A with no
                        // curves gives "old_contour_limitA", and a limit whose curves carry B and
                        // C gives "old_contour_limitB" and "old_contour_limitC".
                        if (limit.SurfaceLimit.IntersectionCurves.Count == 0)
                        {
                            if (!listOldLimitNames.Contains("old_contour_limit" + limit.SurfaceLimit.Name))
                            {
                                listOldLimitNames.Add("old_contour_limit" + limit.SurfaceLimit.Name);
                            }
                        }
                        else
                        {
                            foreach (Curve curve in limit.SurfaceLimit.IntersectionCurves)
                            {
                                foreach (string name in curve.LimitNames)
                                {
                                    if (!listOldLimitNames.Contains("old_contour_limit" + name))
                                    {
                                        listOldLimitNames.Add("old_contour_limit" + name);
                                    }
                                }
                            }
                        }

                        // The geometry is moved to BackedUpErrorLimit before SurfaceLimit is
                        // detached, so it stays reachable.
                        limit.BackedUpErrorLimit = limit.SurfaceLimit;
                        limit.SurfaceLimit = null;
                    }

                    // Entries marked "contour_limit_to_save" become new limit concepts; all other
                    // fallback entries go to tmpList for tagging.
                    var tmpList = new List<SurfaceLimit>();
                    var contourSurfaceLimitConceptsToSave = new List<string>();
                    foreach (SurfaceLimit limit in newContourLimitsFromFallbackMethod)
                    {
                        if (limit.Name == "contour_limit_to_save")
                        {
                            foreach (Curve curve in limit.IntersectionCurves)
                            {
                                // Each intersection curve of a saved entry gets its own curve
                                // concept and limit concept. All concepts created from one entry
                                // share that entry as their SurfaceLimit.
                                CurveConcept newContourCurveConcept = Owner.Value.ParentPart.CreateCurveConcept(ParentConcept.Name + "_OuterContourLimit");
                                newContourCurveConcept.SetFromCurve(curve,false);
                                SurfaceLimitConcept limitConcept = CreateSurfaceLimit(newContourCurveConcept, GeometryRestrictions.Undefined, EnumIntersectPlane.Undefined);
                                string newContourLimitName = limitConcept.GetLimitName();
                                curve.LimitNames.Add(newContourLimitName);
                                // AddRange copies the current strings, so these curves keep the
                                // old names without the suffix that may be appended below.
                                curve.LimitNames.AddRange(listOldLimitNames);
                                contourSurfaceLimitConceptsToSave.Add(newContourLimitName);
                                limitConcept.SurfaceLimit = limit;
                                limitConcept.ExternalReference = limit.ExternalReference;
                            }
                        }
                        else
                        {
                            tmpList.Add(limit);
                        }
                    }

                    // Only when exactly one contour limit concept was created does each old tag
                    // get a suffix. For example, "old_contour_limitA" with new name N becomes
                    // "old_contour_limitAnew_contour_limitN".
                    if (contourSurfaceLimitConceptsToSave.Count == 1)
                    {
                        for (int i = 0; i < listOldLimitNames.Count; i++)
                        {
                            listOldLimitNames[i] = listOldLimitNames[i] + "new_contour_limit" + contourSurfaceLimitConceptsToSave[0];
                        }
                    }

                    // Curves of the remaining fallback limits get every new contour limit name
                    // plus the old tags, which may now carry the suffix.
                    foreach (SurfaceLimit geometryLimit in tmpList)
                    {
                        foreach (Curve intersectionCurve in geometryLimit.IntersectionCurves)
                        {
                            intersectionCurve.LimitNames.AddRange(contourSurfaceLimitConceptsToSave);
                            intersectionCurve.LimitNames.AddRange(listOldLimitNames);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only limits whose restriction is still undefined are touched. Each one takes
        /// restriction, plane and additional restrictions from the first matching geometry limit.
        /// </summary>
        private void UpdateLimitConceptsWithRestrictions()
        {
            foreach (SurfaceLimitConcept limitConcept in SurfaceLimits.Where(l=>l.Restriction == GALDALOR.Commons.SurfaceGeometry.GeometryRestrictions.Undefined))
            {
                var geometryLimit = GetGeometryLimits(limitConcept).FirstOrDefault();
                if(geometryLimit == null) continue; //then we cannot set restrictions
                limitConcept.Restriction = geometryLimit.Restriction;
                limitConcept.RestrictionPlane = geometryLimit.RestrictionPlane;
                limitConcept.AddAdditionalRestrictions(geometryLimit.AdditionalRestrictions);
            }
        }

        /// <summary>
        /// Pushes function type, owner and limits into the surface object before it is prepared.
        /// </summary>
        public override void SetProperties()
        {
            if (ParentConcept == null || !Owner.HasValue) return;
            if (ParentConcept.SurfaceObject.FunctionType == EnumSurfaceFunctionType.UNDEFINED)// Takes the functiontype of OwnerLimitsSurfaceObjectDefinition just if it's not defined in the geometry service
            {
                // The surface object and the concept both receive the owner's function type.
                ParentConcept.SurfaceObject.FunctionType = Owner.Value.FunctionType;
                ParentConcept.FunctionType = Owner.Value.FunctionType;
            }
            ParentConcept.SurfaceObject.SetOwner(Owner.Value.Surface, true); //This must be called before inserting limits
            SetSurfaceObjectLimits();
            //needed to correctly calculate transverse bulkhead geometry, which is later used to determine the bending plate min width fraction between girders which is needed to calculate the stiffeners bending plate effective partial width, which again is used to calculate the girders section area
            ParentConcept.SurfaceObject.KeepUntrimmedLimitCurves = ParentConcept.ParentPart is ITransverseBulkheadPart;
        }

        /// <summary>
        /// Builds each limit before adding it. When the parent concept or its surface object is
        /// missing, BuildLimit still runs but nothing is added.
        /// </summary>
        private void SetSurfaceObjectLimits()
        {
            foreach (SurfaceLimitConcept limit in SurfaceLimits)
            {
                limit.BuildLimit();
                ParentConcept?.SurfaceObject?.AddSurfaceLimit(limit.SurfaceLimit);
            }
        }

        /// <summary>
        /// If a limit on the same surface concept already exists, that limit is returned as it is,
        /// and the given restriction and plane are not applied to it.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(SurfaceConceptBase surfConcept, GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane)
        {
            if (LimitExists(surfConcept, out var existingLimit)) return existingLimit;

            var limit = new SurfaceLimitConcept
            {
                Surface = surfConcept,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// An existing limit on the same surface is reused only when no box is given or its box is
        /// equal; otherwise a second limit on that surface is added.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(SurfaceConceptBase surfConcept, GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane, BoundingBox boundingBox)
        {
            if (LimitExists(surfConcept, boundingBox, out var existingLimit)) return existingLimit;

            var limit = new SurfaceLimitConcept
            {
                Surface = surfConcept,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
                BoundingBox = boundingBox
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// Same rule as the bounding box overload, using bounding points instead.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(SurfaceConceptBase surfConcept, GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane, BoundingPoints boundingPoints)
        {
            if (LimitExists(surfConcept, boundingPoints, out var existingLimit)) return existingLimit;

            var limit = new SurfaceLimitConcept
            {
                Surface = surfConcept,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
                BoundingPoints = boundingPoints
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// Unlike the surface overloads, this returns null when the curve concept is already a
        /// limit, so callers must handle null.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(CurveConcept curveConcept, GeometryRestrictions restriction, EnumIntersectPlane restrictionPlane)
        {
            if (LimitExists(curveConcept)) return null;

            var limit = new SurfaceLimitConcept
            {
                Curve = curveConcept,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// Returns null when a limit on the same plane already has a value within Tolerance.Snap1D,
        /// compared in meters. For example, an existing 5.0 m and a new value that differs from it
        /// by less than Snap1D on the same plane counts as a duplicate.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(LengthParameter limitPlaneValue, GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane)
        {
            if (LimitExists(restrictionPlane, limitPlaneValue)) return null;
            var limit = new SurfaceLimitConcept
            {
                Value = limitPlaneValue,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// A null box matches any existing value limit on the same plane; the result is null on a
        /// match.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(LengthParameter limitPlaneValue, GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane, BoundingBox boundingBox)
        {
            if (LimitExists(restrictionPlane, limitPlaneValue,boundingBox)) return null;
            var limit = new SurfaceLimitConcept
            {
                Value = limitPlaneValue,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
                BoundingBox = boundingBox
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// A null set of bounding points matches any existing value limit on the same plane; the
        /// result is null on a match.
        /// </summary>
        public SurfaceLimitConcept CreateSurfaceLimit(LengthParameter limitPlaneValue, GeometryRestrictions restriction,
            EnumIntersectPlane restrictionPlane, BoundingPoints boundingPoints)
        {
            if (LimitExists(restrictionPlane, limitPlaneValue, boundingPoints)) return null;
            var limit = new SurfaceLimitConcept
            {
                Value = limitPlaneValue,
                Restriction = restriction,
                RestrictionPlane = restrictionPlane,
                BoundingPoints = boundingPoints
            };
            AddLimit(limit);
            return limit;
        }
        /// <summary>
        /// Adding to SurfaceLimits fires CollectionChanged, which runs UpdateDataFlowRelations
        /// before the references below are added.
        /// </summary>
        private void AddLimit(SurfaceLimitConcept limit)
        {
            SurfaceLimits.Add(limit);
            // Parent may be null when model isn't completely build
            if (!(this.GetParent() is SurfaceObjectConcept surface))
                return;

            if (limit.Surface.HasValue)
                surface.AddReference(limit.Surface.Value);

            surface.AddReference(limit.Value);
        }
        /// <summary>
        /// The wrappers below only discard the out parameter of the matching full overload.
        /// </summary>
        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value)
        {
            return LimitExists(restrictionPlane, value, out _);
        }
        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value, BoundingBox boundingBox)
        {
            return LimitExists(restrictionPlane, value, boundingBox, out _);
        }
        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value, BoundingPoints boundingPoints)
        {
            return LimitExists(restrictionPlane, value, boundingPoints, out _);
        }
        /// <summary>
        /// FirstOrDefault returns the earliest match in list order; value-less limits are skipped.
        /// </summary>
        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit =>
                limit.RestrictionPlane == restrictionPlane &&
                limit.Value != null &&
                Math.Abs(limit.Value.ValueInMeter - value.ValueInMeter) < Tolerance.Snap1D);
            return existingLimit != null;
        }
        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value, BoundingBox boundingBox, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit =>
                limit.RestrictionPlane == restrictionPlane &&
                limit.Value != null &&
                Math.Abs(limit.Value.ValueInMeter - value.ValueInMeter) < Tolerance.Snap1D &&
                (boundingBox == null || limit.BoundingBox.IsEqualTo(boundingBox)));
            return existingLimit != null;
        }
        private bool LimitExists(EnumIntersectPlane restrictionPlane, LengthParameter value, BoundingPoints boundingPoints, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit =>
                limit.RestrictionPlane == restrictionPlane &&
                limit.Value != null &&
                Math.Abs(limit.Value.ValueInMeter - value.ValueInMeter) < Tolerance.Snap1D &&
                (boundingPoints == null || limit.BoundingPoints.IsEqualTo(boundingPoints)));
            return existingLimit != null;
        }
        private bool LimitExists(CurveConcept curve)
        {
            return LimitExists(curve, out _);
        }
        /// <summary>
        /// Matches by the curve concept held in each limit.
        /// </summary>
        private bool LimitExists(CurveConcept curve, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit => limit.Curve.Value == curve);
            return existingLimit != null;
        }
        private bool LimitExists(SurfaceConceptBase surface, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit => limit.Surface.Value == surface);
            return existingLimit != null;
        }
        /// <summary>
        /// Only the first limit on that surface is compared. If its box differs, the result is
        /// false even when a later limit on the same surface has an equal box.
        /// </summary>
        private bool LimitExists(SurfaceConceptBase surface, BoundingBox boundingBox, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit => limit.Surface.Value == surface);
            if (existingLimit != null && boundingBox != null)
            {
                if (!existingLimit.BoundingBox.IsEqualTo(boundingBox))
                    return false;
            }
            return existingLimit != null;
        }
        /// <summary>
        /// Same first-match rule as the bounding box version, using bounding points.
        /// </summary>
        private bool LimitExists(SurfaceConceptBase surface, BoundingPoints boundingPoints, out SurfaceLimitConcept existingLimit)
        {
            existingLimit = SurfaceLimits.FirstOrDefault(limit => limit.Surface.Value == surface);
            if (existingLimit != null && boundingPoints != null)
            {
                if (!existingLimit.BoundingPoints.IsEqualTo(boundingPoints))
                    return false;
            }
            return existingLimit != null;
        }

        /// <summary>
        /// When Owner changes and has a value, the new owner is registered on the parent surface
        /// object concept.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);

            // Parent may be null when model isn't completely build
            if (!(this.GetParent() is SurfaceObjectConcept surface))
                return;

            if (e.PropertyName == nameof(Owner))
            {
                if (Owner.HasValue)
                    surface.AddReference(Owner.Value);
            }
        }

        /// <summary>
        /// The owner is resolved among the surfaces of the geometry part, then each limit resolves
        /// its own references.
        /// </summary>
        public override void UpdateReferences()
        {
            ResolveReference(ref _owner, this.GetSurfacesInGeometryPart(), x => Owner = x);
            foreach (SurfaceLimitConcept limit in SurfaceLimits)
                limit.UpdateReferences();
        }

        /// <summary>
        /// Registers the owner and each limit concept itself, not the surfaces behind the limits,
        /// on the parent. It runs again on every change to SurfaceLimits.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            // Parent may be null when model isn't completely build
            if (!(this.GetParent() is SurfaceObjectConcept surface))
                return;

            surface.AddReference(Owner.Value);

            foreach (SurfaceLimitConcept limit in SurfaceLimits)
                surface.AddReference(limit);
        }

        /// <summary>
        /// Each limit adds its surface, or its curve if it has no surface; value-only limits add
        /// nothing, and the owner comes last. For example, limits on surface S, curve C and a plane
        /// value with owner O give S, C, O.
        /// </summary>
        internal override IEnumerable<ISortableObject> GetSources()
        {
            var sources = new List<ISortableObject>();
            foreach (var limit in SurfaceLimits)
            {
                if (limit.Surface.HasValue)
                    sources.Add(limit.Surface.Value);
                else if (limit.Curve.HasValue)
                    sources.Add(limit.Curve.Value);
            }

            if (Owner.HasValue)
                sources.Add(Owner.Value);

            return sources;
        }
        
        /// <summary>
        /// Returns true when the limit was turned into curve limits. One curve reuses the limit in
        /// place; several curves remove it and add one curve limit per curve. A null or empty list
        /// changes nothing and returns false.
        /// </summary>
        private bool ConvertSurfaceLimitToFreeEdgeLimit(SurfaceLimitConcept limit, IReadOnlyList<Curve> curves)
        {
            // The free boundary edges are computed before the limit list is changed. They are
            // trimmed edges that appear in no limit's intersection curves.
            ParentConcept.SurfaceObject.GetBoundary(out var trimmedEdges, out _);
            var boundaryCurves = trimmedEdges.FindAll(c => ParentConcept.SurfaceObject.LimitSurfaces.FirstOrDefault(l => l.IntersectionCurves.Contains(c)) == null);

            bool hasFreeEdge = false;
            if (curves != null && curves.Count == 1)
            {
                limit.Surface = null;
                var freeEdgeCurveConcept = Owner.Value.ParentPart.CreateCurveConcept(ParentConcept.Name + "_FreeEdgeLimit");
                freeEdgeCurveConcept.SetFromCurve(curves[0]);
                limit.Curve = freeEdgeCurveConcept;
                limit.RestrictionPlane = EnumIntersectPlane.Undefined;
                limit.Restriction = GeometryRestrictions.Undefined;
                hasFreeEdge = true;
            }
            else if (curves != null && curves.Count > 1)
            {
                SurfaceLimits.Remove(limit);
                foreach (Curve curve in curves)
                {
                    CurveConcept freeEdgeCurveConcept = Owner.Value.ParentPart.CreateCurveConcept(ParentConcept.Name + "_FreeEdgeLimit");
                    freeEdgeCurveConcept.SetFromCurve(curve);
                    CreateSurfaceLimit(freeEdgeCurveConcept, GeometryRestrictions.Undefined, EnumIntersectPlane.Undefined);
                }
                hasFreeEdge = true;
            }

            // After a conversion, every free boundary edge also becomes a curve limit.
            if (hasFreeEdge && boundaryCurves.Count > 0)
            {
                foreach (Curve curve in boundaryCurves)
                {
                    CurveConcept freeEdgeCurveConcept = Owner.Value.ParentPart.CreateCurveConcept(ParentConcept.Name + "_FreeEdgeLimit");
                    freeEdgeCurveConcept.SetFromCurve(curve);
                    CreateSurfaceLimit(freeEdgeCurveConcept, GeometryRestrictions.Undefined, EnumIntersectPlane.Undefined);
                }
            }
            return hasFreeEdge;
        }
        
        /// <summary>
        /// Deleting the owner deletes the surface object. A limit on the deleted surface (or on a
        /// combined target it is part of) becomes free-edge curve limits when the shape is to be
        /// kept; otherwise a limit on the deleted surface itself is dropped.
        /// </summary>
        internal override void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteParent, out bool updateTargets)
        {
            // Deleting the owner deletes the parent and updates targets, and no limits are
            // processed.
            deleteParent = Owner.HasValue && Owner.Value == surfaceToDelete;
            updateTargets = deleteParent;
            if (deleteParent)
                return;

            // Limits built from a combined target use that target's curves; direct limits use the
            // deleted surface's curves.
            foreach (var limit in GetLimits(surfaceToDelete, combinedTargetsOfSurfaceToDelete))
            {
                var curves = limit.IsCreatedByCombinedTarget ? limit.ActiveLimitCurvesOfCombinedTarget : limit.ActiveLimitCurves;
                // A direct limit is removed unless keepShape is set and the conversion succeeds. A
                // combined-target limit is never removed here, even when it is not converted.
                if (!(keepShape && ConvertSurfaceLimitToFreeEdgeLimit(limit.LimitConcept, curves)) && !limit.IsCreatedByCombinedTarget)
                    SurfaceLimits.Remove(limit.LimitConcept);
                updateTargets = true;
            }
        }

        /// <summary>
        /// Pairs a limit concept with the geometry curves used to convert it; the combined-target
        /// curves are set only when IsCreatedByCombinedTarget is true.
        /// </summary>
        private class LimitData
        {
            internal SurfaceLimitConcept LimitConcept { get; set; }
            internal bool IsCreatedByCombinedTarget { get; set; }
            internal List<Curve> ActiveLimitCurves { get; set; }
            internal List<Curve> ActiveLimitCurvesOfCombinedTarget { get; set; }
        }
        /// <summary>
        /// A direct match on the deleted surface wins. Otherwise a limit qualifies when its surface
        /// is one of the combined targets, and it then carries both the deleted surface's curves
        /// and the target's curves.
        /// </summary>
        private List<LimitData> GetLimits(SurfaceConceptBase surface, List<SurfaceConceptBase> combinedTargetsOfSurface)
        {
            var results = new List<LimitData>();
            foreach (var limit in SurfaceLimits)
            {
                if (limit.Surface.HasValue && limit.Surface.Value == surface)
                {
                    var limitCurves = GetGeometryLimitCurves(surface);
                    results.Add(new LimitData{LimitConcept =  limit, IsCreatedByCombinedTarget = false, ActiveLimitCurves = limitCurves });
                    continue;
                }
                if(combinedTargetsOfSurface == null) continue;
                if(!limit.Surface.HasValue || combinedTargetsOfSurface.All(t => t != limit.Surface.Value)) continue;
                
                var limitCurves2 = GetGeometryLimitCurves(surface);
                var targetLimitCurves = GetGeometryLimitCurves(combinedTargetsOfSurface.FirstOrDefault(t=> t == limit.Surface.Value));
                results.Add(new LimitData{LimitConcept =  limit, IsCreatedByCombinedTarget = true, ActiveLimitCurves = limitCurves2, ActiveLimitCurvesOfCombinedTarget = targetLimitCurves});
            }

            return results;
        }

        /// <summary>
        /// Flattens the intersection curves of every geometry limit found for the surface concept.
        /// </summary>
        private List<Curve> GetGeometryLimitCurves(SurfaceConceptBase surfaceConcept)
        {
            return GetGeometryLimits(surfaceConcept).SelectMany(l=>l.IntersectionCurves).ToList();
        }
        
        /// <summary>
        /// Resolution order: the concept's own SurfaceLimit if it is still on the surface object,
        /// then by surface, then by curve, else an empty list.
        /// </summary>
        private IEnumerable<SurfaceLimit> GetGeometryLimits(SurfaceLimitConcept surfaceLimitConcept)
        {
            if (surfaceLimitConcept.SurfaceLimit != null && ParentConcept.SurfaceObject.LimitSurfaces.Contains(surfaceLimitConcept.SurfaceLimit))
            {
                return new List<SurfaceLimit>{surfaceLimitConcept.SurfaceLimit};
            }
            
            if (surfaceLimitConcept.Surface.HasValue)
            {
                return GetGeometryLimits(surfaceLimitConcept.Surface.Value);
            }

            if (surfaceLimitConcept.Curve.HasValue)
            {
                var geometryLimit = GetGeometryLimits(surfaceLimitConcept.Curve.Value);
                if (geometryLimit != null)
                {
                    return new List<SurfaceLimit>{geometryLimit};
                }
            }            

            return new List<SurfaceLimit>();
        }
        
        /// <summary>
        /// First tries a limit whose surface or untransformed combined sub-surface equals the
        /// concept's surface and that has curves. Next, for a combined surface, it returns every
        /// limit on a produced sub-surface. Finally, for a surface object concept, it uses the
        /// matching limit concept's geometry.
        /// </summary>
        private IEnumerable<SurfaceLimit> GetGeometryLimits(SurfaceConceptBase surfaceConcept)
        {
            var limit = ParentConcept.SurfaceObject.LimitSurfaces.FirstOrDefault(l => l.Surface == surfaceConcept.Surface || l.UnTransformedCombinedSubSurface == surfaceConcept.Surface);
            if (limit?.IntersectionCurves != null && limit.IntersectionCurves.Count > 0)
            {
                return new List<SurfaceLimit>(){limit};
            }
            
            if (surfaceConcept.Surface.SurfacesToCombine.Count > 0)
            {
                var subSurfaces = surfaceConcept.Surface.SurfacesToCombine.Select(s => s.ProducedSurface);
                return ParentConcept.SurfaceObject.LimitSurfaces.Where(l => subSurfaces.Any(subS => l.Surface == subS)).ToList();
            }

            if (surfaceConcept is SurfaceObjectConcept)
            {
                limit = SurfaceLimits.FirstOrDefault(l=> l.Surface.Value == surfaceConcept)?.SurfaceLimit;
                if (limit != null && ParentConcept.SurfaceObject.LimitSurfaces.Contains(limit) && limit.IntersectionCurves != null && limit.IntersectionCurves.Count > 0)
                {
                    return new List<SurfaceLimit>(){limit};
                }
            }
            
            return new List<SurfaceLimit>();
        }

        /// <summary>
        /// Matches only single-curve limits whose curve name equals the concept's ScriptableName,
        /// and returns null when none match.
        /// </summary>
        private SurfaceLimit GetGeometryLimits(CurveConcept curveConcept)
        {
            return ParentConcept.SurfaceObject.LimitSurfaces.FirstOrDefault(l =>
                l.IntersectionCurves.Count == 1 && l.IntersectionCurves[0].Name == curveConcept.ScriptableName);
        }

        /// <summary>
        /// The owner is mapped to its copy when the mapping has one; otherwise the copy shares the
        /// original owner. Limits are copied with CopyFrom and added directly, so no duplicate
        /// check runs, and newContourLimitsFromFallbackMethod is not copied.
        /// </summary>
        public override SurfaceObjectDefinition CreateCopy(SurfaceObjectConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping)
        {
            // Make sure SurfaceObject.Definition is set before accessing Owner, so UpdateLimits work correctly.
            var copyDefinition = new OwnerLimitsSurfaceObjectDefinition();
            surfaceConcept.Definition = copyDefinition;
            // A null mapping gives a null copy, so the original owner is used.
            var limitOwnerCopy = mapping?.GetCopy<SurfaceConceptBase>(this.Owner.Value);
            if (limitOwnerCopy != null)
            {
                copyDefinition.Owner = limitOwnerCopy;
            }
            else
            {
                copyDefinition.Owner = this.Owner.Value;
            }
            
            foreach (SurfaceLimitConcept limitConcept in SurfaceLimits)
            {
                var newLimitConcept = new SurfaceLimitConcept();
                newLimitConcept.CopyFrom(limitConcept, transInfo, mapping);
                copyDefinition.SurfaceLimits.Add(newLimitConcept);
            }
            
            return copyDefinition;
        }
    }
}
