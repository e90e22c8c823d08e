/*
 * Runs OCX 2.8.6 files end to end through OcxConverterFactory and OcxImporter into the program's
 * 3D model part. ModelWorkspace is an xUnit collection fixture. Once per run it points the plugin
 * storage at a fresh temp folder and creates a workspace there. Every class in the "Model
 * workspace" collection shares that one instance and does not run in parallel with the others.
 * Because the tests share one part, each test lists the part's panels before Import and compares
 * against that list afterwards to find the panels it made. ImportOptions is static, so a test that
 * sets a panel selection resets it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using SurfaceGeometryConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OcxImport.Tools;
using OcxReader.Interfaces;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace OcxImport.Tests
{
    /// <summary>
    /// The program's workspace, made once per run, in which the structural model part is made.
    /// </summary>
    public sealed class ModelWorkspace : IDisposable
    {
        /// <summary>
        /// A unique folder per run. Dispose deletes it recursively together with the workspace made
        /// inside it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ocximport-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// ClientRoot is set before Create, so the workspace made by the next step is stored under
        /// root, which Dispose removes.
        /// </summary>
        public ModelWorkspace()
        {
            var container = ProgramContainer.Get();
            // Kept on for the whole run and switched back off in Dispose.
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
        }

        /// <summary>
        /// Deletes the folder only if it exists, so Dispose does not throw when no folder was ever
        /// made.
        /// </summary>
        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// The name must match the string in the Collection attribute exactly. xUnit then builds one
    /// ModelWorkspace for all classes in the collection and disposes it after the last test.
    /// </summary>
    [CollectionDefinition("Model workspace")]
    public class ModelWorkspaceCollection : ICollectionFixture<ModelWorkspace>
    {
    }

    /// <summary>
    /// An OCX 2.8.6 file of a deck bounded by free edges (one 12 mm plate, one stiffener) and an unbounded
    /// transverse plane, converted into the 3D model part as the vessel converter does it.
    /// </summary>
    [Collection("Model workspace")]
    public class VesselConversionTests
    {
        private const string Namespace287 = "http://data.obbebex.com/Schemas/ocxXMLSchema";

        private static string Point(string name, double x, double y, double z) =>
            $"<ocx:{name}><ocx:X numericvalue='{x}' unit='Umm'/><ocx:Y numericvalue='{y}' unit='Umm'/><ocx:Z numericvalue='{z}' unit='Umm'/></ocx:{name}>";

        /// <summary>
        /// A straight free edge at deck height z 12000 mm. Its id is what the converted surface
        /// keeps as the external reference of that limit.
        /// </summary>
        private static string Edge(string id, double x0, double y0, double x1, double y1) =>
            $"<ocx:FreeEdgeCurve3D id='{id}'><ocx:Line3D>{Point("StartPoint", x0, y0, 12000)}{Point("EndPoint", x1, y1, 12000)}</ocx:Line3D></ocx:FreeEdgeCurve3D>";

        /// <summary>
        /// A closed 8000 by 4000 mm rectangle at z 12000: five points, the first one repeated at
        /// the end. It serves as both the panel's and the plate's outer contour.
        /// </summary>
        private static string Rectangle() =>
            $"<ocx:PolyLine3D><ocx:Point3DList>{Point("Point3D", 0, 0, 12000)}{Point("Point3D", 8000, 0, 12000)}{Point("Point3D", 8000, 4000, 12000)}{Point("Point3D", 0, 4000, 12000)}{Point("Point3D", 0, 0, 12000)}</ocx:Point3DList></ocx:PolyLine3D>";

        /// <summary>
        /// Built once as a static string. Deck P1 is watertight, lies on the plane at z 12000 mm
        /// with an upward normal, and is limited by four free edges. P2 is a bare plane at x 4000
        /// mm with an x normal, and has no plates or limits.
        /// </summary>
        private static readonly string Document = $@"<?xml version='1.0' encoding='utf-8'?>
<ocx:ocxXML xmlns:ocx='{Namespace287}' xmlns:unitsml='urn:oasis:names:tc:unitsml:schema:xsd:UnitsMLSchema_lite-0.9.18' schemaVersion='2.8.6'>
  <ocx:Header name='deck' author='tester' time_stamp='2026-01-01T00:00:00'/>
  <ocx:Vessel id='V1' name='Test vessel'>
    <ocx:DistanceTolerance numericvalue='0.1' unit='Umm'/>
    <ocx:Panel id='P1' name='Deck 1' tightness='WaterTight'>
      <ocx:UnboundedGeometry><ocx:Plane3D>{Point("Origin", 0, 0, 12000)}<ocx:Normal x='0' y='0' z='1'/></ocx:Plane3D></ocx:UnboundedGeometry>
      <ocx:LimitedBy>{Edge("E1", 0, 0, 8000, 0)}{Edge("E2", 8000, 0, 8000, 4000)}{Edge("E3", 8000, 4000, 0, 4000)}{Edge("E4", 0, 4000, 0, 0)}</ocx:LimitedBy>
      <ocx:OuterContour>{Rectangle()}</ocx:OuterContour>
      <ocx:ComposedOf>
        <ocx:Plate id='PL1' name='Plate PL1'>
          <ocx:OuterContour>{Rectangle()}</ocx:OuterContour>
          <ocx:PlateMaterial><ocx:Thickness numericvalue='12' unit='Umm'/></ocx:PlateMaterial>
        </ocx:Plate>
      </ocx:ComposedOf>
      <ocx:StiffenedBy>
        <ocx:Stiffener id='ST1' name='Deck longitudinal 1'>
          <ocx:SectionRef localRef='FB200'/>
          <ocx:TraceLine><ocx:Line3D>{Point("StartPoint", 0, 2000, 12000)}{Point("EndPoint", 8000, 2000, 12000)}</ocx:Line3D></ocx:TraceLine>
        </ocx:Stiffener>
      </ocx:StiffenedBy>
    </ocx:Panel>
    <ocx:Panel id='P2' name='Frame plane'>
      <ocx:UnboundedGeometry><ocx:Plane3D>{Point("Origin", 4000, 0, 0)}<ocx:Normal x='1' y='0' z='0'/></ocx:Plane3D></ocx:UnboundedGeometry>
    </ocx:Panel>
  </ocx:Vessel>
  <unitsml:UnitsML><unitsml:UnitSet>
    <unitsml:Unit id='Umm'><unitsml:UnitName>mm</unitsml:UnitName><unitsml:RootUnits><unitsml:EnumeratedRootUnit unit='meter' prefix='m' powerNumerator='1'/></unitsml:RootUnits></unitsml:Unit>
  </unitsml:UnitSet></unitsml:UnitsML>
</ocx:ocxXML>";

        /// <summary>
        /// A panel that has only an unbounded plane. The optional LimitedBy markup goes right after
        /// the geometry.
        /// </summary>
        private static string Plane(string id, string name, string origin, string normal, string limitedBy = "") => $@"
    <ocx:Panel id='{id}' name='{name}'>
      <ocx:UnboundedGeometry><ocx:Plane3D>{origin}<ocx:Normal {normal}/></ocx:Plane3D></ocx:UnboundedGeometry>{limitedBy}
    </ocx:Panel>";

        /// <summary>
        /// Importing selected panels: the deck is included; the bulkhead that limits it comes in as a reference
        /// surface only, and the side it does not refer to stays out.
        /// </summary>
        [Fact]
        public void OnlyIncludedPanelsAndThePanelsTheyAreLimitedByAreConverted()
        {
            // The deck is closed by three free edges and a pointer to P2. The missing side, from
            // (4000, 0) to (4000, 4000), lies on P2's plane at x 4000, so the deck is limited by
            // that bulkhead.
            var limitedBy = $"<ocx:LimitedBy><ocx:OcxItemPtr refType='ocx:Panel' localRef='P2'/>{Edge("E1", 0, 0, 4000, 0)}{Edge("E2", 4000, 4000, 0, 4000)}{Edge("E3", 0, 4000, 0, 0)}</ocx:LimitedBy>";
            // Keeps the header and the vessel start up to P1, puts P1, P2 and P3 in place of the
            // original panels, and keeps everything from the closing Vessel tag on. The two
            // leading spaces must match Document's indentation. Otherwise IndexOf returns -1 and
            // Substring throws.
            var document = Document.Substring(0, Document.IndexOf("<ocx:Panel id='P1'")) +
                           Plane("P1", "Deck", Point("Origin", 0, 0, 12000), "x='0' y='0' z='1'", limitedBy) +
                           Plane("P2", "Bulkhead", Point("Origin", 4000, 0, 0), "x='1' y='0' z='0'") +
                           Plane("P3", "Side", Point("Origin", 0, 4000, 0), "x='0' y='1' z='0'") +
                           Document.Substring(Document.IndexOf("  </ocx:Vessel>"));
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".3docx");
            File.WriteAllText(path, document);
            // Only P1 is selected. The finally block resets both this list and ReferencedPanels to
            // empty, so later tests in the shared workspace import without a selection.
            ImportOptions.IncludedPanels = new List<GALDALOR.Commons.Plugin.Interfaces.IExternalReference> { new GALDALOR.Commons.Plugin.Service.Model.ExternalReference { ID = "P1" } };
            try
            {
                var part = StructuralModelCommands.Create3DModelPart();
                var logger = new OcxLogger();
                var factory = new OcxConverterFactory(part, null, logger);
                var importer = new OcxImporter(factory, part, path, logger, false);

                // The 3D model part is the workspace's one: the panels of other tests stand in it too.
                var before = part.StructuralObjects.SelectMany(x => x.Panels).ToList();
                importer.Import();

                // Except removes the panels that were there before the import, leaving only those
                // this import added.
                var panels = part.StructuralObjects.SelectMany(x => x.Panels).Except(before).ToList();
                // Ordering by id keeps the check independent of import order. P3 is neither
                // selected nor referenced by P1, so it must be missing.
                Assert.Equal(new[] { "P1", "P2" }, panels.Select(x => x.ExternalReference?.ID).OrderBy(x => x));
                // The cast throws if the deck's single surface concept is not a
                // SurfaceObjectConcept, which fails the test there.
                var deck = (SurfaceObjectConcept)panels.Single(x => x.ExternalReference.ID == "P1").GetSurfaceConceptsOnPanel().Single();
                Assert.Contains("P2", ((OwnerLimitsSurfaceObjectDefinition)deck.Definition).SurfaceLimits.Select(x => x.ExternalReference?.ID));
                // P2 comes in only because P1 refers to it, and so only as a reference surface.
                Assert.True(panels.Single(x => x.ExternalReference.ID == "P2").GetSurfaceConceptsOnPanel().Single().IsReferenceSurface);
            }
            finally
            {
                ImportOptions.IncludedPanels = new List<GALDALOR.Commons.Plugin.Interfaces.IExternalReference>();
                ImportOptions.ReferencedPanels = new List<GALDALOR.Commons.Plugin.Interfaces.IExternalReference>();
                File.Delete(path);
            }
        }

        /// <summary>
        /// Imports the unmodified Document with no panel selection, so both panels are converted.
        /// </summary>
        [Fact]
        public void OcxFileIsConvertedIntoPanelsSurfacesAndStiffenersOfTheStructuralModel()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".3docx");
            File.WriteAllText(path, Document);
            try
            {
                var part = StructuralModelCommands.Create3DModelPart();
                var logger = new OcxLogger();
                var factory = new OcxConverterFactory(part, null, logger);
                var importer = new OcxImporter(factory, part, path, logger, false);

                // The 3D model part is the workspace's one: the panels of other tests stand in it too.
                var before = part.StructuralObjects.SelectMany(x => x.Panels).ToList();
                importer.Import();

                var panels = part.StructuralObjects.SelectMany(x => x.Panels).Except(before).ToList();
                // The null-conditional skips new panels that have no external reference.
                var deck = panels.Single(x => x.ExternalReference?.ID == "P1");
                Assert.Contains(panels, x => x.ExternalReference?.ID == "P2");
                var surface = Assert.IsType<SurfaceObjectConcept>(deck.GetSurfaceConceptsOnPanel().Single());
                // The surface's owner is the plane taken from UnboundedGeometry. Its origin at
                // 12000 mm reads as 12.0 m.
                var plane = Assert.IsType<PlaneObjectConcept>(surface.GetOwner());
                Assert.Equal(12.0, plane.Point1.Z.ValueInMeter, 6);
                // Limits without an external reference are dropped. The remaining ids must follow
                // the file's order, E1 to E4.
                var limitIds = ((OwnerLimitsSurfaceObjectDefinition)surface.Definition).SurfaceLimits.Select(x => x.ExternalReference?.ID).Where(x => x != null);
                Assert.Equal(new[] { "E1", "E2", "E3", "E4" }, limitIds);
                // The version string "2.8.6" becomes the number 2.86.
                Assert.Equal(2.86, importer.GetVessel().SchemaVersionAsNumber, 6);
                // tightness='WaterTight' turns into IsWaterTight; Value throws if it was left
                // null.
                Assert.True(surface.IsWaterTight.Value);
                var stiffener = deck.GetAllStiffeners().Single();
                Assert.Equal("ST1", stiffener.ExternalReference.ID);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
