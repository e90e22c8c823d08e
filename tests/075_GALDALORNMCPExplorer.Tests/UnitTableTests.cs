using System.Globalization;
using System.IO;
using System.Xml;
using GALDALOR.NMCP.Explorer;
using Xunit;

namespace GALDALOR.NMCP.Explorer.Tests
{
    /// <summary>
    /// The number boxes' unit table is shipped beside the explorer and holds the units the screens name, with factors that
    /// convert between them as 074's UnitConversion does (value * Factor + Delta in the base unit). UnitConversion itself
    /// looks for the table under the system drive, which Mono has none of, so the shipped table is read here.
    /// </summary>
    public class UnitTableTests
    {
        private static readonly XmlDocument Table = Load();

        private static XmlDocument Load()
        {
            var table = new XmlDocument();
            table.Load(Path.Combine(Path.GetDirectoryName(typeof(ExplorerController).Assembly.Location), "UnitBase.xml"));
            return table;
        }

        private static double ToBase(string physical, string unit, double value)
        {
            var element = (XmlElement)Table.SelectSingleNode($"NMCP/UnitBase/Physical[@Name=\"{physical}\"]/Unit[@Short=\"{unit}\"]");
            Assert.NotNull(element);
            return value * double.Parse(element.GetAttribute("Factor"), CultureInfo.InvariantCulture)
                   + double.Parse(element.GetAttribute("Delta"), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void UnitsTheScreensName_ConvertThroughTheirBaseUnit()
        {
            Assert.Equal(ToBase("Length", "mm", 2.5), ToBase("Length", "um", 2500), 12);
            Assert.Equal(ToBase("Pressure/Stress", "kN/mm^2", 0.21), ToBase("Pressure/Stress", "N/mm^2", 210), 3);
            Assert.Equal(293.15, ToBase("Temperature", "deg C", 20), 9);
            foreach (var (physical, unit) in new[] { ("Angle(plane)", "deg"), ("Rotational speed", "rpm"), ("Inertia", "kgm^2"),
                         ("Power", "kW"), ("Energy", "Nm"), ("Viscosity(kinematic)", "mm^2/s"), ("Density", "kg/m^3"),
                         ("Mass", "kg"), ("Stress", "N/m2") })
                ToBase(physical, unit, 1);
        }
    }
}
