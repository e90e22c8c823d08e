/*
 * Exercises the torsional vibration controllers against a real TvcDataModel and UndoRedoService,
 * with a mock view and exception handler. The operations covered are adding operating modes, load
 * cases and elements, renaming, merging masses, aligning, reordering, and saving then loading a
 * file. Most tests check that an action can be undone or redone, or that it is recorded in the
 * undo service's script. The constructor points the static TvcDataModel.Current at each test's own
 * model before any controller is built.
 */
using System.IO;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using Xunit;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so these fields never carry state from one
        /// test to the next.
        /// </summary>
        private readonly TvcDataModel _model = new TvcDataModel();
        private readonly UndoRedoService _undo = new UndoRedoService();
        private readonly MockExceptionHandler _handler = new MockExceptionHandler();

        public ControllerTests()
        {
            // Current is static and shared, so it is reset here for every test; otherwise code
            // that reads it would see another test's model.
            TvcDataModel.Current = _model;
        }

        [Fact]
        public void OperatingModeAdd_IsUndoneAndRedone()
        {
            var controller = new OperatingModeController(_model, new MockTvcView(), _undo, _handler);
            int before = _model.Data.OperatingModes.Count;

            controller.Add();
            Assert.Equal(before + 1, _model.Data.OperatingModes.Count);
            // New operating modes get this default name.
            Assert.Equal("New operating mode", _model.Data.OperatingModes.Last().Name);

            _undo.Undo();
            Assert.Equal(before, _model.Data.OperatingModes.Count);

            _undo.Redo();
            Assert.Equal(before + 1, _model.Data.OperatingModes.Count);
        }

        [Fact]
        public void LoadCaseEdit_UndoRestoresPreviousValues()
        {
            new OperatingModeController(_model, new MockTvcView(), _undo, _handler).Add();
            var om = _model.Data.OperatingModes.Last();
            var loadCases = new LoadCaseController(_model, new MockTvcView(), _undo, _handler);
            loadCases.Add(om);
            var lc = om.LoadCaseList.Last();
            // A new load case takes the first entry of the load case settings as its type.
            Assert.Equal(Utility.LoadCaseSettings[0], lc.Type);

            // The load case's own type, range, step, speed and engine parameters are passed back
            // in, while the name and the three numbers are changed.
            loadCases.Edit(om, lc, "Trial", 50, 120, 1, lc.Type, false, true, lc.MinPercent, lc.MaxPercent, lc.StepValue, lc.ConstSpeed, lc.ListDieselEngineParameters);
            Assert.Equal("Trial", lc.Name);
            Assert.Equal(120, lc.MaxSpeed);

            _undo.Undo();
            // One undo restores every edited value at once, bringing back the default name and a
            // MaxSpeed of 1.
            Assert.Equal("New load case", lc.Name);
            Assert.Equal(1, lc.MaxSpeed);
        }

        [Fact]
        public void AddElement_PlacesTheInertiaAndScriptsIt_UndoRemovesIt()
        {
            var factory = new ElementFactory(_model, _undo, new MockTvcView());

            // The values 40 and 60 become the element's X and Y.
            factory.AddElement<Inertia>(40, 60);

            var inertia = (Inertia)_model.GetElements<Inertia>().Single();
            Assert.Equal(40, inertia.X);
            Assert.Equal(60, inertia.Y);
            Assert.Contains("= new Inertia();", _undo.GetScriptString());

            _undo.Undo();
            Assert.Empty(_model.GetElements<Inertia>());
        }

        [Fact]
        public void Rename_IsShownAndIsUndoneAndRedone()
        {
            new ScriptController(_model, new MockTvcView(), _undo, _handler);
            var inertia = new Inertia();
            _model.Add(inertia);
            var controller = new ViewController(_model, new MockTvcView(), _undo, _handler);
            var oldName = inertia.Name;
            int changes = 0;
            _model.DataModelChanged += (s, e) => changes++;

            // The property grid sets the value first and then reports the change.
            inertia.Name = "Flywheel";
            controller.ChangeProperty(inertia, "Name", oldName, "Flywheel", string.Empty);
            // Exactly one DataModelChanged event is raised across the two steps together.
            Assert.Equal(1, changes);

            _undo.Undo();
            Assert.Equal(oldName, inertia.Name);
            _undo.Redo();
            Assert.Equal("Flywheel", inertia.Name);
        }

        [Fact]
        public void MergeMass_WithItsComponent_KeepsTheGroupedInertiaWithTheSummedMoment()
        {
            var controller = new ViewController(_model, new MockTvcView(), _undo, _handler);
            // Adding a clutch also adds an inertia, and since the model starts empty, the test
            // takes that first inertia as the clutch's grouped one.
            controller.AddElement<Clutch>(40, 60);
            var clutch = _model.GetElements<Clutch>()[0];
            var grouped = (Inertia)_model.GetElements<Inertia>()[0];
            var loose = new Inertia { X = 200, MomentOfInertia = 300 * MassMomentOfInertia.KilogramMeterSquared };
            _model.Add(loose);
            // The expected sum is taken before the merge, while both inertias still hold their own
            // values.
            var expected = grouped.MomentOfInertia + loose.MomentOfInertia;

            // The clutch, its grouped inertia and a loose inertia are merged: the grouped inertia
            // survives and the loose one is removed.
            controller.MergeMass(new Element[] { clutch, grouped, loose });

            Assert.Contains(grouped, _model.GetElements<Inertia>());
            Assert.DoesNotContain(loose, _model.GetElements<Inertia>());
            Assert.Equal(expected.Amount, grouped.MomentOfInertia.Amount, 6);
        }

        [Fact]
        public void ReorderElements_OnAModelWithoutMasses_DoesNothing()
        {
            var controller = new ViewController(_model, new MockTvcView(), _undo, _handler);

            controller.ReorderElements();

            // With no masses there is nothing to reorder, so no undo step is recorded.
            Assert.False(_undo.CanUndo());
        }

        [Fact]
        public void AlignHorizontal_IsScriptedAsHorizontal()
        {
            var a = new Inertia { X = 0, Y = 0 };
            var b = new Inertia { X = 100, Y = 100 };
            _model.Add(a);
            _model.Add(b);
            var controller = new ViewController(_model, new MockTvcView(), _undo, _handler);

            controller.AlignElementsHorizontal(new Element[] { a, b });

            // Horizontal alignment leaves both inertias with the same X.
            Assert.Equal(a.X, b.X);
            Assert.Contains("AlignInertias(AlignDirection.Horizontal, [", _undo.GetScriptString());
        }

        [Fact]
        public void SaveAndLoadFromFile_KeepsTheElements()
        {
            var a = new Inertia { MomentOfInertia = 100 * MassMomentOfInertia.KilogramMeterSquared };
            var b = new Inertia { MomentOfInertia = 300 * MassMomentOfInertia.KilogramMeterSquared };
            _model.Add(a);
            _model.Add(b);
            // A shaft stiffness links the two inertias, so the file must restore the connection as
            // well as the elements.
            _model.Add(new Stiffness(a, b) { TorsionalStiffness = 2e6 * RotationalStiffness.NewtonMeterPerRadian });
            var serializer = new SerializationController(_model, new MockTvcView(), _undo, _handler);
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ntv");
            try
            {
                serializer.SaveCalculationToFile(path);

                var loaded = new TvcDataModel();
                // Current is switched to the new model before loading, and a fresh undo service is
                // used, so nothing from the saving session affects the check.
                TvcDataModel.Current = loaded;
                new SerializationController(loaded, new MockTvcView(), new UndoRedoService(), _handler).LoadFromFile(path, true);

                Assert.False(_handler.HasException);
                Assert.Equal(2, loaded.GetElements<Inertia>().Count);
                var shaft = (Stiffness)loaded.GetElements<Stiffness>().Single();
                // The stiffness must come back from the round trip with the same value in the same
                // unit.
                Assert.Equal(2e6, shaft.TorsionalStiffness.Amount, 6);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
