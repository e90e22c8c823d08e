/*
 * Attaches import diagnostics with in-memory results storage to part concept models. A workspace
 * item is first resolved to its part concept by GetPartConcept: only structural part models and
 * geometry part concept models resolve, and anything else gives null. Creating storage reuses the
 * first existing diagnosis or adds a new one, unregisters any previously registered storage path,
 * and registers a new storage under a fresh GUID. Clearing unregisters that path and empties the
 * concept's whole diagnostics list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.Services
{
    public class ImportDiagnosticsResultsProvider : IImportDiagnosticsResultsProvider
    {
        public IEnumerable<ImportDiagnosis> GetImportDiagnosisObjectsFor(IWorkspaceItem item)
        {
            return GetImportDiagnosisObjectsFor(GetPartConcept(item));
        }

        public void CreateNewImportDiagnosticsStorageFor(IWorkspaceItem item, string name)
        {
            GeometryPartConceptModel partConceptModel = GetPartConcept(item);
            if (partConceptModel == null) return;

            // Only the first diagnosis is reused. A new one is added only when the list yields
            // none, and it gets a concept map named after the part's ScriptableName.
            ImportDiagnosis existingDiagnosisObject = GetImportDiagnosisObjectsFor(partConceptModel).FirstOrDefault();
            if (existingDiagnosisObject == null)
            {
                existingDiagnosisObject =new ImportDiagnosis();
                partConceptModel.AddImportDiagnosticsResult(existingDiagnosisObject);
                existingDiagnosisObject.ConceptMap =new ConceptMap(partConceptModel.ScriptableName);
            }

            // The category is rewritten on every call, so a reused diagnosis takes the category of
            // the current item's type.
            if (item is GALDALOR.Commons.StructuralModel.StructuralPartModel)
              existingDiagnosisObject.Category = EnumImportDiganosisCategory.OcxImportDiagnosis;
            else
                existingDiagnosisObject.Category = EnumImportDiganosisCategory.ResourceImportDiagnosis;

            existingDiagnosisObject.Name = name;

            // The old path is unregistered before the new storage is registered, so the previous
            // storage does not stay registered after the diagnosis moves on. Imported is reset
            // because the new storage starts empty.
            if (!string.IsNullOrEmpty(existingDiagnosisObject.Diagnostics.ResultStoragePath))
            {
                ResultsStorageService.Instance.Unregister(existingDiagnosisObject.Diagnostics.ResultStoragePath);
                existingDiagnosisObject.Diagnostics.ResultStoragePath = "";
                existingDiagnosisObject.Diagnostics.Imported = false;
            }

            // Each storage is named by a new GUID string, so repeated calls for the same item
            // register distinct paths.
            IResultsStorage resultsStorage =new InMemoryResultsStorage(Guid.NewGuid().ToString());
           
            ResultsStorageService.Instance.Register(resultsStorage);
            existingDiagnosisObject.Diagnostics.ResultStoragePath = resultsStorage.Path;
            existingDiagnosisObject.Results = resultsStorage;
        }

        public void ClearAllImportDiagnosticsFor(IWorkspaceItem item)
        {
            var partConceptModel = GetPartConcept(item);
            // For a null or unsupported item the part concept is null, the lookup yields an empty
            // sequence, and nothing is cleared.
            var existingDiagnosisObject = GetImportDiagnosisObjectsFor(partConceptModel).FirstOrDefault();
            if (existingDiagnosisObject != null)
            {
                if (!string.IsNullOrEmpty(existingDiagnosisObject.Diagnostics.ResultStoragePath))
                {
                    ResultsStorageService.Instance.Unregister(existingDiagnosisObject.Diagnostics.ResultStoragePath);
                    existingDiagnosisObject.Diagnostics.ResultStoragePath = "";
                    existingDiagnosisObject.Diagnostics.Imported = false;
                }
                // The storage of the first diagnosis is unregistered, and then every entry in the
                // list is removed.
                partConceptModel.ImportDiagnosticsList.Clear();
            }
        }

        public static IEnumerable<ImportDiagnosis> GetImportDiagnosisObjectsFor(GeometryPartConceptModel partConceptModel)
        {
            // Returns an empty array for a null part or a null list. Otherwise it lazily projects
            // each entry's ImportDiagnosticsResult and keeps only those that are ImportDiagnosis,
            // so nulls and other result types drop out.
            return partConceptModel?.ImportDiagnosticsList != null ? partConceptModel.ImportDiagnosticsList?.Select(a => a.ImportDiagnosticsResult).OfType<ImportDiagnosis>() : Array.Empty<ImportDiagnosis>();
        }

        public static GeometryPartConceptModel GetPartConcept(IWorkspaceItem item)
        {
            if (item == null) return null;
            // A structural part model is returned as its geometry part concept, and it is tested
            // first.
            if (item is GALDALOR.Commons.StructuralModel.StructuralPartModel structuralPartModel) return structuralPartModel;
            if (item is GALDALOR.Commons.SurfaceConcepts.GeometryPartConceptModel geometryPartConceptModel) return geometryPartConceptModel;

            return null;
        }
    }
}
