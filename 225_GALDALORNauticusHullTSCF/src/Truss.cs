using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    /// <summary>
    /// Two-node axial element, carrying its axial force per result case.
    /// </summary>
    public class Truss : Element
    {
        private readonly Dictionary<int, double> _axialForces = new Dictionary<int, double>();

        public Truss(int id, List<Node> nodes) : base(id, nodes)
        {
        }

        public void AddAxialForce(int resultCase, double force)
        {
            _axialForces[resultCase] = force;
        }

        /// <summary>
        /// A result case with no force read gives zero.
        /// </summary>
        public double GetAxialForce(int resultCase)
        {
            double force;
            return _axialForces.TryGetValue(resultCase, out force) ? force : 0.0;
        }
    }
}
