/*
 * Turns one EdgeLoopWarning into the warning records an import report consumes. The constructor
 * copies the warning's fields and wraps its face and every Edge among its related objects in
 * ReferencableDiagnosisObject instances. It also builds one EdgeLoopWarningRecord up front.
 * CreateWarningRecordsWithConceptInfo returns that record paired with the face wrapper, or with
 * the concept when there is no face, followed by one level-2 record per edge from
 * AddLevel2Warning. Along the way it asks SurfaceConceptHelper to attach graphics error info to
 * the face and to each edge.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class EdgeLoopDiagnosisItem: IImportDiagnosisItem
    {
        public Concept GeometryConcept { get; }
        public ReferencableDiagnosisObject ReferencedFace { get; }
        public EnumImportWarningCategory Category { get; }
        public string Message { get; }
        public string Name { get; }
        public string FaceID { get; }
        public ExternalReference ExternalReference { get; }

        /// <summary>
        /// Built once in the constructor and reused as the first entry every time
        /// CreateWarningRecordsWithConceptInfo runs.
        /// </summary>
        private EdgeLoopWarningRecord WarningRecord { get; }
        /// <summary>
        /// Wrappers for the Edge objects found in the warning's related objects, in their original
        /// order; each wrapper carries its own new Guid.
        /// </summary>
        private List<ReferencableDiagnosisObject> Edges;

        public EdgeLoopDiagnosisItem(EdgeLoopWarning edgeLoopWarning)
        {
            Edges = new List<ReferencableDiagnosisObject>();

            GeometryConcept = edgeLoopWarning.GeometryConcept;
            Message = edgeLoopWarning.Message;
            ExternalReference = (ExternalReference) edgeLoopWarning.ExternalReference;
            // ReferencedFace stays null when the warning has no face, and that null later makes
            // the concept itself the referenced object of the first record.
            if (edgeLoopWarning.Face != null)
            {
                ReferencedFace = new ReferencableDiagnosisObject(edgeLoopWarning.Face);
            }

            // Falls back to the concept's ScriptableName when there is no face; the record below
            // uses this value as both FaceID and PanelScriptID.
            FaceID = edgeLoopWarning.Face?.Name ?? edgeLoopWarning.GeometryConcept.ScriptableName;
            Name = edgeLoopWarning.Name;
            Category = edgeLoopWarning.Category;
            foreach (var diagnosisItem in edgeLoopWarning.RelatedObjects)
            {
                // Anything in RelatedObjects that is not an Edge is dropped here and gets no
                // level-2 record.
                if (diagnosisItem is Edge item)
                {
                    Edges.Add(new ReferencableDiagnosisObject(item));
                }
            }
            WarningRecord = new EdgeLoopWarningRecord()
            {   WarningMessage = Message,
                FaceID = edgeLoopWarning.Face?.Name ?? edgeLoopWarning.GeometryConcept.ScriptableName,
                PanelScriptID = FaceID,
                OcxID = ExternalReference?.ID ?? string.Empty,
                OcxGuidID = ExternalReference?.GuidID?.ToString() ?? string.Empty,
                IsRootCause = edgeLoopWarning.IsRootCause ? "Yes" : "No",
                Name = Name
            };
        }

        public List<System.Tuple<IImportWarningRecord, System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            List<System.Tuple<IImportWarningRecord, System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>>> settings = new List<System.Tuple<IImportWarningRecord, System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>>>();
            if (ReferencedFace != null)
            {
                // The inner tuple holds the referenced object, then FaceID, then PanelScriptID,
                // then a None level-2 category.
                settings.Add(new System.Tuple<IImportWarningRecord, System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>(ReferencedFace, WarningRecord.FaceID, WarningRecord.PanelScriptID, EnumImportWarningCategoryLevel2.None)));
                // Add error info for graphics
                if (GeometryConcept is ISurfaceConcept item)
                {
                    // This graphics call runs on every call to this method, not once per item, and
                    // only when the concept is an ISurfaceConcept.
                    SurfaceConceptHelper.AddErrorInfoForGraphicsForFace(ReferencedFace, 
                        Edges, item);
                }

            }
            else
            {
                settings.Add(new System.Tuple<IImportWarningRecord, System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>(GeometryConcept, WarningRecord.FaceID, WarningRecord.PanelScriptID, EnumImportWarningCategoryLevel2.None)));
            }

            // Edge records are added only for surface concepts; for example, a face-backed warning
            // with two edges yields three tuples, with the face record first.
            if (GeometryConcept is ISurfaceConcept)
            {
                foreach(var edge in Edges)
                {
                    if (edge != null)
                    {
                        // AddLevel2Warning returns null for a wrapper that does not hold an Edge,
                        // and such results are skipped.
                        var item = AddLevel2Warning((ISurfaceConcept)GeometryConcept, WarningRecord.PanelScriptID, FaceID, edge, Message, ("Edge"));

                        if (item != null)
                        {
                            settings.Add(item);
                        }
                    }

                }
            }

            return settings;
        }

        public System.Tuple<IImportWarningRecord, System.Tuple<IReferencable<System.Guid>, string, string, EnumImportWarningCategoryLevel2>> AddLevel2Warning(ISurfaceConcept surfaceConcept, string panelScriptID, string faceId, ReferencableDiagnosisObject referencableDiagnosisObject, string message, string name)
        {
            // The edge graphics info is added before the Edge type check, so it is added even when
            // this method then returns null.
            SurfaceConceptHelper.AddErrorInfoForGraphicsForEdge(referencableDiagnosisObject,
                surfaceConcept);
            if (referencableDiagnosisObject.ReferencedObject is Edge item)
            {
                // Level-2 records are always marked as root cause, whatever the source warning
                // said.
                var warningRecord = new EdgeLoopWarningRecord() { WarningMessage = Message, PanelScriptID = panelScriptID, FaceID = faceId, EdgeID = item.Name, OcxID = ExternalReference?.ID ?? string.Empty, OcxGuidID = ExternalReference?.GuidID?.ToString() ?? string.Empty, IsRootCause = "Yes", Name = Name }; ;
                // Unlike the face tuple, the two strings here are EdgeID then FaceID, and the
                // category is EdgeLoopErrorLevel2.
                return new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(warningRecord, new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(referencableDiagnosisObject, warningRecord.EdgeID, warningRecord.FaceID, EnumImportWarningCategoryLevel2.EdgeLoopErrorLevel2));
            }
            return null;

        }

    }
}
