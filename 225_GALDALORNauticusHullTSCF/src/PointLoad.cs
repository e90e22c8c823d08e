/*
 * Accumulates a force and a moment, each starting at zero, from component triples or vectors.
 * Force and Moment hand out new Vector objects built from the running sums rather than the stored
 * fields. Reset zeroes both sums for reuse.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.TSCF
{
	public class PointLoad
	{
		#region Private methods

        private Vector _force;
        private Vector _moment;
        #endregion

        #region Public methods

        public PointLoad()
		{
			_force = new Vector();
			_moment = new Vector();
		}

		public Vector Force
		{
			get { return new Vector(_force); }
		}

		public Vector Moment
		{
			get { return new Vector(_moment); }
		}

		public void AddForce(double fx, double fy, double fz)
		{
			_force.add(fx, fy, fz);
		}

		public void AddForce(Vector force)
		{
			_force.add(force);
		}

		public void AddMoment(double mx, double my, double mz)
		{
			_moment.add(mx, my, mz);
		}

        public void AddMoment(Vector moment)
        {
            _moment.add(moment);
        }

        public void Reset()
		{
			_force.init(0, 0, 0);
			_moment.init(0, 0, 0);
		}

		public bool HasLoad()
		{
			// Compares lengths with zero exactly, so any non-zero remainder, however small, counts
			// as a load.
			return _force.length() > 0 || _moment.length() > 0;
		}

		#endregion
	}
}
