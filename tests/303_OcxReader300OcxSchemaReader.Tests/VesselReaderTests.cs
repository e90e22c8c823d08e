/*
 * Tests the OCX 3.0 VesselReader, aliased VesselReader300 to keep it apart from the 2.8.6 reader
 * of the same name, by writing a temp file and reading it through OcxSchemaReaderFactory. Document
 * holds a deck with two plates that carry NetArea in 'Um2', one stiffener, and an Arrangement
 * compartment with a volume and a centre of gravity. Its parameters let a test insert raw panel
 * attributes, or raw text as the second plate's end x, to set a function type or a malformed
 * number. One test sets the static ImportOptions.SkipGeometryData and resets it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using Xunit;
using VesselReader300 = OcxReader300.OcxSchemaReader.VesselReader;

namespace OcxReader300.Tests
{
    public class VesselReaderTests
    {
        /// <summary>
        /// 'Um2' and 'Um3' have no root units, so area and volume values pass through unchanged.
        /// </summary>
        private const string Units = @"
  <unitsml:UnitsML>
    <unitsml:UnitSet>
      <unitsml:Unit id='Umm'>
        <unitsml:UnitName>mm</unitsml:UnitName>
        <unitsml:RootUnits><unitsml:EnumeratedRootUnit unit='meter' prefix='m' powerNumerator='1'/></unitsml:RootUnits>
      </unitsml:Unit>
      <unitsml:Unit id='Um2'><unitsml:UnitName>m2</unitsml:UnitName></unitsml:Unit>
      <unitsml:Unit id='Um3'><unitsml:UnitName>m3</unitsml:UnitName></unitsml:Unit>
    </unitsml:UnitSet>
  </unitsml:UnitsML>";

        private static string Point(string name, double x, double y, double z) =>
            $"<ocx:{name}><ocx:X numericvalue='{x}' unit='Umm'/><ocx:Y numericvalue='{y}' unit='Umm'/><ocx:Z numericvalue='{z}' unit='Umm'/></ocx:{name}>";

        /// <summary>
        /// Coordinates are strings, so a test can write a value that is not a number, such as
        /// "8,000.5".
        /// </summary>
        private static string Plate(string id, string x0, string x1) => $@"
        <ocx:Plate id='{id}' name='Plate {id}'>
          <ocx:OuterContour><ocx:PolyLine3D><ocx:Point3DList>
            <ocx:Point3D><ocx:X numericvalue='{x0}' unit='Umm'/><ocx:Y numericvalue='0' unit='Umm'/><ocx:Z numericvalue='12000' unit='Umm'/></ocx:Point3D>
            <ocx:Point3D><ocx:X numericvalue='{x1}' unit='Umm'/><ocx:Y numericvalue='0' unit='Umm'/><ocx:Z numericvalue='12000' unit='Umm'/></ocx:Point3D>
            <ocx:Point3D><ocx:X numericvalue='{x1}' unit='Umm'/><ocx:Y numericvalue='2500' unit='Umm'/><ocx:Z numericvalue='12000' unit='Umm'/></ocx:Point3D>
          </ocx:Point3DList></ocx:PolyLine3D></ocx:OuterContour>
          <ocx:PlateMaterial><ocx:Thickness numericvalue='12' unit='Umm'/></ocx:PlateMaterial>
          <ocx:NetArea numericvalue='10' unit='Um2'/>
        </ocx:Plate>";

        /// <summary>An OCX 3.0 file: a deck panel of two plates and one stiffener, and one tank.</summary>
        private static string Document(string panelFunction = "", string secondPlateEnd = "8000") => $@"<?xml version='1.0' encoding='utf-8'?>
<ocx:ocxXML xmlns:ocx='https://3docx.org/fileadmin//ocx_schema//V300//OCX_Schema.xsd' xmlns:unitsml='urn:oasis:names:tc:unitsml:schema:xsd:UnitsMLSchema_lite-0.9.18' schemaVersion='3.0.0'>
  <ocx:Header name='deck' author='tester' time_stamp='2026-01-01T00:00:00'/>
  <ocx:Vessel id='V1' name='Test vessel'>
    <ocx:DistanceTolerance numericvalue='0.1' unit='Umm'/>
    <ocx:Panel id='P1' name='Deck 1' {panelFunction}>
      <ocx:OuterContour><ocx:Line3D>{Point("StartPoint", 0, 0, 12000)}{Point("EndPoint", 8000, 0, 12000)}</ocx:Line3D></ocx:OuterContour>
      <ocx:ComposedOf>{Plate("PL1", "0", "4000")}{Plate("PL2", "4000", secondPlateEnd)}
      </ocx:ComposedOf>
      <ocx:StiffenedBy>
        <ocx:Stiffener id='ST1' name='Deck longitudinal 1'>
          <ocx:SectionRef localRef='FB200'/>
          <ocx:TraceLine><ocx:Line3D>{Point("StartPoint", 0, 1250, 12000)}{Point("EndPoint", 8000, 1250, 12000)}</ocx:Line3D></ocx:TraceLine>
        </ocx:Stiffener>
      </ocx:StiffenedBy>
    </ocx:Panel>
    <ocx:Arrangement>
      <ocx:Compartment id='C1' name='Tank 1'>
        <ocx:CompartmentProperties><ocx:Volume numericvalue='240' unit='Um3'/>{Point("CenterOfGravity", 4000, 1250, 9000)}</ocx:CompartmentProperties>
      </ocx:Compartment>
    </ocx:Arrangement>
  </ocx:Vessel>{Units}
</ocx:ocxXML>";

        private static Vessel Read(string xml, Logger logger, Filtering filtering)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ocx");
            File.WriteAllText(path, xml);
            try
            {
                var factory = new OcxSchemaReaderFactory(new OcxDocumentContainer(path));
                return factory.Create<VesselReader300>().Read(logger, filtering);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Rounds to 9 decimals so that millimetre-to-metre noise cannot fail the exact comparison.
        /// </summary>
        private static double[] Xyz(Point3D p) => new[] { p.X, p.Y, p.Z }.Select(v => Math.Round(v, 9)).ToArray();

        [Fact]
        public void ReadsPlatesStiffenerAndCompartmentOfAnOcx30File()
        {
            var logger = new Logger();
            var vessel = Read(Document(), logger, new Filtering());

            Assert.True(logger.Warnings.Count == 0, string.Join("\n", logger.Warnings));
            // The reader announces the supported schema version as an info message, which is
            // matched here by its exact text.
            Assert.Contains("Starting import of OCX model. Supported OCX schema version is 3.0.0", logger.Infos);
            Assert.Equal("3.0.0", vessel.SchemaVersion);
            var panel = Assert.Single(vessel.Panels);
            Assert.Equal("Deck 1", panel.Name);

            Assert.Equal(new[] { "PL1", "PL2" }, panel.Plates.Select(p => p.Id));
            var plate = panel.Plates[0];
            Assert.Equal(12.0, plate.PlateMaterial.ThicknessInMilimeter, 9);
            // 10 in 'Um2' is compared exactly, with no precision, because no conversion is
            // applied.
            Assert.Equal(10.0, plate.NetAreaInM2);
            var contour = plate.OuterContour.Single().Segments.Cast<PolyLine3D>().Single().Points3D;
            Assert.Equal(new[] { new[] { 0.0, 0, 12 }, new[] { 4.0, 0, 12 }, new[] { 4.0, 2.5, 12 } }, contour.Select(Xyz));

            var stiffener = Assert.Single(panel.StiffenedBy.Stiffeners);
            Assert.Equal("Deck longitudinal 1", stiffener.Name);
            Assert.Equal("FB200", stiffener.SectionRef.LocalRef);
            var trace = stiffener.TraceLine.Segments.Cast<Line3D>().Single().Points3D;
            // The trace line at y 1250 mm reads as 1.25 m.
            Assert.Equal(new[] { new[] { 0.0, 1.25, 12 }, new[] { 8.0, 1.25, 12 } }, trace.Select(Xyz));

            var tank = Assert.Single(vessel.Arrangement.Compartment);
            Assert.Equal("Tank 1", tank.Name);
            // Volume is checked as its raw NumericValue, 240.
            Assert.Equal(240.0, tank.CompartmentProperties.Volume.NumericValue, 9);
            // The centre of gravity is converted from millimetres: (4000, 1250, 9000) gives (4,
            // 1.25, 9).
            Assert.Equal(new[] { 4.0, 1.25, 9 }, Xyz(tank.CompartmentProperties.CenterOfGravityInMeters));
        }

        [Fact]
        public void SkippedGeometryLeavesOutContoursButKeepsMaterialAndArea()
        {
            // The flag is static, so it is reset in finally for the tests that follow.
            ImportOptions.SkipGeometryData = true;
            try
            {
                var panel = Read(Document(), new Logger(), new Filtering()).Panels.Single();

                // With geometry skipped, contours are null rather than empty, while thickness, net
                // area and the stiffener are still read.
                Assert.Null(panel.OuterContour);
                Assert.All(panel.Plates, p => Assert.Null(p.OuterContour));
                Assert.All(panel.Plates, p => Assert.Equal(12.0, p.PlateMaterial.ThicknessInMilimeter, 9));
                Assert.All(panel.Plates, p => Assert.Equal(10.0, p.NetAreaInM2));
                Assert.Single(panel.StiffenedBy.Stiffeners);
            }
            finally
            {
                ImportOptions.SkipGeometryData = false;
            }
        }

        [Fact]
        public void PanelOfExcludedFunctionTypeKeepsOnlyItsOutline()
        {
            var filtering = new Filtering { Excluded = functionTypeType.EnumValues.eBRACKET };
            // The argument is inserted as raw attribute text into the Panel tag.
            var panel = Read(Document("functionType='BRACKET'"), new Logger(), filtering).Panels.Single();

            // An excluded panel loses its plates and StiffenedBy but keeps its function type and
            // its own outer contour.
            Assert.Empty(panel.Plates);
            Assert.Null(panel.StiffenedBy);
            Assert.Equal(functionTypeType.EnumValues.eBRACKET, panel.FunctionType.EnumValue);
            Assert.Single(panel.OuterContour);
        }

        [Fact]
        public void ValueThatIsNoNumberIsLoggedWithItsElementsAndTheRestIsRead()
        {
            var logger = new Logger();
            // "8,000.5" fails number parsing. Only the PolyLine3D of PL2 is lost, leaving its
            // OuterContour empty rather than null, while its thickness, PL1 and the stiffener are
            // still read.
            var panel = Read(Document(secondPlateEnd: "8,000.5"), logger, new Filtering()).Panels.Single();

            var warning = logger.Warnings.First();
            // The warning names the failing element, its grandparent Plate with the plate's
            // markup, and the exception type.
            Assert.StartsWith("OCX Reader Exception while reading Element: ocx:PolyLine3D(", warning);
            Assert.Contains("Grandparent element: ocx:Plate(<ocx:Plate id=\"PL2\"", warning);
            Assert.Contains("System.FormatException", warning);
            Assert.Empty(panel.Plates[1].OuterContour);
            Assert.Equal(12.0, panel.Plates[1].PlateMaterial.ThicknessInMilimeter, 9);
            Assert.Single(panel.Plates[0].OuterContour);
            Assert.Single(panel.StiffenedBy.Stiffeners);
        }

        /// <summary>
        /// Infos collects LogInfo messages so that the start-of-import text can be checked.
        /// </summary>
        private class Logger : IOcxLogger
        {
            public List<string> Warnings { get; } = new List<string>();
            public List<string> Infos { get; } = new List<string>();
            public void LogWarning(string message, Exception exception = null) => Warnings.Add(message + exception);
            public void LogInfo(string message, bool doWriteConsole = true, bool doWriteToLogFile = true) => Infos.Add(message);
            public void LogError(string error, Exception exception = null) => Warnings.Add(error);
            public void LogInfoToLogFileOnly(string format, object message) { }
        }

        private class Filtering : IFiltering
        {
            public functionTypeType.EnumValues? Excluded { get; set; }
            public bool IncludeBrackets => true;
            public bool IncludeCutouts => true;
            public bool IncludePlates => true;
            public bool IncludeStiffeners => true;
            public bool IncludeStructuralModel => true;
            public bool IncludeCompartments => true;
            public bool IncludeFrameTable => true;
            public bool IncludeMainStructuralArrangements => true;
            public bool IncludeEndConsSlotsAndGenData => true;
            /// <summary>
            /// With Excluded null, every function type compares unequal and is included.
            /// </summary>
            public bool IsIncluded(functionTypeType.EnumValues functionType) => functionType != Excluded;
            public bool IsExcluded(List<OcxCurve> panelBaseOuterContour) => false;
        }
    }
}
