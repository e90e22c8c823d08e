using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using Xunit;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Tests
{
    public class StabilityRuleLibraryTests
    {
        public class PluginIntactRule : StabilityRule
        {
            public PluginIntactRule() { RuleId = "Plugin-Intact-StabilityRule"; }
        }

        public class HiddenRule : StabilityRule
        {
            public HiddenRule() { RuleId = "Hidden-StabilityRule"; IsAccessible = false; }
        }

        [Fact]
        public void RulesOfAPluginAssemblyAreLoadedAndFoundByName()
        {
            var library = new StabilityRuleLibrary();
            Assert.Null(library.GetRule(nameof(PluginIntactRule)));

            library.LoadRules(typeof(PluginIntactRule).Assembly);

            Assert.Equal("Plugin-Intact-StabilityRule", library.GetRule(nameof(PluginIntactRule)).RuleId);
            Assert.Contains(nameof(PluginIntactRule), library.RuleNames);
            // A rule that turns its access off is never listed.
            Assert.Null(library.GetRule(nameof(HiddenRule)));
        }

        [Fact]
        public void LoadRuleTakesOneRuleByIdAndNeverReplacesALoadedOne()
        {
            var library = new StabilityRuleLibrary();
            var assembly = typeof(PluginIntactRule).Assembly;

            Assert.Null(library.LoadRule(assembly, "Hidden-StabilityRule"));
            var rule = library.LoadRule(assembly, "Plugin-Intact-StabilityRule");
            Assert.IsType<PluginIntactRule>(rule);
            Assert.Same(rule, library.StabilityRules.OfType<PluginIntactRule>().Single());

            Assert.Null(library.LoadRule(assembly, "Plugin-Intact-StabilityRule"));
        }
    }
}
