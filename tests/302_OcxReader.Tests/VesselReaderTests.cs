/*
 * Tests the 2.8.6 VesselReader directly through OcxDocumentContainer and OcxSchemaReaderFactory.
 * Document carries a bar-section catalogue, a frame table with one X reference plane FR10 at 5000
 * mm, and a deck panel whose GridRef target and second-plate function type each test picks. Two
 * units are declared: 'Umm' (prefix m on meter) and 'Um' (plain meter). Lengths come back in
 * metres, while section sizes and thickness come back in millimetres, so values given in either
 * unit must convert both ways. ReadQuantity tests the unit conversion alone against a file that
 * holds only units.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader;
using Xunit;

namespace OcxReader.Tests
{
    public class VesselReaderTests
    {
        /// <summary>
        /// 'Um' has no root units. The catalogue's 0.1 m height and the plate's 0.012 m thickness
        /// use it, so it is read as metres.
        /// </summary>
        private const string Units = @"
  <unitsml:UnitsML>
    <unitsml:UnitSet>
      <unitsml:Unit id='Umm'>
        <unitsml:UnitName>mm</unitsml:UnitName>
        <unitsml:RootUnits><unitsml:EnumeratedRootUnit unit='meter' prefix='m' powerNumerator='1'/></unitsml:RootUnits>
      </unitsml:Unit>
      <unitsml:Unit id='Um'><unitsml:UnitName>meter</unitsml:UnitName></unitsml:Unit>
    </unitsml:UnitSet>
  </unitsml:UnitsML>";

        private static string Point(double x, double y, double z) =>
            $"<ocx:Point3D><ocx:X numericvalue='{x}' unit='Umm'/><ocx:Y numericvalue='{y}' unit='Umm'/><ocx:Z numericvalue='{z}' unit='Umm'/></ocx:Point3D>";

        /// <summary>
        /// FB100 gives its height in metres (0.1 Um) but its width in millimetres, so one section
        /// tests both conversions to mm. L200 has no typeCode.
        /// </summary>
        private const string Catalogue = @"
  <ocx:ClassCatalogue>
    <ocx:XSectionCatalogue>
      <ocx:BarSection id='FB100' typeCode='FB'><ocx:FlatBar><ocx:Height numericvalue='0.1' unit='Um'/><ocx:Width numericvalue='10' unit='Umm'/></ocx:FlatBar></ocx:BarSection>
      <ocx:BarSection id='L200'>
        <ocx:LBarOW><ocx:Height numericvalue='200' unit='Umm'/><ocx:Width numericvalue='90' unit='Umm'/><ocx:WebThickness numericvalue='9' unit='Umm'/><ocx:FlangeThickness numericvalue='14' unit='Umm'/><ocx:Overshoot numericvalue='5' unit='Umm'/></ocx:LBarOW>
      </ocx:BarSection>
    </ocx:XSectionCatalogue>
  </ocx:ClassCatalogue>";

        /// <summary>
        /// The doubled braces produce literal braces around the GUIDs in the interpolated string.
        /// PL2 has just two points and no PlateMaterial, and its functionType is supplied by the
        /// test.
        /// </summary>
        private static string Document(string gridRef, string secondPlateFunction) => $@"<?xml version='1.0' encoding='utf-8'?>
<ocx:ocxXML xmlns:ocx='http://data.obbebex.com/Schemas/ocxXMLSchema' xmlns:unitsml='urn:oasis:names:tc:unitsml:schema:xsd:UnitsMLSchema_lite-0.9.18' schemaVersion='2.8.6'>
  <ocx:Header name='deck' author='tester' time_stamp='2026-01-01T00:00:00'/>{Catalogue}
  <ocx:Vessel id='V1' name='Test vessel' GUIDRef='{{11111111-1111-1111-1111-111111111111}}'>
    <ocx:DistanceTolerance numericvalue='0.1' unit='Umm'/>
    <ocx:CoordinateSystem isGlobal='true'>
      <ocx:FrameTables>
        <ocx:XRefPlanes><ocx:RefPlane id='FR10'><ocx:ReferenceLocation numericvalue='5000' unit='Umm'/></ocx:RefPlane></ocx:XRefPlanes>
      </ocx:FrameTables>
    </ocx:CoordinateSystem>
    <ocx:Panel id='P1' name='Deck 1' GUIDRef='{{22222222-2222-2222-2222-222222222222}}'>
      <ocx:LimitedBy><ocx:GridRef localRef='{gridRef}'><ocx:Offset numericvalue='100' unit='Umm'/></ocx:GridRef></ocx:LimitedBy>
      <ocx:ComposedOf>
        <ocx:Plate id='PL1' name='Plate 1' GUIDRef='{{33333333-3333-3333-3333-333333333333}}'>
          <ocx:OuterContour><ocx:PolyLine3D><ocx:Point3DList>{Point(0, 0, 12000)}{Point(4000, 0, 12000)}{Point(4000, 2500, 12000)}</ocx:Point3DList></ocx:PolyLine3D></ocx:OuterContour>
          <ocx:PlateMaterial><ocx:Thickness numericvalue='0.012' unit='Um'/></ocx:PlateMaterial>
        </ocx:Plate>
        <ocx:Plate id='PL2' name='Plate 2' functionType='{secondPlateFunction}'>
          <ocx:OuterContour><ocx:PolyLine3D><ocx:Point3DList>{Point(4000, 0, 12000)}{Point(8000, 0, 12000)}</ocx:Point3DList></ocx:PolyLine3D></ocx:OuterContour>
        </ocx:Plate>
      </ocx:ComposedOf>
    </ocx:Panel>
  </ocx:Vessel>{Units}
</ocx:ocxXML>";

        /// <summary>
        /// The temp file exists only while Read runs and is deleted even when reading throws.
        /// </summary>
        private static Vessel Read(string xml, Logger logger, Filtering filtering)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ocx");
            File.WriteAllText(path, xml);
            try
            {
                var container = new OcxDocumentContainer(path);
                var factory = new OcxSchemaReaderFactory(container);
                return factory.Create<VesselReader>().Read(logger, filtering);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadsPanelPlatesAndLimitsInMetres()
        {
            var logger = new Logger();
            var vessel = Read(Document("FR10", "BRACKET"), logger, new Filtering());

            // This Logger also stores errors in Warnings, so the check covers both.
            Assert.True(logger.Warnings.Count == 0, string.Join("\n", logger.Warnings));
            Assert.Equal("Test vessel", vessel.Name);
            Assert.Equal("2.8.6", vessel.SchemaVersion);
            var panel = Assert.Single(vessel.Panels);
            Assert.Equal("Deck 1", panel.Name);
            Assert.Equal(2, panel.Plates.Count);

            var plate = panel.Plates[0];
            Assert.Equal("PL1", plate.Id);
            // 0.012 m reads as 12.0 mm.
            Assert.Equal(12.0, plate.PlateMaterial.ThicknessInMilimeter, 9);
            var polyLine = plate.OuterContour.Single().Segments.Cast<PolyLine3D>().Single();
            // The points at 0 and 4000 mm read as 0.0 and 4.0 m. Rounding to 9 decimals absorbs
            // conversion noise.
            Assert.Equal(new[] { 0.0, 4.0, 4.0 }, polyLine.Points3D.Select(p => Math.Round(p.X, 9)));
            Assert.Equal(new[] { 0.0, 0.0, 2.5 }, polyLine.Points3D.Select(p => Math.Round(p.Y, 9)));
            Assert.All(polyLine.Points3D, p => Assert.Equal(12.0, p.Z, 9));

            // FR10 resolves to the XRefPlanes entry. Its location of 5000 mm gives 5.0 m, the
            // GridRef offset of 100 mm gives 0.1 m, and its place in XRefPlanes makes the
            // intersect plane X.
            var limit = Assert.Single(panel.LimitedBy.LimitingObjects);
            Assert.Equal(EnumLimitingObjectType.GridRef, limit.ItemType);
            Assert.Equal(5.0, limit.RefPlane.Value, 9);
            Assert.Equal(0.1, limit.RefPlane.Offset, 9);
            Assert.Equal(PlaneTypeEnum.X, limit.RefPlane.IntersectPlane);
        }

        [Fact]
        public void ReadsBarSectionsOfTheCatalogueInMillimetres()
        {
            var vessel = Read(Document("FR10", "BRACKET"), new Logger(), new Filtering());

            // Sections come back in catalogue order.
            Assert.Equal(new[] { "FB100", "L200" }, vessel.BarSections.Select(x => x.Id));
            Assert.Equal("FB", vessel.BarSections[0].TypeCode);
            // 0.1 Um is 100 mm.
            Assert.Equal(100.0, vessel.BarSections[0].FlatBar.HeightInMm, 9);
            Assert.Equal(10.0, vessel.BarSections[0].FlatBar.WidthInMm, 9);
            var lBar = vessel.BarSections[1].LBarOW;
            Assert.Equal(new[] { 200.0, 90.0, 9.0, 14.0, 5.0 }, new[] { lBar.HeightInMm, lBar.WidthInMm, lBar.WebThicknessInMm, lBar.FlangeThicknessInMm, lBar.OvershootInMm }.Select(v => Math.Round(v, 9)));
            // Only the shape element present in the section is filled, so an LBarOW section has no
            // FlatBar.
            Assert.Null(vessel.BarSections[1].FlatBar);
        }

        /// <summary>
        /// FR99 is not in the frame table. The panel's only limit cannot be resolved, so LimitedBy
        /// is null rather than empty, and the warning names LimitedBy.
        /// </summary>
        [Fact]
        public void GridRefToUnknownPlaneIsLoggedAndLeavesNoLimit()
        {
            var logger = new Logger();
            var vessel = Read(Document("FR99", "BRACKET"), logger, new Filtering());

            Assert.Null(vessel.Panels.Single().LimitedBy);
            Assert.Contains(logger.Warnings, w => w.Contains("LimitedBy"));
        }

        [Fact]
        public void PlatesOfExcludedFunctionTypeAreNotRead()
        {
            // Excluded makes IsIncluded false for BRACKET only. PL2 is a BRACKET plate and must
            // drop out, while PL1 stays.
            var filtering = new Filtering { Excluded = functionTypeType.EnumValues.eBRACKET };
            var vessel = Read(Document("FR10", "BRACKET"), new Logger(), filtering);

            Assert.Equal(new[] { "PL1" }, vessel.Panels.Single().Plates.Select(p => p.Id));
        }

        [Fact]
        public void DeadweightFlagOfThePrincipalParticularsIsReadFromItsOwnAttribute()
        {
            // Places ClassificationData before CoordinateSystem. The two flags are set to opposite
            // values, so reading one flag from the other's attribute would fail both asserts.
            var xml = Document("FR10", "BRACKET").Replace("<ocx:CoordinateSystem", "<ocx:ClassificationData><ocx:PrincipalParticulars hasDeadweightLessThan='true' hasBilgeKeel='false'/></ocx:ClassificationData><ocx:CoordinateSystem");
            var particulars = Read(xml, new Logger(), new Filtering()).ClassificationData.PrincipalParticulars;

            Assert.True(particulars.HasDeadWeightLessThan);
            Assert.False(particulars.HasBilgeKeel);
        }

        /// <summary>
        /// The quantity reader needs a document container for its unit definitions, so a file
        /// holding only UnitsML is written. The quantity itself is a separate XmlDocument wrapped
        /// in Quantity_T. The read delegate picks which conversion method of the reader gets
        /// applied.
        /// </summary>
        private static double ReadQuantity(double value, string unit, Func<QuantityReader, Func<Quantity_T, double>> read)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ocx");
            // Unlike the other documents, 'Umm' has no powerNumerator here. 'Udeg' has no root
            // units.
            File.WriteAllText(path, @"<?xml version='1.0' encoding='utf-8'?>
<ocx:ocxXML xmlns:ocx='http://data.obbebex.com/Schemas/ocxXMLSchema' xmlns:unitsml='urn:oasis:names:tc:unitsml:schema:xsd:UnitsMLSchema_lite-0.9.18' schemaVersion='2.8.6'>
  <unitsml:UnitsML><unitsml:UnitSet>
    <unitsml:Unit id='Umm'><unitsml:UnitName>mm</unitsml:UnitName><unitsml:RootUnits><unitsml:EnumeratedRootUnit unit='meter' prefix='m'/></unitsml:RootUnits></unitsml:Unit>
    <unitsml:Unit id='Udeg'><unitsml:UnitName>arc_degree</unitsml:UnitName></unitsml:Unit>
  </unitsml:UnitSet></unitsml:UnitsML>
</ocx:ocxXML>");
            try
            {
                var document = new System.Xml.XmlDocument();
                document.LoadXml($"<Quantity numericvalue='{value}' unit='{unit}'/>");
                var reader = new OcxSchemaReaderFactory(new OcxDocumentContainer(path)).Create<QuantityReader>();
                return read(reader)(new Quantity_T(document.DocumentElement));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PrefixOfARootUnitWithoutPowerNumeratorIsApplied()
        {
            // 2500 mm under prefix m with no powerNumerator must come out as 2500 × 0.001 = 2.5 m,
            // so a missing power acts like a power of one.
            Assert.Equal(2.5, ReadQuantity(2500, "Umm", x => x.ReadLengthInMetersAction), 9);
        }

        [Fact]
        public void AngleInDegreesIsReadAsDegrees()
        {
            // 'Udeg' names arc_degree and has no root units, so 90 stays 90.
            Assert.Equal(90.0, ReadQuantity(90, "Udeg", x => x.ReadAngleInDegAction), 9);
        }

        /// <summary>
        /// LogWarning appends the exception text, but LogError stores only the message. Both go
        /// into Warnings.
        /// </summary>
        private class Logger : IOcxLogger
        {
            public List<string> Warnings { get; } = new List<string>();
            public void LogWarning(string message, Exception exception = null) => Warnings.Add(message + exception);
            public void LogInfo(string message, bool doWriteConsole = true, bool doWriteToLogFile = true) { }
            public void LogError(string error, Exception exception = null) => Warnings.Add(error);
            public void LogInfoToLogFileOnly(string format, object message) { }
        }

        /// <summary>
        /// With Excluded left null, functionType != Excluded is true for every enum value, so
        /// everything is included.
        /// </summary>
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
            public bool IsIncluded(functionTypeType.EnumValues functionType) => functionType != Excluded;
            public bool IsExcluded(List<OcxCurve> panelBaseOuterContour) => false;
        }
    }
}
