using System.Collections;
using System.ComponentModel;
using System.Linq;
using GALDALOR.HydroD.Analysis;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using Xunit;

namespace GALDALORSesamCommonsWorkbenchUIS.Tests
{
    /// <summary>
    /// The properties panel (032) builds its grid for the selected concept through 096's PropertyItemFactory.CreateModel,
    /// from the properties view in the English dictionary of the concept's assembly. The factory's WPF fields keep Mono
    /// from loading it; this follows it as far as Mono goes: the view it asks the localization service for, and the
    /// descriptor it looks up for each property listed (a name the concept lacks throws there), lists among them as the
    /// table properties it turns into its data grid items.
    /// </summary>
    public class PropertiesPanelTests
    {
        [Fact]
        public void AConceptMadeAsTheScriptMakesItHasAViewOfItsPropertiesWithItsListsAsTables()
        {
            // As the Command window's script makes it: StabilityRule1 = new StabilityRule(Rules, "StabilityRule1");
            var rules = new RulesFolder(new Workspace { Name = "Barge" }, "Rules");
            var concept = new StabilityRule(rules, "StabilityRule1");
            var localizationService = new XmlLocalizationService { LocalizationFolder = "Locale" };

            var listed = localizationService.GetPropertiesView(concept.GetType()).Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Properties).ToList();

            var properties = TypeDescriptor.GetProperties(concept);
            Assert.Contains(listed, p => p.Name == "StabilityCriteria");
            Assert.All(listed, p => Assert.NotNull(properties[p.Name]));
            Assert.All(listed.Where(p => typeof(IList).IsAssignableFrom(properties[p.Name].PropertyType)), p => Assert.IsType<TableProperty>(p));
        }
    }
}
