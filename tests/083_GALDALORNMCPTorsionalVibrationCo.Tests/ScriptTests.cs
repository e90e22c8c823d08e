/*
 * Runs scripts through ScriptController on a fresh model and checks the results. A valid script
 * changes the model and can be undone in one step. A script that names an unknown object makes
 * Execute return false and reports the error to the handler.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using Xunit;

namespace GALDALOR.NMCP.TorsionalVibration.Controller.Tests
{
    public class ScriptTests
    {
        [Fact]
        public void Execute_ChangesTheModelAsOneUndoStep()
        {
            var model = new TvcDataModel();
            TvcDataModel.Current = model;
            var inertia = new Inertia { MomentOfInertia = 100 * MassMomentOfInertia.KilogramMeterSquared };
            model.Add(inertia);
            var undo = new UndoRedoService();
            var handler = new MockExceptionHandler();
            var scripts = new ScriptController(model, new MockTvcView(), undo, handler);

            // The script addresses the inertia by its own ScriptableName.
            Assert.True(scripts.Execute(inertia.ScriptableName + ".X = 42;"));
            Assert.False(handler.HasException);
            Assert.Equal(42, ((Inertia)model.GetElements<Inertia>()[0]).X);

            // A single Undo reverts the whole script and brings X back to its default of 0.
            undo.Undo();
            Assert.Equal(0, ((Inertia)model.GetElements<Inertia>()[0]).X);
        }

        [Fact]
        public void Execute_ReportsAScriptErrorAndReturnsFalse()
        {
            var model = new TvcDataModel();
            TvcDataModel.Current = model;
            var handler = new MockExceptionHandler();
            var scripts = new ScriptController(model, new MockTvcView(), new UndoRedoService(), handler);

            Assert.False(scripts.Execute("NoSuchObject.Description = 1;"));
            Assert.True(handler.HasException);
        }
    }
}
