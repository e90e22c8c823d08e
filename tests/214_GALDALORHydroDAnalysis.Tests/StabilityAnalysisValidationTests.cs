/*
 * Checks that the damage-cases validation attribute, run for a StabilityAnalysis's DamageCases
 * member, accepts damage cases built on the analysis's own hydro model and refuses those built on
 * any other.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityAnalysisValidationTests
    {
        [Fact]
        public void DamageCasesOfAnotherHydroModelAreRefused()
        {
            var modelA = new HydroModel { Name = "A" };
            var modelB = new HydroModel { Name = "B" };
            var analysis = new StabilityAnalysis { HydroModel = modelA };
            var context = new ValidationContext(analysis) { MemberName = nameof(StabilityAnalysis.DamageCases) };
            var attribute = new DamageCasesValidationAttribute();

            // Both damage cases have the same name, so only their hydro model differs. A refusal
            // is any result other than ValidationResult.Success.
            Assert.NotEqual(ValidationResult.Success, attribute.GetValidationResult(new Reference<DamageCases>(new DamageCases(modelB, "DC")), context));
            Assert.Equal(ValidationResult.Success, attribute.GetValidationResult(new Reference<DamageCases>(new DamageCases(modelA, "DC")), context));
        }
    }
}
