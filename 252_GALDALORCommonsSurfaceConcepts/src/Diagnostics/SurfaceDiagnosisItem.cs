/*
 * Turns a SurfaceWarning into import warning records for a diagnosis report. The constructor
 * copies the warning's fields, wraps each related object as a referencable child, and builds the
 * top-level record keyed by the concept's scriptable name. CreateWarningRecordsWithConceptInfo
 * returns that record first. For surface concepts, it then lets SurfaceConceptHelper work on the
 * children and adds a second-level record for each child that is an Edge or a Face.
 * AddLevel2Warning registers graphics error info for such a child before building its record.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class SurfaceDiagnosisItem : IImportDiagnosisItem
    {
        /// <summary>
        /// Filled from the related objects in the constructor. The list is passed to
        /// SurfaceConceptHelper.AddErrorInfoRefChildrenForSurface on every call of
        /// CreateWarningRecordsWithConceptInfo.
        /// </summary>
        private List<ReferencableDiagnosisObject> Children;
        public Concept GeometryConcept { get; }
        public EnumImportWarningCategory Category { get; }
        public string Message { get; }
        public string Name { get; }
        public string SurfaceID { get; }
        /// <summary>
        /// Built once in the constructor and returned as the same instance on every call.
        /// </summary>
        private SurfaceWarningRecord WarningRecord { get; set; }
        public ExternalReference ExternalReference { get; }
        /// <summary>
        /// surfaceWarning and its GeometryConcept must be non-null, because ScriptableName is read
        /// from them. The "as" cast yields null for any other IExternalReference type, and the Ocx
        /// fields then become empty strings.
        /// </summary>
        public SurfaceDiagnosisItem(SurfaceWarning surfaceWarning)
        {
            Children = new List<ReferencableDiagnosisObject>();
            GeometryConcept = surfaceWarning.GeometryConcept;
            Message = surfaceWarning.Message;
            ExternalReference = (surfaceWarning.ExternalReference as ExternalReference);
            Name = surfaceWarning.Name;

            SurfaceID = surfaceWarning.GeometryConcept.ScriptableName;
            Category = surfaceWarning.Category;
            // RelatedObjects is never null on a SurfaceWarning, so this loop needs no null check.
            foreach (object relatedObject in surfaceWarning.RelatedObjects)
            {
                Children.Add(new ReferencableDiagnosisObject(relatedObject));
            }

            // PanelScriptID and SurfaceID both receive the scriptable name, and the root-cause
            // flag is stored as the text "Yes" or "No".
            WarningRecord = new SurfaceWarningRecord()
            {
                WarningMessage = Message,
                PanelScriptID = surfaceWarning.GeometryConcept.ScriptableName,
                SurfaceID = surfaceWarning.GeometryConcept.ScriptableName,
                OcxID = ExternalReference?.ID ?? string.Empty,
                OcxGuidID = ExternalReference?.GuidID?.ToString() ?? string.Empty,
                Name = Name,
                IsRootCause = surfaceWarning.IsRootCause ? "Yes" : "No",
            };
        }

        /// <summary>
        /// Each tuple pairs a record with (referenced object, the record's own ID, its parent's ID,
        /// level-2 category).
        /// </summary>
        public List<Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            List<Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> warningRecordsWithConceptInfo =
                 new List<Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>();

            // The top-level entry carries the concept, SurfaceID, PanelScriptID and category None.
            warningRecordsWithConceptInfo.Add(new Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(GeometryConcept, WarningRecord.SurfaceID,
                WarningRecord.PanelScriptID, EnumImportWarningCategoryLevel2.None)));

            // Concepts that are not surfaces produce only the top-level entry.
            if (GeometryConcept is ISurfaceConcept surfaceConcept)
            {
                SurfaceConceptHelper.AddErrorInfoRefChildrenForSurface(Children, surfaceConcept);

                foreach (ReferencableDiagnosisObject refChild in Children)
                {
                    // Null children are skipped, and children that are neither Edge nor Face
                    // return null and are skipped below.
                    if (refChild != null)
                    {
                        Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> swc
                             = AddLevel2Warning(surfaceConcept, WarningRecord.PanelScriptID, SurfaceID, refChild, Message, "Edge");

                        if (swc != null)
                        {
                            warningRecordsWithConceptInfo.Add(swc);
                        }
                    }
                }
            }

            return warningRecordsWithConceptInfo;
        }

        /// <summary>
        /// For an Edge or a Face, returns a record whose ChildID is the element's name, with
        /// IsRootCause set to "Yes". Its tuple lists the child, ChildID, SurfaceID and
        /// SurfaceErrorLevel2. Any other referenced type yields null.
        /// </summary>
        public Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>> AddLevel2Warning(ISurfaceConcept surfaceConcept, string panelScriptID,
            string surfaceId, ReferencableDiagnosisObject referencableDiagnosisObject, string message, string name)
        {
            if (referencableDiagnosisObject.ReferencedObject is Edge)
            {
                // Graphics error info is registered on the child before its record is built.
                SurfaceConceptHelper.AddErrorInfoForGraphicsForEdge(referencableDiagnosisObject, surfaceConcept);

                SurfaceWarningRecord swr = new SurfaceWarningRecord()
                {
                    WarningMessage = Message,
                    PanelScriptID = panelScriptID,
                    SurfaceID = surfaceId,
                    ChildID = ((Edge)referencableDiagnosisObject.ReferencedObject).Name,
                    OcxID = ExternalReference?.ID ?? string.Empty,
                    OcxGuidID = ExternalReference?.GuidID?.ToString() ?? string.Empty,
                    IsRootCause = "Yes",
                    Name = Name
                };

                return new Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(swr, new Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(referencableDiagnosisObject,
                    swr.ChildID, swr.SurfaceID, EnumImportWarningCategoryLevel2.SurfaceErrorLevel2));
            }

            if (referencableDiagnosisObject.ReferencedObject is Face)
            {
                SurfaceConceptHelper.AddErrorInfoForGraphicsForFace(referencableDiagnosisObject, null, surfaceConcept);

                SurfaceWarningRecord swr = new SurfaceWarningRecord()
                {
                    WarningMessage = Message,
                    PanelScriptID = panelScriptID,
                    SurfaceID = surfaceId,
                    ChildID = ((Face)referencableDiagnosisObject.ReferencedObject).Name,
                    OcxID = ExternalReference?.ID ?? string.Empty,
                    OcxGuidID = ExternalReference?.GuidID?.ToString() ?? string.Empty,
                    IsRootCause = "Yes",
                    Name = Name
                };

                // Here the tuple carries ChildID and then SurfaceID, whereas the top level uses
                // SurfaceID and then PanelScriptID, so each level gives its own ID followed by its
                // parent's.
                return new Tuple<IImportWarningRecord, Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(swr, new Tuple<Commons.ModelCore.IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(referencableDiagnosisObject,
                    swr.ChildID, swr.SurfaceID, EnumImportWarningCategoryLevel2.SurfaceErrorLevel2));
            }

            return null;
        }
    }
}
