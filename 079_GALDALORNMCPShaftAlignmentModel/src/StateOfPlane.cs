/*
 * Holds seven lists of doubles: positions, slopes, deflections, moments, stresses, shear forces
 * and shear stresses. The lists are created once and exposed by reference, so callers fill them
 * directly. Reset empties all of them without replacing them.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class StateOfPlane
    {
        private List<double> _positions = new List<double>();

        public List<double> Positions => _positions;

        private List<double> _slopes = new List<double>();

        public List<double> Slopes => _slopes;

        private List<double> _deflections = new List<double>();

        public List<double> Deflections => _deflections;

        private List<double> _moments = new List<double>();

        public List<double> Moments => _moments;

        private List<double> _stresses = new List<double>();

        public List<double> Stresses => _stresses;

        private List<double> _shearForces = new List<double>();

        public List<double> ShearForces => _shearForces;

        /// <summary>
        /// Backs the ShearStresses property despite its field name.
        /// </summary>
        private List<double> _shareStresses = new List<double>();

        public List<double> ShearStresses => _shareStresses;

        /// <summary>
        /// Clearing keeps the same list instances, so references taken earlier through the
        /// properties stay valid and see the emptied lists.
        /// </summary>
        public void Reset()
        {
            _positions.Clear();
            _slopes.Clear();
            _deflections.Clear();
            _moments.Clear();
            _stresses.Clear();
            _shearForces.Clear();
            _shareStresses.Clear();
        }
    }
}
