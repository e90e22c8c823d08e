/*
 * Converts Sesam prism elements into Nastran CPENTA cards. ConvertPrism gets the PSOLID id through
 * the inherited GetPsolidProperty, reorders the 15-node variant and maps every internal node
 * number to its target id through nodesNumbering. The card is added only when a PSOLID id was
 * found.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements
{
    public class PrismConverter : BaseSolidElements
    {
        public PrismConverter(SesamNodesNumbering nodesNumbering)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertPrism(List<Gelref1> gelref1List, int elementId, Gelmnt1 gelmnt1, ICollection<Cpenta> cpentaList,
            ICollection<Psolid> psolidList, int type)
        {
            var targetPsolidId = GetPsolidProperty(gelref1List, gelmnt1, psolidList);
            // Type 32 gives six nodes; every other type sizes the array for 15.
            var numberOfNodes = type == 32 ? 6 : 15;
            var convertedNodes = new int[numberOfNodes];
            // type == 32 means ELTYP == 242
            if (type == 32)
            {
                // Six-node prisms keep the Sesam node order and are only renumbered.
                for (var i = 0; i < numberOfNodes; i++)
                {
                    convertedNodes[i] = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[i]);
                }
            }
            else if (type == 30)
            { /* type == 30 means ELTYP == 240 */
                // Positions 0 to 5 take Sesam nodes 0, 2, 4, 9, 11 and 13, and the remaining
                // positions take nodes 1, 3, 5, 6, 7, 8, 10, 12 and 14 in that order.
                convertedNodes = new int[]
                {
                    gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[2], gelmnt1.InternalNodes[4],
                    gelmnt1.InternalNodes[9], gelmnt1.InternalNodes[11], gelmnt1.InternalNodes[13],
                    gelmnt1.InternalNodes[1], gelmnt1.InternalNodes[3], gelmnt1.InternalNodes[5],
                    gelmnt1.InternalNodes[6], gelmnt1.InternalNodes[7], gelmnt1.InternalNodes[8],
                    gelmnt1.InternalNodes[10], gelmnt1.InternalNodes[12], gelmnt1.InternalNodes[14]
                };
                for (var i = 0; i < 15; i++)
                {
                    // Entries still hold internal node numbers until this loop, so renumbering has
                    // to come after the reordering.
                    convertedNodes[i] = nodesNumbering.GetTargetId(convertedNodes[i]);
                }
            }
            // When no PSOLID id comes back, no card is written for this element.
            if (targetPsolidId.HasValue)
            {
                var cpenta = new Cpenta(elementId, targetPsolidId.Value, convertedNodes);
                cpentaList.Add(cpenta);
            }
        }
    }
}
