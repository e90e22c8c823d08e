/*
 * Builds Nastran CTETRA elements from Sesam tetrahedra. The base class finds the PSOLID property
 * id, and SesamNodesNumbering renumbers the nodes. Type 33 gives 4 corner nodes and type 31 gives
 * 10 nodes; in both cases the Sesam node positions are reordered before the ids are mapped. An
 * element is added to ctetraList only when a property id was found, so elements without one are
 * dropped without a message.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    //Sesam enumerating Perization
    //31 Parabolic
    //33 Linear
    public class TetrahedronConverter : BaseSolidElements
    {
        public TetrahedronConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertTetrahedron(List<GELREF1> gelref1List, int elementId, GELMNT1 gelmnt1, ICollection<Ctetra> ctetraList, ICollection<Psolid> psolidList, int type)
        {
           int? psolidPropertyId = GetPsolidProperty(gelref1List, gelmnt1, psolidList);

            // Any type other than 33 sizes the array for 10 nodes; for types 33 and 31 the arrays
            // built below replace this one.
            int numberOfNodesInTetrahedron = type == 33 ? 4 : 10;
            var nodes = new int[numberOfNodesInTetrahedron];
            // Change order of nodes from Sesam to Nastran
            if (type == 33)
            {
                // Swaps the third and fourth Sesam nodes: Sesam positions 0, 1, 2, 3 become 0, 1,
                // 3, 2.
                nodes = new int[] { gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[1],
                    gelmnt1.InternalNodes[3], gelmnt1.InternalNodes[2]
                    };
                for (int i = 0; i < numberOfNodesInTetrahedron; i++)
                {
                    nodes[i] = nodesNumbering.GetTargetId(nodes[i]);
                }
            }
            else if (type == 31)
            {
                // Change order of nodes from Sesam to Nastran
                nodes = new int[] { gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[2], gelmnt1.InternalNodes[4],
                    gelmnt1.InternalNodes[9], gelmnt1.InternalNodes[1],
                    gelmnt1.InternalNodes[3], gelmnt1.InternalNodes[5],
                    gelmnt1.InternalNodes[6], gelmnt1.InternalNodes[7], gelmnt1.InternalNodes[8]
                    }; 
                // The array above puts Sesam corner positions 0, 2, 4, 9 first, then mid-side
                // positions 1, 3, 5, 6, 7, 8; the mapping to Nastran ids runs after this reorder.
                for (int i = 0; i < 10; i++)
                {
                    nodes[i] = nodesNumbering.GetTargetId(nodes[i]);
                }
            }
            if (psolidPropertyId != null)
            {
                var ctetra = new Ctetra(elementId, (int)psolidPropertyId, nodes);
                ctetraList.Add(ctetra);
            }
        }
    }
}
