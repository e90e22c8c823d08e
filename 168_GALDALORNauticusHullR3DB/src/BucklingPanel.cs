/*
 * Groups one beam with three lists of other beams, one parallel and two perpendicular, and hands
 * them back. Every list is copied on the way in and again on each read, so no list passed in or
 * handed out can change the panel's contents.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class BucklingPanel
    {
        #region Class variables

        private R3DBBeam _beam = null;
        private List<R3DBBeam> _parallelBeams = null;
        private List<R3DBBeam> _perpendicularBeams1 = null;
        private List<R3DBBeam> _perpendicularBeams2 = null;

        #endregion

        #region Constructor
        //--------------
        // Constructor
        //--------------
        public BucklingPanel(R3DBBeam beam, List<R3DBBeam> parallelBeams, List<R3DBBeam> perpendicularBeams1,
            List<R3DBBeam> perpendicularBeams2)
        {
            _beam = beam;
            // The List copy constructor throws on a null argument, so all three lists must be
            // given. A null beam is stored as is.
            _parallelBeams = new List<R3DBBeam>(parallelBeams);
            _perpendicularBeams1 = new List<R3DBBeam>(perpendicularBeams1);
            _perpendicularBeams2 = new List<R3DBBeam>(perpendicularBeams2);
        }

        #endregion

        #region Public Properties


        public R3DBBeam Beam
        {
            get { return _beam; }
        }

        public List<R3DBBeam> ParallelBeams
        {
            // This is a fresh copy on each read: adding to or removing from the returned list
            // leaves the panel unchanged.
            get { return new List<R3DBBeam>(_parallelBeams); }
        }

        public List<R3DBBeam> PerpendicularBeams1
        {
            get { return new List<R3DBBeam>(_perpendicularBeams1); }
        }

        public List<R3DBBeam> PerpendicularBeams2
        {
            get { return new List<R3DBBeam>(_perpendicularBeams2); }
        }

        public List<R3DBBeam> AllBeams
        {
            get
            {
                // The order is fixed: the main beam, then the parallel beams, then the first and
                // second perpendicular sets. A beam held in more than one group appears once per
                // group, and a null main beam is still added.
                List<R3DBBeam> aBeams = new List<R3DBBeam>();
                aBeams.Add(_beam);
                aBeams.AddRange(_parallelBeams);
                aBeams.AddRange(_perpendicularBeams1);
                aBeams.AddRange(_perpendicularBeams2);

                return aBeams;
            }
        }

        #endregion
    }
}
