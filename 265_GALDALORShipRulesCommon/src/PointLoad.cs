using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// A force and a moment acting at one position of the FE model. As with LineLoad, every getter
    /// hands out a copy, so a caller's changes do not move or change the load.
    /// </summary>
    public class PointLoad
    {
        private readonly Vector _position = new Vector();
        private readonly Vector _force = new Vector();
        private readonly Vector _moment = new Vector();
        private object _description;

        public PointLoad(Vector position)
            : this(position, "")
        {
        }

        public PointLoad(Vector position, string description)
        {
            SetPosition(position);
            _description = description;
        }

        public void SetPosition(Vector position)
        {
            if (position == null) return;
            _position.copy(position);
        }

        public Vector GetPosition()
        {
            return new Vector(_position);
        }

        public void SetForce(Vector force)
        {
            if (force == null) return;
            _force.copy(force);
        }

        public void SetForce(double fx, double fy, double fz)
        {
            _force.init(fx, fy, fz);
        }

        /// <summary>Adds to the existing force, so loads at the same position can be summed.</summary>
        public void AddForce(Vector force)
        {
            if (force == null) return;
            _force.add(force);
        }

        public void AddForce(double fx, double fy, double fz)
        {
            _force.add(fx, fy, fz);
        }

        public Vector GetForce()
        {
            return new Vector(_force);
        }

        public void SetMoment(Vector moment)
        {
            if (moment == null) return;
            _moment.copy(moment);
        }

        public void AddMoment(double mx, double my, double mz)
        {
            _moment.add(mx, my, mz);
        }

        public Vector GetMoment()
        {
            return new Vector(_moment);
        }

        /// <summary>What the load comes from: a text, or the container whose support force it is.</summary>
        public void SetDescription(object description)
        {
            _description = description;
        }

        public object GetDescription()
        {
            return _description;
        }

        /// <summary>True when the position lies closer than the tolerance to this load's position.</summary>
        public bool IsSamePosition(Vector position, double tolerance)
        {
            return position != null && _position.distance(position) < tolerance;
        }
    }
}
