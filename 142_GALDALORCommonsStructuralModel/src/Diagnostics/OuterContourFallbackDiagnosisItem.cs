/*
 * Turns one limit fall-back warning from an import into diagnosis rows, and marks the affected
 * geometry so the errors can be drawn. The constructor copies the warning's text and counts, picks
 * the older bounding-box record format or the contour-bounds format from the version number,
 * builds one panel-level record and gathers (object, SurfaceLimit) pairs from the related limit
 * concepts. CreateWarningRecordsWithConceptInfo walks those pairs and calls one of the two
 * AddLimitWarning overloads for each pair; each overload first attaches curve and surface error
 * graphics through AddErrorInfoForGraphicsForLimit. It then adds hide rows for every plate on the
 * panel and on the scantling panels the limits pointed to. The panel-level record is shared state:
 * the constructor creates it, and every call to CreateWarningRecordsWithConceptInfo overwrites its
 * root-cause flag and totals.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Diagnostics
{
    /// <summary>
    /// Holds one panel's fall-back warning. When the warning's panel is not a Model.Panel, Panel
    /// and WarningRecord stay null and LimitObjects stays empty.
    /// </summary>
    public class OuterContourFallbackDiagnosisItem : IImportDiagnosisItem
    {
        /// <summary>
        /// Set once in the constructor: LimitFallBackPanelWarning30 for versions above 2.99,
        /// LimitFallBackPanelWarning otherwise. The per-row sub-categories in the returned tuples
        /// are chosen separately.
        /// </summary>
        public EnumImportWarningCategory Category { get; }

        /// <summary>
        /// Copied from the warning. It becomes the reference object of the panel row and the parent
        /// geometry handed to the graphics step, which only acts when it is a SurfaceConceptBase.
        /// </summary>
        public Concept GeometryConcept { get; }

        /// <summary>
        /// The warning's panel as a Model.Panel. Its surfaces, plate groups and scriptable name
        /// drive CreateWarningRecordsWithConceptInfo, which reads Panel.ScriptableName directly and
        /// so needs it set.
        /// </summary>
        public Model.Panel Panel { get; }

        public List<object> RelatedObjects { get; }
        public string Message { get; }
        /// <summary>
        /// Limit count reported by the warning. It seeds NumberOfLimits in the panel record until
        /// CreateWarningRecordsWithConceptInfo replaces it with the number of intersection curves
        /// actually found.
        /// </summary>
        public int Count { get; }
        public string Name { get; }
        /// <summary>
        /// True only when the version is strictly above 2.99, so 3.0 gives true and 2.99 gives
        /// false. It selects the record class, the bounds type (BoundingPoints against BoundingBox)
        /// and the plate-hide sub-category throughout the class.
        /// </summary>
        public bool UsingContourBounds { get; }
        /// <summary>
        /// Pairs the object a limit refers to (its curve, its surface, or the SurfaceLimitConcept
        /// itself) with its SurfaceLimit. Item2 is never null, because the constructor skips
        /// concepts that have no SurfaceLimit.
        /// </summary>
        public List<Tuple<object, SurfaceLimit>> LimitObjects { get; }

        /// <summary>
        /// Panel-level record built in the constructor. It is either a LimitFallBackWarningRecord30
        /// or a LimitFallBackWarningRecord, so later code tests its runtime type before updating
        /// fields that only one class has.
        /// </summary>
        private IImportWarningRecord WarningRecord { get; }

        public OuterContourFallbackDiagnosisItem(LimitFallBackWarning limitFallBackWarning, double version)
        {
            RelatedObjects = new List<object>();
            LimitObjects = new List<Tuple<object, SurfaceLimit>>();
            GeometryConcept = limitFallBackWarning.GeometryConcept;
            Message = limitFallBackWarning.Message;
            Count = limitFallBackWarning.Count;
            Name = limitFallBackWarning.Name;
            // The threshold is exclusive: 3.0 switches to the contour-bounds format and 2.99 keeps
            // the bounding-box format.
            UsingContourBounds = version>2.99;
            if (UsingContourBounds)
                Category = EnumImportWarningCategory.LimitFallBackPanelWarning30;
            else
                Category = EnumImportWarningCategory.LimitFallBackPanelWarning;

            // Only a Model.Panel yields a record and a limit list. For any other panel type,
            // Panel, WarningRecord and LimitObjects keep their unset or empty values.
            if (limitFallBackWarning.Panel is Model.Panel panel)
            {
                // Both record types receive the same values. The panel's scriptable name fills
                // both the panel id and the plate id, and a missing external reference or GUID
                // becomes an empty string rather than null.
                if(UsingContourBounds)
                    WarningRecord = new LimitFallBackWarningRecord30()
                    {
                        WarningMessage = Message,
                        NumberOfLimits = Count,
                        SurfaceName = Name,
                        PanelScriptID = panel.ScriptableName,
                        PlateScriptID = panel.ScriptableName,
                        LimitType = "Panel",
                        IsRootCause = "No",
                        OcxID = panel.ExternalReference?.ID ?? string.Empty,
                        OcxGuidID = panel.ExternalReference?.GuidID?.ToString() ?? string.Empty
                    };
                else
                    WarningRecord = new LimitFallBackWarningRecord()
                    {
                        WarningMessage = Message,
                        NumberOfLimits = Count,
                        SurfaceName = Name,
                        PanelScriptID = panel.ScriptableName,
                        PlateScriptID = panel.ScriptableName,
                        LimitType = "Panel",
                        IsRootCause = "No",
                        OcxID = panel.ExternalReference?.ID??string.Empty,
                        OcxGuidID = panel.ExternalReference?.GuidID?.ToString()??string.Empty
                    };

                Panel = panel;
                // Only SurfaceLimitConcept entries with a SurfaceLimit are kept; every other
                // related object is ignored here.
                foreach (var relatedObject in limitFallBackWarning.RelatedObjects)
                {
                    if (relatedObject is SurfaceLimitConcept surfaceLimitConcept && surfaceLimitConcept.SurfaceLimit!=null)
                    {
                        // The curve takes precedence over the surface, and the concept itself is
                        // stored when neither value is present. The runtime type of Item1 later
                        // decides which branch of CreateWarningRecordsWithConceptInfo handles the
                        // pair.
                        if (surfaceLimitConcept.Curve.HasValue)
                        {
                            LimitObjects.Add(new Tuple<object, SurfaceLimit>(surfaceLimitConcept.Curve.Value, surfaceLimitConcept.SurfaceLimit));
                        }
                        else if(surfaceLimitConcept.Surface.HasValue)
                        {
                            LimitObjects.Add(new Tuple<object, SurfaceLimit>(surfaceLimitConcept.Surface.Value, surfaceLimitConcept.SurfaceLimit));
                        }
                        else
                        {
                            LimitObjects.Add(new Tuple<object, SurfaceLimit>(surfaceLimitConcept, surfaceLimitConcept.SurfaceLimit));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the list of (record, (reference object, plate id, panel id, sub-category)) rows
        /// for this warning. The first row is the panel record, then one row per limit that
        /// AddLimitWarning could describe, then one plate-hide row per plate on this panel and on
        /// each other scantling panel met along the way. Side effects: surfaces on the panel gain
        /// an import-diagnostics marker, and limit geometry gains new curve-graphics entries on
        /// every call.
        /// </summary>
        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            // Both sets are local, so deduplication only applies within one call. panelWithErrors
            // holds this warning's panel, and panelOnPanelGroupErrors holds the scantling panels
            // of surface limits.
            var panelWithErrors = new HashSet<Model.Panel>();
            var panelOnPanelGroupErrors = new HashSet<Model.Panel>();

            var warningRecords = new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>();

            // Add on a fresh set succeeds, so this block runs on every call. Its real role is to
            // keep the main panel out of the second plate-hide loop below.
            if (panelWithErrors.Add(Panel))
            {
                // RootCause = yes in most panel id errors
                if (UsingContourBounds)
                {
                    if(WarningRecord is LimitFallBackWarningRecord30 w)
                        w.IsRootCause = "Yes";
                    }
                else
                {
                    if (WarningRecord is LimitFallBackWarningRecord w1)
                        w1.IsRootCause = "Yes";
                }

                // The panel row is tagged LimitFallBackLimitWarning in either format, with the
                // panel's scriptable name as both plate id and panel id.
                warningRecords.Add(new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning)));

                // Each Surface on the panel gets one "Import error" marker of type
                // ImportDiagnostics. Entries that are not Surface instances are skipped.
                foreach (var surface in Panel.GetSurfacesOnPanel())
                {
                    if (surface is Surface iSurface)
                    {
                        if (iSurface.ErrorInfoList == null)
                        {
                            iSurface.ErrorInfoList = new List<ErrorInfo>() { new ErrorInfo { Name = "Import error", ErrorType = ErrorInfoType.ImportDiagnostics } };
                        }
                        else
                        {
                            // Read as "the list is non-empty and already holds an
                            // ImportDiagnostics entry", so repeated calls do not stack markers. An
                            // existing but empty list still gets the marker.
                            if (iSurface.ErrorInfoList.Count > 0 && !iSurface.ErrorInfoList.All(e => e.ErrorType != ErrorInfoType.ImportDiagnostics))
                                continue;
                            iSurface.ErrorInfoList.Add(new ErrorInfo { Name = "Import error", ErrorType = ErrorInfoType.ImportDiagnostics });
                        }
                    }
                }

                // Totals across all limits. warningCount sums intersection curves and
                // limitIntPoints sums their intersection references; for example, two limits with
                // 2 and 1 curves carrying 2+2 and 3 references give 3 and 7. usingBoundingBox
                // turns true as soon as any limit has bounds of the active kind.
                int warningCount = 0,limitIntPoints=0;
                bool usingBoundingBox = false;
                foreach (var limitObject in LimitObjects)
                {
                    // Item1 may hold a surface concept, a curve concept or the
                    // SurfaceLimitConcept, matching what the constructor stored. Any other runtime
                    // type adds nothing to the rows or the totals.
                    if (limitObject.Item1 != null)
                    {
                        if (limitObject.Item1 is SurfaceConceptBase surfaceConcept)
                        {
                            // A surface limit with a scantling panel is reported against that
                            // panel, named after it, and queued for plate-hide rows.
                            var scantlingPanel = surfaceConcept.GetScantlingsPanel();
                            if (scantlingPanel!=null)
                            {
                                // The owner type becomes Virtual Panel when the limit's surface is
                                // a reference surface, and stays Panel otherwise.
                                var panelLimitOwnerType = "Panel";
                                if (limitObject.Item2.Surface.IsReferenceSurface)
                                    panelLimitOwnerType = "Virtual Panel";

                                Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> runCurveInformation = null;

                                // The static type of the bounds argument picks the overload:
                                // BoundingPoints goes to the contour-bounds version and
                                // BoundingBox to the older one. The counts are added even when the
                                // overload returns null.
                                if (UsingContourBounds)
                                {
                                    runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, surfaceConcept, null, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingPoints, scantlingPanel, "Limit", scantlingPanel.Name, panelLimitOwnerType, out var curveCount, out var intPointCount);
                                    limitIntPoints += intPointCount;
                                    warningCount += curveCount;
                                    // In this format only BoundingPoints sets the flag; the
                                    // limit's BoundingBox is not consulted.
                                    if(limitObject.Item2.BoundingPoints!=null)
                                        usingBoundingBox = true;
                                }
                                else
                                {
                                    runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, surfaceConcept, null, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingBox, scantlingPanel, "Limit", scantlingPanel.Name, panelLimitOwnerType, out var curveCount, out var intPointCount);
                                    limitIntPoints += intPointCount;
                                    warningCount += curveCount;
                                    if (limitObject.Item2.BoundingBox != null)
                                        usingBoundingBox = true;
                                }

                                if (runCurveInformation != null)
                                    warningRecords.Add(runCurveInformation);
                                // The HashSet keeps each scantling panel once, so its plates get
                                // hide rows only once even when several limits share it.
                                panelOnPanelGroupErrors.Add(scantlingPanel);
                            }
                            else
                            {
                                // Without a scantling panel, null is passed as the panel.
                                // AddLimitWarning then falls to its Concept or SurfaceLimitConcept
                                // case, and the row uses the surface concept's own name with owner
                                // type Virtual Panel.
                                Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> runCurveInformation = null;

                                if (UsingContourBounds)
                                {
                                    runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, surfaceConcept, null, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingPoints, scantlingPanel, "Limit", surfaceConcept.Name, "Virtual Panel", out var curveCount, out var intPointCount);
                                    limitIntPoints += intPointCount;
                                    warningCount += curveCount;
                                    if (limitObject.Item2.BoundingPoints != null)
                                        usingBoundingBox = true;
                                }
                                else
                                {
                                    runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, surfaceConcept, null, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingBox, scantlingPanel, "Limit", surfaceConcept.Name, "Virtual Panel", out var curveCount, out var intPointCount);
                                    limitIntPoints += intPointCount;
                                    warningCount += curveCount;
                                    if (limitObject.Item2.BoundingBox != null)
                                        usingBoundingBox = true;
                                }
                                
                                if (runCurveInformation != null)
                                    warningRecords.Add(runCurveInformation);
                            }
                        }
                        else if (limitObject.Item1 is CurveConcept curveConcept)
                        {
                            // Curve limits pass no panel and no SurfaceLimit, and report owner
                            // type Curve under the curve concept's name.
                            Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> runCurveInformation = null;
                            if (UsingContourBounds)
                            {
                                runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, curveConcept, null, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingPoints, null, "Limit", curveConcept.Name, "Curve", out var curveCount, out var intPointCount);
                                limitIntPoints += intPointCount;
                                warningCount += curveCount;
                                if (limitObject.Item2.BoundingPoints != null)
                                    usingBoundingBox = true;
                            }
                            else
                            {
                                runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, curveConcept, null, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingBox, null, "Limit", curveConcept.Name, "Curve", out var curveCount, out var intPointCount);
                                limitIntPoints += intPointCount;
                                warningCount += curveCount;
                                if (limitObject.Item2.BoundingBox != null)
                                    usingBoundingBox = true;
                            }
                            if (runCurveInformation != null)
                                warningRecords.Add(runCurveInformation);

                        }
                        else if (limitObject.Item1 is SurfaceLimitConcept surfaceLimitConcept)
                        {
                            // Only this branch passes the SurfaceLimit as valueLimit. That lets
                            // AddLimitWarning name the row after the limit and draw the limit's
                            // surface.
                            if (limitObject.Item2 != null)
                            {
                                Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> runCurveInformation = null;
                                if (UsingContourBounds)
                                {
                                    runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, surfaceLimitConcept, limitObject.Item2, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingPoints, null, "Limit", limitObject.Item2.GetLimitNameString(), "Virtual Panel", out var curveCount, out var intPointCount);
                                    limitIntPoints += intPointCount;
                                    warningCount += curveCount;
                                    if (limitObject.Item2.BoundingPoints != null)
                                        usingBoundingBox = true;
                                }
                                else
                                {
                                    runCurveInformation = AddLimitWarning(GeometryConcept, Panel.ScriptableName, Panel.ScriptableName, surfaceLimitConcept, limitObject.Item2, limitObject.Item2.IntersectionCurves, limitObject.Item2.BoundingBox, null, "Limit", limitObject.Item2.GetLimitNameString(), "Virtual Panel", out var curveCount, out var intPointCount);
                                    limitIntPoints += intPointCount;
                                    warningCount += curveCount;
                                    if (limitObject.Item2.BoundingBox != null)
                                        usingBoundingBox = true;
                                }
                                if (runCurveInformation != null)
                                    warningRecords.Add(runCurveInformation);
                            }
                        }
                    }
                }

                // The constructor-time count in the panel record is replaced by the number of
                // curves actually found, together with the reference total and the Yes/No bounds
                // flag.
                if (UsingContourBounds)
                {
                    if (WarningRecord is LimitFallBackWarningRecord30 w)
                    {
                        w.NumberOfLimits = warningCount;
                        w.NumberOfIntPoints = limitIntPoints;
                        // Yes when at least one limit carried bounds of the active kind, otherwise
                        // No.
                        w.UseContourBounds = usingBoundingBox?"Yes":"No";
                    }
                }   
                else
                {
                    if (WarningRecord is LimitFallBackWarningRecord w1)
                    {
                        w1.NumberOfLimits = warningCount;
                        w1.NumberOfIntPoints = limitIntPoints;
                        w1.UseBoundingBox = usingBoundingBox?"Yes":"No";
                    }
                }

                // Every plate in every plate group of this panel gets a hide row with Invisible
                // set to int.MaxValue. The row is tagged with the plate-hide sub-category of the
                // active format.
                foreach (var plateGroup in Panel.PlateGroups)
                {
                    foreach (var plate in plateGroup.Plates)
                    {
                        var invalidLimitPlateWarning = new LimitFallBackPlateToHideRecord()
                        {
                            PanelScriptID = Panel.ScriptableName,
                            PlateScriptID = plate.ScriptableName,
                            Invisible = int.MaxValue
                        };
                        if (UsingContourBounds)
                        {
                            warningRecords.Add(new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(invalidLimitPlateWarning,
                                new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(plate, plate.ScriptableName, Panel.ScriptableName, EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide30)));
                        }
                        else
                        {
                            warningRecords.Add(new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(invalidLimitPlateWarning,
                                new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(plate, plate.ScriptableName, Panel.ScriptableName, EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide)));
                        }

                    }
                }

            }


            // Scantling panels collected above get the same hide rows, except the warning's own
            // panel, whose plates were already handled in the loop above.
            foreach (var panel in panelOnPanelGroupErrors)
            {
                if (!panelWithErrors.Contains(panel))
                {
                    foreach (var plateGroup in panel.PlateGroups)
                    {
                        foreach (var plate in plateGroup.Plates)
                        {
                            var invalidPlateWarning = new LimitFallBackPlateToHideRecord()
                            {
                                PanelScriptID = panel.ScriptableName,
                                PlateScriptID = plate.ScriptableName,
                                Invisible = int.MaxValue
                            };

                            if (UsingContourBounds)
                            {
                                warningRecords.Add(new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(invalidPlateWarning,
                                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(plate, plate.ScriptableName, panel.ScriptableName,
                                        EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide30)));
                            }
                            else
                            {
                                warningRecords.Add(new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(invalidPlateWarning,
                                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(plate, plate.ScriptableName, panel.ScriptableName,
                                        EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide)));
                            }
                        }
                    }
                }
            }

            return warningRecords;
        }

        /// <summary>
        /// Row layout for the bounding-box format; the properties are plain get and set over
        /// backing fields.
        /// </summary>
        public class LimitFallBackWarningRecord : IImportWarningRecord
        {
            private string _warningMessage;
            private int _numberOfLimits;
            private string _SurfaceName;
            private string _UseBoundingBox;
            private int _NumberOfIntPoints;
            private string _PanelScriptID;
            private string _PlateScriptID;
            private string _LimitID;
            private string _LimitType;
            private int _WarningStatus;
            private string _IsRootCause;
            private string _OcxID;
            private string _OcxGuidID;


            public string WarningMessage { get { return _warningMessage; } set { _warningMessage = value; } }
            public int NumberOfLimits { get { return _numberOfLimits; } set { _numberOfLimits = value; } }
            public string SurfaceName { get { return _SurfaceName; } set { _SurfaceName = value; } }
            public string UseBoundingBox { get { return _UseBoundingBox; } set { _UseBoundingBox = value; } }
            public int NumberOfIntPoints { get { return _NumberOfIntPoints; } set { _NumberOfIntPoints = value; } }
            public string PanelScriptID { get { return _PanelScriptID; } set { _PanelScriptID = value; } }
            public string PlateScriptID { get { return _PlateScriptID; } set { _PlateScriptID = value; } }
            public string LimitID { get { return _LimitID; } set { _LimitID = value; } }
            public string LimitType { get { return _LimitType; } set { _LimitType = value; } }
            public int WarningStatus { get { return _WarningStatus; } set { _WarningStatus = value; } }
            public string IsRootCause { get { return _IsRootCause; } set { _IsRootCause = value; } }
            public string OcxID { get { return _OcxID; } set { _OcxID = value; } }
            public string OcxGuidID { get { return _OcxGuidID; } set { _OcxGuidID = value; } }

            /// <summary>
            /// Always returns false, so no two records of this type ever count as equal.
            /// </summary>
            public bool IsEqualTo(IImportWarningRecord other)
            {
                return false;
            }

            /// <summary>
            /// Matches only another LimitFallBackWarningRecord with the same panel id; a record of
            /// any other class gives false.
            /// </summary>
            public bool HasSamePanelScriptID(IImportWarningRecord other)
            {
                if (other is LimitFallBackWarningRecord record)
                {
                    if (record.PanelScriptID == PanelScriptID)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Row layout for the contour-bounds format. It has the same fields as the older record,
        /// except that UseContourBounds replaces UseBoundingBox.
        /// </summary>
        public class LimitFallBackWarningRecord30 : IImportWarningRecord
        {
            private string _warningMessage;
            private int _numberOfLimits;
            private string _SurfaceName;
            private string _UseContourBounds;
            private int _NumberOfIntPoints;
            private string _PanelScriptID;
            private string _PlateScriptID;
            private string _LimitID;
            private string _LimitType;
            private int _WarningStatus;
            private string _IsRootCause;
            private string _OcxID;
            private string _OcxGuidID;


            public string WarningMessage { get { return _warningMessage; } set { _warningMessage = value; } }
            public int NumberOfLimits { get { return _numberOfLimits; } set { _numberOfLimits = value; } }
            public string SurfaceName { get { return _SurfaceName; } set { _SurfaceName = value; } }
            public string UseContourBounds { get { return _UseContourBounds; } set { _UseContourBounds = value; } }
            public int NumberOfIntPoints { get { return _NumberOfIntPoints; } set { _NumberOfIntPoints = value; } }
            public string PanelScriptID { get { return _PanelScriptID; } set { _PanelScriptID = value; } }
            public string PlateScriptID { get { return _PlateScriptID; } set { _PlateScriptID = value; } }
            public string LimitID { get { return _LimitID; } set { _LimitID = value; } }
            public string LimitType { get { return _LimitType; } set { _LimitType = value; } }
            public int WarningStatus { get { return _WarningStatus; } set { _WarningStatus = value; } }
            public string IsRootCause { get { return _IsRootCause; } set { _IsRootCause = value; } }
            public string OcxID { get { return _OcxID; } set { _OcxID = value; } }
            public string OcxGuidID { get { return _OcxGuidID; } set { _OcxGuidID = value; } }

            /// <summary>
            /// Always false here as well.
            /// </summary>
            public bool IsEqualTo(IImportWarningRecord other)
            {
                return false;
            }

            /// <summary>
            /// Matches only another LimitFallBackWarningRecord30; a record of the older class never
            /// matches, even with an equal panel id.
            /// </summary>
            public bool HasSamePanelScriptID(IImportWarningRecord other)
            {
                if (other is LimitFallBackWarningRecord30 record)
                {
                    if (record.PanelScriptID == PanelScriptID)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Bounding-box overload. It first draws the limit's error graphics, then counts
        /// intersection curves and references and builds a LimitFallBackWarningRecord. The first of
        /// three cases that matches supplies the record: a Model.Panel, then a Concept geometry,
        /// then a SurfaceLimitConcept. If none applies it returns null, but the out counts are
        /// still set. Rows from this overload are tagged LimitFallBackLimitWarning30.
        /// </summary>
        public Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> AddLimitWarning(
                Concept parentPanelGeometry,
                string panelScriptID,
                string plateScriptID,
                WorkspaceObject geometryConcept,
                SurfaceLimit valueLimit,
                List<Curve> intersectionCurves,
                SurfaceGeometry.BoundingBox limitBoundingBox,
                IPanel panel,
                string message,
                string name,
                string LimitType,
                out int curveCount,
                out int intPointCount )
        {
            AddErrorInfoForGraphicsForLimit(parentPanelGeometry, geometryConcept, valueLimit, intersectionCurves,limitBoundingBox,null);
            // Example: curves with 2, 2 and 3 intersection references give intPointCount 7 and
            // curveCount 3; an empty list gives 0 and 0.
            intPointCount = intersectionCurves.Sum(b => b.IntersectionReferences.Count);
            curveCount = intersectionCurves.Count;
            string useBoundingBox = limitBoundingBox!=null?"Yes":"No";
            // Root cause is Yes when any curve has other than exactly two intersection references;
            // the 3-reference curve above gives Yes. An empty list gives No.
            string isRootCause = intersectionCurves.Any(b => b.IntersectionReferences.Count != 2) ? "Yes" : "No";
            // A scantling panel takes precedence. Its scriptable name becomes the plate id and the
            // limit id, while geometryConcept stays the row's reference object.
            if (panel is Model.Panel panel1)
            {
                var limitFallBackWarningRecord = new LimitFallBackWarningRecord()
                {
                    WarningMessage = message,
                    NumberOfLimits = curveCount,
                    SurfaceName = name,
                    PanelScriptID = panelScriptID,
                    PlateScriptID = panel1.ScriptableName,
                    LimitID = panel1.ScriptableName,
                    LimitType = LimitType,
                    IsRootCause = isRootCause,
                    NumberOfIntPoints = intPointCount,
                    UseBoundingBox = useBoundingBox
                };

                // Without an external reference the OCX ids stay null. The panel record built in
                // the constructor uses empty strings instead.
                if (panel1.ExternalReference != null)
                {
                    limitFallBackWarningRecord.OcxID = panel1.ExternalReference.ID;
                    limitFallBackWarningRecord.OcxGuidID = panel1.ExternalReference.GuidID?.ToString();
                }

                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(limitFallBackWarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(geometryConcept, panel1.ScriptableName, panelScriptID, EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning30));
            }

            // Without a panel, a Concept geometry uses its own scriptable name as plate id, limit
            // id and the row's plate column.
            if (geometryConcept is Concept concept)
            {
                var limitFallBackWarningRecord = new LimitFallBackWarningRecord()
                {
                    WarningMessage = message,
                    NumberOfLimits = curveCount,
                    SurfaceName = name,
                    PanelScriptID = panelScriptID,
                    PlateScriptID = geometryConcept.ScriptableName,
                    LimitID = geometryConcept.ScriptableName,
                    LimitType = LimitType,
                    IsRootCause = isRootCause,
                    NumberOfIntPoints = intPointCount,
                    UseBoundingBox = useBoundingBox
                };

                if (concept.ExternalReference != null)
                {
                    limitFallBackWarningRecord.OcxID = concept.ExternalReference.ID;
                    limitFallBackWarningRecord.OcxGuidID = concept.ExternalReference.GuidID?.ToString();
                }

                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(limitFallBackWarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(geometryConcept, geometryConcept.ScriptableName, panelScriptID,
                        EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning30));
            }

            // This case reads valueLimit.Name, so the caller must pass the SurfaceLimit, as the
            // SurfaceLimitConcept branch of CreateWarningRecordsWithConceptInfo does.
            if (geometryConcept is SurfaceLimitConcept surfaceLimitConcept)
            {
                var limitFallBackWarningRecord = new LimitFallBackWarningRecord()
                {
                    WarningMessage = message,
                    NumberOfLimits = curveCount,
                    SurfaceName = name,
                    PanelScriptID = panelScriptID,
                    PlateScriptID = valueLimit.Name,
                    LimitID = valueLimit.Name,
                    LimitType = LimitType,
                    IsRootCause = isRootCause,
                    NumberOfIntPoints = intPointCount,
                    UseBoundingBox = useBoundingBox
                };

                if (surfaceLimitConcept.ExternalReference != null)
                {
                    limitFallBackWarningRecord.OcxID = surfaceLimitConcept.ExternalReference.ID;
                    limitFallBackWarningRecord.OcxGuidID = surfaceLimitConcept.ExternalReference.GuidID?.ToString();
                }

                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(limitFallBackWarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(geometryConcept, valueLimit.Name, panelScriptID, EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning30));

            }
            return null;
        }
        /// <summary>
        /// Contour-bounds overload, with the same flow and case order as the bounding-box one. It
        /// passes BoundingPoints to the graphics step, fills UseContourBounds, builds
        /// LimitFallBackWarningRecord30 rows and tags them LimitFallBackLimitWarning.
        /// </summary>
        public Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> AddLimitWarning(
            Concept parentPanelGeometry,
            string panelScriptID,
            string plateScriptID,
            WorkspaceObject geometryConcept,
            SurfaceLimit valueLimit,
            List<Curve> intersectionCurves,
            BoundingPoints limitBoundingPoints,
            IPanel panel,
            string message,
            string name,
            string LimitType,
            out int curveCount,
            out int intPointCount)
        {
            AddErrorInfoForGraphicsForLimit(parentPanelGeometry, geometryConcept, valueLimit, intersectionCurves, null, limitBoundingPoints);
            intPointCount = intersectionCurves.Sum(b => b.IntersectionReferences.Count);
            curveCount = intersectionCurves.Count;
            // Yes only when contour bounds were supplied for this limit.
            string useContourBounds = limitBoundingPoints != null ? "Yes" : "No";
            string isRootCause = intersectionCurves.Any(b => b.IntersectionReferences.Count != 2) ? "Yes" : "No";

            if (panel is Model.Panel panel1)
            {
                var limitFallBackWarningRecord = new LimitFallBackWarningRecord30()
                {
                    WarningMessage = message,
                    NumberOfLimits = curveCount,
                    SurfaceName = name,
                    PanelScriptID = panelScriptID,
                    PlateScriptID = panel1.ScriptableName,
                    LimitID = panel1.ScriptableName,
                    LimitType = LimitType,
                    IsRootCause = isRootCause,
                    NumberOfIntPoints = intPointCount,
                    UseContourBounds = useContourBounds
                };

                if (panel1.ExternalReference != null)
                {
                    limitFallBackWarningRecord.OcxID = panel1.ExternalReference.ID;
                    limitFallBackWarningRecord.OcxGuidID = panel1.ExternalReference.GuidID?.ToString();
                }

                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(limitFallBackWarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(geometryConcept, panel1.ScriptableName, panelScriptID, EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning));
            }

            if (geometryConcept is Concept concept)
            {
                var limitFallBackWarningRecord = new LimitFallBackWarningRecord30()
                {
                    WarningMessage = message,
                    NumberOfLimits = curveCount,
                    SurfaceName = name,
                    PanelScriptID = panelScriptID,
                    PlateScriptID = geometryConcept.ScriptableName,
                    LimitID = geometryConcept.ScriptableName,
                    LimitType = LimitType,
                    IsRootCause = isRootCause,
                    NumberOfIntPoints = intPointCount,
                    UseContourBounds = useContourBounds
                };

                if (concept.ExternalReference != null)
                {
                    limitFallBackWarningRecord.OcxID = concept.ExternalReference.ID;
                    limitFallBackWarningRecord.OcxGuidID = concept.ExternalReference.GuidID?.ToString();
                }

                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(limitFallBackWarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(geometryConcept, geometryConcept.ScriptableName, panelScriptID,
                        EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning));
            }

            if (geometryConcept is SurfaceLimitConcept surfaceLimitConcept)
            {
                var limitFallBackWarningRecord = new LimitFallBackWarningRecord30()
                {
                    WarningMessage = message,
                    NumberOfLimits = curveCount,
                    SurfaceName = name,
                    PanelScriptID = panelScriptID,
                    PlateScriptID = valueLimit.Name,
                    LimitID = valueLimit.Name,
                    LimitType = LimitType,
                    IsRootCause = isRootCause,
                    NumberOfIntPoints = intPointCount,
                    UseContourBounds = useContourBounds
                };

                if (surfaceLimitConcept.ExternalReference != null)
                {
                    limitFallBackWarningRecord.OcxID = surfaceLimitConcept.ExternalReference.ID;
                    limitFallBackWarningRecord.OcxGuidID = surfaceLimitConcept.ExternalReference.GuidID?.ToString();
                }

                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(limitFallBackWarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(geometryConcept, valueLimit.Name, panelScriptID, EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning));
            }
            return null;
        }

        /// <summary>
        /// Attaches diagnostic graphics for one limit to the model objects. Nothing happens unless
        /// the parent geometry is a SurfaceConceptBase. The parent's bounding box, grown by a fifth
        /// of its largest side, is used to build error surfaces and to trim curves. Surface-concept
        /// limits, curve limits and a supplied SurfaceLimit each have their own block, and more
        /// than one block can run in the same call.
        /// </summary>
        private void AddErrorInfoForGraphicsForLimit(
            Concept parentPanelGeometry,
            WorkspaceObject geometryConcept,
            SurfaceLimit valueLimit,
            List<Curve> intersectionCurves,
            SurfaceGeometry.BoundingBox limitBoundingBox,
            BoundingPoints limitBoundingPoints
            ) 
        {
            if (parentPanelGeometry is SurfaceConceptBase surfaceConcept1)
            {
                // largestSide is the largest of the box's Z, X and Y extents. For example, extents
                // of 10, 4 and 2 give 10, and Expand is then called with 2.
                var largestSide = Math.Max(surfaceConcept1.BoundingBox.MaxPoint.Z - surfaceConcept1.BoundingBox.MinPoint.Z,
                    Math.Max(surfaceConcept1.BoundingBox.MaxPoint.X - surfaceConcept1.BoundingBox.MinPoint.X,
                        surfaceConcept1.BoundingBox.MaxPoint.Y - surfaceConcept1.BoundingBox.MinPoint.Y));
                var expandedBoundingBox = surfaceConcept1.BoundingBox.Expand(largestSide * 0.20);
                // Surface limits need a surface with at least one face. A null surface makes the
                // comparison false and skips the block, which also makes Faces[0] below safe.
                if (geometryConcept != null && geometryConcept is SurfaceConceptBase surfaceConcept2)
                {
                    if (surfaceConcept2.Surface?.Faces.Count > 0)
                    {
                        // A separate error surface is built only for reference surfaces, owner
                        // surfaces excluded from graphics, and unbounded planes.
                        if (surfaceConcept2.Surface.IsReferenceSurface || (surfaceConcept2.Surface.IsOwner && !surfaceConcept2.Surface.IncludeInGraphics) || (surfaceConcept2.Surface.IsUnboundedPlane() && surfaceConcept2.Surface.Faces.Count > 0))
                        {
                            SurfaceHelper.CreateErrorSurfaceForImportResultsGraphics(surfaceConcept1, expandedBoundingBox, surfaceConcept2.Surface);

                            var geometryAsyncService = GeometryAsyncService.Service;
                            var meshes = new List<SurfacePatch>();
                            // A set, so an error surface shared by several faces is meshed only
                            // once. Only face geometries that report HasSimpleOrNoMesh are queued.
                            var brepSurfaces = new HashSet<Surface>();
                            foreach (var face in surfaceConcept2.Surface.Faces)
                            {
                                if (face.ErrorInfoList != null)
                                {
                                    foreach (var errorInfo in face.ErrorInfoList)
                                    {
                                        if (errorInfo.ErrorSurfaceForGraphics != null)
                                        {
                                            brepSurfaces.Add((Surface)errorInfo.ErrorSurfaceForGraphics);
                                        }
                                    }
                                }
                            }
                            foreach (var brepSurface in brepSurfaces)
                            {
                                foreach (var face in brepSurface.Faces)
                                {
                                    if (face.Geometry != null && face.Geometry.HasSimpleOrNoMesh())
                                    {
                                        meshes.Add(face.Geometry);
                                    }
                                }
                            }
                            // The mesh service is only called when something was queued.
                            if (meshes.Any())
                            {
                                geometryAsyncService.CreateGraphicsMesh(meshes);
                            }
                        }
                        // The curve graphics go to the first face that already has an error list;
                        // otherwise a list is created on the first face.
                        var faceErrorInfo3 = surfaceConcept2.Surface.Faces.FirstOrDefault(b => b.ErrorInfoList != null);
                        if (faceErrorInfo3 == null)
                        {
                            surfaceConcept2.Surface.Faces[0].ErrorInfoList = new List<ErrorInfo>();
                            faceErrorInfo3 = surfaceConcept2.Surface.Faces[0];
                        }

                        // Each call adds a new "Additional curve graphics" entry linked back to
                        // the parent surface concept.
                        var errorInfo1 = new ErrorInfo { Name = "Additional curve graphics", ParentSurfaceConcept = surfaceConcept1, ErrorType = ErrorInfoType.ImportDiagnostics };

                        faceErrorInfo3.ErrorInfoList.Add(errorInfo1);
                        errorInfo1.ErrorCurvesForGraphics = new List<ICurve>();
                        foreach (var curve in intersectionCurves)
                        {
                            // For reference surfaces and unbounded planes, each curve is trimmed
                            // to the expanded box; for other surfaces the curves are stored
                            // untrimmed.
                            if (surfaceConcept2.Surface.IsReferenceSurface || (surfaceConcept2.Surface.IsUnboundedPlane() && surfaceConcept2.Surface.Faces.Count > 0))
                            {
                                var trimmedCurve = curve.GetCurveTrimmedByBB(expandedBoundingBox);
                                errorInfo1.ErrorCurvesForGraphics.Add(trimmedCurve);
                            }
                            else
                            {
                                errorInfo1.ErrorCurvesForGraphics.Add(curve);
                            }
                        }

                        // Only the bounds passed in are stored. Each overload supplies one kind of
                        // bounds and null for the other.
                        if (limitBoundingBox != null)
                        {
                            errorInfo1.BoundingBox = limitBoundingBox;
                        }

                        if (limitBoundingPoints != null)
                        {
                            errorInfo1.BoundingPoints = limitBoundingPoints;
                        }

                    }
                }
                // Curve limits store their intersection curves untrimmed on the curve's own error
                // list, which is created if missing.
                if (geometryConcept != null && geometryConcept is CurveConcept curveConcept)
                {
                    if (curveConcept.Curve != null)
                    {
                        var errorInfo1 = new ErrorInfo { Name = "Additional curve graphics", ParentSurfaceConcept = surfaceConcept1, ErrorType = ErrorInfoType.ImportDiagnostics };

                        if (curveConcept.Curve.ErrorInfoList == null)
                        {
                            curveConcept.Curve.ErrorInfoList = new List<ErrorInfo>();
                        }

                        curveConcept.Curve.ErrorInfoList.Add(errorInfo1);
                        errorInfo1.ErrorCurvesForGraphics = new List<ICurve>();
                        foreach (var curveToAdd in intersectionCurves)
                        {
                            errorInfo1.ErrorCurvesForGraphics.Add(curveToAdd);
                        }

                        if (limitBoundingBox != null)
                        {
                            errorInfo1.BoundingBox = limitBoundingBox;
                        }

                        if (limitBoundingPoints != null)
                        {
                            errorInfo1.BoundingPoints = limitBoundingPoints;
                        }
                    }
                }
                // A supplied SurfaceLimit always gets an error surface and trimmed curves. Unlike
                // the surface-concept block, every non-null face geometry of its error surfaces is
                // meshed, with no HasSimpleOrNoMesh filter and no de-duplication.
                if (valueLimit != null && valueLimit.Surface != null)
                {
                    SurfaceHelper.CreateErrorSurfaceForImportResultsGraphics(surfaceConcept1, expandedBoundingBox, valueLimit.Surface);

                    var geometryAsyncService = GeometryAsyncService.Service;
                    var meshes = new List<SurfacePatch>();
                    foreach (var face in valueLimit.Surface.Faces)
                    {
                        if (face.ErrorInfoList != null)
                        {
                            foreach (var errorInfo in face.ErrorInfoList)
                            {
                                if (errorInfo.ErrorSurfaceForGraphics != null)
                                {
                                    foreach (var face1 in ((Surface)errorInfo.ErrorSurfaceForGraphics).Faces)
                                    {
                                        if (face1.Geometry != null)
                                        {
                                            meshes.Add(face1.Geometry);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (meshes.Any())
                    {
                        geometryAsyncService.CreateGraphicsMesh(meshes);
                    }

                    var faceErrorInfo3 = valueLimit.Surface.Faces.FirstOrDefault(b => b.ErrorInfoList != null);
                    // Faces[0] is used here, so the limit's surface needs at least one face.
                    if (faceErrorInfo3 == null)
                    {
                        valueLimit.Surface.Faces[0].ErrorInfoList = new List<ErrorInfo>();
                        faceErrorInfo3 = valueLimit.Surface.Faces[0];
                    }

                    var errorInfo1 = new ErrorInfo { Name = "Additional curve graphics", ParentSurfaceConcept = surfaceConcept1, ErrorType = ErrorInfoType.ImportDiagnostics };

                    faceErrorInfo3.ErrorInfoList.Add(errorInfo1);
                    errorInfo1.ErrorCurvesForGraphics = new List<ICurve>();
                    foreach (var curve in intersectionCurves)
                    {
                        var trimmedCurve = curve.GetCurveTrimmedByBB(expandedBoundingBox);
                        errorInfo1.ErrorCurvesForGraphics.Add(trimmedCurve);
                    }

                    // Only the bounding box is copied in this block.
                    if (limitBoundingBox != null)
                    {
                        errorInfo1.BoundingBox = limitBoundingBox;
                    }
                }
            }
        }

        /// <summary>
        /// Row asking that one plate of one panel be hidden. This class always sets Invisible to
        /// int.MaxValue.
        /// </summary>
        private class LimitFallBackPlateToHideRecord : IImportWarningRecord
        {
            private string _PanelScriptID;
            private string _PlateScriptID;
            private int _invisible;


            public string PanelScriptID { get { return _PanelScriptID; } set { _PanelScriptID = value; } }
            public string PlateScriptID { get { return _PlateScriptID; } set { _PlateScriptID = value; } }
            public int Invisible { get { return _invisible; } set { _invisible = value; } }

            public bool IsEqualTo(IImportWarningRecord other)
            {
                if (other == null)
                {
                    return false;
                }

                // Null or another record class gives false; two hide rows are equal only when both
                // the panel id and the plate id match.
                return other is LimitFallBackPlateToHideRecord record && (record.PanelScriptID == PanelScriptID && record.PlateScriptID == PlateScriptID);
            }


            /// <summary>
            /// Same-panel test, restricted to other hide rows.
            /// </summary>
            public bool HasSamePanelScriptID(IImportWarningRecord other)
            {
                if (other is LimitFallBackPlateToHideRecord record)
                {
                    if (record.PanelScriptID == PanelScriptID)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
