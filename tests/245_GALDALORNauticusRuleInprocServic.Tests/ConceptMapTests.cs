using System;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using Xunit;

namespace GALDALOR.Nauticus.RuleInprocService.Tests
{
    public class ConceptMapTests
    {
        private class Concept : IReferencable<Guid>
        {
            private readonly Guid _id = Guid.NewGuid();
            public Guid GetReference() => _id;
        }

        /// <summary>
        /// Rule results are found from a concept and back: a mapped concept gives its plate and panel script ids, the
        /// link gives the concept; an unmapped one gives the empty link; mapping again replaces the link, and each panel
        /// is listed once.
        /// </summary>
        [Fact]
        public void ConceptsAndTheirRuleResultsAreFoundBothWays()
        {
            var map = new ConceptMap("Midship");
            var plate = new Concept();
            var stiffener = new Concept();

            map.Map(plate, "PL1", "P1");
            map.Map(stiffener, "ST1", "P1");
            map.Map(stiffener, "ST2", "P1");

            Assert.Equal("PL1", map[plate.GetReference()].ScriptId);
            Assert.Equal("P1", map[plate.GetReference()].PanelScriptId);
            Assert.Same(plate, map.GetConcept(new ResultLink("PL1", "P1")));
            Assert.Equal("ST2", map[stiffener.GetReference()].ScriptId);
            Assert.Null(map[Guid.NewGuid()].ScriptId);
            Assert.Equal(new[] { "P1" }, map.PanelScriptIds.ToArray());
        }
    }
}
