using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class WindHeelingTableTests
    {
        [Fact]
        public void AForceTableKeepsTheShapeOfEachLookupTypeItCanBeSwitchedTo()
        {
            // The wind heeling forces are made before the workspace starts (attaching them needs the workspace
            // service); the table is made after, so it attaches as a table added in the program does.
            var workspace = new Workspace { Name = "WS" };
            var hydro = new HydroModel(new HydroModelsFolder(workspace, "HydroModels"), "Hydro");
            var forces = new UserDefinedWindHeelingForces(new HeelingForceModel(hydro, "HeelingForces"), "Forces") { Type = UserDefinedWindHeelingMomentsType.Azimuth };
            ((IWorkspace)workspace).InitializeWorkspace(new LoadingConditionTests.MessagesOnly());
            var table = new UserDefinedWindHeelingForceTable(forces, "Table");
            forces.Azimuths.Add(0 * Angle.Degree);
            forces.WaterlineZs.Add(1 * Length.Metre);
            forces.WaterlineZs.Add(2 * Length.Metre);
            forces.HeelAngles.Add(0 * Angle.Degree);
            forces.HeelAngles.Add(10 * Angle.Degree);
            forces.HeelAngles.Add(20 * Angle.Degree);

            // Per waterline: 1 azimuth down, 3 heel angles across.
            forces.Type = UserDefinedWindHeelingMomentsType.WaterlineZ;
            Assert.Equal(new[] { 1, 3 }, new[] { table.HeelingForceItems.RowCount, table.HeelingForceItems.ColumnCount });
            Assert.Equal(new[] { 1, 3 }, new[] { table.HeelingForceCenterZItems.RowCount, table.HeelingForceCenterZItems.ColumnCount });

            // Per heel angle: 2 waterlines down, 1 azimuth across.
            forces.Type = UserDefinedWindHeelingMomentsType.HeelAngle;
            Assert.Equal(new[] { 2, 1 }, new[] { table.HeelingForceItems.RowCount, table.HeelingForceItems.ColumnCount });
            Assert.Equal(new[] { 2, 1 }, new[] { table.HeelingForceCenterZItems.RowCount, table.HeelingForceCenterZItems.ColumnCount });
        }
    }
}
