using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.RuleInprocService.Services;
using Xunit;

namespace GALDALOR.Nauticus.RuleInprocService.Tests
{
    public class ImportDiagnosticsTests
    {
        /// <summary>
        /// An imported structural part gets its import diagnostics: a storage in memory, registered under its own name;
        /// a plate limit warning is written to the part's plate limit warnings table (under its geometry limit results); clearing drops the diagnosis
        /// and unregisters its storage.
        /// </summary>
        [Fact]
        public void ImportWarningsOfAPartAreStoredAndCleared()
        {
            var part = new CrossSectionPart { Name = "Midship", ScriptableName = "Midship" };
            var provider = new ImportDiagnosticsResultsProvider();

            provider.CreateNewImportDiagnosticsStorageFor(part, "OCX import");
            var diagnosis = provider.GetImportDiagnosisObjectsFor(part).Single();
            var path = diagnosis.Diagnostics.ResultStoragePath;
            Assert.Equal(EnumImportDiganosisCategory.OcxImportDiagnosis, diagnosis.Category);
            Assert.Same(diagnosis.Results, ResultsStorageService.Instance.Resolve(path));

            diagnosis.AddImportWarning(new PlateLimitWarning(part, "Plate1", new ExternalReference { ID = "L7" }, "Limit not found", true,
                EnumImportWarningCategory.PlateLimitWarning));
            diagnosis.CreateImportDiagnosticsDataSets(part);
            var rows = ((GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorageReader)diagnosis.Results)
                .ReadRows("GeometryLimitResults/Midship", "PlateLimitWarningsTable", -1, null, typeof(PlateLimitWarningRecord)).Cast<PlateLimitWarningRecord>().ToList();
            Assert.Equal("Plate1", rows.Single().PlateName);
            Assert.Equal("L7", rows.Single().LimitID);

            provider.ClearAllImportDiagnosticsFor(part);
            Assert.Empty(provider.GetImportDiagnosisObjectsFor(part));
            Assert.Null(ResultsStorageService.Instance.Resolve(path));
        }
    }
}
