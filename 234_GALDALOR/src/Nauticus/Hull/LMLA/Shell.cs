/*
 * Models a shell finite element built from a Gelmnt1 record through the SIF reader, deriving its
 * geometry lazily from the base element's Triangles and Nodes. Normal and Centre are computed on
 * first access and cached; the centre is an area-weighted average of triangle centres. The local
 * coordinate system and the corner node indices are both chosen by node count (3, 4, 6 or 8), and
 * CornerNodes maps those indices back onto Nodes. Equality and hashing defer to Element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OBBEBEX.Sesam.SifApi.DataTypes;
using GALDALOR.Nauticus.SifWrapper;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    public class Shell : Element
    {
        #region Private fields
        /// <summary>
        /// Cache for Normal and LocalSystem; once set they are not recomputed, so later changes to
        /// Triangles or node coordinates are not reflected.
        /// </summary>
        private Vector _normal = null;
        private LocalSystem _localSystem = null;
        #endregion

        #region Constructors
        public Shell(SifApiReader reader, Gelmnt1 gelmnt1) : base(reader, gelmnt1)
        {
         }
        #endregion

        #region Properties

        /// <summary>
        /// The average nodeshell thickness of the element.
        /// Precalculated and saved for performance in large models
        /// </summary>
        public double Thickness
        { get; set; }

        /// <summary>
        /// The mormal of the element - Only valid for flat shells
        /// </summary>
        public Vector Normal
        {
            get
            {
                // Adds up each triangle's normal and then normalises the sum, so the result is not
                // weighted by triangle area.
                if (_normal == null)
                {
                    _normal = new Vector();
                    foreach (Triangle triangle in Triangles)
                    {
                        _normal.add(triangle.Normal);
                    }
                    _normal.unit();
                }
                return _normal;
            }
            private set { _normal = value; }
        }

        /// <summary>
        /// The point at teh centre of the element - local coordinates
        /// </summary>
        public override Vector Centre
        {
            get
            {
                // _centre is inherited from Element. Worked example: triangles of area 1 and 3
                // with centres at x=0 and x=4 give x = (0*1 + 4*3) / 4 = 3.
                if (_centre == null)
                {
                    _centre = new Vector();
                    double tot = 0.0;
                    foreach (Triangle triangle in Triangles)
                    {
                        // Triangle.Centre returns a fresh copy, so scaling it here leaves the
                        // triangle's own cached centre untouched.
                        Vector point = triangle.Centre;
                        point.scale(triangle.Area);
                        _centre.add(point);
                        tot += triangle.Area;
                    }
                    // With zero total area, from no triangles or only degenerate ones, the cache
                    // is reset to null and null is returned, so the next access tries again.
                    if (tot > 0.0)
                    {
                        _centre.scale(1.0 / tot);
                    }
                    else
                    {
                        _centre = null;
                        return _centre;
                    }
                }
                return _centre;
            }
        }

        public LocalSystem LocalSystem
        {
            get
            {
                if (_localSystem == null)
                {
                    // The system is built from copies of three nodes' global coordinates. For 3, 4
                    // and 6 nodes these are nodes 0, 1 and 2; for 8 nodes they are nodes 0, 2 and
                    // 4. In each case they are the first three entries of CornerNodeIdxs.
                    switch (Nodes.Count)
                    {
                        case 3:
                            {
                                _localSystem = new LocalSystem(new Vector(Nodes[0].Gcoord), new Vector(Nodes[1].Gcoord), new Vector(Nodes[2].Gcoord));
                                break;
                            }
                        case 4:
                            {
                                _localSystem = new LocalSystem(new Vector(Nodes[0].Gcoord), new Vector(Nodes[1].Gcoord), new Vector(Nodes[2].Gcoord));
                                break;
                            }
                        case 6:
                            {
                                _localSystem = new LocalSystem(new Vector(Nodes[0].Gcoord), new Vector(Nodes[1].Gcoord), new Vector(Nodes[2].Gcoord));
                                break;
                            }
                        case 8:
                            {
                                _localSystem = new LocalSystem(new Vector(Nodes[0].Gcoord), new Vector(Nodes[2].Gcoord), new Vector(Nodes[4].Gcoord));
                                break;
                            }
                        // Any other node count leaves the system null, and it is rebuilt on every
                        // access.
                        default:
                            break;
                    }
                }
                return _localSystem;
            }
        }

        /// <summary>
        /// The corner nodes of the element
        /// </summary>
        protected override List<Node> CornerNodes
        {
            get
            {
                List<Node> retVal = new List<Node>();
                // For an unsupported node count CornerNodeIdxs is empty, so this list is empty as
                // well.
                foreach (int i in CornerNodeIdxs)
                {
                    retVal.Add(Nodes[i]);
                }
                return retVal;
            }
        }

        /// <summary>
        /// A list of the indiceis of the corner nodes.
        /// </summary>
        public List<int> CornerNodeIdxs
        {
            get
            {
                List<int> retVal = new List<int>();
                // For 6 nodes only the first three nodes are corners; for 8 nodes every second
                // node is a corner.
                switch (Nodes.Count)
                {
                    case 3:
                    case 6:
                        {
                            retVal.Add(0);
                            retVal.Add(1);
                            retVal.Add(2);
                            break;
                        }
                    case 4:
                        {
                            retVal.Add(0);
                            retVal.Add(1);
                            retVal.Add(2);
                            retVal.Add(3);
                            break;
                        }
                    case 8:
                        {
                            retVal.Add(0);
                            retVal.Add(2);
                            retVal.Add(4);
                            retVal.Add(6);
                            break;
                        }
                    default:
                        break;
                }
                return retVal;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Overrides Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Both branches call the base. The cast lets an Element-typed overload on the base be
            // chosen when the argument is an Element.
            if (obj is Element)
            {
                return base.Equals(obj as Element);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Overrides Equals
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(Shell other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Overrides GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Defers to the base so that elements which are equal under the base Equals also hash
            // the same.
            return base.GetHashCode();
        }

        /// <summary>
        /// Prints the element to log file.
        /// </summary>
        protected override void OnPrint()
        {
            // Builds one log line with the element number, the element type and each Nodin entry,
            // each entry followed by "; ".
            Gelmnt1 gelmnt1 = Gelmnt1;
            StringBuilder sb = new StringBuilder();
            sb.Append("ELEMENT - ELNO= ");
            sb.Append(gelmnt1.Elno);
            sb.Append(" ; ELTYP= ");
            sb.Append(gelmnt1.Eltyp);
            sb.Append(" ; NODIF= ");
            for (int i = 0; i < gelmnt1.Nodin.Length; i++)
            {
                sb.Append(gelmnt1.Nodin[i]);
                sb.Append("; ");
            }
            Print(sb.ToString());
        }
        #endregion Methods
    }
}
