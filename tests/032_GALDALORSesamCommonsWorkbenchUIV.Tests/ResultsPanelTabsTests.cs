using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.HydroD.Analysis;
using GALDALOR.Sesam.Commons.ConceptCore;
using Xunit;

namespace GALDALORSesamCommonsWorkbenchUIV.Tests
{
    /// <summary>
    /// The results panel (ResultsToolView over 098's ResultsViewModel) shows each result in a property grid whose tabs 096's
    /// PropertyItemFactory builds from the results view of the result's type in its assembly's dictionary (a property name
    /// the type lacks throws there); the tab chosen sets the view model's SelectedTabId, and ShowGenerateTable asks the
    /// selected concept (an ITabDataSourcesMap) for that tab's data source. Mono cannot load the view model or the factory
    /// (their WPF base types), so this follows them from the dictionary to the data source.
    /// </summary>
    public class ResultsPanelTabsTests
    {
        [Fact]
        public void TheResultsViewsOfferTheTabsTheTypesNameAndAStabilityTabChosenOffersATable()
        {
            var localizationService = new XmlLocalizationService { LocalizationFolder = "Locale" };
            // As the Command window's script makes it: MaximumKgAnalysis1 = new MaximumKgAnalysis(Analyses, "MaximumKgAnalysis1");
            var concept = new MaximumKgAnalysis(new AnalysesFolder(new Workspace { Name = "Barge" }, "Analyses"), "MaximumKgAnalysis1");
            var tabs = localizationService.GetResultsView(concept.GetType()).Tabs;
            // A stability analysis's results are its load cases' results, shown in tabs of the analysis's tab ids.
            var loadCaseTabs = localizationService.GetResultsView(typeof(StabilityAnalysisLoadCaseResults)).Tabs;

            Assert.Equal(Enum.GetNames(typeof(MaximumKgAnalysis.Tabs)), tabs.Select(t => t.Id));
            Assert.Equal(Enum.GetNames(typeof(StabilityAnalysis.Tabs)), loadCaseTabs.Select(t => t.Id));
            Assert.All(tabs.SelectMany(t => t.Groups).SelectMany(g => g.Properties), p => Assert.NotNull(TypeDescriptor.GetProperties(concept)[p.Name]));
            Assert.All(loadCaseTabs.SelectMany(t => t.Groups).SelectMany(g => g.Properties), p => Assert.NotNull(TypeDescriptor.GetProperties(typeof(StabilityAnalysisLoadCaseResults))[p.Name]));
            // ShowGenerateTable for each tab chosen (no result set: the analysis is no results provider).
            Assert.Equal(new[] { "GeneralStability", "IntactStability", "DamageStability" }, tabs.Select(t => t.Id).Where(id => ((ITabDataSourcesMap)concept).GetDataSourcesByTab(id, null, null) != null));
        }
    }
}
