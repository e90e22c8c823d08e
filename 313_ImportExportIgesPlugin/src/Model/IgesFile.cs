/*
 * Turns an IGES file into trimmed NURBS patches of one HULL surface. ReadSections sorts the
 * fixed-column lines by section letter. Global text goes to ReadGlobal, which sets the delimiters
 * and the unit factor. Directory line pairs become Entity records in _entities, and parameter
 * lines are appended raw to their entity. Only after that does Read parse parameters through
 * Numbers and Split, so every split uses the file's own delimiters. ReadSurface,
 * ReadTrimmedSurface and ReadParameterCurves then follow directory pointers through _entities, and
 * ToModel applies transformation chains and the unit factor to the surface points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using NurbsSurface = GALDALOR.Commons.SurfaceGeometry.NurbsLib.NurbsSurface;

namespace ImportExportIgesPlugin.Model
{
    /// <summary>
    /// Reads the rational B-spline surfaces (entity 128) of an IGES file into one NURBS surface named HULL, one patch each, in metres.
    /// A trimmed surface (144) brings its boundaries as trim curves when they are given in the surface's parameter space (142 over
    /// B-spline curves 126, lines 110 or composite curves 102 of them). Transformation matrices (124) are applied.
    /// </summary>
    public class IgesFile
    {
        /// <summary>
        /// One directory entry with its parameter text: Type from columns 1–8 of its first line,
        /// Transform as a directory pointer (0 for none), and Status as the eight-digit status
        /// number.
        /// </summary>
        private class Entity
        {
            public int Type;
            public int Transform;
            public string Status = "";
            public readonly StringBuilder Parameters = new StringBuilder();
        }

        /// <summary>
        /// Keyed by the sequence number of an entry's first directory line (1, 3, 5, ...), which is
        /// the pointer that parameter lines and other entities use to reach it.
        /// </summary>
        private readonly Dictionary<int, Entity> _entities = new Dictionary<int, Entity>();
        private char _parameterDelimiter = ',';
        private char _recordDelimiter = ';';
        /// <summary>
        /// Stays 1 when parameter 14 is missing or holds a code with no case below (for example 3
        /// or 6), so coordinates then pass through unscaled.
        /// </summary>
        private double _unitFactor = 1.0;

        public void Read(string fileName, GeometryPartConceptModel part)
        {
            // A null part returns before the file is even opened, so nothing is read or thrown.
            if (part == null)
                return;

            ReadSections(File.ReadAllLines(fileName));

            var patches = new List<(NurbsPatchData Surface, List<CurveUVConcept> Trims)>();
            // Digits 3–4 of the status are the subordinate switch, 00 for independent entities. A
            // 128 used as the base of a 144 is marked dependent, so it is read only through that
            // 144, not twice. Example: status 10001, padded to 00010001, gives 01 and is skipped.
            foreach (var entity in _entities.Values.Where(e => e.Status.Substring(2, 2) == "00"))
            {
                if (entity.Type == 128)
                    patches.Add((ReadSurface(entity), new List<CurveUVConcept>()));
                else if (entity.Type == 144)
                    patches.Add(ReadTrimmedSurface(entity));
            }
            // With no surfaces found, the part is left untouched and no HULL concept is created.
            if (patches.Count == 0)
                return;

            SurfaceNurbsConcept hull = part.CreateSurfaceNurbsConcept("HULL");
            foreach (var (surface, trims) in patches)
            {
                NurbsPatchConcept patch = hull.CreateTrimmedPatch();
                patch.Create(surface.CountU, surface.CountV, surface.DegreeU, surface.DegreeV, surface.KnotsU, surface.KnotsV, surface.Points, surface.Weights);
                // Trim curves are added after Create, each already built and tested against this
                // surface in ReadTrimmedSurface.
                foreach (CurveUVConcept trim in trims)
                    patch.TrimCurves.Add(trim);
            }
            hull.FunctionType = EnumSurfaceFunctionType.GreatestDepthFunction;
            hull.BuildGeometry(GeometryAsyncService.Service);
        }

        private void ReadSections(string[] lines)
        {
            var global = new StringBuilder();
            var directory = new List<string>();
            foreach (string raw in lines)
            {
                // Padding to 80 keeps columns 65–73 readable on lines whose trailing spaces were
                // stripped. Column 73 (index 72) holds the section letter; S, T and any other
                // lines fall through the switch.
                string line = raw.PadRight(80);
                switch (line[72])
                {
                    case 'G':
                        global.Append(line, 0, 72);
                        break;
                    case 'D':
                        directory.Add(line);
                        break;
                    case 'P':
                        // Columns 65–72 of a parameter line point back to its directory entry, so
                        // that entry must already be in _entities. The text stays unparsed here
                        // because the delimiters are not known yet.
                        _entities[int.Parse(line.Substring(64, 8))].Parameters.Append(line, 0, 64);
                        break;
                }
                if (line[72] == 'D' && directory.Count % 2 == 0)
                {
                    string first = directory[directory.Count - 2];
                    _entities[directory.Count - 1] = new Entity
                    {
                        Type = ToInt(first.Substring(0, 8)),
                        Transform = ToInt(first.Substring(48, 8)),
                        Status = first.Substring(64, 8).Trim().PadLeft(8, '0')
                    };
                }
            }
            // Parsed last, once all global lines are joined, since a global parameter may continue
            // across lines.
            ReadGlobal(global.ToString());
        }

        /// <summary>
        /// The delimiters (parameters 1 and 2, given as 1H strings or left empty) and the unit (parameter 14).
        /// </summary>
        private void ReadGlobal(string global)
        {
            // The global section opens with the parameter delimiter and then the record delimiter,
            // each either a 1H string or empty. Example: 1H,,1H;, sets ',' and, after stepping
            // over 1H, and the delimiter that follows, reads ';'. An empty first parameter leaves
            // the text starting with the delimiter itself, which Substring(1) steps over.
            string text = global.TrimStart();
            if (text.StartsWith("1H"))
            {
                _parameterDelimiter = text[2];
                text = text.Substring(4).TrimStart();
            }
            else
            {
                text = text.Substring(1);
            }
            if (text.StartsWith("1H"))
                _recordDelimiter = text[2];

            // Split runs with the delimiters just set; index 13 is parameter 14, the unit code.
            List<string> parameters = Split(global);
            if (parameters.Count > 13)
            {
                // Each factor converts the file's unit to metres. Example: code 2 gives 0.001, so
                // a coordinate of 1500 becomes 1.5.
                switch (ToInt(parameters[13]))
                {
                    case 1: _unitFactor = 0.0254; break;
                    case 2: _unitFactor = 0.001; break;
                    case 4: _unitFactor = 0.3048; break;
                    case 5: _unitFactor = 1609.344; break;
                    case 7: _unitFactor = 1000; break;
                    case 8: _unitFactor = 0.0000254; break;
                    case 9: _unitFactor = 0.000001; break;
                    case 10: _unitFactor = 0.01; break;
                    case 11: _unitFactor = 0.0000000254; break;
                }
            }
        }

        /// <summary>
        /// The parameters up to the record delimiter; nH strings are taken as they stand.
        /// </summary>
        private List<string> Split(string text)
        {
            // Digits followed by H start a Hollerith string whose next count characters are taken
            // literally, so delimiters inside it do not split; the count is clipped at the end of
            // the text. Text after such a string, up to the next delimiter, is dropped. An empty
            // parameter between two delimiters yields an empty string. Splitting stops at the
            // record delimiter. Example: 5HAB,CD,7; gives AB,CD and 7.
            var values = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                while (i < text.Length && text[i] == ' ')
                    i++;
                int j = i;
                while (j < text.Length && char.IsDigit(text[j]))
                    j++;
                string hollerith = null;
                if (j > i && j < text.Length && text[j] == 'H')
                {
                    int count = int.Parse(text.Substring(i, j - i));
                    hollerith = text.Substring(j + 1, Math.Min(count, text.Length - j - 1));
                    i = j + 1 + hollerith.Length;
                }
                int end = i;
                while (end < text.Length && text[end] != _parameterDelimiter && text[end] != _recordDelimiter)
                    end++;
                values.Add(hollerith ?? text.Substring(i, end - i).Trim());
                if (end >= text.Length || text[end] == _recordDelimiter)
                    break;
                i = end + 1;
            }
            return values;
        }

        private List<double> Numbers(Entity entity)
        {
            // Skip(1) drops the entity type number that heads every parameter record, so index 0
            // is the entity's first own parameter; pointers come back as doubles too.
            return Split(entity.Parameters.ToString()).Skip(1).Select(ToDouble).ToList();
        }

        private static double ToDouble(string value)
        {
            // Blank parameters read as 0, and Fortran D exponents are turned into E, so 1.5D2
            // gives 150. A text parameter, such as a Hollerith string, throws FormatException.
            return string.IsNullOrWhiteSpace(value) ? 0 : double.Parse(value.Replace('D', 'E').Replace('d', 'e'), CultureInfo.InvariantCulture);
        }

        private static int ToInt(string value)
        {
            // Truncates toward zero, so 3. and 3.0 both give 3.
            return (int)ToDouble(value);
        }

        /// <summary>
        /// Points and weights are both indexed by u first, then v.
        /// </summary>
        private class NurbsPatchData
        {
            public int CountU, CountV, DegreeU, DegreeV;
            public double[] KnotsU, KnotsV;
            public Point3DS[,] Points;
            public double[][] Weights;
        }

        /// <summary>
        /// Entity 128: K1, K2, M1, M2, five flags, the knots in U and in V, the weights and the control points with U running
        /// fastest. The knots are kept without their first and last value, as the 3DM import passes them.
        /// </summary>
        private NurbsPatchData ReadSurface(Entity entity)
        {
            // p holds K1, K2, M1 and M2 at 0–3 and five flags at 4–8, so the U knots start at
            // index 9. Each knot vector has count + degree + 1 values, and the first and last are
            // skipped. Example: a bicubic 4 by 4 patch has U knots at 9–16 (10–15 kept), V knots
            // at 17–24, weights at 25–40 and points from 41.
            List<double> p = Numbers(entity);
            int k1 = (int)p[0], k2 = (int)p[1], m1 = (int)p[2], m2 = (int)p[3];
            int nU = k1 + 1, nV = k2 + 1;
            int at = 9;
            double[] knotsU = p.Skip(at + 1).Take(nU + m1 - 1).ToArray();
            at += nU + m1 + 1;
            double[] knotsV = p.Skip(at + 1).Take(nV + m2 - 1).ToArray();
            at += nV + m2 + 1;
            int weightsAt = at, pointsAt = at + nU * nV;

            var points = new Point3DS[nU, nV];
            var weights = new double[nU][];
            for (int u = 0; u < nU; u++)
            {
                weights[u] = new double[nV];
                for (int v = 0; v < nV; v++)
                {
                    // U runs fastest in the file. Example: for nU 4, u 1 and v 2, the index is 9,
                    // giving weight p[weightsAt + 9] and the point from p[pointsAt + 27] to
                    // p[pointsAt + 29].
                    int index = v * nU + u;
                    weights[u][v] = p[weightsAt + index];
                    points[u, v] = ToModel(entity, p[pointsAt + 3 * index], p[pointsAt + 3 * index + 1], p[pointsAt + 3 * index + 2]);
                }
            }
            return new NurbsPatchData { CountU = nU, CountV = nV, DegreeU = m1, DegreeV = m2, KnotsU = knotsU, KnotsV = knotsV, Points = points, Weights = weights };
        }

        /// <summary>
        /// A point in metres after the entity's transformation matrices (entity 124: R11 R12 R13 T1 R21 ... T3, which may have a
        /// matrix of its own).
        /// </summary>
        private Point3DS ToModel(Entity entity, double x, double y, double z)
        {
            // The entity's own matrix is applied first, then the matrix that one points to, until
            // a pointer of 0 or one missing from _entities ends the chain.
            for (int pointer = entity.Transform; pointer > 0 && _entities.TryGetValue(pointer, out Entity matrix); pointer = matrix.Transform)
            {
                List<double> r = Numbers(matrix);
                // r holds the 3 by 4 matrix row by row, with the translation last in each row.
                // Example: an identity rotation with T1 10 maps (1, 2, 3) to (11, 2, 3).
                double tx = r[0] * x + r[1] * y + r[2] * z + r[3];
                double ty = r[4] * x + r[5] * y + r[6] * z + r[7];
                double tz = r[8] * x + r[9] * y + r[10] * z + r[11];
                x = tx;
                y = ty;
                z = tz;
            }
            // Scaling comes after all transforms, so translations in file units are converted too.
            // Example: with factor 0.001, (11, 2, 3) becomes (0.011, 0.002, 0.003).
            return new Point3DS(x * _unitFactor, y * _unitFactor, z * _unitFactor);
        }

        /// <summary>
        /// Entity 144: the surface, whether the outer boundary differs from the surface's own, the count of inner boundaries, the
        /// outer boundary and the inner ones (each a 142 curve on the surface: kind, surface, curve in parameter space, ...).
        /// </summary>
        private (NurbsPatchData, List<CurveUVConcept>) ReadTrimmedSurface(Entity entity)
        {
            List<double> p = Numbers(entity);
            // p[0] points to the base surface, read like any 128 entity, including its transforms
            // and unit factor.
            NurbsPatchData surface = ReadSurface(_entities[(int)p[0]]);
            // The same data as a NurbsSurface with points arranged as [u][v]; it serves only to
            // test and adjust the trim curves.
            var checkSurface = new NurbsSurface(surface.DegreeU, surface.DegreeV, surface.KnotsU, surface.KnotsV,
                                                Enumerable.Range(0, surface.CountU).Select(u => Enumerable.Range(0, surface.CountV).Select(v => surface.Points[u, v]).ToArray()).ToArray(),
                                                surface.Weights);
            var boundaries = new List<(int Pointer, EnumTrimType Type)>();
            // When p[1] is 0, the surface's own boundary is the outer one, so no outer trim is
            // added and p[3] goes unread. Inner boundary pointers start at p[4].
            if ((int)p[1] == 1)
                boundaries.Add(((int)p[3], EnumTrimType.Boundary));
            for (int i = 0; i < (int)p[2]; i++)
                boundaries.Add(((int)p[4 + i], EnumTrimType.Internal));

            var trims = new List<CurveUVConcept>();
            foreach (var (pointer, type) in boundaries)
            {
                // Index 2 of a 142 entity is the pointer to its curve in parameter space; 0 means
                // none is given, and that boundary adds no trim.
                int parameterCurve = (int)Numbers(_entities[pointer])[2];
                if (parameterCurve == 0)
                    continue;
                // Parameter-space points go through neither ToModel nor _unitFactor, since they
                // are surface parameters rather than lengths.
                foreach (CurveUVConcept trim in ReadParameterCurves(_entities[parameterCurve]))
                {
                    trim.TrimType = type;
                    // Numbers come from the trims already kept, so a dropped curve leaves no gap.
                    // Example: after Trim0, a collapsed curve and then a kept one, the kept one is
                    // Trim1.
                    trim.Name = "Trim" + trims.Count;
                    trim.BuildGeometry();
                    // Curves that IsCollapsed reports for this surface are dropped; the rest pass
                    // through AdjustIfDegenratedPatch before they are kept.
                    if (!trim.IsCollapsed(checkSurface))
                    {
                        trim.AdjustIfDegenratedPatch(checkSurface);
                        trims.Add(trim);
                    }
                }
            }
            return (surface, trims);
        }

        /// <summary>
        /// A curve in the surface's parameter space: a composite curve (102) gives one trim curve per piece, a line (110) one of
        /// degree 1 and a B-spline curve (126: K, M, four flags, knots, weights, points) one of its degree.
        /// </summary>
        private IEnumerable<CurveUVConcept> ReadParameterCurves(Entity entity)
        {
            List<double> p = Numbers(entity);
            var curve = new CurveUVConcept();
            switch (entity.Type)
            {
                case 102:
                    // A composite gives its piece count at p[0] and piece pointers at p[1] to
                    // p[count]. Nested composites flatten, and ToList builds every piece at once.
                    return Enumerable.Range(1, (int)p[0]).SelectMany(i => ReadParameterCurves(_entities[(int)p[i]])).ToList();
                case 110:
                    // The start point is p[0] to p[2] and the end point p[3] to p[5], with Z
                    // dropped. Knots 0 and 1 with unit weights make a straight segment between
                    // them.
                    curve.Create(1, new[] { 0.0, 1.0 }, new List<Point3DS> { new Point3DS(p[0], p[1], 0), new Point3DS(p[3], p[4], 0) }, new[] { 1.0, 1.0 });
                    return new[] { curve };
                case 126:
                    int count = (int)p[0] + 1, degree = (int)p[1];
                    // Knots start at p[6] with count + degree + 1 values and are kept from p[7]
                    // without the first and last, as for surfaces. Weights and points follow, with
                    // Z dropped. Example: a cubic with 4 control points has knots at 6–13, weights
                    // at 14–17 and points from 18.
                    int weightsAt = 6 + count + degree + 1, pointsAt = weightsAt + count;
                    curve.Create(degree,
                                 p.Skip(7).Take(count + degree - 1).ToArray(),
                                 Enumerable.Range(0, count).Select(i => new Point3DS(p[pointsAt + 3 * i], p[pointsAt + 3 * i + 1], 0)).ToList(),
                                 p.Skip(weightsAt).Take(count).ToArray());
                    return new[] { curve };
                default:
                    // Any other entity type gives no trim curve, so that boundary or composite
                    // piece is left out without notice.
                    return Enumerable.Empty<CurveUVConcept>();
            }
        }
    }
}
