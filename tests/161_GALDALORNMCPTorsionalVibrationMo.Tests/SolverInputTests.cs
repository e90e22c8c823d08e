using System.IO;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using Xunit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Tests
{
    public class SolverInputTests
    {
        internal static TvcDataModel TwoMassModel(out Inertia a, out Inertia b, out Stiffness shaft)
        {
            var model = new TvcDataModel();
            TvcDataModel.Current = model;
            a = new Inertia { MomentOfInertia = 100 * MassMomentOfInertia.KilogramMeterSquared };
            b = new Inertia { MomentOfInertia = 300 * MassMomentOfInertia.KilogramMeterSquared };
            model.Add(a);
            model.Add(b);
            shaft = new Stiffness(a, b) { TorsionalStiffness = 2e6 * RotationalStiffness.NewtonMeterPerRadian };
            model.Add(shaft);
            return model;
        }

        [Fact]
        public void GenerateSolverInputFile_WritesInertiaLinesThenShaftLines()
        {
            var model = TwoMassModel(out _, out _, out _);
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                model.GenerateSolverInputFile(path);
                var lines = File.ReadAllLines(path);

                Assert.Equal(3, lines.Length);
                Assert.StartsWith("INERTIA", lines[0]);
                Assert.Contains("100.00000", lines[0]);
                Assert.Contains("300.00000", lines[1]);
                Assert.Equal(new[] { "SHAFT", "1", "1", "2" }, lines[2].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Take(4));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
