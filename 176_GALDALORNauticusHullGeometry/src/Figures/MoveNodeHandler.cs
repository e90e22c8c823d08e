/*
 * Callback receiving GrUVNode figures and a flag for releasing master-slave connections.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void MoveNodeHandler(IEnumerable<GrUVNode> grNodes, bool releaseMasterSlaveConnection);
}
