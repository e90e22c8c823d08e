/*
 * Builds one Grid card per Gnode, taking its coordinates from the Gcoord at the same list
 * position, so the two inputs are paired by index and not by id.
 */
using System;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Nodes
{
    public class NodeConverter
    {
        public void ConvertNodeCoordinates(CardContainer<Gnode> gnodesToConvert, IList<Gcoord> gcoordsToConvert, ICollection<Grid> gridsToConvert)
        {
            var nodeCount = gnodesToConvert.Count;

            for (int i = 0; i < nodeCount; i++)
            {
                var gnode = gnodesToConvert[i];
                try
                {
                    var id = Convert.ToInt32(gnode.IdExternal);
                    // The Gcoord list must hold at least as many entries as the node container; if
                    // it is shorter, the indexer throws here and the error is wrapped below.
                    var gCoord = gcoordsToConvert[i].GetPoint3D();
                    var gridNode = new Grid(id, 0, gCoord.X, gCoord.Y, gCoord.Z,0);
                    gridsToConvert.Add(gridNode);
                }
                catch (Exception e)
                {
                    // Any failure, including a non-numeric external id, is rethrown with the
                    // failing Gnode attached.
                    throw new CardConversionException<Gnode>(gnode, gnodesToConvert, e);
                }
            }
        }
    }
}
