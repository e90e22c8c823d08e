/*
 * Holds a finite element model as two lists, nodes and beams, each starting empty so callers can
 * add to them without first assigning a list.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class FemData
    {
        private List<Node> _nodeList = new List<Node>();
        private List<Beam> _beamList = new List<Beam>();

        public List<Node> NodeList
        {
            get { return _nodeList; }
            // Keeps the caller's list itself, not a copy.
            set { _nodeList = value; }
        }
        public List<Beam> BeamList
        {
            get { return _beamList; }
            set { _beamList = value; }
        }
    }
}
