using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements
{
    public class TetrahedronConverter : BaseSolidElements
    {
        public TetrahedronConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }
        
        /// <summary>
        /// Type 33 is the 4-node tetrahedron, type 31 the 10-node one; other types leave the node
        /// array all zeros.
        /// </summary>
        public void ConvertTetrahedron(List<Gelref1> gelref1List, int elementId, Gelmnt1 gelmnt1, ICollection<Ctetra> ctetraList,
            ICollection<Psolid> psolidList, int type)
        {
            var targetPsolidId = GetPsolidProperty(gelref1List, gelmnt1, psolidList);
            var numberOfNodes = type == 33 ? 4 : 10;
            var convertedNodes = new int[numberOfNodes];
            // type == 33 means ELTYP == 243
            if (type == 33)
            {
                // Swaps source nodes 3 and 4 (positions 2 and 3), turning the source corner order
                // into the target's.
                convertedNodes = new int[] { gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[1], 
                                             gelmnt1.InternalNodes[3], gelmnt1.InternalNodes[2] };
                for (var i = 0; i < numberOfNodes; i++)
                {
                    convertedNodes[i] = nodesNumbering.GetTargetId(convertedNodes[i]);
                }
            }

            else if (type == 31) // type == 31 means ELTYP == 241
            { 
                /* 
                 * 10 NODED SIF GELMNT1  NODE order ==> 10 NODED BDF NODE order
                 * N1 == NODE 01 ==> G1             ==> N1 = G1
                 * N3 == NODE 03 ==> G2             ==> N2 = N3
                 * N5 == NODE 05 ==> G3             ==> N3 = N5
                 * N10 == NODE 09 ==> G4            ==> N4 = N10
                 * N2 == NODE 02 ==> G5             ==> N5 = N2
                 * N4 == NODE 04 ==> G6             ==> N6 = N4
                 * N6 == NODE 06 ==> G7             ==> N7 = N6
                 * N7 == NODE 07 ==> G8             ==> N8 = N7
                 * N8 == NODE 08 ==> G9             ==> N9 = N8
                 * N9 == NODE 09 ==> G10            ==> N10 = N9
                 */
                convertedNodes = new int[]
                {
                    gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[2], gelmnt1.InternalNodes[4], gelmnt1.InternalNodes[9],
                    gelmnt1.InternalNodes[1], gelmnt1.InternalNodes[3], gelmnt1.InternalNodes[5], gelmnt1.InternalNodes[6],
                    gelmnt1.InternalNodes[7], gelmnt1.InternalNodes[8]
                };
                // Source corners sit at positions 0, 2, 4 and 9; target takes these four first,
                // then the six midside nodes in source order, as the mapping table above shows.
                for (var i = 0; i < 10; i++)
                {
                    convertedNodes[i] = nodesNumbering.GetTargetId(convertedNodes[i]);
                }
            }
            // Without a solid property no card is added, and the element id is not reused.
            if (targetPsolidId.HasValue)
            {
                var ctetra = new Ctetra(elementId, targetPsolidId.Value, convertedNodes);
                ctetraList.Add(ctetra);
            }
        }
    }
}
