/*
 * Collects limit strings, a concavity flag and edge records for compartment surfaces, keyed by
 * surface name and shell number, and parses comma-separated limit attribute strings.
 * AddLimitSurfaceInDictionary and SetConcave create name and shell entries on demand.
 * NewSurfaceShellEdge only attaches edges to entries that already exist, so a shell must be
 * registered before its edges are added. GetDictionary hands out the live dictionary, so callers'
 * changes alter this helper's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Per-shell record: the limit names, kept free of duplicates by AddLimitSurfaceInDictionary,
    /// the edges created through NewSurfaceShellEdge, and whether the shell was marked concave.
    /// </summary>
    public class CompSurfHelperAttribList
    {
        public bool            IsConcave { get;  set; }
        public readonly List<string> limits;
        public readonly List<CompSurfHelperEdgeAttribList> edges;
        public CompSurfHelperAttribList()
        {
            IsConcave = false;
            limits = new List<string>();
            edges = new List<CompSurfHelperEdgeAttribList>();
        }
    };
    public class CompSurfHelperEdgeAttribList
    {
        public Point3DS StartPoint;
        public Point3DS EndPoint;
        public readonly List<int>    curveIds;
        public readonly List<string> surfaces;

        public CompSurfHelperEdgeAttribList()
        {
            curveIds = new List<int>();
            surfaces = new List<string>();
        }

        public void SetStartPoint(double x, double y, double z)
        {
            StartPoint.X = x;
            StartPoint.Y = y;
            StartPoint.Z = z;
        }

        public void SetEndPoint(double x, double y, double z)
        {
            EndPoint.X = x;
            EndPoint.Y = y;
            EndPoint.Z = z;
        }

        public void AddCuveId(int curveId)
        {
            curveIds.Add(curveId);
        }

        public void AddSurface(string surfName)
        {
            surfaces.Add(surfName);
        }
    };
    public class CompartmentSurfacesHelper
    {
        /// <summary>
        /// Keyed first by surface name, then by shell number; the inner maps and records are
        /// created lazily by the adder methods.
        /// </summary>
        readonly Dictionary<string, Dictionary<int, CompSurfHelperAttribList>> surfacesWithLimitsDictionary = new Dictionary<string, Dictionary<int, CompSurfHelperAttribList>>();
        public List<CurveReference> allCurves = new List<CurveReference>();

        public void AddLimitSurfaceInDictionary(string name, int shellNr, string limitName)
        {
            if (!surfacesWithLimitsDictionary.ContainsKey(name))
            {
                surfacesWithLimitsDictionary.Add(name, new Dictionary<int, CompSurfHelperAttribList>());
            }

            if (!surfacesWithLimitsDictionary[name].ContainsKey(shellNr))
            {
                surfacesWithLimitsDictionary[name].Add(shellNr, new CompSurfHelperAttribList());
            }

            // Limit names are compared by exact string equality, so repeating a call with the same
            // name, shell and limit leaves one entry.
            if (!surfacesWithLimitsDictionary[name][shellNr].limits.Contains(limitName))
            {
                surfacesWithLimitsDictionary[name][shellNr].limits.Add(limitName);
            }
        }

        public void SetConcave(string name, int shellNr)
        {
            if (!surfacesWithLimitsDictionary.ContainsKey(name))
            {
                surfacesWithLimitsDictionary.Add(name, new Dictionary<int, CompSurfHelperAttribList>());
            }

            if (!surfacesWithLimitsDictionary[name].ContainsKey(shellNr))
            {
                surfacesWithLimitsDictionary[name].Add(shellNr, new CompSurfHelperAttribList());
            }

            surfacesWithLimitsDictionary[name][shellNr].IsConcave = true;
        }

        public int NewSurfaceShellNumber(String name)
        {
            if (!surfacesWithLimitsDictionary.ContainsKey(name))
            {
                return 0;
            }
            else
            {
                // Walks the shells in dictionary enumeration order and bumps the candidate each
                // time the current key equals it; with keys 0, 1, 2 enumerated in that order the
                // result is 3.
                int newShell = 0;

                foreach (var element in surfacesWithLimitsDictionary[name])
                {
                    if (element.Key == newShell)
                    {
                        newShell++;
                    }
                }

                return newShell;
            }
        }

        public CompSurfHelperEdgeAttribList NewSurfaceShellEdge(string name, int shellNr)
        {
            // When the name or shell is not registered, the returned edge is not stored anywhere,
            // so values set on it are not kept by this helper.
            if (!surfacesWithLimitsDictionary.ContainsKey(name))
            {
                return new CompSurfHelperEdgeAttribList();
            }
            else
            {
                if (!surfacesWithLimitsDictionary[name].ContainsKey(shellNr))
                {
                    return new CompSurfHelperEdgeAttribList();
                }
            
                var newEdge = new CompSurfHelperEdgeAttribList();
                surfacesWithLimitsDictionary[name][shellNr].edges.Add(newEdge);

                return newEdge;
            }
        }

        public Dictionary<string, Dictionary<int, CompSurfHelperAttribList>> GetDictionary()
        {
            return surfacesWithLimitsDictionary;
        }

        /// <summary>
        /// Expects exactly five comma-separated fields, e.g. "C1,L1,2,3,0" gives compName C1,
        /// limitName L1, enum values 2 and 3, and mirror 0; any other field count yields empty
        /// names, Undefined enums and mirror 0.
        /// </summary>
        public static string[] GetLimitAttribs(string limitAttribString, out string compName, out string limitName,
            out GeometryRestrictions restriction, out EnumIntersectPlane restrictionPlane, out int mirror)
        {
            string[] strArr = null;
            char[]   charArr = {','};
            // Numeric fields go through Int32.Parse, which throws on non-numeric text; the raw
            // split array is returned in either case.
            strArr = limitAttribString.Split(charArr);

            if (strArr.Count() == 5)
            {
                compName        = strArr[0];
                limitName       = strArr[1];
                restriction     = (GeometryRestrictions) Int32.Parse(strArr[2]);
                restrictionPlane = (EnumIntersectPlane) Int32.Parse(strArr[3]);
                mirror          = Int32.Parse(strArr[4]);
            }
            else
            {
                compName        = "";
                limitName       = "";
                restriction     = GeometryRestrictions.Undefined;
                restrictionPlane = EnumIntersectPlane.Undefined;
                mirror          = 0;
            }
            
            return strArr;
        }

        /// <summary>
        /// Unknown names are returned unchanged; for a known name the first limit of shell 0 is
        /// split on commas, and its second field is returned only when there are exactly two
        /// fields, otherwise an empty string.
        /// </summary>
        public string GetSurfaceOldName(string surfaceName)
        {
            if (!surfacesWithLimitsDictionary.ContainsKey(surfaceName))
            {
                return surfaceName;
            }

            // Indexes shell 0 directly, so a known name needs a shell 0 entry.
            var limitList = surfacesWithLimitsDictionary[surfaceName][0].limits;
            if (limitList.Count > 0)
            {
                var attrib = limitList[0];
                char[] charArr = {','};
                var strArr = attrib.Split(charArr);
                if (strArr.Count() == 2)
                {
                    return strArr[1];
                }
            }

            return "";
        }
    }
}
