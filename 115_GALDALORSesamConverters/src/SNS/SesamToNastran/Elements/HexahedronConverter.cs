/*
 * Converts a Sesam hexahedron element into a CHEXA card added to the caller's list, with its
 * PSOLID found or created through the base class. For LHEX, 8 node slots are mapped in their Sesam
 * order. For IHEX, 20 Sesam nodes are first rearranged by a fixed index table and then each is
 * mapped to a Nastran grid id.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    public class HexahedronConverter : BaseSolidElements
    {
        
        public HexahedronConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertHexahedronElement(List<GELREF1> gelref1List, int elementId, GELMNT1 gelmnt1,
                                             ICollection<Chexa> chexaList, ICollection<Psolid> psolidList,
                                             int type)
        {
            var propertyId = GetPsolidProperty(gelref1List, gelmnt1, psolidList);

            // Only LHEX gets 8 slots; any other type value gets 20. For a type other than LHEX or
            // IHEX, those 20 slots remain zero.
            var numberOfNodes = type == (int) ElementType.LHEX ? 8 : 20;
            var targetNodes = new int[numberOfNodes];

            if (type == (int)ElementType.LHEX)
            {
                for (int i = 0; i < numberOfNodes; i++)
                {
                    targetNodes[i] = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[i]);
                }
            }
            else if (type == (int)ElementType.IHEX)
            {
                // The array now holds Sesam node numbers in CHEXA order; the loop below translates
                // each in place. For example, CHEXA slot 0 receives internal node 2 and slot 8
                // receives internal node 3.
                targetNodes = new int[]
                              {
                                  gelmnt1.InternalNodes[2],gelmnt1.InternalNodes[4],gelmnt1.InternalNodes[6],
                                  gelmnt1.InternalNodes[0],gelmnt1.InternalNodes[14],gelmnt1.InternalNodes[16],
                                  gelmnt1.InternalNodes[18],gelmnt1.InternalNodes[12],gelmnt1.InternalNodes[3],
                                  gelmnt1.InternalNodes[5],gelmnt1.InternalNodes[7],gelmnt1.InternalNodes[1],
                                  gelmnt1.InternalNodes[9],gelmnt1.InternalNodes[10],gelmnt1.InternalNodes[11],
                                  gelmnt1.InternalNodes[8],gelmnt1.InternalNodes[15],gelmnt1.InternalNodes[17],
                                  gelmnt1.InternalNodes[19],gelmnt1.InternalNodes[13]
                              };

                for (int i = 0; i < 20; i++)
                {
                    targetNodes[i] = nodesNumbering.GetTargetId(targetNodes[i]);
                }
            }           

            // The card is added only when a property id was obtained.
            if (propertyId != null)
            {
                var chexa = new Chexa(elementId, propertyId.Value, targetNodes);
                chexaList.Add(chexa);
            }
        }
    }
}
