using System;
using System.Collections.Generic;
using System.Text;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Xunit;

namespace GALDALOR.Commons.StructuralModel.Tests
{
    /// <summary>
    /// Openings, plate groups and template shapes as the model reads them.
    /// </summary>
    public class ModelFindsTests
    {
        [Fact]
        public void TwoRadiiOpeningWiderThanHighIsInvalid()
        {
            var shape = new HeightWidthRadiusTemplateDefinition { Type = OpeningTypes.TwoRadii, Radius = 0.1 };
            shape.Height.ValueInMeter = 0.5;
            shape.Width.ValueInMeter = 0.6;
            Assert.Equal(ResultStatus.Error, shape.Validate().Status);
        }

        [Fact]
        public void PanelReferencedSeamDoesNotReferenceOtherPanels()
        {
            var seam = new PathPositions();
            seam.CreatePosition("start").ReferenceObject.Value = DistanceReferenceObject.Panel;
            var strake = new PlateStrake();
            strake.Plates.Add(new PlateStrakePlate { SeamEnd = seam });
            Assert.False(strake.HasReferencesToAnyOfPanels(new List<Panel>()));
        }

        [Fact]
        public void OpeningTooltipWithoutShipDataOmitsType()
        {
            var cutOut = new GeneralCutOut();
            var path = new ClosedLoopTemplateAndReferencePointPath();
            var shape = new HeightWidthRadiusTemplateDefinition();
            shape.Height.ValueInMeter = 0.8;
            shape.Width.ValueInMeter = 0.6;
            path.Shape = shape;
            cutOut.Path = path;
            var container = ServiceContainer.Current;
            ServiceContainer.Current = new Container(new PluginWorkspace());
            try
            {
                var tooltip = new StringBuilder();
                cutOut.GetTooltipContent(tooltip, null);
                Assert.Contains("Dimension: 800x600", tooltip.ToString());
            }
            finally
            {
                ServiceContainer.Current = container;
            }
        }

        private class Container : IContainerFacade, IWorkspaceService
        {
            public Container(IWorkspace workspace) => CurrentWorkspace = workspace;
            public IWorkspace CurrentWorkspace { get; }
            public TInterface Resolve<TInterface>() where TInterface : class => this as TInterface;
            public TInterface TryResolve<TInterface>() where TInterface : class => this as TInterface;
            public object Resolve(Type interfaceType) => throw new NotSupportedException();
            public object TryResolve(Type interfaceType) => throw new NotSupportedException();
            public TInterface Resolve<TInterface>(object serviceLifeTimeID) where TInterface : class => throw new NotSupportedException();
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => throw new NotSupportedException();
            public TInterface TryResolve<TInterface>(object serviceLifeTimeID) where TInterface : class => throw new NotSupportedException();
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => throw new NotSupportedException();
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) => throw new NotSupportedException();
            public bool Close() => throw new NotSupportedException();
            public bool CloseConfirmationGiven() => throw new NotSupportedException();
            public void Create(string name, string vesselId) => throw new NotSupportedException();
            public Concept CreateConcept(Type type, CompositeConcept parent, string suggestedName = null, bool forceSuggestedName = false) => throw new NotSupportedException();
            public bool Open(string path, WorkspaceOpenProgressUpdate progessFunc = null) => throw new NotSupportedException();
            public void Save(bool forceSaveUnchanged = false) => throw new NotSupportedException();
            public event EventHandler BeforeSave { add { } remove { } }
        }
    }
}
