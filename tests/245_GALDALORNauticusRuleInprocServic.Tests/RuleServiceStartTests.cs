using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.Nauticus.RuleInprocService.Commands;
using Xunit;

namespace GALDALOR.Nauticus.RuleInprocService.Tests
{
    public class RuleServiceStartTests
    {
        /// <summary>
        /// As the program starts: the rule service goes into the container as the one provider of the run-analyses
        /// command, and its script commands into the scripting service's global objects.
        /// </summary>
        [Fact]
        public void TheProgramStartRegistersTheRuleServiceAndItsScriptCommands()
        {
            var container = ProgramContainer.Get();
            var scripting = (ScriptingService)container.Resolve<GALDALOR.Commons.ModelCore.IScriptingService>();
            RuleCalculationsInprocService.AddToScripting(scripting);

            var registration = ProgramContainer.Registered.Single(r => r.Item1 == typeof(IRunAnalysesCommandProvider));
            Assert.Equal(typeof(RuleCalculationsInprocService), registration.Item2);
            Assert.Equal(ServiceLifetimeOption.SingleInstance, registration.Item3);
            Assert.Single(scripting.GlobalObjects.OfType<RuleCalcScriptCommands>());
        }
    }
}
