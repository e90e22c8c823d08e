/*
 * Tests for a graphic panel view model built with a fresh graphics factory. xUnit makes a new
 * class instance for each test, so each test starts with its own empty view model. Shafts and
 * other parts are added as cone models, then the tests check the geometry, the shared materials,
 * measure lines, selection filtering, clicks, camera reset and bearing-move events. Most tests add
 * elements through the view model and then read them back from its Elements list and its Model
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Graphics.Events;
using GALDALOR.NMCP.Common.Graphics.Materials;
using GALDALOR.NMCP.Common.Graphics.Models;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.GestureManager;
using OBBEBEX.One.Graphics.Shared.C3DC;
using Xunit;

namespace GALDALORNMCPCommonGraphics.Tests
{
    public class GraphicPanelViewModelTests
    {
        private readonly GraphicPanelViewModel vm = new GraphicPanelViewModel(new IxrivexGraphicsFactory());

        private ElementModel AddShaft(double length, double diameter)
        {
            // Each call uses the shaft materials and a new id, and the diameter is given for both
            // ends. ShaftsAreDrawnOneAfterTheOtherAlongTheAxis shows that each new cone starts
            // where the one before it ended.
            return vm.AddConeModel(ShaftObjectType.Shaft, vm.GetMaterials(MaterialType.Shaft), length, diameter, 0, diameter, 0, Guid.NewGuid());
        }

        [Fact]
        public void ShaftsAreDrawnOneAfterTheOtherAlongTheAxis()
        {
            AddShaft(2.0, 0.5);
            // The first shaft takes up X 0 to 2, so this 3-long shaft must run from Bottom.X = 2
            // to Top.X = 2 + 3 = 5.
            var second = AddShaft(3.0, 0.4);

            var cone = Assert.IsType<ConeModel2>(second.Model);
            Assert.Equal(2.0, cone.Bottom.X, 9);
            Assert.Equal(5.0, cone.Top.X, 9);
            Assert.Equal(0.4, cone.BottomOuterDiameter, 9);
            Assert.NotNull(cone.Geometry);
            Assert.Equal(2, vm.Elements.Count);
            // Both shafts appear as elements and as children of the view model's scene model.
            Assert.Equal(2, vm.Model.Children.Count());
        }

        [Fact]
        public void ConeWithoutDiameterHasNoGeometry()
        {
            // With a diameter of zero no geometry is built, but the element and its model still
            // exist.
            var element = AddShaft(1.0, 0.0);

            Assert.Null(((ConeModel2)element.Model).Geometry);
        }

        [Fact]
        public void SameKindOfObjectSharesItsMaterials()
        {
            // Assert.Same shows that materials are cached per type: two requests return the same
            // instance.
            Assert.Same(vm.GetMaterials(MaterialType.Bearing), vm.GetMaterials(MaterialType.Bearing));
            Assert.IsType<VerticalLoadMaterials>(vm.GetMaterials(MaterialType.VerticalPointLoad));
        }

        [Fact]
        public void AMeasureLineReplacesTheOneBefore()
        {
            var materials = vm.GetMaterials(MaterialType.MeasureLine);
            vm.AddMeasureLineModel(ShaftObjectType.MeasureLine, materials, new Point3D(0, 0, 1), new Point3D(2, 0, 1));
            // A second measure line with a new end point replaces the first, so only one
            // MeasureLine element remains.
            vm.AddMeasureLineModel(ShaftObjectType.MeasureLine, materials, new Point3D(0, 0, 1), new Point3D(3, 0, 1));
            Assert.Single(vm.Elements, e => e.Type == ShaftObjectType.MeasureLine);

            vm.RemoveMeasureLine();
            Assert.DoesNotContain(vm.Elements, e => e.Type == ShaftObjectType.MeasureLine);
            // The measure line was the only element, so removing it leaves the scene model with no
            // children.
            Assert.Empty(vm.Model.Children);
        }

        [Fact]
        public void FilterLetsOnlyBearingsBeHighlighted()
        {
            var shaft = AddShaft(2.0, 0.5);
            // The two positional sets on the bearing differ, unlike the equal pairs that AddShaft
            // passes.
            var bearing = vm.AddConeModel(ShaftObjectType.Bearing, vm.GetMaterials(MaterialType.Bearing), 0.5, 1.0, 0.6, 0.8, 0.6, 0.6, Guid.NewGuid());
            ((MachinerySelectionManager)vm.SelectionManager).CurrentFilterMode = SelectFilterMode.OnlyBearings;

            // Both models are passed in, and the OnlyBearings filter decides which of them
            // actually becomes selected.
            vm.SelectionManager.Select(new Model[] { shaft.Model, bearing.Model });

            var bearingCone = (ConeModel2)bearing.Model;
            Assert.True(bearingCone.IsSelected);
            // A selected bearing swaps its displayed material for the SelectedMaterial from its
            // own material set.
            Assert.Same(bearingCone.Materials.SelectedMaterial, bearingCone.Material);
            Assert.False(((ConeModel2)shaft.Model).IsSelected);
            Assert.Equal(2, vm.GetSelectedElements().Count);

            vm.SelectionManager.ClearSelection();
            Assert.False(bearingCone.IsSelected);
            // Clearing the selection restores the NormalMaterial, so the highlight is undone
            // through the material as well as the flag.
            Assert.Same(bearingCone.Materials.NormalMaterial, bearingCone.Material);
            Assert.Empty(vm.GetSelectedElements());
        }

        [Fact]
        public void ASelectedBearingGroupKeepsItsColour()
        {
            var group = vm.AddConeModel(ShaftObjectType.BearingGroup, vm.GetMaterials(MaterialType.BearingGroup), 0.5, 1.0, 0.8, 0.6, 0.8, 0.6, Guid.NewGuid());
            ((MachinerySelectionManager)vm.SelectionManager).CurrentFilterMode = SelectFilterMode.All;

            // Even with the All filter, the selected bearing group below keeps NormalMaterial
            // although IsSelected is true.
            vm.SelectionManager.Select(group.Model);

            var cone = (ConeModel2)group.Model;
            Assert.True(cone.IsSelected);
            Assert.Same(cone.Materials.NormalMaterial, cone.Material);
        }

        // Stand-in view: every point hits the one model it is given.
        private class ClickView : IVisualizationView
        {
            /// <summary>
            /// Every point hit test reports this model, whatever the position.
            /// </summary>
            private readonly Model hit;

            public ClickView(ISelectionManager selectionManager, Model hit)
            {
                SelectionManager = selectionManager;
                this.hit = hit;
            }

            /// <summary>
            /// There is no camera and the size is fixed at 200 by 100; the click test relies only
            /// on the point hit test.
            /// </summary>
            public Camera Camera => null;
            public ISelectionManager SelectionManager { get; }
            public double Width => 200;
            public double Height => 100;
            public IEnumerable<PointHitTestResult> HitTest(Point position) => new[] { new PointHitTestResult { Model = hit } };
            /// <summary>
            /// Rectangle hit tests find nothing, so a drag selection through this view would select
            /// no model.
            /// </summary>
            public IEnumerable<HitTestResult> HitTest(Rectangle rectangle, HitTestOptions options) => new HitTestResult[0];
            public void ShowRectangle(Rectangle rectangle) { }
            public void HideRectangle() { }
        }

        [Fact]
        public void ALeftClickSelectsTheModelUnderTheMouse()
        {
            var shaft = AddShaft(2.0, 0.5);
            var view = new ClickView(vm.SelectionManager, shaft.Model);
            var recognizer = vm.GestureManager.MouseClickRecognizer;

            // A left press and a release at the same point, 20 ms apart, make up the click the
            // recognizer handles. It then selects the model returned by the view's hit test.
            recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Left, Position = new Point(10, 10), ClickCount = 1 });
            Thread.Sleep(20);
            recognizer.Handle(view, new MouseUpArgs { Button = MouseButton.Left, Position = new Point(10, 10) });

            Assert.True(vm.SelectionManager.IsSelected(shaft.Model));
        }

        [Fact]
        public void ResetCameraLooksAtTheMiddleOfTheShaftLine()
        {
            AddShaft(4.0, 0.5);
            CameraChangedEventArgs side = null;
            vm.CameraChanged += (s, e) => side = e;

            // Turning rotation off raises CameraChanged; the handler keeps the last event
            // arguments for the asserts.
            vm.SetRotationStatus(false);

            // The single shaft runs from X 0 to 4, so its middle is (2, 0, 0). The view direction
            // has no X component and a length of 6.
            Assert.Equal(new Point3D(2, 0, 0), side.Target);
            Assert.Equal(0, side.Direction.X, 9);
            Assert.Equal(6.0, side.Direction.Length, 9);
        }

        [Fact]
        public void MovingABearingReportsItsIdAndPosition()
        {
            var id = Guid.NewGuid();
            ShaftModellerEventArgs moved = null;
            vm.MoveBearing += (s, e) => moved = e;

            // MoveBearingModel passes its arguments on to MoveBearing, so the id and the 1.5
            // position arrive unchanged.
            vm.MoveBearingModel(new ShaftModellerEventArgs(id, 1.5));

            Assert.Equal(id, moved.Oid);
            Assert.Equal(1.5, moved.XPosition);
        }
    }
}
