/*
 * Writes the panels of a structural 3D model to an XML file in the OCX format. Export checks the
 * workspace, sets the shared ExportOptions progress state, and builds one Panel element per panel
 * inside a Vessel element. It then saves the root document with a header and a units block,
 * resetting IsExporting in a finally block so that a failed save still ends the export state.
 * Panel adds an optional plane, the plates and the stiffeners. Every id, name and length goes
 * through Entity and Quantity, which write lengths in millimetres against the unit id that the
 * units block declares.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using SurfaceGeometryConcepts;

namespace GALDALOR.Commons.ImportExport.Model
{
    /// <summary>
    /// Export entry for OCX files: writes the panels of the workspace's 3D model, with their planes, plates and
    /// stiffeners, as an OCX 2.8.6 file that the OCX import reads back.
    /// </summary>
    public class ExportOcxEntry : IExportEntryConcept
    {
        /// <summary>
        /// Every OCX element below is created in this namespace.
        /// </summary>
        private static readonly XNamespace Ocx = "http://data.obbebex.com/Schemas/ocxXMLSchema";
        /// <summary>
        /// This is the namespace of the units block at the end of the document.
        /// </summary>
        private static readonly XNamespace UnitsMl = "urn:oasis:names:tc:unitsml:schema:xsd:UnitsMLSchema_lite-0.9.18";

        /// <inheritdoc cref="IExportEntryConcept"/>
        public string Name => "OCX";

        /// <inheritdoc cref="IExportEntryConcept"/>
        public string LogServiceCategory => "OCX export";

        /// <inheritdoc cref="IExportEntryConcept"/>
        public string FileMask => "*.3docx;*.xml";

        /// <summary>
        /// The workspace is what the export command hands over; a workspace without a structural 3D model gives false.
        /// </summary>
        public Task<bool> Export(string fileNamePath, object geometryPartConceptModel)
        {
            // Anything other than a workspace whose current 3D model is a StructuralPartModel
            // gives false, with no file written and no progress state touched.
            if (!((geometryPartConceptModel as PluginWorkspace)?.Current3DModel is StructuralPartModel model))
            {
                return Task.FromResult(false);
            }

            var panels = model.GetPanels();
            ExportOptions.IsExporting = true;
            // Progress is counted in panels; UpdateProgress is called once per panel below.
            ExportOptions.ProgressTotalCount = panels.Count;
            ExportOptions.ProgressCurrentCount = 0;
            try
            {
                // The vessel's id and name fall back to "Vessel" when the model has no name.
                var vessel = new XElement(Ocx + "Vessel", new XAttribute("id", model.Name ?? "Vessel"), new XAttribute("name", model.Name ?? "Vessel"),
                    Quantity("DistanceTolerance", 0.1));
                foreach (var panel in panels)
                {
                    ExportOptions.UpdateProgress("Panels", panel.Name);
                    vessel.Add(Panel(panel));
                }

                // The namespace prefixes are declared on the root so that the elements are written
                // with the ocx and unitsml prefixes. The header records the current user and the
                // local time in the sortable "s" format, which has no time zone.
                new XDocument(new XElement(Ocx + "ocxXML",
                    new XAttribute(XNamespace.Xmlns + "ocx", Ocx), new XAttribute(XNamespace.Xmlns + "unitsml", UnitsMl), new XAttribute("schemaVersion", "2.8.6"),
                    new XElement(Ocx + "Header", new XAttribute("name", model.Name ?? ""), new XAttribute("author", Environment.UserName),
                        new XAttribute("time_stamp", DateTime.Now.ToString("s"))),
                    vessel,
                    new XElement(UnitsMl + "UnitsML", new XElement(UnitsMl + "UnitSet", new XElement(UnitsMl + "Unit", new XAttribute("id", "Umm"),
                        new XElement(UnitsMl + "UnitName", "mm"),
                        new XElement(UnitsMl + "RootUnits", new XElement(UnitsMl + "EnumeratedRootUnit", new XAttribute("unit", "meter"),
                            new XAttribute("prefix", "m"), new XAttribute("powerNumerator", "1")))))))).Save(fileNamePath);
            }
            finally
            {
                // This runs even when building or saving throws, so a failed export does not leave
                // IsExporting set; the exception still propagates.
                ExportOptions.IsExporting = false;
            }

            // The work is done synchronously, and the returned task is already completed.
            return Task.FromResult(true);
        }

        private static XElement Panel(StructuralModel.Model.Panel panel)
        {
            var element = Entity("Panel", panel.ExternalReference, panel.Name);
            // The plane is the first PlaneObjectConcept that owns a surface concept on the panel.
            // A panel without one, or whose plane has no Point1, gets no UnboundedGeometry.
            var plane = panel.GetSurfaceConceptsOnPanel().OfType<SurfaceObjectConcept>().Select(x => x.GetOwner()).OfType<PlaneObjectConcept>().FirstOrDefault();
            if (plane?.Point1 != null)
            {
                // The origin is converted from metres to millimetres, so 2.5 m becomes 2500. The
                // normal is a unitless direction and is written as plain attributes.
                element.Add(new XElement(Ocx + "UnboundedGeometry", new XElement(Ocx + "Plane3D",
                    new XElement(Ocx + "Origin", Quantity("X", plane.Point1.X.ValueInMeter * 1000), Quantity("Y", plane.Point1.Y.ValueInMeter * 1000), Quantity("Z", plane.Point1.Z.ValueInMeter * 1000)),
                    new XElement(Ocx + "Normal", new XAttribute("x", plane.Normal.X), new XAttribute("y", plane.Normal.Y), new XAttribute("z", plane.Normal.Z)))));
            }

            var plates = panel.GetAllValidPlates();
            if (plates.Any())
            {
                // ComposedOf and StiffenedBy are written only when they have content. Plate
                // thickness also goes from metres to millimetres, so 0.012 m becomes 12.
                element.Add(new XElement(Ocx + "ComposedOf", plates.Select(plate =>
                    Entity("Plate", plate.ExternalReference, plate.Name, new XElement(Ocx + "PlateMaterial", Quantity("Thickness", plate.T.ValueInMeter * 1000))))));
            }

            var stiffeners = panel.GetAllValidStiffeners();
            if (stiffeners.Any())
            {
                element.Add(new XElement(Ocx + "StiffenedBy", stiffeners.Select(x => Entity("Stiffener", x.ExternalReference, x.Name))));
            }

            return element;
        }

        /// <summary>The item's id and name as they came in from a file, else its name for both.</summary>
        private static XElement Entity(string elementName, ExternalReference reference, string name, params object[] content)
        {
            // Example: a plate read in from a file keeps its external ID and Name, while one
            // created here gets its own name for both. Any content is appended after the
            // attributes.
            return new XElement(Ocx + elementName, new XAttribute("id", reference?.ID ?? name), new XAttribute("name", reference?.Name ?? name ?? ""), content);
        }

        private static XElement Quantity(string elementName, double valueInMillimeter)
        {
            // XAttribute formats a double with XmlConvert, so the number does not depend on the
            // current culture. The unit refers to the "Umm" entry in the document's units block.
            return new XElement(Ocx + elementName, new XAttribute("numericvalue", valueInMillimeter), new XAttribute("unit", "Umm"));
        }
    }
}
