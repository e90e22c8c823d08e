using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using Xunit;

namespace GALDALOR.Commons.StructuralModel.Tests
{
    public class HelperFindsTests
    {
        [Fact]
        public void PreviousPlateOfUnknownPlateIsNewestPlate()
        {
            var strake = new PlateStrake();
            var first = new PlateStrakePlate();
            var newest = new PlateStrakePlate();
            strake.Plates.Add(first);
            strake.Plates.Add(newest);
            Assert.Same(newest, Utilities.GetPreviousPlateOnStrake(strake, null));
        }

        [Fact]
        public void CutOutPathWithoutShapeFailsValidation()
        {
            var cutOut = new GeneralCutOut();
            cutOut.Path = new ClosedLoopTemplateAndReferencePointPath();
            Assert.Equal(ResultStatus.Error, StructureReferenceValidator.Validate(null, cutOut).Status);
        }

        [Fact]
        public void CutOutPathWithValidShapePassesValidation()
        {
            var shape = new HeightWidthRadiusTemplateDefinition();
            shape.Height.ValueInMeter = 0.6;
            shape.Width.ValueInMeter = 0.4;
            var path = new ClosedLoopTemplateAndReferencePointPath();
            path.Shape = shape;
            var cutOut = new GeneralCutOut();
            cutOut.Path = path;
            Assert.Equal(ResultStatus.Completed, StructureReferenceValidator.Validate(null, cutOut).Status);
        }
    }
}
