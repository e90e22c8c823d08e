/*
 * Six result lists that are meant to run in parallel per node: position, magnetic stiffness,
 * balance offset, deflection, eccentricity and magnetic force. Each property returns the same list
 * instance it holds, so callers fill and read the lists in place instead of replacing them.
 * Nothing here checks that the lists stay the same length; the caller must add one entry to each
 * list per node. Reset empties all six lists together so they stay aligned.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Holds numeric results for magnetic force calculation on the generator magnetic hull (or in elastic condition, on the rotor)
    /// </summary>
    public class MagneticForceNodeResult
    {
        private readonly List<double> _positions = new List<double>();
        private readonly List<double> _magneticStiffness = new List<double>();
        private readonly List<double> _balanceOffsets = new List<double>();
        private readonly List<double> _deflections = new List<double>();
        private readonly List<double> _eccentricities = new List<double>();
        private readonly List<double> _magneticForces = new List<double>();


        public List<double> Positions
        {
            get { return _positions; }
        }

        public List<double> MagneticStiffness
        {
            get { return _magneticStiffness; }
        }

        public List<double> BalanceOffsets
        {
            get { return _balanceOffsets; }
        }

        public List<double> Deflections
        {
            get { return _deflections; }
        }

        public List<double> Eccentricities
        {
            get { return _eccentricities; }
        }

        public List<double> MagneticForces
        {
            get { return _magneticForces; }
        }

        /// <summary>
        /// Clears the lists rather than replacing them, so callers that still hold a list reference
        /// see it emptied.
        /// </summary>
        public void Reset()
        {
            Positions.Clear();
            MagneticStiffness.Clear();
            BalanceOffsets.Clear();
            Deflections.Clear();
            Eccentricities.Clear();
            MagneticForces.Clear();
        }
    }
}
