/*
 * Checks NotEmptyAttribute through the standard DataAnnotations GetValidationResult: a
 * whitespace-only string fails with a fixed message and a non-blank name passes.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.HydroD.HydroModeling;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void NotEmptyRejectsBlankNames()
        {
            var attribute = new NotEmptyAttribute();
            var context = new ValidationContext(new object()) { MemberName = "Name" };

            Assert.Equal("The value cannot be null or empty.", attribute.GetValidationResult("  ", context).ErrorMessage);
            Assert.Equal(ValidationResult.Success, attribute.GetValidationResult("Tank1", context));
        }
    }
}
