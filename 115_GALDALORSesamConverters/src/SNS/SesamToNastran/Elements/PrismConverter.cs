/*
 * Builds Nastran CPENTA elements from Sesam prism elements. The base class supplies the PSOLID
 * property id, and SesamNodesNumbering maps Sesam node ids to Nastran ids. Type 32 gives a 6-node
 * element whose nodes keep their Sesam order. Type 30 gives a 15-node element whose nodes are
 * reordered first and mapped afterwards. An element is added to cpentaList only when a property id
 * was found.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using System.Collections;
using System.Dynamic;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    //Sesam enumerating Perization
    // 30 Parabolic
    // 32 Linear
    public class PrismConverter : BaseSolidElements
    {
        public PrismConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertPrism(List<GELREF1> gelref1List, int elementId, GELMNT1 gelmnt1, ICollection<Cpenta> cpentaList, 
            ICollection<NastranModel.Elements.SolidElements.Psolid> psolidList, int type)
        {
           int? psolidPropertyId = GetPsolidProperty(gelref1List, gelmnt1, psolidList);
                           
            // Any type other than 32 sizes the array for 15 nodes; a type that is neither 30 nor
            // 32 leaves every entry 0.
            int numberOfNodesInPenta = type == 32 ? 6 : 15;
            
            var nodes = new int[numberOfNodesInPenta];
            if (type == 32)
            {
                for (int i = 0; i < numberOfNodesInPenta; i++)
                {
                    nodes[i] = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[i]);
                }
            }
            //Change order of nodes from Sesam to Nastran
            else if (type == 30)
            {
                // Takes corners 0, 2, 4 and 9, 11, 13 first and the remaining positions (1, 3, 5,
                // 6, 7, 8, 10, 12, 14) after them, which is the corners-then-mid-side order CPENTA
                // uses.
                nodes = new int[] { gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[2], gelmnt1.InternalNodes[4],
                    gelmnt1.InternalNodes[9], gelmnt1.InternalNodes[11],  gelmnt1.InternalNodes[13],
                    gelmnt1.InternalNodes[1], gelmnt1.InternalNodes[3], gelmnt1.InternalNodes[5],
                    gelmnt1.InternalNodes[6], gelmnt1.InternalNodes[7], gelmnt1.InternalNodes[8],
                    gelmnt1.InternalNodes[10],  gelmnt1.InternalNodes[12],gelmnt1.InternalNodes[14]
                };

                // The reorder indexes Sesam positions, so it works on Sesam ids; the mapping to
                // Nastran ids has to come after it.
                for (int i = 0; i < 15; i++)
                {
                    nodes[i] = nodesNumbering.GetTargetId(nodes[i]);
                }            
            }
            if (psolidPropertyId != null)
            {
                var cpenta = new Cpenta(elementId, (int)psolidPropertyId, nodes);
                cpentaList.Add(cpenta);
            }
        }
    }
}
