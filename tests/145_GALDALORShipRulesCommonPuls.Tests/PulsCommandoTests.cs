using System;
using System.IO;
using GALDALOR.ShipRules.Common.Puls;
using Xunit;

namespace GALDALORShipRulesCommonPuls.Tests
{
    public class PulsCommandoTests
    {
        [Fact]
        public void UnstiffenedPlateRunsThroughTheSolverAndReportsItsError()
        {
            int linear = 0, latPressOnly = 0, membrane = 0, error = 0, message = 0;
            double left = 3, right = 3, upper = 3, lower = 3, la = 2400, lb = 800, t = 12, p = 0.01;
            double s10a1 = -100, s10b1 = -100, s20a1 = 0, s20b1 = 0, tau1 = 0, s10a2 = 0, s10b2 = 0, s20a2 = 0, s20b2 = 0, tau2 = 0;
            double e = 208000, ny = 0.3, sigf = 235, imp = 0;
            var puls = new PulsCommando();
            Assert.True(puls.Calculate_U3_Steel(ref linear, ref left, ref right, ref upper, ref lower, ref la, ref lb, ref t, ref p,
                ref s10a1, ref s10b1, ref s20a1, ref s20b1, ref tau1, ref s10a2, ref s10b2, ref s20a2, ref s20b2, ref tau2,
                ref e, ref ny, ref sigf, ref imp, ref latPressOnly, ref membrane,
                out var slenderOk, out var slenderReq, out var slender, out var aspectOk, out var aspectReq, out var aspect,
                ref error, ref message, out var eigenvalue, out var uls, out var bs));

            Assert.Equal(PEnumStatus.eOK, slenderOk);
            Assert.Equal(800.0 / 12, slender, 9);
            Assert.Equal(200, slenderReq);
            Assert.Equal(3.0, aspect, 9);
            Assert.Equal(PEnumStatus.eOK, aspectOk);
            // The solver stand-in fails every calculation and leaves the results at zero.
            Assert.NotEqual(0, error);
            Assert.Equal(0, eigenvalue);
            Assert.Equal(uls, bs);
            Assert.False(PulsCommando.GetErrorString(error, out var text));
            Assert.Contains(error.ToString(), text);
        }

        [Fact]
        public void UnstiffenedPlateLimitsOnSlendernessAndAspectRatio()
        {
            var puls = new PulsCommando();
            puls.ValidateSlendernessReq_U3(30000, 1000, 4, out var slenderOk, out _, out var slender, out var aspectOk, out _, out _);
            Assert.Equal(PEnumStatus.eNotOK, slenderOk);
            Assert.Equal(250, slender, 9);
            Assert.Equal(PEnumStatus.eNotOK, aspectOk);
        }

        [Fact]
        public void FlangeSlendernessFollowsStiffenerType()
        {
            var puls = new PulsCommando();
            double Flange(PEnumStiffenerTypeConst type, out PEnumStatus ok, out double webFlange)
            {
                puls.ValidateSlendernessReq_S3(3000, 800, 290, 10, 100, 12, 12, 0, 0, 0, 0, 0, (int)type, (int)PEnumStiffenerTypeConst.stFlatbar, 0,
                    out _, out _, out _, out _, out _, out _, out ok, out _, out var flange, out _, out _, out webFlange,
                    out _, out _, out _, out _, out _, out _);
                return flange;
            }

            Assert.Equal(95.0 / 12, Flange(PEnumStiffenerTypeConst.stAngle, out var okAngle, out var ratio), 9);
            Assert.Equal(PEnumStatus.eOK, okAngle);
            Assert.Equal(2.9, ratio, 9);
            Assert.Equal(100.0 / 24, Flange(PEnumStiffenerTypeConst.stT, out _, out _), 9);
            Assert.Equal(0.0, Flange(PEnumStiffenerTypeConst.stFlatbar, out _, out _));
        }

        [Fact]
        public void PressureWarningGivesReferencePressureOverShorterEdge()
        {
            Assert.True(PulsCommando.GetWarningStringU3(0.2, 2400, 800, 12, 235, 101, out var text));
            Assert.Contains("pt = 2*sf*(t/Li)**2 = " + (2 * 235 * Math.Pow(12.0 / 800, 2)).ToString(System.Globalization.CultureInfo.InvariantCulture), text);
        }

        [Fact]
        public void LogAppendsEachLine()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                LogToFile.LogMessageToFile(file, "a\nb");
                LogToFile.LogMessageToFile(file, "c");
                Assert.Equal(new[] { "a", "b", "c" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
