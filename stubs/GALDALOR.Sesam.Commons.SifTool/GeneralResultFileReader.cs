// Stand-in for the Sesam result file reader (GALDALOR.Sesam, the SIN result file toolkit), which can't be had
// here. It reads the result file (.SIN, or formatted .SIF/.FEM) with the project's own result file reader (134) and answers
// from its cards, by internal element number: element type and nodes (GELMNT1; the zeros that fill its last line are no
// nodes), node coordinates (GCOORD), material and geometry references (GELREF1), isotropic material (MISOSEL), plate
// thickness (GELTH), beam sections (GIORH, GBOX, ...) and surface loads (BEUSLO). A file that does not exist fails as a missing file does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

namespace GALDALOR.Sesam.Commons.SifTool
{
    public class ModelNode
    {
        public ModelNode(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    /// <summary>A beam cross section record: its kind (the record name, e.g. GIORH) and its dimensions as stored.</summary>
    public class BasicBeamSection
    {
        public BasicBeamSection(int geoNumber, string sectionType, double[] dimensions)
        {
            GeoNumber = geoNumber; SectionType = sectionType; Dimensions = dimensions;
        }
        public int GeoNumber { get; }
        public string SectionType { get; }
        public double[] Dimensions { get; }
    }

    public class GeneralResultFileReader : IDisposable
    {
        private static readonly string[] BeamSectionIdents = { "GBARM", "GBEAMG", "GBOX", "GCHAN", "GCHANR", "GDOBO", "GIORH", "GIORHR", "GLSEC", "GLSECR", "GPIPE", "GTONP", "GUSYI" };
        private List<ISifCard> _cards;

        public GeneralResultFileReader(string pathFileName)
        {
            if (!File.Exists(pathFileName))
                throw new FileNotFoundException("The result file is not found.", pathFileName);
            _cards = SIFTool.ReadResultFile(pathFileName, false).SelectMany(c => c).ToList();
        }

        private IEnumerable<double[]> Cards(string ident) => _cards.Where(c => c.Ident.Trim() == ident).Select(c => c.Data);

        private double[] Card(string ident, int field, int value) =>
            Cards(ident).FirstOrDefault(d => (int)d[field] == value) ?? throw new InvalidDataException($"No {ident} record for {value}.");

        public int GetElementType(int elementId) => (int)Card("GELMNT1", 1, elementId)[2];

        public List<ModelNode> GetElementNodes(int elementId) =>
            Card("GELMNT1", 1, elementId).Skip(4).Where(n => n > 0).Select(n => Card("GCOORD", 0, (int)n)).Select(c => new ModelNode(c[1], c[2], c[3])).ToList();

        /// <summary>Thickness is 0 for an element without a plate thickness record.</summary>
        public void GetElementMaterial(int elementId, out double thickness, out double yieldStress, out double eModule)
        {
            var reference = Card("GELREF1", 0, elementId);
            var material = Card("MISOSEL", 0, (int)reference[1]);
            eModule = material[1];
            yieldStress = material.Length > 7 ? material[7] : 0;
            var geometry = reference.Length > 8 ? Cards("GELTH").FirstOrDefault(d => (int)d[0] == (int)reference[8]) : null;
            thickness = geometry?[1] ?? 0;
        }

        /// <summary>The beam sections of the given elements by geometry number; crossSectionDict maps each beam element to its geometry number.</summary>
        public Dictionary<int, BasicBeamSection> GetBeamSections(List<int> elements, out Dictionary<int, int> crossSectionDict)
        {
            var sections = _cards.Where(c => BeamSectionIdents.Contains(c.Ident.Trim()))
                .ToDictionary(c => (int)c.Data[0], c => new BasicBeamSection((int)c.Data[0], c.Ident.Trim(), c.Data.Skip(1).ToArray()));
            crossSectionDict = new Dictionary<int, int>();
            var result = new Dictionary<int, BasicBeamSection>();
            foreach (var reference in Cards("GELREF1").Where(d => elements.Contains((int)d[0]) && d.Length > 8 && sections.ContainsKey((int)d[8])))
            {
                crossSectionDict[(int)reference[0]] = (int)reference[8];
                result[(int)reference[8]] = sections[(int)reference[8]];
            }
            return result;
        }

        /// <summary>Per element, one pressure per load case (in the order given): the mean of its surface load values in that case, 0 where it has none.</summary>
        public Dictionary<int, List<double>> GetElementSurfacePressures(List<int> elements, List<int> loadCases)
        {
            var loads = Cards("BEUSLO").ToList();
            return elements.ToDictionary(e => e, e => loadCases.Select(lc => loads.Where(d => (int)d[0] == lc && (int)d[4] == e)
                .SelectMany(d => d.Skip(8).Take((int)d[5])).DefaultIfEmpty().Average()).ToList());
        }

        public void Dispose() => _cards = null;
    }
}
