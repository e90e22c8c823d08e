// Stand-in for the SIF tool handler (OBBEBEX.Sesam.Commons.SifTool.SIFToolHandler), the reader of finite element
// result files (.SIN) over the native SIF toolkit, which no part holds and which can't be had here. It reads the result
// file (a .SIN, or formatted .SIF/.FEM) through the project's own result file reader (134) and answers from its records:
// the result cases (TDRESREF), an element by its external number (GELMNT1: type and nodes; GCOORD: corner coordinates,
// the corner nodes of a second-order element being every second node; GELREF1 to GELTH: plate thickness, and to MISOSEL:
// yield stress) and its stresses in a result case (RVSTRESS, its components named by RDSTRESS, its points and their
// first transformation matrix by RDPOINTS). A plate's stresses are the mean over its points on the asked surface (the
// last layer of points is the upper surface, the first the lower), its membrane stresses the mean over all its points;
// a beam's the mean over all its points; the screening flag changes nothing. Lengths are given in mm and stresses in MPa,
// from the units the file is in. The file holds no usage factor or surface definition number: both are 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Commons.SifTool
{
    public class SIFToolHandler
    {
        private static readonly string[] TextExtensions = { ".FEM", ".SIF", ".SIU" };

        /// <summary>The records of the file by card name, each NFIELD first, with its text lines.</summary>
        private Dictionary<string, List<ISifCard>> _records = new Dictionary<string, List<ISifCard>>();

        public string SinFile { get; private set; }

        /// <summary>134's SIN reader gives NFIELD first for every record, its formatted reader only for the types that store it.</summary>
        public void ReadSIF(string sinFile)
        {
            SinFile = sinFile;
            var binary = !TextExtensions.Contains(Path.GetExtension(sinFile).ToUpperInvariant());
            _records = ResultFileReaderFactory.Create(sinFile).Read(false, false).SelectMany(c => c)
                .Select(c =>
                {
                    var name = c.Ident.Trim().ToUpperInvariant();
                    var data = binary || CoreDefinitions.IsLengthFirstDataType(name) ? c.Data : new[] { c.Data.Length + 1.0 }.Concat(c.Data).ToArray();
                    return (ISifCard)new SifCard(name, data, c.TextList);
                })
                .GroupBy(c => c.Ident.Trim()).ToDictionary(g => g.Key, g => g.ToList());
        }

        public void CloseSif()
        {
            SinFile = null;
            _records = new Dictionary<string, List<ISifCard>>();
        }

        private IEnumerable<double[]> Records(string name) =>
            _records.TryGetValue(name, out var cards) ? cards.Select(c => c.Data) : Enumerable.Empty<double[]>();

        private double[] Record(string name, int field, int value) => Records(name).FirstOrDefault(d => d.Length > field && (int)d[field] == value);

        private static double LengthFactor(LengthUnits unit) => unit == LengthUnits.m ? 1000 : unit == LengthUnits.cm ? 10 : 1;

        private static double StressFactor(StressUnits unit) => unit == StressUnits.Pa ? 1e-6 : unit == StressUnits.kPa ? 1e-3 : unit == StressUnits.GPa ? 1e3 : 1;

        public bool ReadResultCasesFromSin(out List<ResultCase> resultCases)
        {
            resultCases = _records.TryGetValue("TDRESREF", out var cards)
                ? cards.Select(c => new ResultCase
                {
                    Num = (int)c.Data[1],
                    Name = (c.TextList ?? new List<string>()).Select(l => l.Length > 8 ? l.Substring(8).Trim() : string.Empty).FirstOrDefault() ?? string.Empty
                }).ToList()
                : new List<ResultCase>();
            return resultCases.Count > 0;
        }

        /// <summary>The element's type, its material's yield stress and (when it has a plate thickness) its thickness; false when it has none.</summary>
        private bool Element(int elementNumber, double stressFactor, out double[] element, out double yieldStress, out double thickness)
        {
            element = Record("GELMNT1", 1, elementNumber);
            yieldStress = 0;
            thickness = 0;
            var reference = element == null ? null : Record("GELREF1", 1, (int)element[2]);
            var material = reference == null ? null : Record("MISOSEL", 1, (int)reference[2]);
            if (material == null)
                return false;
            yieldStress = material[8] * stressFactor;
            var geometry = reference.Length > 9 ? Record("GELTH", 1, (int)reference[9]) : null;
            thickness = geometry?[2] ?? 0;
            return true;
        }

        public bool GetElInfo(LengthUnits lengthUnit, StressUnits stressUnit, int elementNumber, out int topologyNumber,
            out int surfaceDefinitionNumber, out double usageFactor, out double thickness, out double yieldStress, out double[] cornerCoordinates)
        {
            topologyNumber = 0;
            surfaceDefinitionNumber = 0;
            usageFactor = 0;
            cornerCoordinates = new double[0];
            if (!Element(elementNumber, StressFactor(stressUnit), out var element, out yieldStress, out thickness))
                return false;
            var length = LengthFactor(lengthUnit);
            thickness *= length;
            topologyNumber = (int)element[3];
            var nodes = element.Skip(5).Where(n => n > 0).ToList();
            var step = nodes.Count >= 6 ? 2 : 1;
            cornerCoordinates = nodes.Where((n, i) => i % step == 0).Select(n => Record("GCOORD", 1, (int)n))
                .SelectMany(c => new[] { c[2] * length, c[3] * length, c[4] * length }).ToArray();
            return true;
        }

        /// <summary>
        /// The element's stress record in the result case: the value of each point and component code (RDSTRESS), the
        /// point's layer through the thickness and the first transformation matrix of its points (RDPOINTS; the identity
        /// when it has none).
        /// </summary>
        private bool Stresses(int resultCaseNumber, int elementNumber, out Func<int, int, double> value, out int[] layers, out double[,] transformation)
        {
            value = null;
            layers = null;
            transformation = new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            var element = Record("GELMNT1", 1, elementNumber);
            var stress = element == null ? null : Records("RVSTRESS").FirstOrDefault(d => (int)d[1] == resultCaseNumber && (int)d[2] == (int)element[2]);
            var definition = stress == null ? null : Record("RDSTRESS", 1, (int)stress[4]);
            var points = stress == null ? null : Record("RDPOINTS", 1, (int)stress[3]);
            if (definition == null || points == null)
                return false;
            var codes = definition.Skip(3).Take((int)definition[2]).Select(c => (int)c).ToList();
            var values = stress;
            value = (point, code) => codes.Contains(code) ? values[5 + point * codes.Count + codes.IndexOf(code)] : 0;
            int ijk = (int)points[6], noi = Math.Max(1, ijk % 100), noj = Math.Max(1, ijk % 10000 / 100), nok = Math.Max(1, ijk / 10000);
            layers = Enumerable.Range(0, (stress.Length - 5) / codes.Count).Select(p => p / (noi * noj)).ToArray();
            var position = 9;
            for (int p = 0; p < noi * noj * nok; p++)
                position += points[position] == -1 ? 1 : 4;
            if (points[7] > 0)
                for (int i = 0; i < 9; i++)
                    transformation[i / 3, i % 3] = points[position + i];
            return true;
        }

        public bool GetStresses4Load(bool isScreeningAnalysis, Surface surface, int resultCaseNumber, int elementNumber,
            StressUnits stressUnit, FEMFatigueStresses stresses, double[,] sigma)
        {
            if (!Stresses(resultCaseNumber, elementNumber, out var value, out var layers, out var transformation))
                return false;
            var factor = StressFactor(stressUnit);
            var layer = surface == Surface.upper ? layers.Max() : 0;
            var all = Enumerable.Range(0, layers.Length).ToList();
            var onSurface = all.Where(p => layers[p] == layer).ToList();
            Func<List<int>, int, double> mean = (pointList, code) => pointList.Average(p => value(p, code)) * factor;
            stresses.sigX = mean(onSurface, 1);
            stresses.sigY = mean(onSurface, 2);
            stresses.tauXY = mean(onSurface, 4);
            stresses.tauXZ = mean(onSurface, 5);
            stresses.tauYZ = mean(onSurface, 6);
            stresses.sigXmemb = mean(all, 1);
            stresses.sigYmemb = mean(all, 2);
            stresses.tauXYmemb = mean(all, 4);
            Array.Copy(transformation, sigma, 9);
            return true;
        }

        public bool GetBeamElInfo(StressUnits stressUnit, int elementNumber, out int topologyNumber, out int surfaceDefinitionNumber,
            out double usageFactor, out double yieldStress)
        {
            topologyNumber = 0;
            surfaceDefinitionNumber = 0;
            usageFactor = 0;
            if (!Element(elementNumber, StressFactor(stressUnit), out var element, out yieldStress, out _))
                return false;
            topologyNumber = (int)element[3];
            return true;
        }

        public bool GetBeamStresses4Load(int resultCaseNumber, int elementNumber, StressUnits stressUnit, FEMFatigueStresses stresses)
        {
            if (!Stresses(resultCaseNumber, elementNumber, out var value, out var layers, out _))
                return false;
            var factor = StressFactor(stressUnit);
            Func<int, double> mean = code => Enumerable.Range(0, layers.Length).Average(p => value(p, code)) * factor;
            stresses.sigX = stresses.sigXmemb = mean(1);
            stresses.tauXY = stresses.tauXYmemb = mean(4);
            stresses.tauXZ = mean(5);
            return true;
        }
    }
}
