/*
 * Checks that SchemaReader reads an OCX file with the readers that match the file's schemaVersion.
 * The checks also cover SchemaVersionHandler.IsSchema300, which makes that choice from the version
 * and the namespace. Each test builds XML with Document and writes it to a unique temp file with
 * Write. It then runs the reader with the stub Logger, which collects warnings and errors, and the
 * stub Filtering, which lets everything through. The file is deleted in finally. Coordinates are
 * written in millimetres under unit 'Umm', whose UnitsML entry puts prefix 'm' on meter, so the
 * reader returns metres: 4000 becomes 4.0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxImport;
using OcxImport.Tools;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using Xunit;

namespace OcxImport.Tests
{
    public class SchemaReaderTests
    {
        private const string Namespace287 = "http://data.obbebex.com/Schemas/ocxXMLSchema";
        private const string Namespace300 = "https://3docx.org/fileadmin//ocx_schema//V300//OCX_Schema.xsd";

        /// <summary>
        /// The element name sets the point's role: Point3D inside a Point3DList, or StartPoint and
        /// EndPoint of a Line3D. All three coordinates carry the 'Umm' unit declared in the
        /// document's UnitsML block.
        /// </summary>
        private static string Point(string name, double x, double y, double z) =>
            $"<ocx:{name}><ocx:X numericvalue='{x}' unit='Umm'/><ocx:Y numericvalue='{y}' unit='Umm'/><ocx:Z numericvalue='{z}' unit='Umm'/></ocx:{name}>";

        /// <summary>
        /// Gives a plate a three-point contour at deck height z 12000 mm, running from (x0, 0) to
        /// (x1, 0) to (x1, 2500), and a 12 mm thickness. The two plates of the deck panel differ
        /// only in x0 and x1.
        /// </summary>
        private static string Plate(string id, double x0, double x1) => $@"
        <ocx:Plate id='{id}' name='Plate {id}'>
          <ocx:OuterContour><ocx:PolyLine3D><ocx:Point3DList>{Point("Point3D", x0, 0, 12000)}{Point("Point3D", x1, 0, 12000)}{Point("Point3D", x1, 2500, 12000)}</ocx:Point3DList></ocx:PolyLine3D></ocx:OuterContour>
          <ocx:PlateMaterial><ocx:Thickness numericvalue='12' unit='Umm'/></ocx:PlateMaterial>
        </ocx:Plate>";

        /// <summary>A deck panel of two plates and one stiffener, and one equipment item.</summary>
        private static string Document(string schemaVersion, string ocxNamespace, bool withVessel = true) => $@"<?xml version='1.0' encoding='utf-8'?>
<ocx:ocxXML xmlns:ocx='{ocxNamespace}' xmlns:unitsml='urn:oasis:names:tc:unitsml:schema:xsd:UnitsMLSchema_lite-0.9.18' schemaVersion='{schemaVersion}'>
  <ocx:Header name='deck' author='tester' time_stamp='2026-01-01T00:00:00'/>
  {(withVessel ? $@"<ocx:Vessel id='V1' name='Test vessel'>
    <ocx:DistanceTolerance numericvalue='0.1' unit='Umm'/>
    <ocx:Panel id='P1' name='Deck 1'>
      <ocx:OuterContour><ocx:Line3D>{Point("StartPoint", 0, 0, 12000)}{Point("EndPoint", 8000, 0, 12000)}</ocx:Line3D></ocx:OuterContour>
      <ocx:ComposedOf>{Plate("PL1", 0, 4000)}{Plate("PL2", 4000, 8000)}
      </ocx:ComposedOf>
      <ocx:StiffenedBy>
        <ocx:Stiffener id='ST1' name='Deck longitudinal 1'>
          <ocx:SectionRef localRef='FB200'/>
          <ocx:TraceLine><ocx:Line3D>{Point("StartPoint", 0, 1250, 12000)}{Point("EndPoint", 8000, 1250, 12000)}</ocx:Line3D></ocx:TraceLine>
        </ocx:Stiffener>
      </ocx:StiffenedBy>
    </ocx:Panel>
    <ocx:Equipment id='E1' name='Windlass'/>
  </ocx:Vessel>" : "")}
  <unitsml:UnitsML><unitsml:UnitSet>
    <unitsml:Unit id='Umm'><unitsml:UnitName>mm</unitsml:UnitName><unitsml:RootUnits><unitsml:EnumeratedRootUnit unit='meter' prefix='m' powerNumerator='1'/></unitsml:RootUnits></unitsml:Unit>
  </unitsml:UnitSet></unitsml:UnitsML>
</ocx:ocxXML>";

        /// <summary>
        /// A GUID file name keeps tests that run at the same time from writing to one file. The
        /// caller owns the file and must delete it.
        /// </summary>
        private static string Write(string xml)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".3docx");
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Rounds to 9 decimals, so that small floating-point noise from the millimetre-to-metre
        /// conversion cannot make the exact array comparison fail.
        /// </summary>
        private static double[] Xyz(Point3D p) => new[] { p.X, p.Y, p.Z }.Select(v => Math.Round(v, 9)).ToArray();

        /// <summary>
        /// Pairs each version with its own namespace, so the same panel content is read once by the
        /// 3.0 readers and once by the 2.8.6 readers.
        /// </summary>
        [Theory]
        [InlineData("3.0.0", Namespace300)]
        [InlineData("2.8.6", Namespace287)]
        public void ReadsPanelsPlatesAndStiffenersOfTheFileWithTheReadersOfItsSchemaVersion(string version, string ocxNamespace)
        {
            var path = Write(Document(version, ocxNamespace));
            try
            {
                var logger = new Logger();
                var vessel = new SchemaReader(path, new Filtering(), logger).ReadVessel();

                // The joined error texts become the failure message, so a failing run shows what
                // the reader logged.
                Assert.True(logger.Errors.Count == 0, string.Join("\n", logger.Errors));
                Assert.Equal(version, vessel.SchemaVersion);
                var panel = Assert.Single(vessel.Panels);
                Assert.Equal("Deck 1", panel.Name);
                Assert.Equal(new[] { "PL1", "PL2" }, panel.Plates.Select(p => p.Id));
                Assert.All(panel.Plates, p => Assert.Equal(12.0, p.PlateMaterial.ThicknessInMilimeter, 9));
                // PL2 spans x 4000 to 8000 mm at y 0 to 2500 mm, so in metres its points must be
                // (4, 0, 12), (8, 0, 12) and (8, 2.5, 12).
                var contour = panel.Plates[1].OuterContour.Single().Segments.Cast<PolyLine3D>().Single().Points3D;
                Assert.Equal(new[] { new[] { 4.0, 0, 12 }, new[] { 8.0, 0, 12 }, new[] { 8.0, 2.5, 12 } }, contour.Select(Xyz));
                var stiffener = Assert.Single(panel.StiffenedBy.Stiffeners);
                Assert.Equal("Deck longitudinal 1", stiffener.Name);
                Assert.Equal("FB200", stiffener.SectionRef.LocalRef);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Both files contain the same Equipment element E1. The 3.0.0 file yields it, while
        /// ReadEquipments on the 2.8.6 file returns null rather than an empty result.
        /// </summary>
        [Fact]
        public void EquipmentIsReadFromOcx30FilesOnly()
        {
            var path300 = Write(Document("3.0.0", Namespace300));
            var path287 = Write(Document("2.8.6", Namespace287));
            try
            {
                var equipment = Assert.Single(new SchemaReader(path300, new Filtering(), new Logger()).ReadEquipments().Equipment);
                Assert.Equal("E1", equipment.Id);
                Assert.Equal("Windlass", equipment.Name);
                Assert.Null(new SchemaReader(path287, new Filtering(), new Logger()).ReadEquipments());
            }
            finally
            {
                File.Delete(path300);
                File.Delete(path287);
            }
        }

        /// <summary>
        /// With withVessel false the document keeps only the header and the units, and ReadVessel
        /// must return null rather than throw.
        /// </summary>
        [Fact]
        public void FileWithoutVesselGivesNoVessel()
        {
            var path = Write(Document("3.0.0", Namespace300, withVessel: false));
            try
            {
                Assert.Null(new SchemaReader(path, new Filtering(), new Logger()).ReadVessel());
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The cases: 3.0.1 with the 3.0 namespace counts as 3.0 and logs nothing. 3.0.0 with
        /// Namespace287 still counts as 3.0 but logs exactly one error for the namespace. 2.8.7 is
        /// not 3.0. The bare string "3.0" is not taken as 3.0 either.
        /// </summary>
        [Theory]
        [InlineData("3.0.1", Namespace300, true, 0)]
        [InlineData("3.0.0", Namespace287, true, 1)]
        [InlineData("2.8.7", Namespace287, false, 0)]
        [InlineData("3.0", Namespace300, false, 0)]
        public void SchemaVersionDecidesTheReadersAndAWrongNamespaceOf30IsLogged(string version, string ocxNamespace, bool is300, int errors)
        {
            var path = Write(Document(version, ocxNamespace, withVessel: false));
            try
            {
                var logger = new Logger();
                Assert.Equal(is300, SchemaVersionHandler.IsSchema300(path, logger));
                Assert.Equal(errors, logger.Errors.Count);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Warnings and errors both land in Errors, so the tests' error counts include warnings.
        /// Concatenating a null exception adds nothing, so without an exception only the message is
        /// stored.
        /// </summary>
        private class Logger : IOcxLogger
        {
            public List<string> Errors { get; } = new List<string>();
            public void LogWarning(string message, Exception exception = null) => Errors.Add(message + exception);
            public void LogInfo(string message, bool doWriteConsole = true, bool doWriteToLogFile = true) { }
            public void LogError(string error, Exception exception = null) => Errors.Add(error + exception);
            public void LogInfoToLogFileOnly(string format, object message) { }
        }

        /// <summary>
        /// Includes every category and function type and excludes no panel by contour, so nothing
        /// is filtered out.
        /// </summary>
        private class Filtering : IFiltering
        {
            public bool IncludeBrackets => true;
            public bool IncludeCutouts => true;
            public bool IncludePlates => true;
            public bool IncludeStiffeners => true;
            public bool IncludeStructuralModel => true;
            public bool IncludeCompartments => true;
            public bool IncludeFrameTable => true;
            public bool IncludeMainStructuralArrangements => true;
            public bool IncludeEndConsSlotsAndGenData => true;
            public bool IsIncluded(functionTypeType.EnumValues functionType) => true;
            public bool IsExcluded(List<OcxCurve> panelBaseOuterContour) => false;
        }
    }
}
