/*
 * Collects per-position results for one operating condition as six parallel lists, where index i
 * across all lists forms one row. Rows are appended only through AddResultRow, which adds to every
 * list in the same call, so the lists keep equal length. The properties hand out the list objects
 * themselves, not copies.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class ShaftGeneratorResult
    {
        /// <summary>
        /// Parallel columns: element i of each list belongs to the same row, so adding to one list
        /// through its property alone would leave the others a row short.
        /// </summary>
        private readonly List<double> _positions = new List<double>();
        private readonly List<double> _magneticStiffness = new List<double>();
        private readonly List<double> _balanceOffsets = new List<double>();
        private readonly List<double> _deflections = new List<double>();
        private readonly List<double> _eccentricities = new List<double>();
        private readonly List<double> _magneticForces = new List<double>();
        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;

        /// <summary>
        /// Condition and name are fixed here and never change afterwards; every list starts empty.
        /// </summary>
        public ShaftGeneratorResult(OperatingCondition oc, string resultName)
        {
            _operatingCondition = oc;
            _name = resultName;
        }

        public OperatingCondition OperatingCondition
        {
            get { return _operatingCondition; }
        }

        public string Name
        {
            get { return _name; }
        }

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

        public void AddResultRow(double position, double magneticStiffness, double balanceOffset, double deflection, double eccentricity, double magneticForce)
        {
            _positions.Add(position);
            _magneticStiffness.Add(magneticStiffness);
            _balanceOffsets.Add(balanceOffset);
            _deflections.Add(deflection);
            _eccentricities.Add(eccentricity);
            _magneticForces.Add(magneticForce);
        }
    }
}
