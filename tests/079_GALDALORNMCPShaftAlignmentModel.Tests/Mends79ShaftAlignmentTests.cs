using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;
using Xunit;

namespace GALDALORNMCPShaftAlignmentModel.Tests
{
    public class Mends79ShaftAlignmentTests
    {
        [Fact]
        public void LengthLargeUId_InFeet_Converts()
        {
            var unit = new UnitQuantity { LengthLargeUnitSymbol = "[ft]" };

            Assert.Equal(10.0, unit.LengthLargeUId(3048.0), 9);
        }

        [Fact]
        public void LengthSmallUId_UnderCommaCulture_KeepsTheFraction()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, new UnitQuantity { LengthSmallUnitSymbol = "[mm]" }.LengthSmallUId(2.5), 9);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
