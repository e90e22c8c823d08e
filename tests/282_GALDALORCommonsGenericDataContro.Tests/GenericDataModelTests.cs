using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.GenericDataControl.Tests
{
    /// <summary>
    /// An open workspace of the program: a form's length inputs are evaluated by the workspace's scripting service.
    /// Closing a workspace asks the WPF application, so the tests share one workspace.
    /// </summary>
    public class OpenWorkspace : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "generic-data-" + Guid.NewGuid().ToString("N"));

        public OpenWorkspace()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
        }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// The inputs of a calculation form shown by the generic data control (its model derives from GenericDataBaseModel):
    /// the values the control writes as text by property name, and the form's defaults.
    /// </summary>
    public class GenericDataModelTests : IClassFixture<OpenWorkspace>
    {
        /// <summary>A form with a count, a factor and a length, as the calculation plugins write theirs.</summary>
        private class PlateForm : GenericDataBaseModel.GenericDataBaseModel
        {
            public PlateForm()
            {
                Span = CreateParameter<LengthParameter>();
                InitDefaultValues();
            }

            public int Stiffeners { get; set; }

            public double Factor { get; set; }

            public LengthParameter Span { get; }

            public string SpanExpression
            {
                get { return Span.Expression; }
                set { Span.Expression = value; }
            }

            public string Rule => "Pt.3 Ch.6";

            public override void InitDefaultValues()
            {
                DefaultValues = new Dictionary<string, string> { { "Stiffeners", "4" }, { "Factor", "0.75" }, { "Span", "2.4 m" } };
            }

            public void Reset() => SetDefaultValues();
        }

        [Fact]
        public void InputsWrittenAsTextByName_AreTakenInTheirTypes_AndTheDefaultsComeBack()
        {
            var form = new PlateForm();

            Assert.Equal(0, form.SetValue2("stiffeners", "6"));
            Assert.Equal(0, form.SetValue2("Factor", "1.25"));
            Assert.Equal(0, form.SetValue2("Span", "3200 mm"));
            DataFlowService.AwaitDataFlowUpdate();
            Assert.Equal((6, 1.25), (form.Stiffeners, form.Factor));
            Assert.Equal(3.2, form.Span.ValueInMeter, 6);

            form.Reset();
            DataFlowService.AwaitDataFlowUpdate();
            Assert.Equal((4, 0.75), (form.Stiffeners, form.Factor));
            Assert.Equal(2.4, form.Span.ValueInMeter, 6);
            Assert.Equal("0.75", form.GetDefaultValue("Factor"));
        }

        [Fact]
        public void UnknownOrReadOnlyInputs_AreReported_AndChangeNothing()
        {
            var form = new PlateForm();
            Assert.Equal(1, form.SetValue2("Thickness", "12"));
            Assert.Equal(2, form.SetValue2("Rule", "Pt.4"));
            Assert.Equal("Pt.3 Ch.6", form.Rule);
            Assert.Null(form.GetDefaultValue("Thickness"));
        }
    }
}
