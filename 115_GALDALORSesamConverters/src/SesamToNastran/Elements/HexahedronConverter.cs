/*
 * Converts a Sesam hexahedral element into a Nastran CHEXA. It looks up or creates the PSOLID
 * property through the base class, maps node ids through the shared node numbering, and adds the
 * card to the output list only when a property id is available. Type 21 yields 8 nodes taken in
 * Sesam order, while type 20 yields 20 nodes that are reordered first.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements;

public class HexahedronConverter : BaseSolidElements
{
    private const int HEXAHEDRON = 21;
    private const int HEXAHEDRON_20 = 20;

    public HexahedronConverter(SesamNodesNumbering nodesNumbering)
    {
        this.nodesNumbering = nodesNumbering;
    }

    public void ConvertHexahedronElement(List<Gelref1> gelref1List, int elementId, Gelmnt1 gelmnt1,
        ICollection<Chexa> chexaList, ICollection<Psolid> psolidList, int type)
    {
        var pid = GetPsolidProperty(gelref1List, gelmnt1, psolidList);
        int numNodes = type == HEXAHEDRON
            ? 8
            : 20; // Either it is a CHEXA with 8 nodes or it is a CHEXA with 20 nodes
        var nodes = new int[numNodes]; // Stores the IDs of the 8/20 nodesNumbering of the hexahedron

        if (type == HEXAHEDRON)
        {
            for (var i = 0; i < numNodes; i++) nodes[i] = nodesNumbering.GetTargetId(gelmnt1.InternalNodes[i]);
        }
        else if (type == HEXAHEDRON_20)
        {
            // Slot i of the CHEXA takes the Sesam node listed at position i, so slot 0 takes node
            // 2, slot 3 takes node 0 and slot 8 takes node 3. The internal ids are reordered first
            // and only translated to target ids in the loop below.
            nodes = new[]
            {
                gelmnt1.InternalNodes[2], gelmnt1.InternalNodes[4], gelmnt1.InternalNodes[6],
                gelmnt1.InternalNodes[0], gelmnt1.InternalNodes[14], gelmnt1.InternalNodes[16],
                gelmnt1.InternalNodes[18], gelmnt1.InternalNodes[12], gelmnt1.InternalNodes[3],
                gelmnt1.InternalNodes[5], gelmnt1.InternalNodes[7], gelmnt1.InternalNodes[1],
                gelmnt1.InternalNodes[9], gelmnt1.InternalNodes[10], gelmnt1.InternalNodes[11],
                gelmnt1.InternalNodes[8], gelmnt1.InternalNodes[15], gelmnt1.InternalNodes[17],
                gelmnt1.InternalNodes[19], gelmnt1.InternalNodes[13]
            };

            for (var i = 0; i < 20; i++) nodes[i] = nodesNumbering.GetTargetId(nodes[i]);
        }

        if (pid != null)
        {
            Chexa chexa = new(elementId, (int)pid, nodes);
            chexaList.Add(chexa);
        }
    }
}
