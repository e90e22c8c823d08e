// Stand-in for the SIF deflection tool of the Sesam SIF toolkit (ARSSIFTool, ICheckDeflection), which can't be had
// here. It reads the result file (<name>.SIN, or the formatted <name>.SIF) with the project's own result file reader
// (134): nodes (GCOORD), result cases (TDRESREF) and nodal displacements (RVNODDIS). The relative deflection of a result case
// is the displacement, along the given direction, of the node nearest the search line's end less that of the node
// nearest its start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

namespace GALDALOR.Sesam.Commons.SifTool
{
    public class ComparablePoint
    {
        public ComparablePoint(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class ComparableVector : ComparablePoint
    {
        public ComparableVector(double x, double y, double z) : base(x, y, z) { }
    }

    public class ExternalResultData
    {
        public ExternalResultData(int resultCase, string name) { ResultCase = resultCase; ResultCaseName = name; }
        internal int ResultCase { get; }
        public string ResultCaseName { get; }
    }

    public interface ICheckDeflection
    {
        List<int> SuperElementReferences { get; }
        List<ExternalResultData> GetResultCaseNames(int superElementRef);
        bool BuildTargetNodeSet(int superElementRef, ComparablePoint start, ComparablePoint end, ComparableVector direction, double tolerance);
        void GetDeflections(int superElementRef, ExternalResultData resultCase, ComparableVector direction, out double result);
        void CloseDataBase();
    }

    public class ARSSIFTool : ICheckDeflection, IDisposable
    {
        private readonly Dictionary<int, List<ISifCard>> _superElements = new Dictionary<int, List<ISifCard>>();
        private int _startNode, _endNode;

        /// <summary>Reads <paramref name="fileName"/>.SIN, or else its formatted .SIF, from the folder; one super element per card list.</summary>
        public ARSSIFTool(string path, string fileName, string compressPath)
        {
            var stem = Path.Combine(path.TrimEnd('\\', '/'), fileName);
            var file = new[] { ".SIN", ".sin", ".SIF", ".sif" }.Select(e => stem + e).FirstOrDefault(File.Exists) ?? stem + ".SIN";
            var superElements = SIFTool.ReadResultFile(file, true);
            for (int i = 0; i < superElements.Count; i++)
                _superElements[i + 1] = superElements[i];
        }

        public List<int> SuperElementReferences => _superElements.Keys.ToList();

        private IEnumerable<double[]> Cards(int superElementRef, string ident) =>
            _superElements[superElementRef].Where(c => c.Ident.Trim() == ident).Select(c => c.Data);

        public List<ExternalResultData> GetResultCaseNames(int superElementRef) =>
            _superElements[superElementRef].Where(c => c.Ident.Trim() == "TDRESREF").Select(c => new ExternalResultData((int)c.Data[1],
                c.TextList?.FirstOrDefault(t => !string.IsNullOrWhiteSpace(t))?.Trim() ?? ((int)c.Data[1]).ToString())).ToList();

        /// <summary>Finds the nodes within tolerance of the search line nearest its two ends; false when none lies on it.</summary>
        public bool BuildTargetNodeSet(int superElementRef, ComparablePoint start, ComparablePoint end, ComparableVector direction, double tolerance)
        {
            double[] s = { start.X, start.Y, start.Z }, e = { end.X, end.Y, end.Z };
            var line = Cards(superElementRef, "GCOORD").Where(n => DistanceToSegment(n.Skip(1).ToArray(), s, e) <= tolerance).ToList();
            if (line.Count == 0)
                return false;
            _startNode = (int)line.OrderBy(n => Distance(n.Skip(1).ToArray(), s)).First()[0];
            _endNode = (int)line.OrderBy(n => Distance(n.Skip(1).ToArray(), e)).First()[0];
            return true;
        }

        public void GetDeflections(int superElementRef, ExternalResultData resultCase, ComparableVector direction, out double result)
        {
            var displacements = Cards(superElementRef, "RVNODDIS").Where(d => (int)d[1] == resultCase.ResultCase).ToList();
            var ds = displacements.FirstOrDefault(d => (int)d[2] == _startNode);
            var de = displacements.FirstOrDefault(d => (int)d[2] == _endNode);
            if (ds == null || de == null)
                throw new InvalidDataException("No displacements for result case " + resultCase.ResultCaseName + " at the target nodes.");
            result = (de[4] - ds[4]) * direction.X + (de[5] - ds[5]) * direction.Y + (de[6] - ds[6]) * direction.Z;
        }

        public void CloseDataBase() => _superElements.Clear();

        public void Dispose() => CloseDataBase();

        private static double Distance(double[] a, double[] b) =>
            Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]) + (a[2] - b[2]) * (a[2] - b[2]));

        private static double DistanceToSegment(double[] p, double[] s, double[] e)
        {
            double[] se = { e[0] - s[0], e[1] - s[1], e[2] - s[2] };
            var len2 = se[0] * se[0] + se[1] * se[1] + se[2] * se[2];
            var t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p[0] - s[0]) * se[0] + (p[1] - s[1]) * se[1] + (p[2] - s[2]) * se[2]) / len2));
            return Distance(p, new[] { s[0] + t * se[0], s[1] + t * se[1], s[2] + t * se[2] });
        }
    }
}
