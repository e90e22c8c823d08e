using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Geometry
{
    /// <summary>
    /// Collection of single methods that converts Nastran nodes into Ses-edit equivalents.
    /// </summary>
    public class GridPointConverter
    {
        /// <summary>
        /// Method for GRID, GRID* and SPOINT
        /// </summary>
        /// <param name="gridList"></param>
        /// <param name="gnodeList"></param>
        /// <param name="gcoordList"></param>
        /// <param name="coordSystems"></param>
        /// <param name="logText"></param>
        public void ConvertNodeCoordinates(List<GRID> gridList, List<GNODE> gnodeList, List<GCOORD> gcoordList, ICoordinateSystemProvider coordSystems, LoggerBase logText)
        {
            for (int i = 0; i < gridList.Count; i++)
            {
                int externalId = gridList[i].Id;
                var point = gridList[i].GetPoint(coordSystems);
                // Internal node numbers are list positions starting at 1, so the order of gridList
                // fixes them and duplicate external ids get separate internal numbers.
                int internalId = i + 1;

                // Every node gets six DOFs with DOF code 123456, whatever the GRID card says.
                var gnode = new GNODE(externalId, internalId, 6, 123456);
                gnodeList.Add(gnode);
                
                var gcord = new GCOORD(internalId, point);
                gcoordList.Add(gcord);
            }
        }

    }
}
